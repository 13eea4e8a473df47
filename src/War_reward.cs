/*
 * Drives the reward button. A click halts the falling items and shows the award panel with stars
 * for the highest bin. When the "ad" key exists in PlayerPrefs, it also asks the Android activity
 * to show a splash ad. FixedUpdate then polls until the splash closes, the Java call throws, or
 * the tick limit passes. On each of these it hides the panel and the splash and calls
 * war_datahandle.reward, which equalizes the stars and later resumes falling. With no ad key, the
 * reward is granted on the first fixed tick after the click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class War_reward : MonoBehaviour {

    bool allow_showad;
    private bool check_award;

    private int splash_height;
    public GameObject[] stars;
    public Sprite m_star_pic;

    private GameObject upgrading_background;
    private GameObject upgrading;
    private GameObject m_data;
    private Button m_start;
    int time_count;

    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;

    // Use this for initialization
    void Start ()
    {
        allow_showad = PlayerPrefs.HasKey("ad");
        m_start = GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        m_data = GameObject.Find("Datas");

        time_count = 0;

        upgrading_background = GameObject.Find("Answers/upgrading_background");
        upgrading = GameObject.Find("Answers/upgrad_image");
        m_data = GameObject.Find("Datas");
        //获取屏幕宽高
        int screen_width = Screen.width;
        int screen_height = Screen.height;

        //根据屏幕比例，确定广告高度
        //如果真实情况下，宽：高 <= 3：5
        if ((screen_height * 1.0 / screen_width) >= (5.0 / 3.0))
        {
            // Example: a 1080 by 2400 screen has a ratio of about 2.22, so splash_height is 2400
            // minus 1080 * 5/3 * 0.2 = 360, giving 2040. Screens wider than 3:5 use the full
            // height.
            splash_height = screen_height - (int)(screen_width * 5.0 / 3.0 * 0.2);
        }
        //实际比例 > 3：5
        else
        {
            splash_height = screen_height;
        }

    }

    private void Update ()
    {
    }

    private void FixedUpdate()
    {
        // Set only by OnClick and cleared on each path below that calls reward, so one click
        // grants one reward.
        if (!check_award)
            return;

        //如果广告开关没打开则直接播放结算动画
        if(!allow_showad)
        {
            time_count = 0;
            check_award = false;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            m_data.GetComponent<war_datahandle>().reward();
            return;
        }
        
        time_count ++;
        // Timeout of about 300 fixed ticks (6 s at the default 0.02 s step).
        if (time_count > 300)
        {
            time_count = 0;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            check_award = false;
            m_data.GetComponent<war_datahandle>().reward();
            end_ad();
            return;
        }

        try
        {
            //获取状态：开屏是否开启
            bool status = mAndroidJavaObject.Call<bool>("getsplashstatus");

            //如果开屏已经关闭了
            if(!status)
            {
                time_count = 0;
                upgrading_background.transform.localScale = Vector3.zero;
                upgrading.transform.localScale = Vector3.zero;
                check_award = false;
                m_data.GetComponent<war_datahandle>().reward();
                end_ad();
            }
        }
        catch (System.Exception)
        {
            // Also reached when start_ad failed and mAndroidJavaObject is still null, so the award
            // still ends on this tick instead of waiting for the timeout.
            time_count = 0;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            check_award = false;
            m_data.GetComponent<war_datahandle>().reward();
            end_ad();
        }
    }

    void start_ad()
    {
        try
        {
            // Fetches the current Unity activity and keeps it for the polling in FixedUpdate and
            // for end_ad. The banner is hidden before the splash is shown at splash_height.
            mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            mAndroidJavaObject.Call("hideBannerAd");
            mAndroidJavaObject.Call("showSplashAd", splash_height);
        }
        catch (System.Exception)
        {

        }
    }


    void end_ad()
    {
        try
        {
            mAndroidJavaObject.Call("hideSplashAd");
        }
        catch (System.Exception)
        {

        }
    }

    public void OnClick()
    {
        GetComponent<Animator>().Play("idle", 0, 0);
        TalkingDataPlugin.TrackEventWithLabel(SceneManager.GetActiveScene().name, "reward");
        // Stops the falling items; reward sets this back to true 3.5 s after it runs.
        m_data.GetComponent<war_datahandle>().godown = false;

        int max_star = 0;
        for (int i = 0; i != 4; i++)
        {
            if (m_data.GetComponent<war_datahandle>().star[i] > max_star)
                max_star = m_data.GetComponent<war_datahandle>().star[i];
        }

        //背景上方的星星
        for (int i = 0; i != 5; i++)
        {
            // The top row fills max_star - 1 of stars[0..4], while the background row fills
            // max_star of stars[5..9]. With max_star 3, stars 0 and 1 and stars 5, 6 and 7 get the
            // filled sprite. stars therefore needs ten entries.
            if (i < max_star - 1)
                stars[i].GetComponent<Image>().sprite = m_star_pic;

        }

        //背景的星星
        for (int i = 0; i != 5; i++)
        {
            if (i <= max_star - 1)
                stars[i + 5].GetComponent<Image>().sprite = m_star_pic;
        }
        
        upgrading_background.transform.localScale = Vector3.one;
        upgrading.transform.localScale = Vector3.one;
        if(allow_showad)
        {
            start_ad();
        }
        // Arms the FixedUpdate handling once the panel is shown and the ad has been requested.
        check_award = true;
        
    }

    IEnumerator WaitAndshowInterAd(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Relies on mAndroidJavaObject having been set by start_ad.
        mAndroidJavaObject.Call("showInterAd");
    }

}
