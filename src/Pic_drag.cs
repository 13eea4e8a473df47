/*
 * Lets a UI image be dragged along the vertical only. Start saves the starting position once, and
 * both begin-drag and drag events move the RectTransform to the pointer's world point, then put
 * back the saved x.
 */
using UnityEngine;
using UnityEngine.EventSystems;
//移动图片的坐标类
public class Pic_drag : MonoBehaviour ,IBeginDragHandler , IDragHandler, IEndDragHandler{
    //物块的位置初始化后不可改变
    private Vector3 position;
    private GameObject m_data;
    // Start is called before the first frame update
    void Start()
    {
        RectTransform dragRectTransform = gameObject.GetComponent<RectTransform>();
        position = new Vector3();
        m_data = GameObject.Find("Datas");
        position.x = dragRectTransform.position.x;
        position.y = dragRectTransform.position.y;
        position.z = dragRectTransform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
    }
    private void FixedUpdate()
    {
        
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
        
    }
    private void SetDraggedPosition(PointerEventData eventData)
    {
        
        RectTransform dragRectTransform = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // If the pointer ray misses the rectangle's plane, no point is produced and the image
        // stays where it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dragRectTransform, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            dragRectTransform.position = globalMousePos;
            // Setting the full point first and then overwriting x keeps only the pointer's y and
            // z.
            dragRectTransform.position = new Vector3(position.x, dragRectTransform.position.y, dragRectTransform.position.z);
        }
    }
}
