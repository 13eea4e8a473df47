/*
 * Ties a slider to the category icons on the board: a value of zero hides them through hideicon,
 * and any other value shows them through showicon.
 */
using UnityEngine;
using UnityEngine.UI;

public class Double_slider : MonoBehaviour{
	// Use this for initialization

    Slider sd;
    GameObject m_data;
    void Start () {
        sd = GetComponent<Slider>();
        sd.onValueChanged.AddListener(onValuechange);

        // Looks up Double_datahandle on the object at path Answers/Datas.
        m_data = GameObject.Find("Answers/Datas");
    }

    private void onValuechange(float arg0)
    {
        // The cast truncates, so any value below 1 counts as zero and hides the icons.
        int i = (int)sd.value;
        if (i == 0)
        {
            m_data.GetComponent<Double_datahandle>().hideicon();
        }
        else
        {
            m_data.GetComponent<Double_datahandle>().showicon();
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
