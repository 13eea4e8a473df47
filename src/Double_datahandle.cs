/*
 * Runs a 20-cell pairing board. Start merges the four category sprite arrays into one list with
 * parallel category codes. setAnswers deals 4 other, 4 harmful, 6 kitchen and 6 reusable items,
 * distinct within each category, shuffled over the cells. Judgeanswers routes each tap: a first
 * tap goes through dealwithwrong, which marks the cell and stores its category in right_index, and
 * a tap on another cell of that category goes through dealwithright, which clears both, scores,
 * and advances that category's stars. Ten pairs, or the optional timer running out, redeal the
 * board; reward, called by Double_reward, evens out the stars.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Double_datahandle : MonoBehaviour
{
	/// <summary>
	/// Android handles, filled only when a banner is requested after a reward.
	/// </summary>
	AndroidJavaClass					mAndroidJavaClass                   ;
	AndroidJavaObject					mAndroidJavaObject                  ;
    /// <summary>
    /// All sprites merged by Start in the order other, kitchen, reusable, harmful, which differs
    /// from the field order.
    /// </summary>
    Sprite[]                            m_images;
    /// <summary>
    /// Category code per m_images entry: 0 other, 1 kitchen, 2 reusable, 3 harmful. These codes
    /// index garbage_pets, star, progress_star, big_light_show and, normally, m_garbage_icons.
    /// </summary>
    int[]                               categories;
    public Sprite[]                     m_images_other;
    public Sprite[]                     m_images_reuse;
    public Sprite[]                     m_images_harm;
    public Sprite[]                     m_images_kitchen;

    /// <summary>
    /// Indexed by category code; entry 4 is used instead for kitchen items when the kitchen_index
    /// preference is 1.
    /// </summary>
    public Sprite[]                     m_garbage_icons;

    public Transform[]                  titles;
    public GameObject[]                 garbage_pets;
    public Sprite[]                     m_garbage_tan;
    
    /// <summary>
    /// Star images in rows of five per category: star n (counting from 1) of category c is
    /// m_stars[c*5 + n - 1].
    /// </summary>
    public GameObject[]                 m_stars;
    public Sprite                       m_star_pic;
    public Sprite                       m_empty_star_pic;
    /// <summary>
    /// Stars earned per category, from 0 to 5.
    /// </summary>
    public int[]                        star;
    /// <summary>
    /// Correct pairs counted toward the next star in each category.
    /// </summary>
    int[]                               progress_star;

    /// <summary>
    /// One m_images index per board cell.
    /// </summary>
    int[]                               answers;
    /// <summary>
    /// Board cells. Each needs three children in the order item image, forbidden marker and small
    /// icon, and the 20-cell loops need at least 20 cells.
    /// </summary>
    public Transform[]                  garbage_pairs;
    GameObject[]                        garbages;
    GameObject[]                        garbages_forbiddens;
    GameObject[]                        garbages_small_icons;

    /// <summary>
    /// Streak multiplier, from 1 to a cap of 10.
    /// </summary>
    int                                 lianji = 1;
    public AudioSource                  fitsound;
    public AudioSource                  endsound;

    
    /// <summary>
    /// Set by reward when ads are allowed; the next correct pair then asks the activity for a
    /// banner once.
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
    int score;
    public GameObject score_show;
    /// <summary>
    /// Category of the selected cell; 5 matches no category and means nothing is selected.
    /// </summary>
    public int right_index = 5;
    /// <summary>
    /// True while no mismatch has happened since the last pair, so the first tap after a pair is
    /// not punished.
    /// </summary>
    public bool last_answer = true;
    public GameObject right_scores;
    /// <summary>
    /// Cell of the current selection; dealwithright clears it along with the matching cell.
    /// </summary>
    public int selected_index;
    public int bushu;
    /// <summary>
    /// Pairs cleared on the current board; at 10, all 20 cells are gone.
    /// </summary>
    public int right_pairs;
    public int pass_score = 2000;
    int steps;
    GameObject pass_level_image;
    Transform[] pass_level_stars;
    public int pass_step_2 = 50;
    public int pass_step_3 = 20;
    public bool show_indicator = true;
    //倒计时
    public bool time_circle;



    /// <summary>
    /// Timer animation, used only when time_circle is on.
    /// </summary>
    public GameObject time_animation;
    bool start_circle_count;
    /// <summary>
    /// Fixed steps since the board was dealt or the level restarted.
    /// </summary>
    int time_circle_count;
    // Use this for initialization
    void Start () {


        pass_level_image = GameObject.Find("Answers/pass_level");
        pass_level_stars = new Transform[3];
        pass_level_stars[0] = GameObject.Find("Answers/pass_level/bigaward_panel/star_1").transform;
        pass_level_stars[1] = GameObject.Find("Answers/pass_level/bigaward_panel/star_2").transform;
        pass_level_stars[2] = GameObject.Find("Answers/pass_level/bigaward_panel/star_3").transform;
        if (null != time_animation)
        {
            // Plays the timer animation at a quarter of its normal speed.
            time_animation.GetComponent<Animator>().speed = 0.25f;
        }
        star = new int[4];
        progress_star = new int[4];


        for (int i = 0; i != 4; i++)
        {
            star[i] = 0;
            progress_star[i] = 0;
        }
        
        
        // The reusable category (2) starts three pairs into its first star, so it needs only three
        // pairs for star one.
        progress_star[0] = 0;
        progress_star[1] = 0;
        progress_star[2] = 3;
        progress_star[3] = 0;

        bigsweet = GameObject.Find("Answers/gamewin").GetComponent<Animator>();
        awardsweet = GameObject.Find("Answers/awardwin").GetComponent<Animator>();
        //图片合并算法
        m_images = new Sprite[m_images_other.Length + m_images_reuse.Length + m_images_harm.Length + m_images_kitchen.Length];
        // categories has the same length as m_images, so a sprite index also looks up its
        // category.
        categories = new int[m_images.Length];
        //复制其他垃圾图片
        for (int i = 0; i != m_images_other.Length; i++)
        {
            // Example: with 5 other, 7 kitchen, 6 reusable and 4 harmful sprites, other fills 0 to
            // 4, kitchen 5 to 11, reusable 12 to 17 and harmful 18 to 21.
            m_images[i] = m_images_other[i];
            categories[i] = 0;
        }
        //复制厨余图片
        for (int i = m_images_other.Length; i != m_images_other.Length + m_images_kitchen.Length; i++)
        {
            m_images[i] = m_images_kitchen[i- m_images_other.Length];
            categories[i] = 1;
        }
        //复制可回收图片
        for (int i = m_images_other.Length + m_images_kitchen.Length; i != m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; i++)
        {
            m_images[i] = m_images_reuse[i - (m_images_other.Length + m_images_kitchen.Length)];
            categories[i] = 2;
        }
        //复制有害图片
        for (int i = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; i != m_images.Length; i++)
        {
            m_images[i] = m_images_harm[i- (m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length)];
            categories[i] = 3;
        }

        //给图片赋值
        garbages = new GameObject[garbage_pairs.Length];
        garbages_forbiddens = new GameObject[garbage_pairs.Length];
        garbages_small_icons = new GameObject[garbage_pairs.Length];
        
        // Fixed at 20 entries, one per cell, whatever the length of garbage_pairs.
        answers = new int[20];
        //取出每格的图片、禁止标记和小图标
        for (int i = 0; i != garbage_pairs.Length; i++)
        {
            
            // Cell parts are cached so later code can scale them without searching.
            garbages[i] = garbage_pairs[i].GetChild(0).gameObject;
            garbages_forbiddens[i] = garbage_pairs[i].GetChild(1).gameObject;
            garbages_small_icons[i] = garbage_pairs[i].GetChild(2).gameObject;
        }
        // Must follow the array setup above, since both calls read garbages and the merged sprite
        // list; startlevel then starts the timer.
        setimagelayout();
        setAnswers();
        startlevel();

    }

    /// <summary>
    /// Only resumes counting; restartlevel is what resets time_circle_count.
    /// </summary>
    public void startlevel()
    {
        start_circle_count = true;//开始计时
        if (time_circle)
        {
            time_animation.GetComponent<Animator>().Play("time_circle", 0, 0);//动画延续
        }
    }
    /// <summary>
    /// Called by Double_reward; the count freezes until startlevel runs again.
    /// </summary>
    public void pauselevel()
    {
        start_circle_count = false;//暂停计时
        if (time_circle)
        {
            time_animation.GetComponent<Animator>().Play("idle", 0, 0);//暂停动画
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
    public void updateicon()
    {
        for(int i = 0; i != garbages_small_icons.Length;i++)
        {
            if (show_indicator)
            {
                // Icons copy their item's scale, so icons of cleared cells stay hidden when icons
                // are shown again.
                garbages_small_icons[i].transform.localScale = garbages[i].transform.localScale;
            }
            else
            {
                garbages_small_icons[i].transform.localScale = Vector3.zero;
            }
        }
    }
    private void FixedUpdate()
    {
        if (!time_circle)
        {
            return;
        }
        if (!start_circle_count)
        {
            return;
        }
        time_circle_count++;
        // At the default 0.02 s fixed step, 1230 steps are about 24.6 seconds.
        if (time_circle_count > 1230)
        {
            overtime();
        }
    }

    /// <summary>
    /// On timer expiry this resets the streak, counts a step, clears the selection and pair count,
    /// and redeals through resetButton, whose restartlevel zeroes the count so expiry fires once
    /// per board.
    /// </summary>
    public void overtime()
    {
        lianji = 1;
        steps++;

        fitsound.Play();

        right_pairs = 0;
        right_index = 5;
        last_answer = true;
        
        resetButton();
    }


    // Update is called once per frame
    void Update()
    {
       
       
    }

  
    void setAnswers()
    {

        //第一个是正确答案
        answers[0] = UnityEngine.Random.Range(0, m_images_other.Length);

        // Each block rejects repeats, so its while loop ends only if the category has at least as
        // many sprites as the block needs: 4 other, 4 harmful, 6 kitchen, 6 reusable.
        for(int i = 1; i != 4; i++)
        {
            bool occur = true;
            int testnumber = 0;
            while (occur){//重复性测试
                testnumber = UnityEngine.Random.Range(0, m_images_other.Length);
                occur = false;
                for (int j = 0; j != i; j++)
                {
                    if (testnumber == answers[j])
                    {
                        occur = true;
                        break;
                    }
                }
            }
            answers[i] = testnumber;
        }

        // Harmful items fill answers[4] to answers[7], offset past the other, kitchen and reusable
        // ranges.
        answers[4] = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length + UnityEngine.Random.Range(0, m_images_harm.Length);
        for (int i = 5; i != 8; i++)
        {
            bool occur = true;
            int testnumber = 0;
            while (occur)
            {//重复性测试
                testnumber = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length + UnityEngine.Random.Range(0, m_images_harm.Length);
                occur = false;
                for (int j = 4; j != i; j++)
                {
                    if (testnumber == answers[j])
                    {
                        occur = true;
                        break;
                    }
                }
            }
            answers[i] = testnumber;
        }



        // Kitchen items fill answers[8] to answers[13]; reusable ones fill answers[14] to
        // answers[19] below.
        answers[8] = m_images_other.Length + UnityEngine.Random.Range(0, m_images_kitchen.Length);
        for (int i = 9; i != 14; i++)
        {
            bool occur = true;
            int testnumber = 0;
            while (occur)
            {//重复性测试
                testnumber = m_images_other.Length + UnityEngine.Random.Range(0, m_images_kitchen.Length);
                occur = false;
                for (int j = 8; j != i; j++)
                {
                    if (testnumber == answers[j])
                    {
                        occur = true;
                        break;
                    }
                }
            }
            answers[i] = testnumber;
        }


        answers[14] = m_images_other.Length + m_images_kitchen.Length + UnityEngine.Random.Range(0, m_images_reuse.Length);
        for (int i = 15; i != 20; i++)
        {
            bool occur = true;
            int testnumber = 0;
            while (occur)
            {//重复性测试
                testnumber = m_images_other.Length + m_images_kitchen.Length + UnityEngine.Random.Range(0, m_images_reuse.Length);
                occur = false;
                for (int j = 14; j != i; j++)
                {
                    if (testnumber == answers[j])
                    {
                        occur = true;
                        break;
                    }
                }
            }
            answers[i] = testnumber;
        }

        //洗牌
        for (int i = 0; i != 20; i++)
        {
            // Each position swaps with a random position from 0 to 19, since the integer Range
            // excludes 20.
            int temp_1 = UnityEngine.Random.Range(0, 20);
            int temp_2 = answers[i];
            answers[i] = answers[temp_1];
            answers[temp_1] = temp_2;
        }
        //设置图片
        for (int i=0;i!=20;i++)
        {
            garbages[i].GetComponent<Image>().sprite = m_images[answers[i]];

            
            // With kitchen_index set to 1, kitchen items use icon 4, so m_garbage_icons then needs
            // five entries.
            if (1 == PlayerPrefs.GetInt("kitchen_index"))
            {
                if(1== categories[answers[i]])
                {
                    garbages_small_icons[i].GetComponent<Image>().sprite = m_garbage_icons[4];
                }
                else
                {
                    garbages_small_icons[i].GetComponent<Image>().sprite = m_garbage_icons[categories[answers[i]]];
                }
            }
            else
            {
                garbages_small_icons[i].GetComponent<Image>().sprite = m_garbage_icons[categories[answers[i]]];
            }
            
            // Restores cells hidden on the previous board.
            garbage_pairs[i].localScale = Vector3.one;
        }
        
    }
    /// <summary>
    /// Shows every item, shows or hides icons per show_indicator, and clears all forbidden markers;
    /// it runs before setAnswers in resetButton.
    /// </summary>
    void setimagelayout()
    {
        for(int i = 0; i != 20; i++)
        {
            garbages[i].transform.localScale = Vector3.one;
            if (show_indicator)
            {
                garbages_small_icons[i].transform.localScale = Vector3.one;
            }
            else
            {
                garbages_small_icons[i].transform.localScale = Vector3.zero;
            }
                
            garbages_forbiddens[i].transform.localScale = Vector3.zero;
        }

    }
    
    /// <summary>
    /// Only schedules the delayed score refresh and board check; it adds no score.
    /// </summary>
    public void smallnextcount()
    {
        
        StartCoroutine(WaitAndresetButton(0.5f));
    }

    /// <summary>
    /// Reached only when the tapped cell matches right_index and differs from selected_index, so
    /// right_index holds a real category code here.
    /// </summary>
    public void dealwithright(int index)
    {
        steps++;

        titles[0].localScale = Vector3.zero;
        titles[1].localScale = Vector3.one;

        garbage_pets[right_index].GetComponent<Animator>().Play("right", 0, 0);//播放正确动画

        // Progress must exceed 5*(star+1): with 0 stars the sixth pair earns star one, and with 1
        // star the eleventh further pair earns star two.
        progress_star[right_index]++;
        if (progress_star[right_index] > 5*(star[right_index] + 1))
        {
            progress_star[right_index] = 0;
            if (star[right_index] < 5)
            {
                endsound.Play();
                star[right_index]++;
                // The award button appears only while categories hold different star counts,
                // because reward raises them all to the highest.
                if (star[0] == star[1]&& star[1] == star[2]&& star[2] == star[3])
                {
                    button_award.gameObject.GetComponent<Animator>().Play("idle",0,0);
                }
                else
                {
                    button_award.gameObject.GetComponent<Animator>().Play("buttonappear", 0, 0);
                }
                big_light_show[right_index].GetComponent<Animator>().Play("lighton",0,0);
                // Example: category 2 reaching its first star fills m_stars[10].
                m_stars[right_index * 5 + star[right_index]- 1].GetComponent<Image>().sprite = m_star_pic;
            }
            
        }

        
        garbages[index].transform.localScale = Vector3.zero;
        garbages_small_icons[index].transform.localScale = Vector3.zero;
        garbages_forbiddens[index].transform.localScale = Vector3.zero;
        



        



        // Clears the first cell of the pair, recorded earlier by dealwithwrong.
        garbages[selected_index].transform.localScale = Vector3.zero;
        garbages_small_icons[selected_index].transform.localScale = Vector3.zero;
        
        garbages_forbiddens[selected_index].transform.localScale = Vector3.zero;

        last_answer = true;

        right_pairs++;


        // Uses the streak before it is raised: a streak of 3 with 2 stars adds 3*(2+1) = 9.
        score += lianji * (star[right_index]+1);
        int add_score = lianji * (star[right_index] + 1);
        if (add_score < 1)
        {
            add_score = 1;
        }
        right_scores.GetComponent<Text>().text = "+" + add_score;
        right_scores.GetComponent<Animator>().Play("score_positive", 0, 0);

        right_index = 5;

        lianji++;
        if (lianji > 10)
        {
            lianji = 10;
        }
        
        fitsound.Play();


        StartCoroutine(WaitAndresetButton(0.5f));

        check_pass_level();

        // Any exception from the Android calls is caught and ignored, and scoring has already
        // happened by this point.
        if (show_banner_again)
        {
            show_banner_again = false;
            try
            {
                // UnityPlayer启动，获得当前Activity
                mAndroidJavaClass                   = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//实例化对象，绑定到当前调用这个脚本的主角色
                mAndroidJavaObject                  =   mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");//在上面的的类中的一个对象，指向对应的java静态的某个动作的功能
                mAndroidJavaObject.Call("showBannerAd");
            }
            catch (System.Exception e)
            { }
        }
    }

    public void dealwithwrong(int index)
    {
        // The first tap after a pair only selects; a further mismatch resets the streak and counts
        // a step.
        if (last_answer)
        {
            last_answer = false;
        }
        else
        {
            // last_answer stays false until the next pair, so every tap in between resets the
            // streak.
            lianji = 1;

            steps++;
            
        }

        // Only the newest tapped cell keeps its forbidden marker.
        for (int i = 0; i != 20; i++)
        {
            garbages_forbiddens[i].transform.localScale = Vector3.zero;
        }
        garbages_forbiddens[index].transform.localScale = Vector3.one;

        // The tapped cell becomes the selection, and its category is the one the next tap must
        // match.
        right_index = categories[answers[index]];

        selected_index = index;

    }
    /// <summary>
    /// Redeals a full board and restarts the timer count.
    /// </summary>
    public void resetButton()
    {
        setimagelayout();
        setAnswers();
        restartlevel();
        
    }

    IEnumerator WaitAndresetButton(float waitTime)
    {
        
        yield return new WaitForSeconds(waitTime);
        score_show.GetComponent<Text>().text = "" + score;
        // Redeals only when all ten pairs are gone; otherwise only the score text updates.
        if (10 == right_pairs)
        {
            right_pairs = 0;
            resetButton();
        }
        
    }
    void resetsweet()
    {

    }

    /// <summary>
    /// With right_index at 5 nothing matches, so a first tap always selects; tapping the selected
    /// cell again also counts as a mismatch.
    /// </summary>
    public void Judgeanswers(int index)
    {
        if (categories[answers[index]]== right_index && index != selected_index)
        {
            dealwithright(index);
        }
        else
        {
            dealwithwrong(index);
        }
    }

    /// <summary>
    /// Raises every category to the highest star count, resets their progress and fills each row's
    /// stars.
    /// </summary>
    public void reward()
    {
        int max_star = 0;
        //找出最大数值
        for (int i = 0; i != 4; i++)
        {
            if (star[i] > max_star)
            {
                max_star = star[i];
            }
        }
        //全部变成最大数值
        for (int i = 0; i != 4; i++)
        {
            star[i] = max_star;
            progress_star[i] = 0;
        }
        for (int i = 0; i != 4; i++)
        {
            for (int j = 0; j != max_star; j++)
            {
                m_stars[i* 5+ j].GetComponent<Image>().sprite = m_star_pic;
            }
        }


        // The award panel has five slots, filled up to max_star and empty after it.
        for (int i = 0; i != 5;i++)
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
        // HasKey checks only that the key exists, whatever its value.
        if (PlayerPrefs.HasKey("ad"))
        {
            show_banner_again = true;
        }
        // Restarts the timer, paused by Double_reward, after 3.5 s.
        StartCoroutine(WaitAndrestartlevel(3.5f));
    }

    IEnumerator WaitAndrestartlevel(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        restartlevel();
    }

    /// <summary>
    /// Zeroes the overtime count before resuming.
    /// </summary>
    public void restartlevel()
    {
        time_circle_count = 0;
        
        startlevel();
    }

    public void check_pass_level()
    {

    }

    public void close_awardpanel()
    {
        
    }
}
