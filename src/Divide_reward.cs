/*
 * Runs the reward button: a click pauses the level, fills two rows of star images from the highest
 * category star count and shows an upgrading overlay. If the ad key exists in PlayerPrefs, it also
 * asks the Android activity for a splash ad. FixedUpdate then waits until the ad ends, 300 fixed
 * steps pass or a status call fails, hides the overlay and calls reward on Divide_datahandle.
 * Without the key, it does so on the first step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Divide_reward : MonoBehaviour
{
    bool allow_showad;

    /// <summary>
    /// Set by OnClick; FixedUpdate does nothing until it is true, and clears it once reward has
    /// been called.
    /// </summary>
    bool check_award;
    int splash_height;

    public GameObject[] stars;
    public Sprite m_star_pic;


    GameObject upgrading_background;
    GameObject upgrading;
    GameObject m_data;
    Button m_start;
    int time_count;

    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;

    // Use this for initialization
    void Start()
    {
        allow_showad = PlayerPrefs.HasKey("ad");
        m_start = this.GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);


        m_data = GameObject.Find("Datas");
        time_count = 0;

        upgrading_background = GameObject.Find("Answers/upgrading_background");
        upgrading = GameObject.Find("Answers/upgrad_image");

        m_data = GameObject.Find("Datas");

        int tempWidth = Screen.width;
        int tempHeight = Screen.height;

        // On screens at least 5:3 tall, the splash height leaves out a band of 20% of width*5/3;
        // e.g. 1080x2340 gives 2340 - 360 = 1980, while shorter screens use the full height.
        if (tempHeight * 1.0 / tempWidth >= 5.0 / 3)
        {
            splash_height = tempHeight-(int)(tempWidth * 5.0 / 3 * 0.2);
        }
        else
        {
            splash_height = tempHeight;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (!check_award)
            return;
        if (!allow_showad)
        {
            time_count = 0;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            check_award = false;
            m_data.GetComponent<Divide_datahandle>().reward();
            return;
        }
        time_count++;
        // Past 300 fixed steps, six seconds at the default step, the reward goes ahead whether or
        // not the ad has closed.
        if (time_count > 300)
        {
            time_count = 0;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            check_award = false;
            m_data.GetComponent<Divide_datahandle>().reward();
            end_ad();
            return;
        }
        try
        {
            if(!mAndroidJavaObject.Call<bool>("getsplashstatus"))
            {
                time_count = 0;
                upgrading_background.transform.localScale = Vector3.zero;
                upgrading.transform.localScale = Vector3.zero;
                check_award = false;
                m_data.GetComponent<Divide_datahandle>().reward();
                end_ad();
            }
        }
        catch (System.Exception e)
        {
            // A failed status call, for example on a null activity object after start_ad failed,
            // also ends the wait and grants the reward.
            time_count = 0;
            check_award = false;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            m_data.GetComponent<Divide_datahandle>().reward();
            end_ad();
        }
    }


    void start_ad()//开启安卓开屏广告
    {
        try
        {
            mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            mAndroidJavaObject.Call("hideBannerAd");
            mAndroidJavaObject.Call("showSplashAd",splash_height);
        }
        catch (System.Exception e)
        {
        }
    }

    void end_ad()//关闭开屏广告
    {
        try
        {
            mAndroidJavaObject.Call("hideSplashAd");
        }
        catch (System.Exception e)
        {
        }
    }

    public void OnClick()
    {
        m_data.GetComponent<Divide_datahandle>().pauselevel();
        this.GetComponent<Animator>().Play("idle", 0, 0);
        TalkingDataPlugin.TrackEventWithLabel(SceneManager.GetActiveScene().name, "reward");

        int temp = 0;
        for(int i=0;i!=4;++i)
        {
            if (m_data.GetComponent<Divide_datahandle>().star[i] > temp)
                temp = m_data.GetComponent<Divide_datahandle>().star[i];
        }

        // The upper row fills temp-1 stars and the lower row fills temp; e.g. a top count of 3
        // fills stars[0..1] and stars[5..7], so stars needs ten entries.
        for(int i=0;i!=5;++i)
        {
            if (i < temp - 1)
                stars[i].GetComponent<Image>().sprite = m_star_pic;
        }
        for (int i = 0; i != 5; ++i)
        {
            if(i<= temp - 1)
                stars[i+5].GetComponent<Image>().sprite = m_star_pic;
        }

        upgrading_background.transform.localScale = Vector3.one;
        upgrading.transform.localScale = Vector3.one;
        if (allow_showad)
        {

            start_ad();//调用安卓接口启动闪屏广告
        }
        check_award = true;
    }
}
