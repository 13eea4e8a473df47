using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class starshow : MonoBehaviour
{
    public string check_string = "notuse";
    // Start is called before the first frame update
    void Start()
    {
        Checkdata();

    }
    //检查并处理数据
    void Checkdata() {
        if (!PlayerPrefs.HasKey(check_string))
        {
            return;
        }
        // Shows the first num children as stars. A stored count larger than the number of children
        // throws out of range.
        int num = PlayerPrefs.GetInt(check_string);
        for(int i = 0; i != num; ++i) {
            this.transform.GetChild(i).localScale = Vector3.one;
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
