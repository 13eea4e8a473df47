/*
 * Runs a learn-then-test loop. The teach panel shows each item not yet answered, with its category
 * icon, for a time set by the slider, and then the exercise panel asks for each of them in turn.
 * Remember_drag reports a correct drop through smallnextcount and a miss through dealwithwrong,
 * and both move on through resetButton. Correctly sorted items are skipped from then on. When
 * every item is answered the win animation plays; if a test pass ends with misses, teaching
 * restarts over the remaining items.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Remember_datahandle : MonoBehaviour {

	/// <summary>
	/// Category of the item on screen; in the exercise it is handed to Remember_drag as the index
	/// of the bin that counts as correct.
	/// </summary>
	public int count_number;
	public Sprite[] m_images;
	public Sprite[] m_garbage_icons;
	/// <summary>
	/// Category of each sprite in m_images, by position; this array must be at least as long as
	/// m_images.
	/// </summary>
	public int[] m_images_answers;
	private GameObject garbage;
	private GameObject teach_garbage;
	private GameObject teach_garbage_icon;
	private GameObject view_speed_slider;
	private float view_speed;

	private GameObject teach_panel;
	private GameObject exercise_panel;

	private bool view_mode;

	private int view_index;
	private int answer_index;
	private int index_end;
	private int right_answers;
	/// <summary>
	/// answers[i] becomes true once item i has been sorted correctly, and both phases skip such
	/// items.
	/// </summary>
	private bool[] answers;

	public AudioSource fitsound;
	public AudioSource wrongsound;
	public AudioSource endsound;

	private Animator againsweet;
	private Animator bigsweet;

	void Start () {
		garbage = GameObject.Find ("Answers/exercise/garbage");
		teach_garbage = GameObject.Find ("Answers/teach/garbage");
		teach_garbage_icon = GameObject.Find ("Answers/teach/garbage_icon");

		teach_panel = GameObject.Find ("Answers/teach");
		exercise_panel = GameObject.Find ("Answers/exercise");
		view_speed_slider = GameObject.Find ("Answers/teach/Slider");

		bigsweet = GameObject.Find ("Answers/gamewin").GetComponent<Animator> ();
		againsweet = GameObject.Find ("Answers/teach/again").GetComponent<Animator> ();

		view_speed = 3.0f;
		view_mode = false;
		view_index = 0;
		index_end = m_images.Length;
		answers = new bool[index_end];
		for (int i = 0; i != index_end; i++) {
			answers [i] = false;
		}
		setimagelayout ();
		setAnswers ();
	}

	// Update is called once per frame
	void Update () {
		
	}

	private void setAnswers()
	{
		if (view_mode) {
			garbage.GetComponent<Remember_drag> ().index = count_number;
			garbage.transform.localScale = Vector3.one;
		} else {
			// Display time falls as the slider rises: values 0, 0.5 and 1 give 6.75, 4.5 and 2.25
			// seconds.
			view_speed = 4.5f + (0.5f - view_speed_slider.GetComponent<Slider> ().value) * 4.5f;
			StartCoroutine (Nextview (view_speed));
		}
	}

	private void setimagelayout()
	{
		if (view_mode) {
			teach_panel.transform.localScale = Vector3.zero;
			exercise_panel.transform.localScale = Vector3.one;
			count_number = m_images_answers [answer_index];
			garbage.GetComponent<Image> ().sprite = m_images[answer_index];
		} else {
			teach_panel.transform.localScale = Vector3.one;
			exercise_panel.transform.localScale = Vector3.zero;
			teach_garbage.GetComponent<Image> ().sprite = m_images[view_index];
			count_number = m_images_answers [view_index];
			teach_garbage_icon.GetComponent<Image> ().sprite = m_garbage_icons [count_number];
			// For category 1, a saved kitchen_index k above 0 swaps the icon to number 3 + k, so k
			// = 1 uses icon 4; category 3 with other_index above 0 uses icon 7.
			if (PlayerPrefs.GetInt ("kitchen_index") > 0 && count_number == 1) {
				int k_index = PlayerPrefs.GetInt ("kitchen_index");
				teach_garbage_icon.GetComponent<Image> ().sprite=m_garbage_icons[count_number+2+k_index];
			}
			if(PlayerPrefs.GetInt ("other_index") > 0 && count_number == 3)
			{
				teach_garbage_icon.GetComponent<Image> ().sprite = m_garbage_icons [7];
			}
		}
	}

	public void smallnextcount()
	{
		right_answers++;
		answers [answer_index] = true;
		fitsound.Play ();
		StartCoroutine (WaitAndresetButton (0.5f));
	}

	IEnumerator Nextview(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		view_index++;
		while (view_index < index_end && answers [view_index]) {
			view_index++;
		}
		if (view_index < index_end) {
			setimagelayout ();
			setAnswers ();
		} else {
			view_mode = true;
			view_index = 0;
			answer_index = 0;
			while (answer_index < index_end && answers [answer_index]) {
				answer_index++;
			}
			setimagelayout ();
			setAnswers ();
		}
	}

	IEnumerator Againview(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		while (view_index < index_end && answers [view_index]) {
			view_index++;
		}
		setimagelayout ();
		teach_garbage.transform.localScale = Vector3.one;
		teach_garbage_icon.transform.localScale = Vector3.one;
		setAnswers ();
	}


	public void dealwithwrong()
	{
		wrongsound.Play ();
		resetButton ();
	}

	public void resetButton()
	{
		// This is checked before advancing. Once the last correct drop brings right_answers up to
		// the item count, the game ends; otherwise at least one unanswered item remains for
		// Againview to find.
		if (right_answers < index_end) {
			answer_index++;
			while (answer_index < index_end && answers[answer_index]) {
				answer_index++;
			}
			if (answer_index >= index_end) {
				view_index = 0;
				answer_index = 0;
				view_mode = false;
				teach_garbage.transform.localScale = Vector3.zero;
				teach_garbage_icon.transform.localScale = Vector3.zero;
				teach_panel.transform.localScale = Vector3.one;
				exercise_panel.transform.localScale = Vector3.zero;
				againsweet.Play ("again", 0, 0);
				StartCoroutine (Againview (3.0f));
			}
			else{
				setimagelayout ();
				setAnswers ();
			}
		} else {
			endsound.Play ();
			bigsweet.Play ("gamewin");
		}
	}

	IEnumerator WaitAndresetButton(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		resetButton();
	}

	private void resetsweet()
	{

	}
}
