/*
 * Shows the first N children of its object, where N is read from PlayerPrefs under check_string or
 * check_string_pingban, chosen by the same height-to-width test against 1/0.6.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class starshowtwo : MonoBehaviour
{
    public string check_string = "notuse";
    public string check_string_pingban = "notuse";
    // Start is called before the first frame update
    void Start()
    {
        int windows_x = Screen.width;
        int windows_y = Screen.height;
        double line = (double)windows_y / windows_x;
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
        // Each index below the stored count is looked up, so the count must not exceed the child
        // count; with no key, every child keeps its scale.
        int num = PlayerPrefs.GetInt(check_string);
        for(int i = 0; i != num; ++i) {
            this.transform.GetChild(i).localScale = Vector3.one;
        }
    }
    //检查并处理数据
    void Checkdata_pingban()
    {
        if (!PlayerPrefs.HasKey(check_string_pingban))
        {
            return;
        }
        int num = PlayerPrefs.GetInt(check_string_pingban);
        for (int i = 0; i != num; ++i)
        {
            this.transform.GetChild(i).localScale = Vector3.one;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
