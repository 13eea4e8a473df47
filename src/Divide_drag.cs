/*
 * Makes the single sorting item draggable onto four bins found by path in the order reuse,
 * kitchen, harm, other, indexed by the category Divide_datahandle writes into index. A release
 * near the matching bin hides the item, shows that bin with its right animation and calls
 * smallnextcount. A release near another bin calls dealwithwrong. In every case the item returns
 * to the start position captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Divide_drag : MonoBehaviour, IEndDragHandler, IDragHandler, IBeginDragHandler
{
    Vector3 position;
    float m_distance;
    GameObject[] answer;
    public int index;

    GameObject m_data;
    // Use this for initialization
    void Start()
    {
        RectTransform trans = gameObject.GetComponent<RectTransform>();
        position = new Vector3();
        answer = new GameObject[4];
        answer[0] = GameObject.Find("Answers/reuse");
        answer[1] = GameObject.Find("Answers/kitchen");
        answer[2] = GameObject.Find("Answers/harm");
        answer[3] = GameObject.Find("Answers/other");

        m_data = GameObject.Find("Datas");
        position.x = trans.position.x;
        position.y = trans.position.y;
        position.z = trans.position.z;

        // The hit radius is the screen width over an 800 reference times 0.8 of the item width;
        // e.g. 160 for a 1600-pixel screen and a 100-wide item.
        m_distance = Screen.width/800.0f* trans.sizeDelta.x*0.8f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    bool update_pos = true;
    int update_time = 0;
    /// <summary>
    /// Re-applies the saved start position once, on the third fixed step, then stops.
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

        float m_x = trans.position.x - answer[index].transform.position.x;
        // Both axes count fully here, so the hit zone is a circle.
        float m_y = trans.position.y - answer[index].transform.position.y;

        if (m_x * m_x + m_y * m_y < m_distance * m_distance)
        {
            // Scale zero hides the item until setAnswers restores it when the next item is dealt.
            trans.localScale = Vector3.zero;
            answer[index].transform.localScale = Vector3.one;
            answer[index].GetComponent<Animator>().Play("right", 0, 0);
            m_data.GetComponent<Divide_datahandle>().smallnextcount();
        }
        else
        {
            // Each other bin in range gives its own dealwithwrong call.
            for (int i=0;i!=4;++i)
            {
                if (index != i)
                {               
                    m_x = trans.position.x - answer[i].transform.position.x;
                    m_y = trans.position.y - answer[i].transform.position.y;
                    if (m_x * m_x + m_y * m_y < m_distance * m_distance)
                    {
                        m_data.GetComponent<Divide_datahandle>().dealwithwrong();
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
        // Follows the pointer only while the pointer maps onto the item's plane.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(trans, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            trans.position = globalMousePos;
        }
    }
}
