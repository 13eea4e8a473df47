/*
 * Runs a lane-sorting round: three items fall from four start points toward a destination line.
 * Each item has a kind from 0 to 3, and that kind must match the lane the item is in when it
 * arrives. FixedUpdate moves the items and counts the round timer down. An arriving item is
 * judged, which changes the combo, the progress bar and the level, and then it gets a new free
 * lane, kind and sprite. When time runs out, an end animation counts the score up and stops the
 * falling, and nextCount resets the state for another round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class war_speed_datahandle : MonoBehaviour
{
    public Sprite[] m_images_other;
    public Sprite[] m_images_reuse;
    public Sprite[] m_images_harm;
    public Sprite[] m_images_kitchen;
    public Transform[] foods;
    public GameObject[] foods_image;
    public GameObject[] ondrag_foods_image;
    public AudioSource rightsound,endsound,failsound;
    float food_speed = 1;
    public bool godown = true;
    int character_level = 1;
    public bool time_tick = true;
    /// <summary>
    /// Seconds left in the round; one is taken off every 50 fixed steps, and nextCount restores it
    /// from round_time.
    /// </summary>
    public int init_time = 120;
    int round_time;
    
    private Animator bigfail;
    private GameObject failicon;
    private GameObject winicon;
    public Transform[] start_points;
    public Transform destination;
    /// <summary>
    /// The y change of each item per fixed step: the start-to-destination distance split into 700
    /// steps, times food_speed. It is negative when the destination lies below the start points,
    /// which moves items down.
    /// </summary>
    private float stones_step;
    
    public int[] food_lanes;
    private int[] food_kinds;
    private float food_reset;
    /// <summary>
    /// Combo multiplier for progress, from 1 to 3; any wrong answer sets it back to 1.
    /// </summary>
    int lianji = 1;
    /// <summary>
    /// Highest level reached; nextCount does not reset it, so it carries into the next round's
    /// final score.
    /// </summary>
    int hi_score = 1;
    public GameObject character_level_image;
    float m_progress = 0;
    public GameObject progress_image;

    public GameObject[] right_scores;
    public GameObject[] wrong_scores;
    public int time_circle = 0;
    public GameObject time_show;
    public GameObject big_score_show;
    public GameObject big_percentage_show;
    int percentage_score = 0;
    public GameObject share_score;
    public bool show_binwin_start=false;
    /// <summary>
    /// Frames of the end count-up, from 0 to 150; a nonzero value also stops the timeout branch
    /// from starting the ending again.
    /// </summary>
    int bigwin_start;
    private Animator bigsweet;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        big_score_show = GameObject.Find("Answers/gamewin/bigaward_panel/score_circle/Text");
        big_percentage_show = GameObject.Find("Answers/gamewin/bigaward_panel/percent");
        share_score = GameObject.Find("Answers/score/Text");
        bigsweet =GameObject.Find("Answers/gamewin").GetComponent<Animator>();
        round_time = init_time;
        food_lanes=new int[3];
        // The starting lanes are distinct, so each pick in Reset_all finds exactly one free lane.
        food_lanes[0] = 0;food_lanes[1] = 1;food_lanes[2] = 2;
        food_kinds=new int[3];
        food_kinds[0] = 0;food_kinds[1] = 1;food_kinds[2] = 2;
        // At speed 1 each item needs 700 fixed steps to cover the distance; food_reset keeps this
        // base step for spacing the items apart.
        stones_step = (destination.position.y - start_points[0].position.y) /700*food_speed;
        food_reset = stones_step;
        print(m_progress);
        progress_image.GetComponent<Image>().fillAmount = m_progress;
        character_level_image.GetComponent<Text>().text = "" + character_level;
        Reset_all();
    }
    
    void FixedUpdate()
    {
        if(godown&&!show_binwin_start){
            Update_food_position();
            }
        if (time_tick)
        {
            
            time_circle++;
            // 50 fixed steps make one timer tick, which is one second at Unity's default 0.02 s
            // fixed timestep.
            if (time_circle == 50) {
                time_circle = 0;
                init_time--;



                if (init_time >= 0)
                {
                    int time_minute = init_time / 60;
                    int time_second = init_time % 60;

                    // Example: 119 seconds shows as 1:59.
                    time_show.GetComponent<Text>().text = time_minute +":"+time_second.ToString("00");
                
                    
                }
                else if (bigwin_start==0)
                {
                    // Runs once on timeout, because later ticks find bigwin_start already above 0.
                    share_score.GetComponent<Text>().text =   "" + hi_score;
                    endsound.Play();
                    bigsweet.Play("gamewin");
                    
                    show_binwin_start = true;
                }
            }
            
            if (show_binwin_start)
            {
                if (bigwin_start < 150)
                {
                    bigwin_start++;
                    // Counts the shown score up linearly over 150 steps; with hi_score 6, step 75
                    // shows (int)(6*0.5) = 3.
                    big_score_show.GetComponent<Text>().text = "" + (int)(hi_score * (bigwin_start / 150.0));

                    if (percentage_score >= 80) { 
                        
                        big_percentage_show.GetComponent<Text>().text = "超越了" + (int)(percentage_score * (bigwin_start / 150.0)) + "%用户";
                    }
                    
                }
                else {
                    // Clearing godown keeps the items still until nextCount; bigwin_start stays at
                    // 150 here.
                    godown = false;
                    show_binwin_start = false;
                    if (percentage_score < 80 && percentage_score>=70)
                    {
                        big_percentage_show.GetComponent<Text>().text = "成绩非常优秀";
                    }
                    if (percentage_score < 70 && percentage_score>=50)
                    {
                        big_percentage_show.GetComponent<Text>().text = "超越大部分用户";
                    }
                    if (percentage_score < 50 )
                    {
                        big_percentage_show.GetComponent<Text>().text = "感谢为环保努力";
                    }
                    
                }
            
            }
        }
    }

    private void Update()
    {
    }



    void Update_food_position() {
        for (int i = 0; i != 3; i++) {
            // An item moves while it is above the destination line and is judged once it reaches
            // or passes that line.
            if (foods[i].position.y > destination.transform.position.y)
            {
                foods[i].position = new Vector3(foods[i].position.x, foods[i].position.y + stones_step, foods[i].position.z);   
            }
            else {
                Judgeanswer(i);
                Reset_food(i);
            }
        }
    }

    void Dealwithright(int i) {
        rightsound.Play();
        right_scores[food_lanes[i]].GetComponent<Animator>().Play("score_positive", 0, 0);
        // Progress is checked before it is raised, so a level-up needs one more correct answer
        // after the bar passes 1. Example: 0.9 + 0.1×3 = 1.2 with combo 3, and the next correct
        // item levels up.
        if (m_progress > 1)
        {
            m_progress = 0;
            character_level++;
            if (hi_score < character_level) {
                hi_score = character_level;
            }
            // Share of 17 levels as a percentage, capped at 99: hi_score 10 gives (int)58.8 = 58.
            percentage_score = (int)((hi_score/17.000) * 100);
            if (percentage_score > 99) {
                percentage_score = 99;
            }
        }
        else {
            m_progress += 0.1f * lianji;
        }
        progress_image.GetComponent<Image>().fillAmount = m_progress;
        character_level_image.GetComponent<Text>().text = ""+character_level;
        
        // Speed grows by 0.5 per level; level 2 gives 2, twice the starting speed of 1. A wrong
        // answer does not recompute it.
        food_speed = 1 + character_level * 0.5f;
        stones_step = (destination.position.y - start_points[0].position.y) / 700 * food_speed;

        Reset_food(i);
        // The label shows the combo used for this answer, before it is raised, and never less than
        // 1.
        int lianji_text = lianji;
        if (lianji < 3)
        {
            lianji++;
        }
        for (int i_right_scores = 0; i_right_scores != 4; i_right_scores++) {
            if (lianji_text < 1) {
                lianji_text = 1;
            }
            right_scores[i_right_scores].GetComponent<Text>().text ="+"+lianji_text ;
        }

    }

    void Dealwithwrong(int i) {
        lianji = 1;
        wrong_scores[food_lanes[i]].GetComponent<Animator>().Play("score_positive", 0, 0);
        // The level drops only when progress goes below 0, and progress then restarts at 0.
        m_progress -= 0.2f;
        if (m_progress < 0) {
            m_progress = 0;
            character_level--;
            if (character_level < 1) {
                character_level = 1;
            }
        }
        progress_image.GetComponent<Image>().fillAmount = m_progress;
        character_level_image.GetComponent<Text>().text = "" + character_level;
    }

    void Judgeanswer(int i) {
        // A lane number equals the kind it accepts, so lane 2 is correct only for kind 2.
        if (food_lanes[i] == food_kinds[i]) {
            //right
            Dealwithright(i);
        }
        else {
            //wrong
            Dealwithwrong(i);
        }
    }

    void Reset_food_position(int i) {
        int randa = Random.Range(0, 4);
        // Draws again until it hits a lane no item holds, this item's own lane included; with
        // three distinct lanes only one of the four is free.
        while (randa == food_lanes[0] || randa == food_lanes[1] || randa == food_lanes[2]) {
            randa = Random.Range(0, 4);
        }
        food_lanes[i] = randa;
        foods[i].position = start_points[randa].position;
        // Shifts item i back by 100·i base steps against its direction of travel, so items 0, 1
        // and 2 start at staggered heights.
        float init_pos = (food_reset *i) * 100;
           
        foods[i].position = new Vector3(foods[i].position.x, foods[i].position.y - init_pos, foods[i].position.z);   
    }
    IEnumerator WaitAndwin(float  waitTime) {
        
        yield return new WaitForSeconds(waitTime);
        gowin();
    }
    void gowin()
    {
        endsound.Play();
        bigsweet.Play("bigsweet");

    }

    IEnumerator WaitAndfail(float  waitTime) {
        yield return new WaitForSeconds(waitTime);
        gofail();
    }
    void gofail()
    {
        failsound.Play();
    }

    void Reset_food_number(int i)
    {
        // Random.Range with ints leaves out the upper bound, so kinds run from 0 to 3, one per
        // lane.
        int randa = Random.Range(0, 4);
        food_kinds[i] = randa;
    }

    void Reset_food_Image(int i)
    {
        int randa_1 = 0;
        // The kind picks the sprite set (0 other, 1 kitchen, 2 harm, 3 reuse), and the falling
        // image and its drag image get the same sprite.
        if (food_kinds[i] == 0)
        {
            randa_1 = Random.Range(0, m_images_other.Length);
            foods_image[i].GetComponent<Image>().sprite = m_images_other[randa_1];
            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_other[randa_1];
        }
        if (1 == food_kinds[i])
        {
            randa_1 = Random.Range(0, m_images_kitchen.Length);
            foods_image[i].GetComponent<Image>().sprite = m_images_kitchen[randa_1];
            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_kitchen[randa_1];
        }
        if (2 == food_kinds[i])
        {
            randa_1 = Random.Range(0, m_images_harm.Length);
            foods_image[i].GetComponent<Image>().sprite = m_images_harm[randa_1];
            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_harm[randa_1];
        }
        if (3 == food_kinds[i])
        {
            randa_1 = Random.Range(0, m_images_reuse.Length);
            foods_image[i].GetComponent<Image>().sprite = m_images_reuse[randa_1];
            ondrag_foods_image[i].GetComponent<Image>().sprite = m_images_reuse[randa_1];
        }
    }


    /// <summary>
    /// The kind must be drawn before the sprite, because the sprite depends on it.
    /// </summary>
    void Reset_food(int i) {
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
        // Restarts the end animation at idle from its first frame.
        bigsweet.Play("idle", -1, 0);
        if (bigfail != null)
        {
            bigfail.Play("idle", -1, 0);
        }
        m_progress = 0;
        character_level = 1;
        init_time = round_time;
        bigwin_start = 0;
        progress_image.GetComponent<Image>().fillAmount = m_progress;
        character_level_image.GetComponent<Text>().text = "" + character_level;
        // At level 1 this gives speed 1.9, faster than the first round's 1. hi_score, the combo
        // and percentage_score are kept.
        food_speed = 1 + (10-character_level) * 0.1f;
        stones_step = (destination.position.y - start_points[0].position.y) / 700 * food_speed;
        Reset_all();
        godown = true;
    }
}
