using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class titletostart_samsung : MonoBehaviour
{
    private string m_info = "Nothing";
    private int time;
    // Start is called before the first frame update
    void Start()
    {
        if (!IsCorrect())
        {
            Application.Quit();
        }
        Checkdata();
        StartCoroutine(IGetData());
        TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID", "samsung");
    }


    private void Checkdata()
    {
        System.DateTime now = System.DateTime.Now;
        DateTime check_time = new DateTime(2020,1, 11, 12, 0, 0);
        if (check_time < now)
        {
            PlayerPrefs.SetInt("ad", 1);
        }
    }

    private IEnumerator IGetData()
    {
        WWW www = new WWW("https://blog.example/article/details/version");
        yield return www;
        if (www.error != null)
        {
            m_info = "error";
            yield break;
        }
        m_info = www.text;

        int index = m_info.LastIndexOf("????v");
        if (index > 1)
        {
            string version = m_info.Substring(index + 5, 3);
            if ("1.1" != version)
            {
                try
                {
                    PlayerPrefs.SetInt("ad", 1);
                   
                }
                catch (Exception)
                {

                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        time++;
        if (this.time > 75)
        {
            SceneManager.LoadScene("start");
        }
    }
    public bool IsCorrect()
    {
        try
        {
            AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = unityPlayer.Call<AndroidJavaObject>("getPackageManager");
            string packageName = unityPlayer.Call<string>("getPackageName");
            int GET_SIGNATURES = packageManager.GetStatic<int>("GET_SIGNATURES");
            AndroidJavaObject[] signatures = packageManager.Call<AndroidJavaObject>("getPackageInfo",
                packageName, GET_SIGNATURES).Get<AndroidJavaObject[]>("signatures");
            if (signatures != null && signatures.Length > 0)
            {
                int hashCode = signatures[0].Call<int>("hashCode");

                //public_certificate_hash
                int public_certificate_hash = -1353898429;

                if (hashCode != public_certificate_hash)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        catch (Exception)
        {

        }
        return true;
    }
}
