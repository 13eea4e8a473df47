using UnityEngine;
using UnityEngine.UI;

public class War_start : MonoBehaviour
{

    private Button m_start;
    private GameObject start_level_panel;
    private GameObject m_data;

    // Start is called before the first frame update
    void Start()
    {
        m_start = this.GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        m_data = GameObject.Find("Datas");
        start_level_panel = GameObject.Find("Answers/pass_criteria");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick()
    {

        // Hides the criteria panel by scaling to zero so it stays active in the hierarchy.
        start_level_panel.transform.localScale = Vector3.zero;
        // Calls war_datahandle on the Datas object, which needs that component or this throws.
        m_data.GetComponent<war_datahandle>().startlevel();
    }
}
