/*
 * Runs a garbage-sorting round. Fifteen randomly chosen item sprites are first shown with their
 * bin signs. Three seconds later the signs are hidden and four trucks arrive in turn, one per bin
 * category. Drops reported by the drag script go through Judgeanswers, which compares the item's
 * category with car_index and either scores the drop or marks it wrong. A truck leaves when its
 * timer runs out or cars_go is called; after the fourth, the round bonus is added and the teach
 * view returns with new items. Per-truck star levels in star and progress_star raise both the
 * per-item score and the round multiplier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Quick_remember_datahandle : MonoBehaviour {
    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;

    /// <summary>
    /// Filled in Start from the four public lists; answers stores indices into this array.
    /// </summary>
    Sprite[] m_images;
    int[] categories;
    public Sprite[] m_images_other;
    public Sprite[] m_images_reuse;
    public Sprite[] m_images_harm;

    public Sprite[] m_images_kitchen;
    public Sprite[] m_garbage_icons;
    /// <summary>
    /// Fifteen distinct indices into m_images, one per garbage_pairs slot, drawn in setAnswers.
    /// </summary>
    int[] answers;
    /// <summary>
    /// Each slot needs four children in this order: item image, category sign, wrong-drop mark,
    /// small icon; Start reads them by child index.
    /// </summary>
    public Transform[] garbage_pairs;
    GameObject[] garbages;
    GameObject[] garbages_signs;
    GameObject[] garbages_small_icons;
    GameObject[] garbages_forbiddens;
    public Sprite[] m_images_cars; //0-7
    public GameObject cars;
    /// <summary>
    /// Also the category the current truck accepts, since Judgeanswers compares it with categories.
    /// </summary>
    int car_index; // 0-3
    

    GameObject teach_panel;
    GameObject exercise_panel;
    /// <summary>
    /// False shows the teach view with signs; true shows the exercise view with a truck.
    /// </summary>
    bool view_mode;

    public AudioSource carsound;
    public AudioSource fitsound;
    public AudioSource wrongsound;
    public AudioSource endsound;
    Animator car_go;
    public int pass_score = 2000;
     public int pass_step_2 = 50;
    public int pass_step_3 = 20;
    int score;
    public GameObject score_show;

    public GameObject right_scores;
    public GameObject guan_scores;
    public GameObject guan_animation;
    /// <summary>
    /// Right drops in the current round, used for the end-of-round bonus and cleared after the
    /// fourth truck.
    /// </summary>
    int right_numbers;
    /// <summary>
    /// Set by reward when the "ad" key exists; the next right drop clears it and asks the Android
    /// activity for a banner.
    /// </summary>
    bool show_banner_again;
    bool show_level_up;
    bool show_binwin_start;
    int show_level_start;
    int bigwin_start;
    Animator bigsweet;
    Animator awardsweet;
    public GameObject big_light_show;
    public bool show_indicator =true;
    public Transform button_award;
    public GameObject[] award_garbage_star;
    public GameObject[] m_stars;
    public Sprite m_star_pic;
    public Sprite m_empty_star_pic;
    /// <summary>
    /// Star level per truck, 0 to 5, raised in dealwithright and evened out by reward.
    /// </summary>
    public int[] star;
    /// <summary>
    /// Right drops for each truck since its last star.
    /// </summary>
    int[] progress_star;
    int steps = 0;
    /// <summary>
    /// Multiplier for each right drop; starts at 1, rises by one per right drop and is capped at
    /// 10.
    /// </summary>
    int lianji = 1;
    GameObject pass_level_image;
    Transform[] pass_level_stars;

    public bool time_circle = false;
    public GameObject time_animation;
    bool start_circle_count;
    /// <summary>
    /// Fixed steps counted since the last restartlevel.
    /// </summary>
    int time_circle_count;

 
    void Start()
    {
        pass_level_image = GameObject.Find("Answers/pass_level");
        pass_level_stars = new Transform[3];
        pass_level_stars[0] = GameObject.Find("Answers/pass_level/bigaward_panel/star_1").transform;
        pass_level_stars[1] = GameObject.Find("Answers/pass_level/bigaward_panel/star_2").transform;
        pass_level_stars[2] = GameObject.Find("Answers/pass_level/bigaward_panel/star_3").transform;
        
        teach_panel = GameObject.Find("Answers/teach");
        exercise_panel = GameObject.Find("Answers/exercise");
        awardsweet = GameObject.Find("Answers/awardwin").GetComponent<Animator>();
        car_go = GameObject.Find("Answers/car").GetComponent<Animator>();
        // m_images is the four sprite lists joined in the order other, kitchen, reuse, harm;
        // categories holds the bin number 0-3 for each slot, so both arrays share one index.
        m_images = new Sprite[m_images_other.Length + m_images_reuse.Length + m_images_harm.Length + m_images_kitchen.Length];
        categories = new int[m_images.Length];
        for (int i = 0; i != m_images_other.Length; i++)
        {

            m_images[i] = m_images_other[i];
            categories[i] = 0;
        }
        for (int i = m_images_other.Length; i != m_images_other.Length + m_images_kitchen.Length; i++)
        {
            m_images[i] = m_images_kitchen[i-m_images_other.Length];
            categories[i] = 1;
        }
        for (int i = m_images_other.Length + m_images_kitchen.Length; i != m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; i++)
        {

            m_images[i] = m_images_reuse[i - (m_images_other.Length + m_images_kitchen.Length)];
            categories[i] = 2;
        }
        for (int i = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; i != m_images.Length; i++)
        {

            m_images[i] = m_images_harm[i - (m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length)];
            categories[i] = 3;
        }
        // answers has a fixed 15 entries, so setAnswers and setimagelayout need at least 15
        // garbage_pairs.
        garbages = new GameObject[garbage_pairs.Length];
        garbages_signs = new GameObject[garbage_pairs.Length];
        garbages_small_icons = new GameObject[garbage_pairs.Length];
        garbages_forbiddens = new GameObject[garbage_pairs.Length];
        answers = new int[15];
       
       for (int i = 0; i != garbage_pairs.Length; i++)
        {

            garbages[i] =garbage_pairs[i].GetChild(0).gameObject;
            garbages_signs[i] = garbage_pairs[i].GetChild(1).gameObject;
            garbages_forbiddens[i] = garbage_pairs[i].GetChild(2).gameObject;
            garbages_small_icons[i] = garbage_pairs[i].GetChild(3).gameObject;
        }
        star = new int[4];
        progress_star = new int[4];
        for (int i =0;i!=4;i++)
        {
            star[i] = 0;
            progress_star[i] = 0;

        }
        view_mode = false;
        // Teach mode only changes scales and starts the 3 s timer to the exercise view, so
        // setAnswers still fills the sprites in the same frame, before anything is seen.
        setimagelayout();
        setAnswers();
    }
    /// <summary>
    /// Lets FixedUpdate count again and restarts the timer ring animation from frame zero;
    /// pauselevel undoes both.
    /// </summary>
    public void startlevel()
    {
        start_circle_count = true;
        if (time_circle)
        {
            time_animation.GetComponent<Animator>().Play("time_circle", 0, 0);
        }

    }
    public void pauselevel()
    {
        start_circle_count = false;
        if (time_circle)
        {
            time_animation.GetComponent<Animator>().Play("idle", 0, 0);
        }

    }
    public void showicon()
    {
        show_indicator = true;
        updateicon();
    }
    public void hideicon()
    {
        show_indicator = false;
        updateicon();
    }
    /// <summary>
    /// Copies each item's scale onto its small icon, so icons of items already sorted (scale zero)
    /// stay hidden when icons are switched on.
    /// </summary>
    public void updateicon()
    {
        for (int i=0;i!= garbages_small_icons.Length;i++)
        {
            if (show_indicator)
            {
                garbages_small_icons[i].transform.localScale = garbages[i].transform.localScale;
            }
            else
            {
                garbages_small_icons[i].transform.localScale = Vector3.zero;
            }
           
        }
    }
    /// <summary>
    /// Counts only while timer mode is on and a truck is active; past 440 steps (about 8.8 s at
    /// Unity's default 0.02 s fixed step) the truck is sent off. cars_go pauses counting, and the
    /// count is cleared only when the next truck calls restartlevel.
    /// </summary>
    void FixedUpdate()
    {
        if (!time_circle || !start_circle_count) return;
        time_circle_count++;
        print(time_circle_count);
        if (time_circle_count>440)
        {
            overtime();
        }
    }
    public void overtime()
    {
       
        cars_go();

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
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Trucks 0-2 are followed by the next truck after 1 s through Nextcar; after the fourth truck,
    /// car_index wraps to 0 and the round bonus is paid.
    /// </summary>
    public void cars_go()
    {
        pauselevel();

     
        carsound.Play();
        car_go.Play("cars_out", 0, 0);
        car_index++;
        if (car_index < 4)
        {
            StartCoroutine(Nextcar(1));
        }
        else
        {
            endsound.Play();
            car_index=0;
            view_mode = false;
            int score_calc = 0;
            // Bonus tiers by right drops: 5-9 give 5, 10-14 give 30, and all 15 give 100.
            if (right_numbers >= 5)
            {
                score_calc = 5;
            }
            if (right_numbers >= 10)
            {
                score_calc = 30;
            }
            if (right_numbers == 15)
            {
                score_calc = 100;
            }
            // times ends as the lowest star level plus one over the four trucks, and 6 is above
            // any possible value. Example: stars {2,1,3,1} with 12 right drops give 30 × 2 = 60.
            int times = 6;
            for (int i = 0; i != 4; i++)
            {
                if (times > star[i] + 1)
                {
                    times = star[i] + 1;
                }
            }
            guan_scores.GetComponent<Animator>().speed = 0.1f;
            guan_scores.GetComponent<Text>().text = "+" + (score_calc * times).ToString();
            guan_animation.GetComponent<Animator>().Play("score_positive", 0, 0);
            score += score_calc * times;
            // The score text changes only after the half-second score animation.
            StartCoroutine(WaitAndaddscore(0.5f));
            right_numbers = 0;
            
            // view_mode is already false, so after 2 s resetButton brings back the teach view and
            // draws new items.
            StartCoroutine(WaitAndresetButton(2));
          
            check_pass_level();
        }

    }
    /// <summary>
    /// Shows the truck for car_index with its stars and entry animation, then restarts the timer.
    /// </summary>
    public void cars_in()
    {
       
        // kitchen_index picks the truck sprites. With 1, trucks 0 and 1 use sprites 4 and 5; with
        // 2, truck 1 uses 6; with 3, truck 1 uses 7. All other trucks use sprite car_index, and
        // any other value leaves the sprite unchanged.
        int kitindex = PlayerPrefs.GetInt("kitchen_index");
        switch (kitindex)
        {
            case 0:
                cars.GetComponent<Image>().sprite = m_images_cars[car_index];
                break;
            case 1:
                if(car_index==0||1== car_index)
                {
                    cars.GetComponent<Image>().sprite = m_images_cars[car_index+4];
                }
                else
                {
                    cars.GetComponent<Image>().sprite = m_images_cars[car_index];
                }
                break;
            case 2:
                if (1 == car_index )
                {
                    cars.GetComponent<Image>().sprite = m_images_cars[car_index + 5];
                }
                else
                {
                    cars.GetComponent<Image>().sprite = m_images_cars[car_index];
                }
                break;
            case 3:
                if (1 == car_index)
                {
                    cars.GetComponent<Image>().sprite = m_images_cars[car_index + 6];
                }
                else
                {
                    cars.GetComponent<Image>().sprite = m_images_cars[car_index];
                }
                break;
            default:
                break;
        }
        // m_stars needs five entries; the first star[car_index] of them are filled.
        for (int i =0;i!=5;i++)
        {
            if (i < star[car_index])
            {
                m_stars[i].GetComponent<Image>().sprite = m_star_pic;
            }
            else
            {
                m_stars[i].GetComponent<Image>().sprite = m_empty_star_pic;
            }
        }
            car_go.Play("cars", 0, 0);
        restartlevel();
    }
    /// <summary>
    /// Draws the first index freely, then redraws each later one until it differs from all earlier
    /// ones, so m_images needs at least 15 sprites or the loop cannot end.
    /// </summary>
    public void setAnswers()
    {
        
        answers[0] = UnityEngine.Random.Range(0, m_images.Length);
        for (int i = 1; i != 15; i++)
        {
            bool flag = true;
            int index=0;
            while (flag)
            {
                index = UnityEngine.Random.Range(0, m_images.Length);

                for (int j = 0; j != i; j++)
                {
                    flag = false;
                    if (index == answers[j])
                    {
                        flag = true;
                        break;
                    }


                }
 
            }
            answers[i] = index;
            
        }
        for (int i = 0; i != 15; i++)
        {
            garbages[i].GetComponent<Image>().sprite = m_images[answers[i]];
            // When kitchen_index is 1, kitchen items (category 1) show icon 4 instead of icon 1,
            // so m_garbage_icons needs five entries.
            if (1==PlayerPrefs.GetInt("kitchen_index")&&1==categories[answers[i]])
            {
                garbages_signs[i].GetComponent<Image>().sprite = m_garbage_icons[4];
                garbages_small_icons[i].GetComponent<Image>().sprite = m_garbage_icons[4];
            }
            else
            {
                garbages_signs[i].GetComponent<Image>().sprite = m_garbage_icons[categories[answers[i]]];
                garbages_small_icons[i].GetComponent<Image>().sprite = m_garbage_icons[categories[answers[i]]];
            }
            
            garbage_pairs[i].localScale = Vector3.one;

        }
        
    }
    /// <summary>
    /// Exercise mode hides signs and wrong-drop marks, shows small icons only if show_indicator is
    /// set, and brings in the truck for car_index. Teach mode shows every item with its sign and
    /// schedules the switch to exercise mode after 3 s through Exerciseview.
    /// </summary>
    public void setimagelayout()
    {
        
        if (view_mode)
        {
            
            for (int i = 0; i != 15; i++)
            {
                garbages[i].transform.localScale = Vector3.one;
                garbages_signs[i].transform.localScale = Vector3.zero;
                if (show_indicator)
                {
                    garbages_small_icons[i].transform.localScale =Vector3.one;
                }
                else
                {
                    garbages_small_icons[i].transform.localScale = Vector3.zero;
                }
                
                garbages_forbiddens[i].transform.localScale = Vector3.zero;
            }
            teach_panel.transform.localScale = Vector3.zero;
            exercise_panel.transform.localScale = Vector3.one;
            cars_in();
        }
        else
        {
            for (int i =0;i!=15;i++)
            {
                garbages[i].transform.localScale = Vector3.one;
                garbages_signs[i].transform.localScale = Vector3.one;
                garbages_small_icons[i].transform.localScale = Vector3.zero;
                garbages_forbiddens[i].transform.localScale = Vector3.zero;
            }
            teach_panel.transform.localScale = Vector3.one;
            exercise_panel.transform.localScale = Vector3.zero;
            
            StartCoroutine(Exerciseview(3));
           
        }
    }

    /// <summary>
    /// After 0.5 s, resetButton draws new items; in exercise mode cars_in also shows the same truck
    /// again and restarts its timer.
    /// </summary>
    public void smallnextcount()
    {
        StartCoroutine(WaitAndresetButton(0.5f));
    }
    IEnumerator Nextcar(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        cars_in();
  
    }
    IEnumerator Exerciseview(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        view_mode = true;
        setimagelayout();
    }

    public void dealwithright(int index)
    {
        garbages[index].transform.localScale = Vector3.zero;
        garbages_small_icons[index].transform.localScale = Vector3.zero;
        fitsound.Play();
        car_go.Play("cars_fill", 0, 0);
        progress_star[car_index]++;
        // A star is earned once progress passes 10 × (star + 1), so 11 drops for the first star
        // and 21 for the second. Progress still resets at 5 stars, where the level no longer
        // rises.
        if (progress_star[car_index]>10*(star[car_index]+1))
        {
            progress_star[car_index] = 0;
            if (star[car_index]<5)
            {
                endsound.Play();
                star[car_index]++;
                // The award button appears only while the four trucks' star levels differ, since
                // reward evens them out to the highest.
                if(star[0]==star[1]&&star[1]==star[2]&&star[2]==star[3])
                {
                    button_award.gameObject.GetComponent<Animator>().Play("idle", 0, 0);

                }
                else
                {
                    button_award.gameObject.GetComponent<Animator>().Play("buttonappear", 0, 0);
                }
                big_light_show.GetComponent<Animator>().Play("lighton", 0, 0);
                for (int i = 0; i != 5; i++)
                {
                    if (i < star[car_index])
                    {
                        m_stars[i].GetComponent<Image>().sprite = m_star_pic;
                    }
                    else
                    {
                        m_stars[i].GetComponent<Image>().sprite = m_empty_star_pic;
                    }
                }
            }
          


        }

       // Each right drop adds lianji × (star + 1), using the star level just updated; for example
       // lianji 3 with 2 stars adds 9. The floor of 1 affects only the shown text.
       score += lianji*(star[car_index]+1);
        int score_calc = lianji * (star[car_index] + 1);
        if (score_calc<1)
        {
            score_calc =1;
        }
        right_scores.GetComponent<Text>().text ="+"+ score_calc.ToString();
        right_scores.GetComponent<Animator>().Play("score_positive", 0, 0);

        // lianji is raised after scoring, so the first right drop counts at 1.
        lianji++;
        right_numbers++;
        if (lianji > 10)
        {
            lianji =10;
        }
        StartCoroutine(WaitAndaddscore(0.5f));
        if (show_banner_again)
        {
            show_banner_again = false;
            // Any failure of the Java call, for example off Android, is swallowed; the flag is
            // already cleared, so at most one banner request follows each reward.
            try
            {
                mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                mAndroidJavaObject.Call("showBannerAd");
            }
            catch(Exception)
            {

            }
        }
        check_pass_level();
    }
    /// <summary>
    /// Marks the slot with the wrong-drop sign; the item stays where it is, can be dropped again,
    /// and the score is unchanged.
    /// </summary>
    public void dealwithwrong(int index)
    {
        garbages_forbiddens[index].transform.localScale = Vector3.one;
        wrongsound.Play();

    }
    public void resetButton()
    {
     
        setimagelayout();
        setAnswers();
    }
    IEnumerator WaitAndaddscore(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        score_show.GetComponent<Text>().text =  score.ToString();
    }
    IEnumerator WaitAndresetButton(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        resetButton();
    }
    void resetsweet() { }
    /// <summary>
    /// Called by the drag script with the slot index; a drop is right when the item's category
    /// equals car_index (0 other, 1 kitchen, 2 reuse, 3 harm). steps is only printed.
    /// </summary>
    public void Judgeanswers(int index)
    {
        steps++;
        print(steps);
        if (categories[answers[index]]==car_index)
        {
            dealwithright(index);
        }
        else
        {
            dealwithwrong(index);
        }
    }
    /// <summary>
    /// Every truck is raised to the highest star count, max_star, with progress cleared.
    /// </summary>
    public void reward()
    {
        int max_star = 0;
        for (int i = 0; i != 4; i++)
        {
            if (star[i] > max_star)
            {
                max_star = star[i];
            }
        }
        for (int i = 0; i != 4; i++)
        {
            star[i] = max_star;
            progress_star[i] = 0;
        }
        // Stars past max_star are not touched; the truck being shown had a level of at most
        // max_star, so those stars are already empty.
        for (int i = 0; i != max_star; i++)
        {
            m_stars[i].GetComponent<Image>().sprite = m_star_pic;
        }
        for (int i = 0; i != 5; i++)
        {
            if (i < max_star)
            {
                award_garbage_star[i].GetComponent<Image>().sprite = m_star_pic;
            }
            else
            {
                award_garbage_star[i].GetComponent<Image>().sprite = m_empty_star_pic;
            }

        }
        awardsweet.Play("awardwin", 0, 0);
        // With the "ad" key set, the next right drop asks for the banner again, which
        // Quick_remember_reward hid before its splash ad.
        if (PlayerPrefs.HasKey("ad"))
        {
            show_banner_again = true;
        }
        // The timer paused by Quick_remember_reward.OnClick resumes after 3.5 s.
        StartCoroutine(WaitAndrestartlevel(3.5f));
        
    }
    public void close_awardpanel()
    {
    }
}
