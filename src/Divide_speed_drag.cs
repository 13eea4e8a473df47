/*
 * Lets the player drag the item and judges where it is dropped. Four answer slots are found by
 * path in the order reuse, kitchen, harm, other, and index, set by Divide_speed_datahandle, picks
 * the correct one. A drop within m_distance of the correct slot hides the item and reports a
 * correct answer; a drop near any other slot reports a wrong one. Either way the item then returns
 * to its remembered home position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Divide_speed_drag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Home position in world space, read once in Start and restored after every drop.
    /// </summary>
    Vector3                     position;
    float                       m_distance;
    GameObject[]                answer;
    public int index;
    GameObject m_data;

    int update_time = 0;


    bool update_pos = true;
    // Use this for initialization
    void Start () {
        RectTransform rect_trans = gameObject.GetComponent<RectTransform>();
        position = new Vector3();
        answer = new GameObject[4];

        answer[0] = GameObject.Find("Answers/reuse");
        answer[1] = GameObject.Find("Answers/kitchen");
        answer[2] = GameObject.Find("Answers/harm");
        answer[3] = GameObject.Find("Answers/other");

        m_data = GameObject.Find("Datas");

        position.x = rect_trans.position.x;
        position.y = rect_trans.position.y;
        position.z = rect_trans.position.z;
        // The hit radius scales with screen width against an 800-pixel reference; a
        // 1600-pixel-wide screen and an item width of 100 give 1600/800*100*0.8 = 160.
        m_distance = Screen.width / 800.0f * rect_trans.sizeDelta.x* 0.8f;
       
    }

    // Update is called once per frame
    void Update () {
		
	}
    private void FixedUpdate()
    {
        if (update_pos)
        {
            update_time++;
            // Re-applies the home position once, on the third fixed step, after which update_pos
            // stays false.
            if (update_time > 2)
            {
                RectTransform rect_trans = gameObject.GetComponent<RectTransform>();
                rect_trans.position = position;
                update_pos = false;
            }
            
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        this.SetDraggedPosition(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        this.SetDraggedPosition(eventData);
        
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        RectTransform rect_trans = gameObject.GetComponent<RectTransform>();
        float distance_x;
        float distance_y;
        // Distances are compared squared below, so no square root is needed.
        distance_x = rect_trans.position.x - answer[index].transform.position.x;
        distance_y = rect_trans.position.y - answer[index].transform.position.y;

        //是，消失，答题框得到新状态
        if (distance_x * distance_x + distance_y * distance_y < m_distance * m_distance)
        {
            // Zero scale hides the item until setAnswers restores it for the next round.
            rect_trans.localScale = Vector3.zero;
            answer[index].transform.localScale = Vector3.one;
            answer[index].GetComponent<Animator>().Play("right", 0, 0);
            
            m_data.GetComponent<Divide_speed_datahandle>().smallnextcount();

        }
        //否，回复原状态，判断选择的是否是下面三个选项。
        else
        {
            // Every other slot is tested, so overlapping slots can report more than one wrong
            // answer for a single drop.
            for (int i = 0; i != 4; i++)
            {
                //不能是原来的提示框
                if (index != i)
                {
                    distance_x = rect_trans.position.x - answer[i].transform.position.x;
                    distance_y = rect_trans.position.y - answer[i].transform.position.y;

                    //是,按答错处理
                    if (distance_x * distance_x + distance_y * distance_y < m_distance * m_distance)
                    {
                        m_data.GetComponent<Divide_speed_datahandle>().dealwithwrong();
                    }
                }


            }

        }
        // Runs for hits and misses alike, so the next item starts from home.
        rect_trans.position = position;

    }
    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // If the pointer cannot be mapped onto the item's plane, the item stays where it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }

}
