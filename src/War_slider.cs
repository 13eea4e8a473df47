/*
 * Toggles the bin indicator icons from a slider: a value that truncates to 0 hides them through
 * war_datahandle.hideicon, and any other value shows them at half scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class War_slider : MonoBehaviour {
    Slider sd;
    GameObject m_data;
	// Use this for initialization
	void Start () {
        sd = this.gameObject.GetComponent<Slider>();
        sd.onValueChanged.AddListener(onValuechange);
        m_data = GameObject.Find("Datas");
    }

    void onValuechange(float arg0)
    {
		int slider_value = (int)sd.value;
        if (slider_value == 0)
            m_data.GetComponent<war_datahandle> ().hideicon ();
        else
            m_data.GetComponent<war_datahandle> ().showicon ();
    }
	// Update is called once per frame
    void Update () {
		
	}
}
