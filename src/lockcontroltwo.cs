/*
 * Hides its object at start when a PlayerPrefs key exists, using check_string on screens whose
 * height is at least 1/0.6 times the width and check_string_pingban otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class lockcontroltwo : MonoBehaviour
{
    public string check_string = "notuse";
    public string check_string_pingban = "notuse";
    // Start is called before the first frame update
    void Start()
    {
        int windows_x = Screen.width;
        int windows_y = Screen.height;
        double line = (double)windows_y / windows_x;
        // 1/0.6 is about 1.667: a 1080x1920 screen gives 1.78 and uses check_string, while
        // 1536x2048 gives 1.33 and uses check_string_pingban.
        if (line >= (1 / 0.6)){
            Checkdata();
        } else{
            Checkdata_pingban();
        }
        
    }
    //检查并处理数据
    void Checkdata() {
        if (!PlayerPrefs.HasKey(check_string))
        {
            return;
        }
        this.transform.localScale = Vector3.zero;
    }
    //检查并处理数据
    void Checkdata_pingban()
    {
        if (!PlayerPrefs.HasKey(check_string_pingban))
        {
            return;
        }
        this.transform.localScale = Vector3.zero;
    }
    // Update is called once per frame
    void Update()
    {
    }
}
