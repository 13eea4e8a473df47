/*
 * Hooks this button to starting a level: a click hides the pass-criteria panel by scaling it to
 * zero, then calls startlevel on the Divide_datahandle component of the Datas object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Divide_start : MonoBehaviour
{
	// Use this for initialization
	Button m_start;
    GameObject start_level_panel;
    GameObject m_data;
	void Start () {
        m_start = GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        // Both lookups run once in Start, so the objects must already exist when the scene starts.
        m_data = GameObject.Find("Datas");
        start_level_panel = GameObject.Find("Answers/pass_criteria");
    }

	// Update is called once per frame
	void Update () {
		
	}
    public void OnClick()
    {
        start_level_panel.transform.localScale = Vector3.zero;
        m_data.GetComponent<Divide_datahandle>().startlevel();
    }
}
