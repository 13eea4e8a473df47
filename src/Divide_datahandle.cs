/*
 * Drives a one-item sorting level: setimagelayout picks a random category 0 to 3 and a sprite from
 * that category's array, setAnswers passes the category to the Divide_drag item, and startlevel
 * runs a per-item timer in FixedUpdate. A right drop arrives as smallnextcount, which pauses the
 * timer, advances the category's star progress, adds a streak-scaled score and deals a new item
 * after half a second. A wrong drop or a timeout resets the streak. reward, called from
 * Divide_reward, lifts every category to the highest star count and restarts the timer 3.5 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Divide_datahandle : MonoBehaviour
{
    int lianji=1;
    //安卓的接口
    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;

    public int count_number;
    public Sprite[] m_images_1;
    public Sprite[] m_images_2;
    public Sprite[] m_images_3;
    public Sprite[] m_images_4;

    public Sprite[] m_garbage_tan;
    public int pass_score=2000;
    public int pass_step_2=50;
    public int pass_step_3=20;

    public GameObject[] m_stars;
    public Sprite m_star_pic;
    public Sprite m_empty_star_pic;
    /// <summary>
    /// Stars earned per category, from 0 to 5, while progress_star counts right drops toward the
    /// next star; m_stars holds five star images per category, with category c at indices c*5 to
    /// c*5+4.
    /// </summary>
    public int[] star;
    int[] progress_star;

    GameObject garbage;
    public GameObject garbage_small_icon;
    public Sprite[] small_icons;

    int score;
    public GameObject score_show;

    public AudioSource fitsound;
    public AudioSource wrongsound;
    public AudioSource endsound;
    public GameObject right_scores;

    /// <summary>
    /// Set by reward when the ad key exists in PlayerPrefs; the next right drop then asks the
    /// Android activity to show its banner.
    /// </summary>
    bool show_banner_again;

    bool show_level_up;
    bool show_binwin_start;
    int show_level_start;
    int bigwin_start;
    Animator bigsweet;
    Animator awardsweet;

    public GameObject[] big_light_show;
    public Transform button_award;
    public GameObject[] award_garbage_star;
    int steps;

    GameObject pass_level_image;
    Transform[] pass_level_stars;

    /// <summary>
    /// Inspector switch for the timer; start_circle_count pauses and resumes it, and
    /// time_circle_count counts fixed steps for the current item.
    /// </summary>
    public bool time_circle;
    public GameObject time_animation;
    bool start_circle_count;
    int time_circle_count;

    public Transform show_indicator;
    // Use this for initialization
    void Start()
    {
        pass_level_image = GameObject.Find("Answers/pass_level");
        pass_level_stars = new Transform[3];
        pass_level_stars[0] = GameObject.Find("Answers/pass_level/bigaward_panel/star_1").transform;
        pass_level_stars[1] = GameObject.Find("Answers/pass_level/bigaward_panel/star_2").transform;
        pass_level_stars[2] = GameObject.Find("Answers/pass_level/bigaward_panel/star_3").transform;

        star = new int[4];
        progress_star = new int[4] ;
        for (int i=0;i!=4;++i)
        {
            star[i] = 0;
            progress_star[i] = 0;
        }

        garbage = GameObject.Find("Answers/garbage");
        bigsweet = GameObject.Find("Answers/gamewin").GetComponent<Animator>();
        awardsweet = GameObject.Find("Answers/awardwin").GetComponent<Animator>();

        // setimagelayout must run first, since setAnswers copies the count_number it picks.
        setimagelayout();
        setAnswers();
        startlevel();
    }

    public void startlevel()
    {
        start_circle_count = true;
        if(time_circle)
            time_animation.GetComponent<Animator>().Play("time_circle",0,0);
    }
    public void pauselevel()
    {
        start_circle_count = false;
        if (time_circle)
            time_animation.GetComponent<Animator>().Play("idle", 0, 0);
    }
    public void showicon()
    {
        show_indicator.localScale = new Vector3(0.6f, 0.6f, 1);
    }

    public void hideicon()
    {
        show_indicator.localScale = Vector3.zero;
    }

    void FixedUpdate()
    {
        if (!time_circle|| !start_circle_count)
            return;

        time_circle_count++;
        // Past 330 fixed steps, about 6.6 seconds at the default 0.02 s step, the item counts as
        // timed out.
        if (time_circle_count > 330)
        {
            overtime();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void setAnswers()
    {
        // The item's index becomes the category, which Divide_drag uses to pick its target bin.
        garbage.GetComponent<Divide_drag>().index = count_number;
        garbage.transform.localScale = Vector3.one;
    }

    void setimagelayout()
    {
        count_number = Random.Range(0, 4);
        int temp_random;
        switch (count_number)
        {
            case 0:
                temp_random = Random.Range(0, m_images_1.Length);
                garbage.GetComponent<Image>().sprite = m_images_1[temp_random];
                garbage_small_icon.GetComponent<Image>().sprite = small_icons[0];
                break;
            case 1:
                temp_random= Random.Range(0, m_images_2.Length);
                garbage.GetComponent<Image>().sprite = m_images_2[temp_random];
                // Kitchen items use the fifth small icon when the kitchen_index preference is 1.
                if (PlayerPrefs.GetInt("kitchen_index") == 1)
                    garbage_small_icon.GetComponent<Image>().sprite = small_icons[4];
                else
                    garbage_small_icon.GetComponent<Image>().sprite = small_icons[1];
                break;
            case 2:
                temp_random = Random.Range(0, m_images_3.Length);
                garbage.GetComponent<Image>().sprite = m_images_3[temp_random];
                garbage_small_icon.GetComponent<Image>().sprite = small_icons[2];
                break;
            case 3:
                temp_random = Random.Range(0, m_images_4.Length);
                garbage.GetComponent<Image>().sprite = m_images_4[temp_random];
                garbage_small_icon.GetComponent<Image>().sprite = small_icons[3];
                break;
            default:
                break;
        }
    }

    public void reward()
    {
        // Highest star count over the four categories; e.g. stars of 1, 3, 0, 2 give 3, and every
        // category is then set to 3 with its progress cleared.
        int star_index = 0;
        for(int i=0;i!=4;++i)
        {
            if (star [i]> star_index)
                star_index = star[i];
        }

        for (int i = 0; i != 4; ++i)
        {
            star[i] = star_index;
            progress_star[i] = 0;
        }

        for (int i = 0; i != 4; ++i)
        {
            for (int j = 0; j != star_index; ++j)
            {
                m_stars[i*5+j].GetComponent<Image>().sprite = m_star_pic;
            }
        }
        for (int j = 0; j != 5; ++j)
        {
            if(j< star_index)
                award_garbage_star[j].GetComponent<Image>().sprite = m_star_pic;
            else
                award_garbage_star[j].GetComponent<Image>().sprite = m_empty_star_pic;
        }

        awardsweet.Play("awardwin",0,0);
        if (PlayerPrefs.HasKey("ad"))
            show_banner_again = true;
        // The timer stays paused from the award button click until restartlevel runs 3.5 seconds
        // later.
        StartCoroutine(WaitAndrestartlevel(3.5f));
    }
    IEnumerator WaitAndrestartlevel(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        restartlevel();
    }
    public void restartlevel()
    {
        time_circle_count = 0;
        startlevel();
    }

    public void check_pass_level()
    {
        
    }

    public void smallnextcount()
    {
        pauselevel();
        steps++;

        progress_star[count_number]+=1;
        // Each category needs more than 10*(stars+1) right drops for its next star: the 11th drop
        // gives star 1, then 21 more give star 2, and so on up to five stars.
        if(progress_star[count_number]> 10*(star[count_number]+1))
        {
            progress_star[count_number] = 0;
            if (star[count_number] < 5)
            {
                endsound.Play();
                star[count_number]+=1;            
                // The award button appears only while the star counts differ; once all four match,
                // it goes back to idle.
                if(star[0]==star[1]&& star[1]==star[2]&& star[2] == star[3])
                {
                    button_award.gameObject.GetComponent<Animator>().Play("idle", 0, 0);
                }
                else
                {
                    button_award.gameObject.GetComponent<Animator>().Play("buttonappear", 0, 0);
                }
                big_light_show[count_number].GetComponent<Animator>().Play("lighton",0,0);
                // Lights the star just earned; e.g. category 2 reaching star 3 fills m_stars[12].
                m_stars[count_number*5+star[count_number]-1].GetComponent<Image>().sprite = m_star_pic;
            }
        }

        // Points are the streak times stars plus one, counting a star earned on this drop; e.g. a
        // streak of 4 with two stars gives 12.
        score += lianji*(star[count_number]+1);
        int lianji_temp = lianji * (star[count_number] + 1);
        if (lianji_temp < 1)
            lianji_temp = 1;
        right_scores.GetComponent<Text>().text = "+"+ lianji_temp;
        right_scores.GetComponent<Animator>().Play("score_positive",0,0);

        lianji += 1;
        if (lianji > 10)
            lianji = 10;

        fitsound.Play();
        StartCoroutine(WaitAndresetButton(0.5f));

        if (show_banner_again)
        {
            show_banner_again = false;
            // Any exception from the Android calls is caught and ignored, so the round goes on.
            try
            {
                mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                mAndroidJavaObject.Call("showBannerAd");
            }
            catch (System.Exception e)
            {
            }
        }
        check_pass_level();
    }

    public void dealwithwrong()
    {
        // A wrong drop breaks the streak but leaves the item, the timer and the score as they are.
        lianji = 1;

        steps++;

        wrongsound.Play();
    }
    /// <summary>
    /// On timeout the streak resets and a new item is dealt at once, with the timer restarted.
    /// </summary>
    public void overtime()
    {
        lianji = 1;

        steps++;
        fitsound.Play();
        resetButton();
    }
    public void resetButton()
    {
        setimagelayout();
        setAnswers();
        restartlevel();

    }

    /// <summary>
    /// The score label updates together with the new item, half a second after the right drop.
    /// </summary>
    IEnumerator WaitAndresetButton(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        score_show.GetComponent<Text>().text = score + "";
        resetButton();
    }

    void resetsweet()
    {

    }
}
