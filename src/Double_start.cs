using UnityEngine;
using UnityEngine.UI;
//处理方法绑定的按键
public class Double_start : MonoBehaviour {
    //开始按钮的指针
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
    //方法实现按钮功能
    public void OnClick()
    {
        // Scale 0 hides the pass-criteria panel but keeps it active in the scene.
        start_level_panel.transform.localScale = Vector3.zero;
        // Uses Double_datahandle, not the speed variant, so "Datas" in this scene must carry that
        // component.
        m_data.GetComponent<Double_datahandle>().startlevel();

    }
}
