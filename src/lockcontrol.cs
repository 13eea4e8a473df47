using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class lockcontrol : MonoBehaviour
{
    public string check_string;
    // Start is called before the first frame update
    void Start()
    {
        Checkdata();

    }
    //检查并处理数据
    void Checkdata() {
        // Only the key's presence counts. Its stored value is ignored.
        if (!PlayerPrefs.HasKey(check_string))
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
