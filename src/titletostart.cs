using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class titletostart : MonoBehaviour
{
    private int time;
    public string channel = "others";
    private string check_url;
    private string huawei_url = "http://ads.example/ad/gh.txt";
    private string vivo_url = "http://ads.example/ad/gv.txt";
    public int end_year = 2020;
    public int end_month = 12;
    public int end_day = 30;
    private string m_info = "Nothing";
    AndroidJavaObject mAndroidJavaObject;
    AndroidJavaClass mAndroidJavaClass;

    void Start()
    {
       
        if (!IsCorrect())
        {
            Application.Quit();
        }
        if ("huawei" == channel)
        {
            check_url = huawei_url;
        }
        if ("vivo" == channel)
        {
            check_url = vivo_url;
        }

        TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID", channel);
        PlayerPrefs.SetString("channel", channel);
     
        try
        {
            mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

        }
        catch (Exception) { }
        if (PlayerPrefs.HasKey("ad"))
        {
            try
            {
                mAndroidJavaObject.Call("showSplashAd");
            }
            catch (Exception) { }
        }
        else
        {
            if ("huawei" == channel || "vivo" == channel)
            {
                huawei_check();
            }
            else
            {
                showad();
            }
          
        }  
		
    }
    void Update()
    {


    }

    private void FixedUpdate()
    {
        time++;
        if (this.time > 100)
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


    private void huawei_check()
    {
        Checkdata();
    }

    private void Checkdata()
    {
        DateTime now = DateTime.Now;
        DateTime check_time = new DateTime(this.end_year, this.end_month, this.end_day, 12, 0, 0);
        if (check_time < now)
        {
            showad();
            return;
        }

        StartCoroutine(IGetData());
    }

    private IEnumerator IGetData()
    {
        UnityWebRequest uwr = UnityWebRequest.Get(check_url);
        yield return uwr.SendWebRequest();
        if (uwr.isHttpError || uwr.isNetworkError)
        {
            skipad();
            yield break;


        }
        try
        {
            m_info = uwr.downloadHandler.text;


            int index = m_info.LastIndexOf("qxqmabcdefg0987654321009-");
            if (index >= 0)
            {
                string mark = m_info.Substring(index + 25, 1);
                if ("Y" == mark)
                {
                    showad();
                    yield break;
                }
                else
                {
                    skipad();
                    yield break;
                }
            }
            else
            {
                skipad();
            }

        }
        catch (Exception)
        {
            skipad();
        }
    }


    private void skipad()
    {
        SceneManager.LoadScene("start");
    }

    private void showad()
    {
        PlayerPrefs.SetInt("ad", 1);
        try
        {
            mAndroidJavaObject.Call("showSplashAd");
        }
        catch (Exception) { }
    }
}
