/*
 * A close button that logs a TalkingData event labelled "thanks" under the active scene name, then
 * calls close_awardpanel on Double_datahandle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Double_close: MonoBehaviour{
	// Use this for initialization
	GameObject m_data;
    Button m_start;
	void Start () {
        m_start = GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        m_data = GameObject.Find("Datas");
    }

	// Update is called once per frame
	void Update () {
		
	}
    public void OnClick()
    {
        // The event is logged before the panel call, so every click is recorded.
        TalkingDataPlugin.TrackEventWithLabel(SceneManager.GetActiveScene().name, "thanks");
        m_data.GetComponent<Double_datahandle>().close_awardpanel();

    }
}
