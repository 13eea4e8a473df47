/*
 * A button that records the page start and loads one of two scenes chosen by screen shape. A
 * height-to-width ratio of at least 5/3 picks nextscene_kuan, otherwise nextscene_pingban;
 * 1080×1920 gives 1.78 and the first, 1536×2048 gives 1.33 and the second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class gotoanytwo : MonoBehaviour {

	private Button m_start;
	private string nextscene="";
	public string nextscene_kuan = "express";
	public string nextscene_pingban = "express_pingban";
	// Use this for initialization
	void Start () {
		m_start = GetComponent<Button>();
		m_start.onClick.AddListener(OnClick);
		int width = Screen.width;
		int height = Screen.height;
		double k = height*1.0/width;
		if (k >= (5.0 / 3.0)) {
			nextscene = nextscene_kuan;
		} else {
			nextscene = nextscene_pingban;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void OnClick()
	{		
		TalkingDataPlugin.TrackPageBegin (nextscene);
		SceneManager.LoadScene(nextscene);
	}
}
