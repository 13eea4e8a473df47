/*
 * Lets the player drag one item slot onto the truck. The slot's start position is taken in Start
 * and written back on the third fixed step. During a drag the slot follows the pointer; on
 * release, the drop is judged if the slot is close enough to the truck vertically, and the slot is
 * then sent back to its start position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class Quick_remember_drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 position;
    bool update_pos = true;
    float m_distance;
    GameObject answer;
    /// <summary>
    /// Must match the slot's position in Quick_remember_datahandle.garbage_pairs.
    /// </summary>
    public int index;
    GameObject m_data;
    int update_time;
    // Start is called before the first frame update
    void Start()
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        position = new Vector3();
        answer = GameObject.Find("Answers/car/cars");
        m_data = GameObject.Find("Datas");
        position.x = rt.position.x;
        position.y = rt.position.y;
        position.z = rt.position.z;
        // The hit range scales with screen width against an 800-wide layout; for example, width
        // 1600 with slot width 100 gives 2 × 100 × 0.8 = 160.
        m_distance = Screen.width / 800f * rt.sizeDelta.x * 0.8f;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void FixedUpdate() {
      
        if(update_pos)
        {
            update_time++;
            if(update_time>2)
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
        RectTransform rt = gameObject.GetComponent<RectTransform>();
      
        float diff = rt.position.y- answer.transform.position.y;
        float dis = diff*diff;
        // Only vertical distance counts: the squared test means |dy| < m_distance × √8, about 2.83
        // × m_distance, which is about 453 in that example.
        if (dis<m_distance*m_distance*8)
        {
            m_data.GetComponent<Quick_remember_datahandle>().Judgeanswers(index);
        
        }
        // The slot returns to its start whether or not the drop counted; a right drop hides its
        // item by scale instead.
        rt.position = position;
    }
    void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
  
     
       
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
         
        }
    }
}
