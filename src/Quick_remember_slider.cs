/*
 * Toggles the small category icons from a slider: a value that truncates to 0 hides them, and any
 * other value shows them through Quick_remember_datahandle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quick_remember_slider : MonoBehaviour
{
    Slider sd;
    GameObject m_data;
    // Start is called before the first frame update
    void Start()
    {
        sd = this.GetComponent<Slider>();
        sd.onValueChanged.AddListener(delegate (float value) { onValuechange(value); });
        m_data = GameObject.Find("Answers/Datas");
    }
    void onValuechange(float value)
    {
        // The cast truncates, so 0.9 still counts as off.
        int v = (int)sd.value;
        if (v==0)
        {
            m_data.GetComponent<Quick_remember_datahandle>().hideicon();
        }
        else
        {
            m_data.GetComponent<Quick_remember_datahandle>().showicon();
        }
       
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
