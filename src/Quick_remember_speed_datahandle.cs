/*
 * Runs a timed sorting round. Fifteen distinct items are drawn and shown with their category signs
 * for three seconds, then shown bare while four trucks arrive one at a time and the player drags
 * items onto the current truck. Judgeanswers scores a match with a streak bonus or marks a miss.
 * cars_go sends the truck off and, after the fourth truck, adds a round bonus and starts a new
 * round. FixedUpdate runs the countdown and, once it passes zero, plays the end animation with the
 * score counting up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class Quick_remember_speed_datahandle : MonoBehaviour
{

	/// <summary>
	/// m_images and categories are parallel arrays: categories[i] holds the truck number 0..3 that
	/// m_images[i] belongs to.
	/// </summary>
	private Sprite[] m_images;

	private int[] categories;
	/// <summary>
	/// Index of the truck now at the curb, 0..3; Judgeanswers compares item categories with it and
	/// cars_in uses it to pick the truck sprite.
	/// </summary>
	private int car_index;

	public Sprite[] m_images_other;
	public Sprite[] m_images_reuse;
	public Sprite[] m_images_harm;
	public Sprite[] m_images_kitchen;
	public Sprite[] m_garbage_icons;

	/// <summary>
	/// Fifteen distinct indices into m_images, one per slot; the item in slot s is
	/// m_images[answers[s]].
	/// </summary>
	private int[] answers;
	/// <summary>
	/// Needs at least fifteen entries, each with three children in this order: the item image, its
	/// category sign, and the forbidden mark shown after a wrong drop.
	/// </summary>
	public Transform[] garbage_pairs;
	private GameObject[] garbages;
	private GameObject[] garbages_signs;
	private GameObject[] garbages_forbiddens;

	public Sprite[] m_images_cars;
	public GameObject cars;

	private GameObject teach_panel;
	private GameObject exercise_panel;

	private bool view_mode;

	public AudioSource carsound;
	public AudioSource fitsound;
	public AudioSource wrongsound;
	public AudioSource endsound;

	private Animator car_go;

	private Animator bigsweet;

	private int score;
	public GameObject score_show;
	public GameObject right_scores;
	public GameObject guan_scores;
	public GameObject guan_animation;
	private int right_numbers;

	public int time_circle;
	public GameObject time_show;
	public bool time_tick = true;
	public int init_time = 120;

	public GameObject big_score_show;
	public GameObject big_percentage_show;

	private int percentage_score;


	private bool show_binwin_start;

	/// <summary>
	/// Fixed steps spent in the end-of-game count-up, up to 150; it is 0 only before the end
	/// sequence starts, which stops that sequence from firing twice.
	/// </summary>
	private int bigwin_start;

	/// <summary>
	/// Points for the next correct drop: starts at 1, grows by one per correct drop and is capped
	/// at 10.
	/// </summary>
	private int lianji = 1;

	void Start()
	{
		teach_panel = GameObject.Find ("Answers/teach");
		exercise_panel = GameObject.Find ("Answers/exercise");

		bigsweet = GameObject.Find ("Answers/gamewin").GetComponent<Animator> ();
		big_percentage_show = GameObject.Find ("Answers/gamewin/bigaward_panel/percent");

		car_go = GameObject.Find ("Answers/car").GetComponent<Animator> ();

		// Items are concatenated in the order other, kitchen, reuse, harm, and categories tags
		// them 0..3 in that same order. Judgeanswers compares the tag with car_index, so truck 0
		// takes other, truck 1 kitchen, truck 2 reuse and truck 3 harm.
		m_images = new Sprite[m_images_other.Length + m_images_reuse.Length + m_images_harm.Length + m_images_kitchen.Length];
		categories = new int[m_images.Length];
		for (int i = 0; i != m_images_other.Length; i++) {
			m_images [i] = m_images_other [i];
			categories [i] = 0;
		}
		for (int i = m_images_other.Length; i != m_images_other.Length + m_images_kitchen.Length; i++) {
			m_images [i] = m_images_kitchen [i - m_images_other.Length];
			categories [i] = 1;
		}
		for (int i = m_images_other.Length + m_images_kitchen.Length; i != m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; i++) {
			m_images [i] = m_images_reuse [i - m_images_other.Length - m_images_kitchen.Length];
			categories [i] = 2;
		}
		for (int i = m_images_other.Length + m_images_kitchen.Length + m_images_reuse.Length; i != m_images.Length; i++) {
			m_images [i] = m_images_harm [i - m_images_other.Length - m_images_kitchen.Length - m_images_reuse.Length];
			categories [i] = 3;
		}
		garbages = new GameObject[garbage_pairs.Length];
		garbages_signs = new GameObject[garbage_pairs.Length];
		garbages_forbiddens = new GameObject[garbage_pairs.Length];
		answers = new int[15];
		for (int i = 0; i != garbage_pairs.Length; i++) {
			garbages [i] = garbage_pairs [i].GetChild (0).gameObject;
			garbages_signs [i] = garbage_pairs [i].GetChild (1).gameObject;
			garbages_forbiddens[i] = garbage_pairs [i].GetChild (2).gameObject;
		}

		// Starting with view_mode false opens the sign-showing phase, and setimagelayout schedules
		// the switch to play three seconds later.
		view_mode = false;
		setimagelayout ();
		setAnswers ();
	}

	void FixedUpdate()
	{
		// time_tick is false during the sign-showing phase, so both the countdown and the end
		// count-up pause there.
		if (time_tick) {
			time_circle++;
			// Every 50 fixed steps take one unit off init_time, which is one second at Unity's
			// default 0.02 s fixed step; for example, init_time 125 shows "2:05".
			if (time_circle == 50) {
				time_circle = 0;
				init_time--;
				if (init_time >= 0) {
					int new_min = init_time / 60;
					int new_second = init_time % 60;
					time_show.GetComponent<Text> ().text = new_min + ":" + new_second.ToString("00");
				}
				else{
					// bigwin_start is still 0 only in the step where init_time first goes
					// negative, because the count-up below raises it in that same step.
					if (bigwin_start == 0) {
						endsound.Play ();
						GameObject.Find ("Answers/score/Text").GetComponent<Text> ().text = score + "";
						bigsweet.Play ("gamewin");
						show_binwin_start = true;
					}
				}
			}
			if (show_binwin_start) {
				if (bigwin_start < 150) {
					bigwin_start++;
					// The shown score rises linearly with bigwin_start; for a score of 380, step
					// 75 shows 190 and step 150 shows 380.
					big_score_show.GetComponent<Text> ().text = (int)(score * (bigwin_start / 150.0)) + "";
					// Only scores of 80 percent or more get the counting-up percentage line; lower
					// scores get one fixed message, chosen by band, when the count-up ends.
					if (percentage_score >= 80) {
						big_percentage_show.GetComponent<Text> ().text = "超越了" + (int)(percentage_score * (bigwin_start / 150.0)) + "%用户";
					}
				} else {
					show_binwin_start = false;
					GameObject.Find ("Answers/score/Text").GetComponent<Text> ().text = score + "";
					if (percentage_score < 80 && percentage_score >= 70) {
						big_percentage_show.GetComponent<Text> ().text = "成绩非常优秀";
					}
					if (percentage_score < 70 && percentage_score >= 50) {
						big_percentage_show.GetComponent<Text> ().text = "超越大部分用户";
					}
					if (percentage_score < 50) {
						big_percentage_show.GetComponent<Text> ().text = "感谢为环保努力";
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void cars_go()
	{
		carsound.Play ();
		car_go.Play ("cars_out", 0, 0);
		// The first three departures bring in the next truck after one second; the fourth ends the
		// set of trucks.
		car_index++;
		if (car_index < 4) {
			StartCoroutine (Nextcar (1.0f));
		} else {
			endsound.Play ();
			car_index = 0;
			view_mode = false;
			int score_calc = 0;
			// Round bonus by correct drops out of fifteen: 0–4 give 0, 5–9 give 5, 10–14 give 30,
			// and all 15 give 100.
			if (right_numbers >= 5) {
				score_calc = 5;
			}
			if (right_numbers >= 10) {
				score_calc = 30;
			}
			if (right_numbers == 15) {
				score_calc = 100;
			}
			guan_scores.GetComponent<Animator> ().speed = 0.1f;
			guan_scores.GetComponent<Text> ().text = "+" + score_calc;
			guan_animation.GetComponent<Animator> ().Play ("score_positive", 0, 0);
			score = score + score_calc;
			// The percentage is score out of 1900, truncated and capped at 99; a score of 950
			// gives 50.
			percentage_score = (int)(score/1900.0*100);
			if (percentage_score > 99) {
				percentage_score = 99;
			}

			// The score text updates after half a second, and resetButton starts the new round
			// after two seconds.
			StartCoroutine (WaitAndaddscore (0.5f));
			right_numbers = 0;
			StartCoroutine (WaitAndresetButton (2.0f));
		}
	}

	public void cars_in()
	{
		// m_images_cars holds the four default trucks at 0..3. Saved kitchen_index 1 uses sprites
		// 4 and 5 for trucks 0 and 1, while index 2 and index 3 use sprites 6 and 7 for truck 1.
		// Any other saved value leaves the sprite unchanged.
		switch (PlayerPrefs.GetInt ("kitchen_index")) {
		case 0:
			cars.GetComponent<Image> ().sprite = m_images_cars [car_index];
			break;
		case 1:
			if (car_index == 0 || car_index == 1) {
				cars.GetComponent<Image> ().sprite = m_images_cars [car_index + 4];
			} else {
				cars.GetComponent<Image> ().sprite = m_images_cars [car_index];
			}
			break;
		case 2:
			if (car_index == 1) {
				cars.GetComponent<Image> ().sprite = m_images_cars [car_index + 5];
			} else {
				cars.GetComponent<Image> ().sprite = m_images_cars [car_index];
			}
			break;
		case 3:
			if (car_index == 1) {
				cars.GetComponent<Image> ().sprite = m_images_cars [car_index + 6];
			} else {
				cars.GetComponent<Image> ().sprite = m_images_cars [car_index];
			}
			break;
		}
		car_go.Play ("cars", 0, 0);
	}

	/// <summary>
	/// Each slot is redrawn until its index differs from every earlier slot, so m_images needs at
	/// least fifteen sprites or this draw never finishes.
	/// </summary>
	private void setAnswers()
	{
		answers [0] = Random.Range (0, m_images.Length);
		for (int i = 1; i != 15; i++) {
			bool redo = true;
			int select = 0;
			while (redo) {
				select = Random.Range (0, m_images.Length);
				redo = false;
				for (int j = 0; j != i; j++) {
					if (select == answers [j]) {
						redo = true;
						break;
					}
				}
			}
			answers [i] = select;
		}
		for (int i = 0; i != 15; i++) {
			garbages [i].GetComponent<Image> ().sprite = m_images [answers [i]];
			// With kitchen_index 1, category 1 items show sign 4; every other item shows the sign
			// numbered by its category.
			if (PlayerPrefs.GetInt ("kitchen_index") == 1 && categories [answers [i]] == 1) {
				garbages_signs [i].GetComponent<Image> ().sprite = m_garbage_icons [4];
			} else {
				garbages_signs [i].GetComponent<Image> ().sprite = m_garbage_icons [categories [answers [i]]];
			}
			garbage_pairs [i].localScale = Vector3.one;
		}
	}

	/// <summary>
	/// With view_mode false, this shows the teach panel with all signs, pauses the timer, and has
	/// Exerciseview flip view_mode and call back after three seconds. With view_mode true, it hides
	/// signs and marks, shows the exercise panel and brings in the current truck.
	/// </summary>
	private void setimagelayout()
	{
		if (view_mode) {
			time_tick = true;
			for (int i = 0; i != 15; i++) {
				garbages [i].transform.localScale = Vector3.one;
				garbages_signs [i].transform.localScale = Vector3.zero;
				garbages_forbiddens [i].transform.localScale = Vector3.zero;
			}
			teach_panel.transform.localScale = Vector3.zero;
			exercise_panel.transform.localScale = Vector3.one;
			cars_in ();
		} else {
			time_tick = false;
			for (int i = 0; i != 15; i++) {
				// Restores items hidden by correct drops and clears the marks left by wrong drops
				// in the previous round.
				garbages[i].transform.localScale = Vector3.one;
				garbages_signs [i].transform.localScale = Vector3.one;
				garbages_forbiddens[i].transform.localScale = Vector3.zero;
			}
			teach_panel.transform.localScale = Vector3.one;
			exercise_panel.transform.localScale = Vector3.zero;
			StartCoroutine (Exerciseview (3.0f));
		}
	}

	public void smallnextcount()
	{
		StartCoroutine (WaitAndresetButton (0.5f));
	}

	IEnumerator Nextcar(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		cars_in ();
	}

	IEnumerator Exerciseview(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		view_mode = true;
		setimagelayout ();
	}

	public void dealwithright(int index)
	{
		garbages [index].transform.localScale = Vector3.zero;
		fitsound.Play ();
		car_go.Play ("cars_fill", 0, 0);
		// The streak value is added before it is raised, so the first correct drop scores 1, the
		// second 2, and the tenth and later drops 10 each.
		score = score + lianji;
		percentage_score = (int)(score/1900.0*100);
		if (percentage_score > 99) {
			percentage_score = 99;
		}

		int show_lianji = lianji;
		if (show_lianji < 1) {
			show_lianji = 1;
		}
		right_scores.GetComponent<Text> ().text = "+" + (show_lianji);
		right_scores.GetComponent<Animator> ().Play ("score_positive", 0, 0);
		lianji++;
		right_numbers++;
		if (lianji > 10) {
			lianji = 10;
		}
		StartCoroutine (WaitAndaddscore (0.5f));
	}

	public void dealwithwrong(int index)
	{
		// A wrong drop only shows the forbidden mark; score, streak and right_numbers stay
		// unchanged.
		garbages_forbiddens [index].transform.localScale = Vector3.one;
		wrongsound.Play ();
	}

	public void resetButton()
	{
		setimagelayout ();
		setAnswers ();
	}

	IEnumerator WaitAndaddscore(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		score_show.GetComponent<Text>().text = score+"";
	}

	IEnumerator WaitAndresetButton(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		resetButton();
	}

	private void resetsweet()
	{

	}

	public void Judgeanswers(int index)
	{
		if (categories [answers [index]] == car_index) {
			dealwithright (index);
		} else {
			dealwithwrong (index);
		}
	}
}
