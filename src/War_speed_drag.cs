/*
 * Lets the player drag a falling item sideways to choose its lane. While idle, the object follows
 * answer[index] every frame. A drag stops that and follows the pointer. On release, the start
 * point nearest by x becomes the lane: the item is moved there and the lane is written into the
 * shared lane array of the war_speed_datahandle on the Datas object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class War_speed_drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler{
    Vector3 position;
    float m_distance;
    private GameObject[] answer;
    private GameObject[] start_point;
    /// <summary>
    /// Chooses which of the four answer objects this handle follows and which entry of food_lanes
    /// it writes; that array holds three entries, so index must stay within 0 to 2.
    /// </summary>
    public int index;
    private GameObject m_data;
    /// <summary>
    /// True while not dragging; Update snaps the handle onto its item only in this state.
    /// </summary>
    private bool m_update=true;
    // Start is called before the first frame update
    void Start()
    {
        RectTransform currentRect = gameObject.GetComponent<RectTransform>();
        position = new Vector3();
        answer = new GameObject[4];
        answer[0] = GameObject.Find("Answers/item_1");
        answer[1] = GameObject.Find("Answers/item_2");
        answer[2] = GameObject.Find("Answers/item_3");
        answer[3] = GameObject.Find("Answers/item_4");
        start_point = new GameObject[4];
        start_point[0] = GameObject.Find("Answers/start_point1");
        start_point[1] = GameObject.Find("Answers/start_point2");
        start_point[2] = GameObject.Find("Answers/start_point3");
        start_point[3] = GameObject.Find("Answers/start_point4");
        m_data = GameObject.Find("Datas");
        position.x = currentRect.position.x;
        position.y = currentRect.position.y;
        position.z = currentRect.position.z;
        m_distance = Screen.currentResolution.width / 800.0f * currentRect.sizeDelta.x*0.8f;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_update)
        {
           
            gameObject.transform.position = answer[index].transform.position;
        }
    }
    void FixedUpdate() {

    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_update = false;
        SetDraggedPosition(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        
        SetDraggedPosition(eventData);
        
       
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        RectTransform currentRect = gameObject.GetComponent<RectTransform>();
        // 9000 is the starting best distance, so lane 0 is kept if no start point is closer.
        // Example: the handle at x 310 with start points at 100, 300, 500 and 700 gives distances
        // 210, 10, 190 and 390, so lane 1 wins.
        float m_length_min = 9000;
        int m_length_index=0;
        for(int i=0;i!=4;i++){
            float a=currentRect.position.x-start_point[i].transform.position.x;
            if (a < 0)
            {
                a = a * -1;
            }
            if (a < m_length_min)
            {
                m_length_min = a;
                m_length_index = i;
            }
        }
        // Only x changes, so the item keeps its height in its fall while it switches lanes.
        answer[index].transform.position = new Vector3(start_point[m_length_index].transform.position.x,answer[index].transform.position.y,answer[index].transform.position.z);
        m_data.GetComponent<war_speed_datahandle>().food_lanes[index] = m_length_index;
        currentRect.position = answer[index].transform.position ;
        m_update = true;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform currentRect = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // The handle moves only when the screen point can be projected onto the rectangle's plane;
        // otherwise it stays where it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(currentRect, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            currentRect.position = globalMousePos;
        }
    }
}
