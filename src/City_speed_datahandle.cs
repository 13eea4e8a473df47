/*
 * Runs a timed sorting round: the four category sprite arrays are merged into one pool, eight
 * distinct random picks fill the eight draggable slots, and each pick's category is pushed into
 * the slot's City_speed_drag. Drops come back through dealwithright or dealwithwrong, or through
 * Judgeanswers, which picks between them. A right drop hides the slot, adds the streak value to
 * the score and refills that slot two seconds later. FixedUpdate counts the clock down once per
 * second and, when it passes zero, runs a 150-step count-up of the final score and a rank line
 * chosen by percentage_score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class City_speed_datahandle : MonoBehaviour
{
    Sprite[] m_images;
    int[] categories;
    int car_index;
    public Sprite[] m_images_other;
    public Sprite[] m_images_reuse;
    public Sprite[] m_images_harm;
    public Sprite[] m_images_kitchen;
    /// <summary>
    /// Pool indices of the sprites now in the eight slots; slot i shows m_images[answers[i]] on
    /// garbages[i], which is the first child of garbage_pairs[i].
    /// </summary>
    int[] answers;    
    public Transform[] garbage_pairs;
    GameObject[] garbages;

    public AudioSource fitsound;
    public AudioSource wrongsound;
    public AudioSource endsound;
    Animator bigsweet;

    int score;
    /// <summary>
    /// Streak value added per right drop; it starts at 1, rises by one per right drop up to 10, and
    /// nothing in this class lowers it.
    /// </summary>
    int lianji=1;
    public GameObject score_show;
    public GameObject right_scores;

    /// <summary>
    /// Fixed steps since the last clock tick; 50 of them make one second at Unity's default 0.02 s
    /// fixed step.
    /// </summary>
    public int time_circle;
    public bool time_tick=true;

    public int init_time = 120;
    public GameObject time_show;

    public GameObject big_score_show;
    public GameObject big_percentage_show;
    int percentage_score;

    bool show_binwin_start;
    /// <summary>
    /// Steps of the end count-up done so far; while it is 0 the end sequence has not begun, and
    /// once it is above 0 the end branch cannot fire again on later seconds.
    /// </summary>
    int bigwin_start;
    // Use this for initialization
    void Start()
    {
        bigsweet = GameObject.Find("Answers/gamewin").GetComponent<Animator>();
        big_percentage_show = GameObject.Find("Answers/gamewin/bigaward_panel/percent");

        // Every sprite from the four category arrays goes into one pool, in the order other,
        // kitchen, reuse, harm. categories holds the category at the same index: 0 other, 1
        // kitchen, 2 reuse, 3 harm.
        m_images = new Sprite[m_images_other.Length + m_images_reuse.Length+ m_images_harm.Length+ m_images_kitchen.Length];
        categories = new int[m_images.Length];

        for (int i = 0; i != m_images_other.Length; i++)
        {
            m_images[i] = m_images_other[i];
            categories[i] = 0;
        }
        for (int i = m_images_other.Length; i != m_images_other.Length+m_images_kitchen.Length; i++)
        {
            m_images[i] = m_images_kitchen[i- m_images_other.Length];
            categories[i] = 1;
        }
        for (int i = m_images_other.Length+ m_images_kitchen.Length; i != m_images_other.Length + m_images_kitchen.Length+ m_images_reuse.Length; i++)
        {
            m_images[i] = m_images_reuse[i - (m_images_other.Length + m_images_kitchen.Length)];
            categories[i] = 2;
        }
        for (int i = m_images_other.Length + m_images_kitchen.Length+ m_images_reuse.Length; i != m_images.Length; i++)
        {
            m_images[i] = m_images_harm[i - (m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length)];
            categories[i] = 3;
        }
        garbages = new GameObject[garbage_pairs.Length];
        // There are always eight answers, so garbage_pairs needs at least eight entries and the
        // pool at least eight sprites for setAnswers to find distinct picks.
        answers = new int[8];
        for (int j=0;j!= garbage_pairs.Length;++j)
        {
            garbages[j] = garbage_pairs[j].GetChild(0).gameObject;
        }
        setimagelayout();
        setAnswers();
    }

    void FixedUpdate()
    {
        if (!time_tick)
            return;

        time_circle += 1;
        if (time_circle == 50)
        {
            time_circle = 0;
            init_time -= 1;

            if (init_time >=0)
            {
                // Minutes and zero-padded seconds, e.g. 125 shows 2:05.
                int first = init_time / 60;
                int second = init_time % 60;
                time_show.GetComponent<Text>().text = first + ":" + second.ToString("00");
            }
            else if (bigwin_start == 0)
            {
                // Runs once: the same step sets show_binwin_start, and the block below raises
                // bigwin_start to 1 before the next second comes.
                endsound.Play();
                GameObject.Find("Answers/score/Text").GetComponent<Text>().text = score + "";
                bigsweet.Play("gamewin");
                show_binwin_start = true;
            }
        }

        if (show_binwin_start)
        {
            if (bigwin_start < 150)
            {
                bigwin_start += 1;
                // The shown score grows linearly with the step; e.g. a score of 240 at step 75
                // shows 120.
                big_score_show.GetComponent<Text>().text = (int)(score * (bigwin_start / 150.0)) + "";
                if(percentage_score>=80)
                    big_percentage_show.GetComponent<Text>().text = "超越了"+ ((int)(percentage_score * (bigwin_start / 150.0))) + "%用户";
            }
            else
            {
                show_binwin_start = false;

                GameObject.Find("Answers/score/Text").GetComponent<Text>().text = score +"";
                // Final rank text for scores under 80 percent; at 80 or more, the count-up line
                // already reads the full percentage and is left as it is.
                if (percentage_score < 80 && percentage_score >= 70)
                {
                    big_percentage_show.GetComponent<Text>().text = "成绩非常优秀";
                }
                if (percentage_score < 70 && percentage_score >= 50)
                {
                    big_percentage_show.GetComponent<Text>().text = "超越大部分用户";
                }
                if (percentage_score < 50)
                {
                    big_percentage_show.GetComponent<Text>().text = "感谢为环保努力";
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void setAnswers()
    {
        // Picks eight pool indices with no repeats by redrawing until a value differs from all
        // earlier picks, then loads each slot's sprite and category and makes its pair visible
        // again.
        answers[0]= Random.Range(0, m_images.Length);
        for (int i=1;i!=8; ++i)
        {
            bool tick = true;
            int result=0;
            while (tick)
            {
                result = Random.Range(0, m_images.Length);
                tick = false;
                for (int j = 0; j != i; ++j)
                {
                    if (result == answers[j])
                    {
                        tick = true;
                        break;
                    }
                }
            }
            answers[i]= result;
        }

        for (int i = 0; i != 8; ++i)
        {
            garbages[i].GetComponent<Image>().sprite = m_images[answers[i]];
            garbages[i].GetComponent<City_speed_drag>().category = categories[answers[i]];
            garbage_pairs[i].transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Refills one slot with a fresh random pick; unlike setAnswers it does not check the other
    /// slots, so the sprite may repeat one already shown.
    /// </summary>
    void resetAnswer(int index)
    {
        int result= Random.Range(0, m_images.Length);
        answers[index] = result;
        garbages[index].GetComponent<Image>().sprite = m_images[answers[index]];
        garbages[index].GetComponent<City_speed_drag>().category = categories[answers[index]];
        garbages[index].transform.localScale = Vector3.one;
    }

    void setimagelayout()
    {
        time_tick = true;
    }

    public void smallnextcount()
    {
        StartCoroutine(WaitAndresetButton(0.5f));
    }

    public void dealwithright(int index)
    {
        garbages[index].transform.localScale = Vector3.zero;
        fitsound.Play();
        score += lianji;
        // One percent per ten points, capped at 99; e.g. a score of 437 gives 43.
        percentage_score = (int)(score / 1000.0*100);
        if (percentage_score > 99)
            percentage_score = 99;
        int lianjishow = lianji;
        if (lianjishow < 1)
            lianjishow = 1;
        right_scores.GetComponent<Text>().text = "+" + lianjishow;
        right_scores.GetComponent<Animator>().Play("score_positive", 0, 0);
        lianji += 1;
        if (lianji > 10)
            lianji = 10;

        // The score label updates after half a second and the hidden slot refills after two
        // seconds; until then its scale of zero keeps it out of view.
        StartCoroutine(WaitAndaddscore(0.5f));
        StartCoroutine(WaitAndresetAnswer(2f,index));
    }
    public void dealwithwrong()
    {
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
        score_show.GetComponent<Text>().text = score+"";
    }
    IEnumerator WaitAndresetAnswer(float waitTime, int index)
    {
        yield return new WaitForSeconds(waitTime);
        resetAnswer(index);
    }
    IEnumerator WaitAndresetButton(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        resetButton();
    }

    void resetsweet()
    {

    }

    public void Judgeanswers(int index)
    {
        // A drop is right when the shown sprite's category equals car_index, which is not assigned
        // in this class and so stays 0; dealwithwrong only plays a sound and leaves the streak and
        // the slot as they are.
        if (categories[answers[index]] == car_index)
        {
            dealwithright(index);
        }
        else
        {
            dealwithwrong();
        }
    }
}
