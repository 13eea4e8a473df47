/*
 * Makes one UI item draggable onto four bins found by path in the order other, kitchen, reuse,
 * harm, the same order as the category numbers City_speed_datahandle writes into category. On
 * release it measures the distance to the matching bin and reports a hit to dealwithright with
 * index. It reports dealwithwrong for each other bin in range. In every case it snaps back to the
 * start position captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class City_speed_drag : MonoBehaviour, IEndDragHandler, IDragHandler, IBeginDragHandler
{
    Vector3 position;
    float m_distance;
    GameObject[] answer;
    public int index;
    public int category;

    GameObject m_data;
    // Use this for initialization
    void Start()
    {
        RectTransform trans = gameObject.GetComponent<RectTransform>();
        position = new Vector3();
        answer = new GameObject[4];
        answer[0] = GameObject.Find("Answers/other");
        answer[1] = GameObject.Find("Answers/kitchen");
        answer[2] = GameObject.Find("Answers/reuse");
        answer[3] = GameObject.Find("Answers/harm");

        m_data = GameObject.Find("Datas");
        position.x = trans.position.x;
        position.y = trans.position.y;
        position.z = trans.position.z;

        // The hit radius scales with screen width against an 800-wide reference; e.g. a 1600-pixel
        // screen and a 100-wide item give 160.
        m_distance = Screen.width/800.0f* trans.sizeDelta.x*0.8f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    bool update_pos = true;
    int update_time = 0;
    /// <summary>
    /// Re-applies the saved start position once, on the third fixed step after the object starts,
    /// then stops.
    /// </summary>
    void FixedUpdate()
    {
        if (update_pos)
        {
            update_time += 1;
            if (update_time > 2)
            {
                gameObject.GetComponent<RectTransform>().position = position;
                update_pos = false;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        RectTransform trans = gameObject.GetComponent<RectTransform>();

        float m_x = trans.position.x - answer[category].transform.position.x;
        // Vertical distance counts at 0.4, so the hit zone is an ellipse 2.5 times taller than it
        // is wide.
        float m_y = (trans.position.y - answer[category].transform.position.y)*0.4f;

        if (m_x * m_x + m_y * m_y < m_distance * m_distance)
        {
            answer[category].transform.GetChild(0).gameObject.GetComponent<Animator>().Play("star_show",0,0);
            m_data.GetComponent<City_speed_datahandle>().dealwithright(index);
        }
        else
        {
            // Each other bin in range gives its own dealwithwrong call.
            for (int i=0;i!=4;++i)
            {
                if (category != i)
                {               
                    m_x = trans.position.x - answer[i].transform.position.x;
                    m_y = (trans.position.y - answer[i].transform.position.y)*0.4f;
                    if (m_x * m_x + m_y * m_y < m_distance * m_distance)
                    {
                        m_data.GetComponent<City_speed_datahandle>().dealwithwrong();
                    }
                }
            }
        }
        trans.position = position;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform trans = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // Moves the item only when the pointer maps onto the item's plane; otherwise the item
        // keeps its last position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(trans, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            trans.position = globalMousePos;
        }
    }
}
