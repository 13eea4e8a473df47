using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class gotoany : MonoBehaviour {

	private Button m_start;
	public string nextscene="start";
	// Use this for initialization
	void Start () {
		m_start = GetComponent<Button>();
		m_start.onClick.AddListener(OnClick);
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void OnClick()
	{		
		// Records the page start under the target scene name, paired with TrackPageEnd in
		// gotostart.
		TalkingDataPlugin.TrackPageBegin (nextscene);
		SceneManager.LoadScene(nextscene);
	}
}
