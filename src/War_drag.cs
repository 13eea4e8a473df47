/*
 * Lets the player drag a falling item's handle sideways into one of four lanes. While idle, Update
 * pins the handle to answer[index]. A drag stops that and moves the handle under the pointer. On
 * release, the lane nearest in x is chosen, answer[index] is snapped to that lane's x, and the
 * lane is written into war_datahandle.food_lanes[index], which decides whether the item is judged
 * right when it lands. Start must have found the scene objects before any drag event arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class War_drag : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    private Vector3 position;
    private float m_distance;
    private GameObject[] answer ;
    private GameObject[] start_point;
    /// <summary>
    /// Selects the item this handle drives, both in answer and in food_lanes; food_lanes holds
    /// three entries, so it must be 0 to 2.
    /// </summary>
    public int index;
    private GameObject m_data;
	// Use this for initialization
	void Start ()
    {
        RectTransform rt = this.gameObject.GetComponent<RectTransform> ();
        
        position = new Vector3 ();

        answer = new GameObject[4];
        answer [0] = GameObject.Find("Answers/item_1");
        answer [1] = GameObject.Find("Answers/item_2");
        answer [2] = GameObject.Find("Answers/item_3");
        answer [3] = GameObject.Find("Answers/item_4");
        start_point = new GameObject[4];
        start_point [0] = GameObject.Find("Answers/start_point1");
        start_point [1] = GameObject.Find("Answers/start_point2");
        start_point [2] = GameObject.Find("Answers/start_point3");
        start_point [3] = GameObject.Find("Answers/start_point4");
        m_data = GameObject.Find("Datas");
        position.x = rt.position.x;
        position.y = rt.position.y;
        position.z = rt.position.z;

        m_distance = (Screen.currentResolution.width / 800.0f) * (rt.sizeDelta.x) * 0.8f;
    }

    private bool m_update = true;
    // Update is called once per frame
    void Update ()
    {
        // Cleared for the length of a drag so that the pointer, not the item, sets the handle's
        // position.
        if(m_update)
            this.gameObject.transform.position = answer [index].transform.position;
    }

    void FixedUpdate()
    {

    }

  
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_update = false;
        SetDraggedPosition (eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition (eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        RectTransform rt = this.gameObject.GetComponent<RectTransform> ();
        float mindistance = 9000;
        int minlineIndex = 0;
        // Compares x only. Example: lanes at x 100, 300, 500 and 700 with a drop at 420 give
        // distances 320, 120, 80 and 280, so lane 2 wins. The strict < keeps the lower lane on a
        // tie, and if every distance is 9000 or more, lane 0 stays chosen.
        for (int i = 0; i != 4; i++)
        {
            float dis = rt.position.x - start_point [i].transform.position.x;
            if (dis < 0)
                dis *= -1;
            if (dis < mindistance)
            {
                mindistance = dis;
                minlineIndex = i;
            }
        }
        answer [index].transform.position = new Vector3 (start_point [minlineIndex].transform.position.x, answer [index].transform.position.y, answer [index].transform.position.z);
        m_data.GetComponent<war_datahandle> ().food_lanes [index] = minlineIndex;
        rt.position = answer [index].transform.position;
        m_update = true;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt = this.gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }

  
}
