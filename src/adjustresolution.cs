using UnityEngine;
using UnityEngine.UI;

public class adjustresolution : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int width = Screen.width;
		int height = Screen.height;
		double k = height*1.0/width;
		// Tall screens with h/w of at least 5/3 match width, for example 1920x1080 at 1.78. Wider
		// ones such as 4:3 at 1.33 match height.
		if (k >= (5.0 / 3.0)) {
			GetComponent<CanvasScaler> ().matchWidthOrHeight = 0;
		} else {
			GetComponent<CanvasScaler> ().matchWidthOrHeight = 1;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
