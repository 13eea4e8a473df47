using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class showshare : MonoBehaviour {

	private Button m_start;
	public Transform share_panel;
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
		// Panels are shown and hidden by scale rather than by deactivation, so their scripts keep
		// running.
		share_panel.localScale = Vector3.one;
	}
}
