using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class War_close : MonoBehaviour
{
    private GameObject m_data;
	private Button m_start;
    // Use this for initialization
    void Start ()
    {
        m_start = this.GetComponent<Button>();
		m_start.onClick.AddListener(OnClick);
        m_data = GameObject.Find("Datas");
    }
	
	// Update is called once per frame
	void Update ()
    {


    }

    public void OnClick()
    {
        TalkingDataPlugin.TrackEventWithLabel(SceneManager.GetActiveScene().name, "thanks");
        m_data.GetComponent<war_datahandle>().close_awardpanel();
        m_data.GetComponent<war_datahandle>().godown = true;
    }
}
