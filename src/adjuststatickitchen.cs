/*
 * Shows the sprite picked by the saved kitchen_index, or the first sprite when no value has been
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class adjuststatickitchen : MonoBehaviour {

	public Sprite[] m_images;
	private int image_index;

	void Start () {
		if (PlayerPrefs.HasKey ("kitchen_index")) {
			image_index = PlayerPrefs.GetInt ("kitchen_index");
		} else {
			image_index = 0;
		}
		GetComponent<Image>().sprite = m_images[image_index];
	}

	// Update is called once per frame
	void Update () {
		
	}
}
