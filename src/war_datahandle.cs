/*
 * Runs the sorting round. Three items fall toward destination, each with a lane from 0 to 3 in
 * food_lanes and a kind from 0 to 3 in food_kinds. FixedUpdate moves them one step per tick after
 * startlevel and while godown is true. An item that reaches the destination is judged right when
 * its lane equals its kind. The result updates that bin's stars, the combo, the progress bar, the
 * level and the fall speed, and the item is then respawned in a free lane with a random kind and
 * sprite. War_drag writes food_lanes, and War_reward clears godown and calls reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class war_datahandle : MonoBehaviour
{
    /// <summary>
    /// Android对象MainActivity操作类
    /// </summary>
    AndroidJavaClass mAndroidJavaClass;
    AndroidJavaObject mAndroidJavaObject;

    /// <summary>
    /// 用来储存垃圾的数组
    /// </summary>
    float food_speed = 1f; //速度
    public Sprite [] m_images_other;
    public Sprite [] m_images_reuse;
    public Sprite [] m_images_harm;
    public Sprite [] m_images_kitchen;

    /// <summary>
    /// 用来储存GameObject的数组，帮助我们更方便的管理Ground的GameObject
    /// </summary>
    public Transform [] foods;

    public Transform [] foods_icons;
    public Sprite [] small_icons;

    /// <summary>
    /// 用来储存GameObject的数组，帮助我们更方便的管理Ground的GameObject
    /// </summary>
    public GameObject [] foods_image;
    public GameObject [] ondrag_foods_image;

    public AudioSource rightsound;
    public AudioSource endsound;
    public AudioSource failsound;

    private Animator bigsweet;
    private Animator bigfail;
    private GameObject failicon;
    private GameObject winicon;
    /// <summary>
    /// 用来储存Transform的数组，一共四个点
    /// </summary>
    public Transform [] start_points;

    /// <summary>
    /// 用来储存垃圾的目的地，它只需要读取位置，不需要获取Sprite等属性
    /// </summary>
    public Transform destination;

    /// <summary>
    /// 用来储存我们垃圾的移动步数，即垃圾平移的距离值
    /// </summary>
    float stones_step;
    /// <summary>
    /// Lane of each of the three items, written by War_drag on drop and by Reset_food_position on
    /// respawn. Start's values 0, 1 and 2 give the first respawn search valid lanes to avoid.
    /// </summary>
    public int[] food_lanes;
    /// <summary>
    /// Kind of each item; 0, 1, 2 and 3 select the other, kitchen, harm and reuse sprite sets in
    /// Reset_food_Image.
    /// </summary>
    int[] food_kinds;




    /// <summary>
    /// 重置垃圾的Y值，相对于终点的位置。
    /// </summary>
    float food_reset;

    /// <summary>
    /// 判断是否可以动
    /// </summary>
    public bool godown = true;

    public GameObject character_level_image;
    private int character_level = 1;
    /// <summary>
    /// Combo multiplier from 1 to 3, raised after each correct answer and reset to 1 on a wrong
    /// one.
    /// </summary>
    private int lianji = 1;

    private float m_progress;
    public GameObject progress_image;

    public Sprite [] m_garbage_tan;
    public GameObject [] m_stars;
    public Sprite m_star_pic;
    public Sprite m_empty_star_pic;
    /// <summary>
    /// star is the count earned per bin, from 0 to 5. show_star is the count displayed and used for
    /// scoring, and a wrong answer can lower it without touching star.
    /// </summary>
    public int [] star;
    public int [] show_star;
    /// <summary>
    /// Correct answers counted toward the next star of each bin.
    /// </summary>
    private int [] progress_star;

    private bool show_banner_again;

    private bool show_level_up;
    private bool show_binwin_start;
    private int show_level_start;
    private Animator awardsweet;
    public GameObject [] big_light_show;
    public Transform button_award;
    public GameObject [] award_garbage_star;
    public GameObject [] dun_star;

    public GameObject [] right_scores;
    public GameObject [] wrong_scores;

    public int pass_score = 2000;
    public int pass_step_2 = 50;
    public int pass_step_3 = 20;
    int steps;
    private GameObject pass_level_image;
    private Transform [] pass_level_stars;



    void Start()
    {
        pass_level_image = GameObject.Find("Answers/pass_level");
        pass_level_stars = new Transform[3];
        pass_level_stars[0] = GameObject.Find("Answers/pass_level/bigaward_panel/star_1").transform;
        pass_level_stars[1] = GameObject.Find("Answers/pass_level/bigaward_panel/star_2").transform;
        pass_level_stars[2] = GameObject.Find("Answers/pass_level/bigaward_panel/star_3").transform;

        star = new int[4];
        show_star = new int[4];
        progress_star = new int[4];
        for (int x = 0; x != 4; x++)
        {
            star[x] = 0;
            show_star[x] = 0;
            progress_star[x] = 0;
        }
        
        bigsweet = GameObject.Find("Answers/gamewin").GetComponent<Animator>();
        awardsweet = GameObject.Find("Answers/awardwin").GetComponent<Animator>();

        food_lanes = new int [3];
        food_lanes[0] = 0;
        food_lanes[1] = 1;
        food_lanes[2] = 2;
        food_kinds = new int [3];
        food_kinds[0] = 0;
        food_kinds[1] = 1;
        food_kinds[2] = 2;

        // Negative when destination lies below the start points, so adding it each tick moves
        // items down. Example: a start y of 1000 and a destination of 300 give -1 per tick at
        // speed 1, or 700 fixed ticks to land.
        stones_step = (destination.position.y - start_points[0].position.y) / 700 * food_speed;
        // Kept from the first speed only and used to space out respawns in Reset_food_position.
        food_reset = stones_step;
        print(m_progress);
        progress_image.GetComponent<Image>().fillAmount = m_progress;
        character_level_image.GetComponent<Text> ().text = "" + character_level;


        // Respawns all three items before startlevel lets FixedUpdate move them.
        Reset_all();
        startlevel();
        
    }

    public void startlevel()
    {
        start_circle_count = true;
    }

    public void pauselevel()
    {
        start_circle_count = false;
    }

    public void showicon()
    {
        for(int x = 0; x != show_indicator.Length; x++)
            show_indicator[x].localScale = new Vector3(0.5f, 0.5f, 1);
    }
    public void hideicon()
    {
        for (int x = 0; x != show_indicator.Length; x++)
            show_indicator[x].localScale = Vector3.zero;
    }

    void Update()
    {
    }

    void Update_food_position()
    {
        for (int k = 0; k != 3; k++)
        {
            //检测其中任何一个垃圾的位置是否已经成功到达终点过
            if (foods [k].position.y > destination.transform.position.y)
            {
                //如果没有到达终点，则不断地移动y
                foods [k].position = new Vector3(foods [k].position.x, foods [k].position.y + stones_step,
                                            foods [k].position.z);
            }
            else
            {
                //当垃圾运行到终点时，计算是否回答正确

                Judgeanswer(k);
                // Judging comes before the respawn because it reads food_lanes[k], which
                // Reset_food replaces.
                Reset_food(k);
                //同时更新垃圾的位置和显示图片
            }
        }
    }

    void Dealwithright(int j, int count_number)
    {
        progress_star[count_number]++;
        // A bin earns its next star after more than 5 * (star + 1) correct answers: 6 for the
        // first star, 11 for the second.
        if (progress_star [count_number] > 5 * (star [count_number] + 1))
        {
            progress_star [count_number] = 0;
            if (star [count_number] < 5)
            {
                endsound.Play();
                star [count_number]++;
                // Equal stars in all four bins hide the reward button; otherwise it appears, since
                // reward would raise the lower bins.
                if ((star [0] == star [1]) && (star [1] == star [2]) && (star [2] == star [3]))
                    button_award.gameObject.GetComponent<Animator>().Play("idle", 0, 0);
                else
                    button_award.gameObject.GetComponent<Animator>().Play("buttonappear", 0, 0);

                show_star [count_number] = star [count_number];
                big_light_show [count_number].GetComponent<Animator>().Play("lighton", 0, 0);
                for (int x = 0; x != star [count_number]; x++)
                {
                    // m_stars holds five slots per bin in bin order, so bin 2's stars are entries
                    // 10 to 14.
                    m_stars [count_number * 5 + x].GetComponent<Image>().sprite = m_star_pic;
                    m_stars [count_number * 5 + x].transform.localScale = Vector3.one;
                }
            }

        }

        
           
        

        rightsound.Play();
        right_scores [food_lanes [j]].GetComponent<Animator>().Play("score_positive", 0, 0);
        


        // The bar resets and the level rises only on the first correct answer after the bar passes
        // 1, not on the answer that crosses it.
        if (m_progress > 1)
        { 
            m_progress = 0;
            character_level++;
        }
        else
        {
            
            // Example: combo 3, two shown stars and level 2 add 0.03 * 3 * 3 / 2 = 0.135. Higher
            // levels fill the bar more slowly.
            m_progress += 0.03f * lianji * (1 + show_star [count_number]) / character_level;
        }

        

        progress_image.GetComponent<Image>().fillAmount = m_progress;
        character_level_image.GetComponent<Text> ().text = "" + character_level;

        // Speed rises by 0.5 per level, with level 1 giving 1.5. The step is recomputed so falling
        // items change speed at once.
        food_speed = 1 + character_level * 0.5f;
        stones_step = (destination.position.y - start_points[0].position.y) / 700 * food_speed;

        Reset_food(j);



        // Uses the combo before it is raised: combo 2 and one shown star give +4. The same text is
        // set on all four score labels.
        int add_score = lianji * (1 + show_star[count_number]);

        if (lianji < 3)
            lianji++;

        for (int x = 0; x != 4; x++) {
            if (add_score < 1)
                add_score = 1;
            right_scores [x].GetComponent<Text>().text = "+" + add_score;
        }
        
        // Set by reward when the "ad" key exists, so the banner that War_reward hid for the splash
        // ad returns on the next correct answer.
        if (show_banner_again)
        {
            show_banner_again = false;
            try
            {
                mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                mAndroidJavaObject.Call("showBannerAd");
            }
            catch (System.Exception)
            {

            }
        }

        check_pass_level();
    }
    
    void Dealwithwrong(int i, int count_number)
    {
        print(count_number);
        // A wrong answer first costs a shown star of that bin; only a bin with no shown stars
        // loses progress.
        lianji = 1;

        if (0 == show_star [count_number])
        {
            wrong_scores[food_lanes[i]].GetComponent<Animator>().Play("score_positive", 0, 0);
            // Example: level 2 with progress 0.02 drops to -0.01, so the bar resets to 0 and the
            // level falls to 1. The level never goes below 1.
            m_progress -= 0.06f / character_level;
            if (m_progress < 0)
            {
                m_progress = 0;
                character_level--;
                if (character_level < 1)
                    character_level = 1;
            }

            progress_image.GetComponent<Image>().fillAmount = m_progress;
            character_level_image.GetComponent<Text>().text = "" + character_level;
        }
        else
        {
            dun_star [count_number].GetComponent<Animator>().Play("score_positive", 0, 0);
            // star keeps its value, so the threshold in Dealwithright does not fall. The shown
            // count returns when a new star is earned and copied over, or when reward resets both.
            show_star [count_number]--;
            for (int x = 0; x != show_star [count_number]; x++)
            {
                m_stars [count_number * 5 + x].GetComponent<Image>().sprite = m_star_pic;
            }
            for (int x = show_star [count_number]; x != 5; x++)
                m_stars [count_number * 5 + x].GetComponent<Image>().sprite = m_empty_star_pic;
        }

        
    }

    void Judgeanswer(int i)
    {
        // Counts every judged item. The bin passed on below is the lane the item landed in, so
        // stars and scores go to that bin.
        steps++;
        //比较两个数字，如果相同，则回答正确
        if (food_lanes [i] == food_kinds [i])
        {
            Dealwithright(i, food_lanes[i]);
        }
        else
        {
            Dealwithwrong(i, food_lanes[i]);
        }
        
    }

    void Reset_food_position(int i)
    {
        //设置位置随机
        int new_positionx = Random.Range(0, 4);
        // Random.Range with ints excludes 4, so lanes are 0 to 3. The loop picks a lane none of
        // the three items holds, including item i's own current lane. With four lanes and three
        // items a free lane always exists, so the loop ends.
        while ((new_positionx == food_lanes[0]) || (new_positionx == food_lanes[1]) || (new_positionx == food_lanes[2]))
            new_positionx = Random.Range(0, 4);
        food_lanes[i] = new_positionx;
        foods[i].position = start_points[new_positionx].position;
        // Staggers arrivals. Example: with food_reset at -1, item 0 sits on its start point while
        // items 1 and 2 start 100 and 200 units farther from the destination, landing 100 and 200
        // ticks later at speed 1.
        float init_pos = food_reset * i * 100;
        foods[i].position = new Vector3(foods[i].position.x,
                foods[i].position.y - init_pos, foods[i].position.z);
    }
    
    /// <summary>
    /// Waits waitTime seconds, then plays the end sound and the win animation.
    /// </summary>
    IEnumerator WaitAndwin(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gowin();
    }

    void gowin()
    {
        endsound.Play();
        bigsweet.Play("bigsweet");
    }

    IEnumerator WaitAndfail(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gofail();
    }

    void gofail()
    {
        failsound.Play();
    }

    private bool start_circle_count = false;
    private void FixedUpdate()
    {
        // Both gates must be open: startlevel arms the loop, and War_reward clears godown during
        // an award.
        if (!start_circle_count)
            return;
        if (godown)
            Update_food_position();
    }


    /// <summary>
    /// Every bin is raised to the highest star count, and partial progress toward the next star
    /// is cleared.
    /// </summary>
    public void reward()
    {
        // Example: stars of 2, 4, 1 and 0 become 4 in every bin. Only the first max_star slots of
        // each bin are redrawn below.
        int max_star = 0;
        for (int x = 0; x != 4; x++)
        {
            if (star[x] > max_star)
                max_star = star [x];
        }
        for (int x = 0; x != 4; x++)
        {
            star [x] = max_star;
            show_star [x] = max_star;
            progress_star [x] = 0;
        }

        for (int x = 0; x != 4; x++)
        {
            for (int y = 0; y != max_star; y++)
            {
                m_stars [x * 5 + y].GetComponent<Image>().sprite = m_star_pic;
                m_stars [x * 5 + y].transform.localScale = Vector3.one;
            }
        }

        for (int x = 0; x != 5; x++)
        {
            if (x < max_star)
                award_garbage_star [x].GetComponent<Image>().sprite = m_star_pic;
            else
                award_garbage_star [x].GetComponent<Image>().sprite = m_empty_star_pic;
        }
        
        

        
        awardsweet.Play("awardwin", 0, 0);
        
        if (PlayerPrefs.HasKey("ad"))
            show_banner_again = true;
        // godown was cleared by War_reward's click; falling resumes 3.5 s after the award
        // animation starts.
        StartCoroutine(WaitAndstart(3.5f));
    }

    IEnumerator WaitAndstart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        godown = true;
    }

    public void close_awardpanel()
    {
        for (int i = 0; i != 3; i++)
        {
            Reset_food(i);
        }
    }

    /// <summary>
    /// Indicator transforms that showicon and hideicon scale, driven by War_slider.
    /// </summary>
    public Transform[] show_indicator;

    void Reset_food_number(int i)
    {
        //设置种类随机
        int new_count = Random.Range(0, 4);
        food_kinds[i] = new_count;
    }

    void Reset_food_Image(int i)
    {
        int count = 0;
        // small_icons holds the bin icons in kind order 0 to 3, plus an alternate kitchen icon at
        // 4 that is used when PlayerPrefs kitchen_index is 1.
        if(food_kinds[i] == 0)
        {
            // Each sprite set must be non-empty. The same random sprite goes on both the falling
            // image and its drag copy.
            count = Random.Range(0, m_images_other.Length);
            foods_image [i].GetComponent<Image>().sprite = m_images_other [count];
            foods_icons[i].GetComponent<Image>().sprite = small_icons[0];
            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_other[count];
        }
        if (1 == food_kinds[i])
        {

            count = Random.Range(0, m_images_kitchen.Length);
            foods_image [i].GetComponent<Image>().sprite = m_images_kitchen [count];
            if (1 == PlayerPrefs.GetInt("kitchen_index"))
                foods_icons[i].GetComponent<Image>().sprite = small_icons[4];
            else
                foods_icons[i].GetComponent<Image>().sprite = small_icons[1];

            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_kitchen[count];
        }
        if (2 == food_kinds[i])
        {

            count = Random.Range(0, m_images_harm.Length);
            foods_image [i].GetComponent<Image>().sprite = m_images_harm [count];
            foods_icons[i].GetComponent<Image>().sprite = small_icons[2];
            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_harm[count];
        }
        if (3 == food_kinds[i])
        {

            count = Random.Range(0, m_images_reuse.Length);
            foods_image [i].GetComponent<Image>().sprite = m_images_reuse [count];
            foods_icons[i].GetComponent<Image>().sprite = small_icons[3];
            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_reuse[count];
        }
    }

    void Reset_food(int i)
    {
        // Order matters: position, then kind, then image, because the image is chosen from the new
        // kind.
        Reset_food_position(i);
        Reset_food_number(i);
        Reset_food_Image(i);
    }

    void Reset_all()
    {
        for (int i = 0; i != 3; i++)
        {
            Reset_food(i);
        }
    }

    public void nextCount()
    {
        // Returns the win animator to idle and restarts the round from level 1 with an empty bar.
        bigsweet.Play("idle", -1, 0);
        if (bigfail != null)
        {
            bigfail.Play("idle", -1, 0);
        }
        m_progress = 0;
        character_level = 1;
        progress_image.GetComponent<Image>().fillAmount = m_progress;
        character_level_image.GetComponent<Text> ().text = "" + character_level;
        
        
        // At level 1 this gives a speed of 1 + 9 * 0.1 = 1.9.
        food_speed = 1 + (10 - character_level) * 0.1f;
        stones_step = (destination.position.y - start_points[0].position.y) / 700 * food_speed;

        Reset_all();
        godown = true;
    }

    public bool time_circle;

    public void check_pass_level()
    {
    }


}
