/*
 * Runs a timed sorting round with one draggable item. It picks a random category from 0 to 3 and a
 * random sprite from that category's array, puts the sprite on the item, and passes the category
 * to Divide_speed_drag as the correct answer slot. A correct drop reaches smallnextcount, which
 * adds the current streak value to the score. Half a second later it refreshes the score text and
 * deals a new item. A wrong drop only resets the streak. FixedUpdate drives a countdown and, once
 * it passes zero, an end panel that counts the score up over 150 fixed steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Divide_speed_datahandle : MonoBehaviour{
   
    /// <summary>
    /// Category of the current item, 0 to 3; it is also the index of the correct slot in the drag
    /// component's answer array.
    /// </summary>
    public int count_number;

    /// <summary>
    /// One sprite array per category; each must be non-empty, since a random index into the chosen
    /// array is read directly.
    /// </summary>
    public Sprite[] m_images_1;
    public Sprite[] m_images_2;
    public Sprite[] m_images_3;
    public Sprite[] m_images_4;
    GameObject garbage;
    private int score;
    public GameObject score_show;
    public AudioSource fitsound;
    public AudioSource wrongsound;
    public AudioSource endsound;
    //倒计时
    public bool time_tick=true;
    /// <summary>
    /// Seconds left; lowered by one every 50 fixed steps, and it goes below zero once time is up.
    /// </summary>
    public int init_time = 120;
    /// <summary>
    /// Fixed-step counter that wraps back to 0 at 50.
    /// </summary>
    public int time_circle;
    public GameObject time_show;
    public GameObject right_scores;

    public GameObject big_score_show;
    public GameObject big_percentage_show;

    /// <summary>
    /// Score as a percentage of 1000, capped at 99; the end panel picks its message from it.
    /// </summary>
    int percentage_score;
    bool show_binwin_start;
    int bigwin_start;
    Animator bigsweet;
    /// <summary>
    /// Streak bonus added per correct drop; it climbs from 1 to a cap of 10 and drops back to 1 on
    /// a wrong drop.
    /// </summary>
    int lianji = 1;
    // Use this for initialization
    void Start () {
        // garbage must be found before setimagelayout and setAnswers, which both use it.
        garbage = GameObject.Find("Answers/garbage");
        
        big_score_show = GameObject.Find("Answers/gamewin/bigaward_panel/score_circle/Text");
        big_percentage_show = GameObject.Find("Answers/gamewin/bigaward_panel/percent");
        
        bigsweet = GameObject.Find("Answers/gamewin").GetComponent<Animator>();
        setimagelayout();
        setAnswers();
    }

    private void FixedUpdate()
    {
        if (!time_tick)
        {
            return;
        }
        time_circle++;
        // At Unity's default fixed step of 0.02 s, 50 steps make about one second.
        if (time_circle == 50)
        {
            time_circle = 0;
            init_time--;
            if (init_time >= 0)
            {
                // For example, 75 seconds shows as 1:15 and 9 seconds as 0:09.
                int fen = init_time / 60;
                int miao = init_time % 60;
                time_show.GetComponent<Text>().text = fen + ":" + miao.ToString("00");
            }
            else
            {
                // bigwin_start is 0 only before the count-up starts, so the end sound and
                // animation begin just once even though the countdown keeps ticking below zero.
                if (bigwin_start == 0)
                {
                    endsound.Play();
                    bigsweet.Play("gamewin");
                    show_binwin_start = true;
                    
                }
            }
            
        }

        if (show_binwin_start)
        {
            if (bigwin_start < 150)
            {
                bigwin_start++;
                // The shown score rises linearly; with a score of 300, step 75 of 150 shows 150.
                big_score_show.GetComponent<Text>().text = "" + (int)(score * (bigwin_start / 150.0));
                
                if (percentage_score >= 80)
                {
                    big_percentage_show.GetComponent<Text>().text = "超越了" + (int)(percentage_score * (bigwin_start / 150.0)) + "%用户";
                }
            }
            else 
            {
                
                // After the count-up, lower percentages get a fixed message by band: 70 to 79, 50
                // to 69, and below 50. At 80 and above the counted-up text stays.
                if (percentage_score < 80&& percentage_score >= 70)
                {
                    big_percentage_show.GetComponent<Text>().text = "成绩非常优秀";
                }
                if (percentage_score < 70 && percentage_score >= 50)
                {
                    big_percentage_show.GetComponent<Text>().text = "超越大部分用户";
                }
                if(percentage_score < 50)
                {
                    big_percentage_show.GetComponent<Text>().text = "感谢为环保努力";
                }
                show_binwin_start = false;
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
       
       
    }

  
    void setAnswers()
    {
        garbage.GetComponent<Divide_speed_drag>().index = count_number;
        garbage.transform.localScale = Vector3.one;
    }
    void setimagelayout()
    {
        // The integer Range excludes its upper bound, so only cases 0 to 3 occur.
        count_number = UnityEngine.Random.Range(0, 4);
        int temp_chance;
        switch (count_number)
        {
            case 0:
                temp_chance = UnityEngine.Random.Range(0, m_images_1.Length);
                garbage.GetComponent<Image>().sprite = m_images_1[temp_chance];
                break;
            case 1:
                temp_chance = UnityEngine.Random.Range(0, m_images_2.Length);
                garbage.GetComponent<Image>().sprite = m_images_2[temp_chance];
                break;
            case 2:
                temp_chance = UnityEngine.Random.Range(0, m_images_3.Length);
                garbage.GetComponent<Image>().sprite = m_images_3[temp_chance];
                break;
            case 3:
                temp_chance = UnityEngine.Random.Range(0, m_images_4.Length);
                garbage.GetComponent<Image>().sprite = m_images_4[temp_chance];
                break;
            default:
                break;
        }
    }
    
    public void smallnextcount()
    {
        score+= lianji;
        // For example, a score of 456 gives 45, and any score of 1000 or more is capped at 99.
        percentage_score = (int)(score / 1000.0 * 100);
        if (percentage_score > 99)
        {
            percentage_score = 99;
        }



        // The shown bonus is the value just added to the score, before the streak is raised.
        int lianji_display = lianji;
        if (lianji_display < 1)
        {
            lianji_display = 1;
        }
        right_scores.GetComponent<Text>().text = "+" + lianji_display;
        right_scores.GetComponent<Animator>().Play("score_positive", 0, 0);



        lianji++;
        if (lianji > 10)
        {
            lianji = 10;
        }
        fitsound.Play();
        // The new item is dealt only after the delay; the item hidden by the drag component stays
        // hidden until then.
        StartCoroutine(WaitAndresetButton(0.5f));
    }
    public void dealwithwrong()
    {
        // Resetting the streak leaves the score unchanged.
        lianji = 1;
        wrongsound.Play();
    }
    public void resetButton()
    {
        setimagelayout();
        setAnswers();
    }

    /// <summary>
    /// Refreshes the score text only here, so the shown total lags the real score by the delay.
    /// </summary>
    IEnumerator WaitAndresetButton(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        score_show.GetComponent<Text>().text = "" + score;
        resetButton();
    }

    void resetsweet()
    {
        
    }
}
