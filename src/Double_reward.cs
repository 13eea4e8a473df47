/*
 * Handles the reward button. A click pauses the level, fills the star preview from the highest
 * category star count, and shows an upgrading overlay. When the "ad" preference key exists, it
 * also starts a splash ad through the Android activity. FixedUpdate then waits for the first of
 * four endings: ads not allowed, the splash reporting it is done, 300 fixed steps passing, or a
 * failed call. Each ending hides the overlay and calls Double_datahandle.reward, and all but the
 * first also hide the splash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Double_reward : MonoBehaviour  {
    bool allow_showad;
	AndroidJavaClass					mAndroidJavaClass                   ;
	AndroidJavaObject					mAndroidJavaObject                  ;
    bool check_award;
    /// <summary>
    /// Height in pixels passed to showSplashAd.
    /// </summary>
    int splash_height;
    public GameObject[] stars;
    public Sprite m_star_pic;
    GameObject upgrading_background;
    GameObject upgrading;
    GameObject m_data;
    Button m_start;
    int time_count;
	// Use this for initialization
	void Start () {
        allow_showad = PlayerPrefs.HasKey("ad");
        m_start = GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        upgrading_background = GameObject.Find("Answers/upgrading_background");
        upgrading = GameObject.Find("Answers/upgrad_image");
        m_data = GameObject.Find("Datas");
        time_count = 0;

        int screen_width = Screen.width;
        int screen_height = Screen.height;
        // Example: 1080x2340 has a ratio of about 2.17, so 1080*5/3*0.2 = 360 is taken off, giving
        // 1980; 1080x1620 has a ratio of 1.5 and keeps the full 1620.
        if ((double)screen_height / screen_width >= 5.0 / 3.0)
        {
            splash_height = screen_height - (int)(screen_width * 5.0 / 3.0 * 0.2);
        }
        else
        {
            splash_height = screen_height;
        }

    }

	// Update is called once per frame
	void Update () {
		
	}

    private void FixedUpdate()
    {
        // check_award is set only at the end of OnClick, so nothing happens here until the button
        // is clicked.
        if (!check_award)
        {
            return;
        }
        //不允许显示广告
        if (!allow_showad)
        {
            // Without ads, the reward is given on the first fixed step after the click.
            time_count = 0;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            check_award = false;

            m_data.GetComponent<Double_datahandle>().reward();
            
            return;
        }

        //有广告,增加一个时间线条，时间走完，强制终止。
        time_count ++;
        // At the default 0.02 s fixed step, 300 steps are about six seconds.
        if (time_count > 300)
        {
            time_count = 0;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            check_award = false;

            m_data.GetComponent<Double_datahandle>().reward();

           
            end_ad();//强制终止
            return;
        }


        try
        {
            // A false status from the activity ends the wait and gives the reward.
            if(!mAndroidJavaObject.Call<bool>("getsplashstatus"))
            {
                time_count = 0;
                upgrading_background.transform.localScale = Vector3.zero;
                upgrading.transform.localScale = Vector3.zero;
                check_award = false;

                m_data.GetComponent<Double_datahandle>().reward();

                end_ad();//终止
                return;
            }
        }
        catch(System.Exception e)
        {
            // Also reached when start_ad failed and mAndroidJavaObject is still null, since
            // calling a method on null throws; the reward is still given.
            time_count = 0;
            upgrading_background.transform.localScale = Vector3.zero;
            upgrading.transform.localScale = Vector3.zero;
            check_award = false;

            m_data.GetComponent<Double_datahandle>().reward();
            //强制终止
            end_ad();
        }
        
    }

    void start_ad()
    {
        try
        {
            mAndroidJavaClass                   = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//实例化对象，绑定到当前调用这个脚本的主角色
            mAndroidJavaObject                  =   mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");//在上面的的类中的一个对象，指向对应的java静态的某个动作的功能

            
            // The banner is hidden before the splash is shown; exceptions are caught here, which
            // leaves the failure to surface in FixedUpdate's polling.
            mAndroidJavaObject.Call("hideBannerAd");     
            mAndroidJavaObject.Call( "showSplashAd",splash_height);            
        }
        catch (System.Exception e)
        { }
    }

    void end_ad()
    {
        try
        {
            mAndroidJavaObject.Call("hideSplashAd");
        }
        catch (System.Exception e)
        { }
    }
    public void OnClick()
    {
        // Pausing stops the board timer so the overtime redeal cannot fire while the reward is
        // pending; reward restarts it later.
        m_data.GetComponent<Double_datahandle>().pauselevel();
        
        gameObject.GetComponent<Animator>().Play("idle",0,0);

        TalkingDataPlugin.TrackEventWithLabel(SceneManager.GetActiveScene().name, "reward");

        int max_star = 0;
        //找出最大数值
        for (int i = 0; i != 4; i++)
        {
            if (m_data.GetComponent<Double_datahandle>().star[i] > max_star)
            {
                max_star = m_data.GetComponent<Double_datahandle>().star[i];
            }
        }
        

        //1. 一行显示
        for(int i = 0; i != 5; i++)
        {
            // Row one fills max_star-1 stars and row two fills max_star; with max_star 3, stars 0
            // and 1 and stars 5 to 7 get the filled sprite. Slots are never set back to empty
            // here.
            if(i<max_star-1)
            {
                stars[i].GetComponent<Image>().sprite = m_star_pic;
            }
        }
        //2. 两行显示
        for (int i = 0; i != 5; i++)
        {
            if (i <= max_star - 1)
            {
                stars[i+5].GetComponent<Image>().sprite = m_star_pic;
            }
        }

        upgrading_background.transform.localScale = Vector3.one;
        upgrading.transform.localScale = Vector3.one;
        if (allow_showad)
        {
            start_ad();
        }
        
        // Set last, so polling starts only after the overlay and ad are set up.
        check_award = true;
    }
}
