/*
 * Drives the star-upgrade button. A click pauses the round and shows the upgrade panel with the
 * star rows before and after. When the "ad" key exists, the click also hides the banner and opens
 * a splash ad. FixedUpdate then waits for the ad to close, a 300-step timeout or a Java error; on
 * any of these it hides the panel, calls reward on the data handler and closes the ad. Without the
 * key, the reward is given on the next fixed step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Quick_remember_reward : MonoBehaviour
{
    bool allow_showad;
    /// <summary>
    /// Set by OnClick and cleared by whichever FixedUpdate path grants the reward, so each click
    /// rewards once.
    /// </summary>
    bool check_award;
    /// <summary>
    /// Height passed to showSplashAd.
    /// </summary>
    int splash_height;
    public GameObject[] stars;
    public Sprite m_star_pic;
    GameObject upgrading_background;
    GameObject upgrading;
    GameObject m_data;
    Button m_start;

    int time_count = 0;

    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;
    // Start is called before the first frame update
    void Start()
    {
    
        allow_showad = PlayerPrefs.HasKey("ad");
        m_start = this.GetComponent<Button>();
        m_start.onClick.AddListener(delegate () { this.OnClick(); });
        m_data = GameObject.Find("Datas");
        time_count = 0;
        upgrading_background = GameObject.Find("Answers/upgrading_background");
        upgrading = GameObject.Find("Answers/upgrad_image");
        m_data = GameObject.Find("Datas");
        int screen_width = Screen.width;
        int screen_height = Screen.height;
        double ratio = screen_height * 1.0/ screen_width;
        // On screens at least 5:3 tall, a third of the width (width × 5/3 × 0.2) is taken off the
        // height; for example 1080 × 2160 gives 2160 − 360 = 1800. Shorter screens use the full
        // height.
        if(ratio>=5.0/3.0)
        {
            splash_height = screen_height- (int)(screen_width * 5.0 / 3.0 * 0.2);
        }
        else
        {
            splash_height = screen_height;
        }
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void FixedUpdate()
    {
        if (!check_award) return; 
        if(!allow_showad)
        {
            
                time_count = 0;
                upgrading_background.transform.localScale = Vector3.zero;
                upgrading.transform.localScale = Vector3.zero;

                check_award = false;
                m_data.GetComponent<Quick_remember_datahandle>().reward();
           
        }
        else
        {
            time_count++;
            // Timeout path; it returns so the reward is granted only once.
            if (time_count > 300)
            {
                time_count = 0;
                upgrading_background.transform.localScale = Vector3.zero;
                upgrading.transform.localScale = Vector3.zero;

                check_award = false;
                m_data.GetComponent<Quick_remember_datahandle>().reward();
                end_ad();
                return;
            }

            try
            {
                // getsplashstatus is polled every step, and false is taken to mean the ad is gone.
                bool exit_ad = mAndroidJavaObject.Call<bool>("getsplashstatus");
                if (!exit_ad)
                {
                    time_count = 0;
                   
                        upgrading_background.transform.localScale = Vector3.zero;
                        upgrading.transform.localScale = Vector3.zero;

                        check_award = false;
                        m_data.GetComponent<Quick_remember_datahandle>().reward();
                    
                    end_ad();
                }
            }
            catch (System.Exception)
            {
                time_count = 0;
                check_award = false;
                upgrading_background.transform.localScale = Vector3.zero;
                upgrading.transform.localScale = Vector3.zero;
                m_data.GetComponent<Quick_remember_datahandle>().reward();
                end_ad();

            }
        }
    }
    void start_ad()
    {
        try
        {
           
           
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
        m_data.GetComponent<Quick_remember_datahandle>().pauselevel();
        this.GetComponent<Animator>().Play("idle", 0, 0);
        TalkingDataPlugin.TrackEventWithLabel(SceneManager.GetActiveScene().name, "reward");
        int max_star = 0;
        for (int i = 0; i != 4; i++)
        {
            if (m_data.GetComponent<Quick_remember_datahandle>().star[i] > max_star)
            {
                max_star = m_data.GetComponent<Quick_remember_datahandle>().star[i];
            }
        }
        for (int i = 0; i != 5; i++)
        {
            // This method only fills stars; none are set empty here.
            if (i < (max_star - 1))
            {
                stars[i].GetComponent<Image>().sprite = m_star_pic;
            }

        }
        for (int i = 0; i != 5; i++)
        {
            // The second row of stars shows max_star stars and the first row max_star - 1, before and
            // after the upgrade; stars needs 10 entries.
            if (i <= max_star - 1)
            {
                stars[i + 5].GetComponent<Image>().sprite = m_star_pic;
            }

        }
        upgrading_background.transform.localScale = Vector3.one;
        upgrading.transform.localScale = Vector3.one;

        if (allow_showad)
        {
            start_ad();
        }
        // Set last, after the panel and ad are started, so waiting begins on the next fixed step.
        check_award = true;
        

    }
}
