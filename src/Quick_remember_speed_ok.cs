using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Quick_remember_speed_ok : MonoBehaviour {

	private Button m_start;
	private GameObject datas;
	// Use this for initialization
	void Start () {
		m_start = GetComponent<Button>();
		m_start.onClick.AddListener(OnClick);
		datas = GameObject.Find ("Answers/Datas");
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each click sends one truck off; the fourth click ends the round.
	/// </summary>
	public void OnClick()
	{
		datas.GetComponent<Quick_remember_speed_datahandle> ().cars_go ();
	}
}
