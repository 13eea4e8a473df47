/*
 * Lets one item be dragged across the screen and, when it is released near the truck's height,
 * reports the item's slot to the data handler through Judgeanswers; the item then always returns
 * to its starting position.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

public class Quick_remember_speed_drag : MonoBehaviour,IDragHandler, IEndDragHandler, IBeginDragHandler {

	private Vector3 position;
	private float m_distance;
	private GameObject answer;

	public int index;
	private GameObject m_data;
	private bool update_pos = true;
	private int update_time;

	// Use this for initialization
	void Start () {
		RectTransform cube_rect = gameObject.GetComponent<RectTransform>();
		position = new Vector3();
		answer = GameObject.Find("Answers/car/cars");
		m_data = GameObject.Find ("Datas");
		position.x = cube_rect.position.x;
		position.y = cube_rect.position.y;
		position.z = cube_rect.position.z;
		// The drop radius scales with screen width over 800 and with the item's width; on a
		// 1600-wide screen, a 100-wide item gives 160.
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
		Vector3 targetpos = answer.transform.position;
		float height_distance = target.y - targetpos.y;
		// Only vertical distance counts: a drop is judged when it lands within about 2.83 times
		// m_distance of the truck's height, which is 452 in the example above.
		if (height_distance*height_distance < m_distance * m_distance * 8) {
			m_data.GetComponent<Quick_remember_speed_datahandle> ().Judgeanswers (index);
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
