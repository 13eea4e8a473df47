using UnityEngine;
using UnityEngine.UI;
//处理方法绑定的按键
public class Double_speed_judgeanswers : MonoBehaviour {
    /// <summary>
    /// Tile slot passed to Judgeanswers. It must match this button's position in garbage_pairs.
    /// </summary>
    public int index;
    //开始按钮的指针
    private Button m_start;
    private GameObject m_data;
    private GameObject[] answer;
    // Start is called before the first frame update
    void Start() {
        m_start = this.GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        // Needs an object named "Datas" with Double_speed_datahandle on it in the scene.
        m_data = GameObject.Find("Datas");
    }
    // Update is called once per frame
    void Update() {

    }
    //方法实现按钮功能
    public void OnClick() {
        // The component is looked up on every click rather than cached.
        m_data.GetComponent<Double_speed_datahandle>().Judgeanswers(index);
    }
}
