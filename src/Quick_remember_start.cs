/*
 * Hides the pass-criteria panel, then asks the Quick_remember_datahandle on the Datas object to
 * lay out the screen and then set the answers, in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Quick_remember_start : MonoBehaviour {

	private Button m_start;
	private GameObject start_level_panel;
	private GameObject m_data;
	// Use this for initialization
	void Start () {
		m_start = GetComponent<Button>();
		m_start.onClick.AddListener(OnClick);
		m_data = GameObject.Find ("Datas");
		start_level_panel = GameObject.Find ("Answers/pass_criteria");
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void OnClick()
	{
		start_level_panel.transform.localScale = Vector3.zero;
		m_data.GetComponent<Quick_remember_datahandle> ().setimagelayout();
		m_data.GetComponent<Quick_remember_datahandle> ().setAnswers();
	}
}
