/*
 * Drags the exercise item and checks the release point against four bins found at start, with
 * index picking the correct one: reuse 0, kitchen 1, harm 2, other 3. A drop close to that bin
 * reports a correct answer, a drop level with the bins but elsewhere reports a miss, and a drop
 * anywhere else reports nothing. The item always returns to its start position.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

public class Remember_drag : MonoBehaviour,IDragHandler, IEndDragHandler, IBeginDragHandler {

	private Vector3 position;
	private float m_distance;
	private GameObject[] answer;
	
	public int index;
	private GameObject m_data;
	private bool update_pos = true;
	private int update_time;

	// Use this for initialization
	void Start () {
		RectTransform cube_rect = gameObject.GetComponent<RectTransform>();
		position = new Vector3();
		answer = new GameObject[4];
		answer[0]= GameObject.Find("Answers/exercise/reuse");
		answer[1]= GameObject.Find("Answers/exercise/kitchen");
		answer[2]= GameObject.Find("Answers/exercise/harm");
		answer[3]= GameObject.Find("Answers/exercise/other");
		m_data = GameObject.Find ("Datas");
		position.x = cube_rect.position.x;
		position.y = cube_rect.position.y;
		position.z = cube_rect.position.z;
		m_distance = Screen.width / 800.0f * cube_rect.sizeDelta.x * 0.8f;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// On the third fixed step, the item is moved once to the position recorded in Start.
	/// </summary>
	void FixedUpdate()
	{
		if(update_pos)
		{
			update_time++;
			if(update_time>2)
			{
				RectTransform cube_rect = gameObject.GetComponent<RectTransform> ();
				cube_rect.position = position;
				update_pos = false;
			}
		}
	}

	public void OnBeginDrag (PointerEventData eventData) 
	{
		SetDraggedPosition (eventData);
	}

	public void OnDrag (PointerEventData eventData) 
	{
		SetDraggedPosition (eventData);
	}

	public void OnEndDrag (PointerEventData eventData) 
	{
		RectTransform thispos = gameObject.GetComponent<RectTransform>();
		Vector3 target = thispos.position;
		Vector3 targetpos = answer [index].transform.position;
		float distance = target.x - targetpos.x;
		float height_distance = target.y - targetpos.y;
		// The correct bin uses the full straight-line distance; with m_distance 160, the drop must
		// land within 160 units of the bin's position.
		if (distance*distance + height_distance*height_distance < m_distance * m_distance) {
			// Hides the dragged item and plays the bin's animation; setAnswers shows the item
			// again for the next question.
			thispos.localScale = Vector3.zero;
			answer [index].transform.localScale = Vector3.one;
			answer [index].GetComponent<Animator> ().Play ("right", 0, 0);
			m_data.GetComponent<Remember_datahandle> ().smallnextcount ();
		} else if (height_distance*height_distance < m_distance * m_distance) {
			m_data.GetComponent<Remember_datahandle> ().dealwithwrong ();
		}
		thispos.position = position;
	}

	private void SetDraggedPosition(PointerEventData eventData) 
	{
		RectTransform thispos = gameObject.GetComponent<RectTransform>();
		Vector3 worldPoint;
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle (thispos, eventData.position, eventData.pressEventCamera, out worldPoint)) {
			thispos.position = worldPoint;
		}
	}
}
