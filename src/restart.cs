using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class restart : MonoBehaviour {

	private Button m_start;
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
		// Reloading by build index resets all scene state, including score and timer.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
}
