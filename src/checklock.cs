/*
 * Hides the object it is attached to while the stored deadline_time is still later than the
 * current time; with no stored time the object stays visible.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class checklock : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Checkdata();

    }
    //检查并处理数据
    void Checkdata() {
        if (!PlayerPrefs.HasKey("deadline_time")) {
           
            return;
        }
        DateTime from = DateTime.Now;
        if (Convert.ToDateTime(PlayerPrefs.GetString("deadline_time")) > from) {
            this.transform.localScale = Vector3.zero;
        }
    }
}
