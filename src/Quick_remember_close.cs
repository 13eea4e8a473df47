using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//大框关闭按钮
public class Quick_remember_close : MonoBehaviour
{
    //数据处理对象指针
    private GameObject m_data;
    //最后一个大框点击关闭按钮的指针
    private Button m_start;

    // Start is called before the first frame update
    void Start()
    {
        m_start = this.GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        m_data = GameObject.Find("Datas");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //方法实现按钮功能
    public void OnClick()
    {
        // Logs the close as an event under the current scene's name with the label "thanks",
        // before the panel closes.
        TalkingDataPlugin.TrackEventWithLabel(SceneManager.GetActiveScene().name, "thanks");
        // Expects Quick_remember_datahandle on the "Datas" object in this scene.
        m_data.GetComponent<Quick_remember_datahandle>().close_awardpanel();
    }
}
