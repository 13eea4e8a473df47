/*
 * Turns a slider into a show/hide switch for the Divide_datahandle indicator icon: a value that
 * truncates to 0 hides it, and any other value shows it at 0.6 scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class Divide_slider : MonoBehaviour
{
    Slider sd;

    GameObject m_data;

    // Use this for initialization
    void Start()
    {
        sd = this.GetComponent<Slider>();
        sd.onValueChanged.AddListener(onValuechange);
        m_data = GameObject.Find("Answers/Datas");
    }

    void onValuechange(float arg0)
    {
        int temp = (int)sd.value;
        if (temp == 0)
            m_data.GetComponent<Divide_datahandle>().hideicon();
        else
        {
            m_data.GetComponent<Divide_datahandle>().showicon();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
