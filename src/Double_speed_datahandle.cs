/*
 * Runs a timed pairing round over 20 slots. Start merges four category sprite arrays into one pool
 * with a parallel category table. setAnswers then deals 20 pool indices, four each from two
 * categories and six each from the other two, shuffles them and shows them on the slots. Clicks
 * arrive at Judgeanswers, which treats a click as the first of a pair through dealwithwrong, or as
 * a match through dealwithright when its category equals the remembered one. Matches add a combo
 * multiplier to score, and after ten matches a delayed coroutine deals a new board, while
 * FixedUpdate runs the clock and the end count-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Double_speed_datahandle : MonoBehaviour {
    //存储所有图片对象指针
    private Sprite[] m_images;
    //存储该种类物品的类型
    private int[] categories;
    /// <summary>
    /// Sprites per category; Start appends them in the order other, kitchen, reuse, harm, which
    /// fixes the index ranges setAnswers draws from.
    /// </summary>
    public Sprite[] m_images_other;
    public Sprite[] m_images_reuse;
    public Sprite[] m_images_harm;
    public Sprite[] m_images_kitchen;
    //随机生成答案请求
    private int[] answers;
    //存储所有的长方形指针
    public Transform[] garbage_pairs;
    //存储题目图片按钮指针
    private GameObject[] garbages;
    //存储图片哭脸按钮指针
    private GameObject[] garbages_forbiddens;
    //计时器按钮指针
    //用于计时器
    public bool time_tick = true;
    /// <summary>
    /// Seconds left; FixedUpdate takes one off every 50 fixed steps and lets it fall below zero,
    /// which is how the end of the round is detected.
    /// </summary>
    public int init_time = 120;
    public int time_circle;
    public GameObject time_show;
    //得分图
    public GameObject big_score_show;
    public GameObject big_percentage_show;
    /// <summary>
    /// Score as a whole percent, score divided by 10 and capped at 99; it picks the closing
    /// message.
    /// </summary>
    private int percentage_score;
    private bool show_binwin_start;
    /// <summary>
    /// Steps taken in the 150-step end count-up; zero means it has not begun, which keeps the end
    /// sound and animation from replaying on later ticks.
    /// </summary>
    private int bigwin_start;
    //声音管理
    public AudioSource fitsound;
    public AudioSource endsound;
    //开场画面
    private Animator bigsweet;
    //分数显示相关
    private int score;
    public GameObject score_show;
    /// <summary>
    /// Combo multiplier added to score on each match, kept between 1 and 10.
    /// </summary>
    private int lianji = 1;
    public GameObject right_scores;
    //上一题用户点击对哪条
    public int selected_index;
    //上条答案种类
    public int right_index = 5;
    public int bushu;
    public int right_pairs;
    /// <summary>
    /// False between the first click of a pair and its outcome; a second wrong-path click in a row
    /// resets the combo.
    /// </summary>
    public bool last_answer = true;

    //整个游戏最开始是一个动画
    //之后是欢迎标语

    void Start() {
        big_score_show = GameObject.Find("Answers/gamewin/bigaward_panel/score_circle/Text");
        big_percentage_show = GameObject.Find("Answers/gamewin/bigaward_panel/percent");
        //动画
        bigsweet = GameObject.Find("Answers/gamewin").GetComponent<Animator>();
        //问题初始化
        m_images = new Sprite[m_images_other.Length + m_images_reuse.Length + m_images_harm.Length + m_images_kitchen.Length];
        categories = new int[m_images.Length];
        // Example: with 10 other, 8 kitchen, 6 reuse and 5 harm sprites, pool indices 0-9 get
        // category 0, 10-17 category 1, 18-23 category 2 and 24-28 category 3.
        for (int i = 0; i != m_images_other.Length; ++i) {
            m_images[i] = m_images_other[i]; categories[i] = 0;
        }
        for (int i = m_images_other.Length; i != m_images_other.Length + m_images_kitchen.Length; ++i) {
            m_images[i] = m_images_kitchen[i - m_images_other.Length]; categories[i] = 1;
        }
        for (int i = m_images_other.Length + m_images_kitchen.Length; i != m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; ++i) {
            m_images[i] = m_images_reuse[i - m_images_other.Length - m_images_kitchen.Length]; categories[i] = 2;
        }
        for (int i = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; i != m_images.Length; ++i) {
            m_images[i] = m_images_harm[i - m_images_other.Length - m_images_kitchen.Length - m_images_reuse.Length]; categories[i] = 3;
        }
        //获取题目按钮图片，各自按钮禁止图片
        garbages = new GameObject[garbage_pairs.Length];
        garbages_forbiddens = new GameObject[garbage_pairs.Length];
        //分配答案数组
        answers = new int[20];
        // Child 0 of each pair is the item image and child 1 its crossed-out overlay;
        // setimagelayout and setAnswers both touch 20 slots, so at least 20 pairs are needed.
        for (int i = 0; i != garbage_pairs.Length; ++i) {
            garbages[i] = garbage_pairs[i].GetChild(0).gameObject;
            garbages_forbiddens[i] = garbage_pairs[i].GetChild(1).gameObject;
        }
        setimagelayout();
        //初始化次序
        setAnswers();
    }
    void FixedUpdate() {
        if (!time_tick) { return; }
        time_circle += 1;
        // Fifty fixed steps make one clock tick; for example 120 shows 2:00 and 65 shows 1:05.
        if (time_circle == 50) {
            time_circle = 0;
            init_time -= 1;
            if (init_time >= 0) {
                int m = init_time / 60;
                int s = init_time % 60;
                time_show.GetComponent<Text>().text = "" + m + ":" + s.ToString("00");
            } else {
                if (bigwin_start == 0) {
                    endsound.Play();
                    bigsweet.Play("gamewin");
                    show_binwin_start = true;
                }
            }
        }
        if (show_binwin_start) {
            if (bigwin_start < 150) {
                bigwin_start++;
                // Score rises linearly over 150 steps, so a score of 300 shows 100 at step 50;
                // percentages of 80 or more count up as well, lower ones get a fixed message when
                // the count ends.
                big_score_show.GetComponent<Text>().text = "" + (int)(score * (bigwin_start / 150.0));
                if (percentage_score >= 80) {
                    big_percentage_show.GetComponent<Text>().text = "超越了" + (int)(percentage_score * (bigwin_start / 150.0)) + "%用户";
                }
            } else {
                show_binwin_start = false;
                if (percentage_score < 80 && percentage_score >= 70) {
                    big_percentage_show.GetComponent<Text>().text = "成绩非常优秀";
                }
                if (percentage_score < 70 && percentage_score >= 50) {
                    big_percentage_show.GetComponent<Text>().text = "超越大部分用户";
                }
                if (percentage_score < 50) {
                    big_percentage_show.GetComponent<Text>().text = "感谢为环保努力";
                }
            }
        }
        
    }
    void Update() {
    }

    /// <summary>
    /// Each block redraws until its index differs from every earlier index in that block, so the
    /// loop ends only if the category holds at least as many sprites as the block needs: 4 other, 4
    /// harm, 6 kitchen, 6 reuse. Every block is even, so each item has a same-category partner.
    /// </summary>
    void setAnswers() {
        answers[0] = Random.Range(0, m_images_other.Length);
        for (int i = 1; i != 4; ++i) {
            bool flag = true;
            int new_choice = 0;
            while (flag) {
                new_choice = Random.Range(0, m_images_other.Length);
                flag = false;
                for (int j = 0; j != i; ++j) { if (new_choice == answers[j]) { flag = true; break; } }
            }
            answers[i] = new_choice;
        }
        answers[4] = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length + Random.Range(0, m_images_harm.Length);
        for (int i = 5; i != 8; ++i) {
            bool flag = true;
            int new_choice = 0;
            while (flag) {
                new_choice = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length + Random.Range(0, m_images_harm.Length);
                flag = false;
                for (int j = 4; j != i; ++j) { if (new_choice == answers[j]) { flag = true; break; } }
            }
            answers[i] = new_choice;
        }
        answers[8] = m_images_other.Length + Random.Range(0, m_images_kitchen.Length);
        for (int i = 9; i != 14; ++i) {
            bool flag = true;
            int new_choice = 0;
            while (flag) {
                new_choice = m_images_other.Length + Random.Range(0, m_images_kitchen.Length);
                flag = false;
                for (int j = 8; j != i; ++j) { if (new_choice == answers[j]) { flag = true; break; } }
            }
            answers[i] = new_choice;
        }
        answers[14] = m_images_other.Length + m_images_kitchen.Length + Random.Range(0, m_images_reuse.Length);
        for (int i = 15; i != 20; ++i) {
            bool flag = true;
            int new_choice = 0;
            while (flag) {
                new_choice = m_images_other.Length + m_images_kitchen.Length + Random.Range(0, m_images_reuse.Length);
                flag = false;
                for (int j = 14; j != i; ++j) { if (new_choice == answers[j]) { flag = true; break; } }
            }
            answers[i] = new_choice;
        }
        // Swaps each slot with a random one so the categories are mixed across the board.
        for (int i = 0; i != 20; ++i) {
            int change_index = Random.Range(0, 20);
            int temp = answers[i];
            answers[i] = answers[change_index];
            answers[change_index] = temp;
        }
        for (int i = 0; i != 20; ++i) {
            garbages[i].GetComponent<Image>().sprite = m_images[answers[i]];
            // Reshows each pair container; the items hidden by matches are reshown by
            // setimagelayout, which resetButton calls first.
            garbage_pairs[i].localScale = Vector3.one;
        }

    }
    void setimagelayout() {
        for (int i = 0; i != 20; ++i) {
            garbages[i].transform.localScale = Vector3.one;
            garbages_forbiddens[i].transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// After half a second this refreshes the score text and checks for a cleared board, just as a
    /// match does, but without scoring.
    /// </summary>
    public void smallnextcount() {
        StartCoroutine(WaitAndresetButton(0.5f));
    }
    //连击信息充入

    public void dealwithright(int index) {
        // Hides both the newly clicked slot and the earlier selection, the pair just matched.
        garbages[index].transform.localScale = Vector3.zero;
        garbages_forbiddens[index].transform.localScale = Vector3.zero;
        garbages[selected_index].transform.localScale = Vector3.zero;
        garbages_forbiddens[selected_index].transform.localScale = Vector3.zero;
        last_answer = true;
        right_pairs++;
        right_index = 5;
        score += lianji;
        // Example: a score of 455 gives 45, and 1000 or more is held at 99.
        percentage_score = (int)(score / 1000.0 * 100);
        if(percentage_score > 99) { percentage_score = 99; }
        int rightscore = lianji;
        if (rightscore < 1) { rightscore = 1; }
        right_scores.GetComponent<Text>().text = "+"+ rightscore;
        right_scores.GetComponent<Animator>().Play("score_positive", 0, 0);
        
        // The multiplier grows after it is used, so the first match in a streak scores 1, the next
        // 2, and so on up to 10.
        lianji += 1;
        if (lianji > 10) { lianji = 10; }
        fitsound.Play();
        //以rightpairs判断几题结束
        StartCoroutine(WaitAndresetButton(0.5f));
    }
    public void dealwithwrong(int index) {
        // The first click of a pair only clears last_answer; if the following click does not
        // match, the combo resets.
        if (last_answer) {
            last_answer = false;
        } else {
            lianji = 1;
        }
        for (int i = 0; i != 20; ++i) {
            garbages_forbiddens[i].transform.localScale = Vector3.zero;
        }
        garbages_forbiddens[index].transform.localScale = Vector3.one;
        // Stores the clicked item's category and slot as the target for the next click.
        right_index = categories[answers[index]];
        selected_index = index;
    }
    public void resetButton() {
        setimagelayout();
        setAnswers();
    }
    IEnumerator WaitAndresetButton(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        score_show.GetComponent<Text>().text = ""+score;
        // Ten matches clear all 20 slots, so the counter resets and the board is dealt again.
        if (10 == right_pairs) {
            right_pairs = 0;
            resetButton();
        }
    }
    private void resetsweet() {
    }
    public void Judgeanswers(int index) {
        // Needs the same category and a different slot, so clicking the selected item twice does
        // not score.
        if(categories[answers[index]] == right_index && index != selected_index) {
            dealwithright(index);
        } else {
            dealwithwrong(index);
        }
    }
}
