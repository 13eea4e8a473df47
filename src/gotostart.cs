/*
 * A back button, also fired by the Escape key, that records the current scene's page end and loads
 * previousscene. When m_ad is set and a saved "ad" key exists, it asks the current Android
 * activity to show a banner at start and to hide it on leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class gotostart : MonoBehaviour {

	private Button m_start;
	public string previousscene="start";
	public bool m_ad = true;
	private bool mark_allow;
	private AndroidJavaClass mAndroidJavaClass;
	private AndroidJavaObject mAndroidJavaObject;
	// Use this for initialization
	void Start () {
		m_start = GetComponent<Button>();
		m_start.onClick.AddListener(OnClick);
		if (PlayerPrefs.HasKey ("ad")) {
			mark_allow = true;
		} else {
			mark_allow = false;
		}
		m_ad = m_ad && mark_allow;
		if (m_ad) {
			start_ad ();
		}
	}
		
	//显示横幅
	private void start_ad()
	{
		try{  
			mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");   
			mAndroidJavaObject.Call("showBannerAd");  
		}catch (System.Exception){
		}  
	}
		
	//关闭横幅
	private void end_ad()
	{
		// If start_ad threw before assigning mAndroidJavaObject, the call here fails on null, and
		// that exception is caught like any other.
		try{  
			//调用关闭横幅广告
			mAndroidJavaObject.Call("hideBannerAd");  
		}catch (System.Exception){
		}  
	}
		

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClick();
		}
	}

	public void OnClick()
	{		
		if (m_ad) {
			end_ad ();
		}
		TalkingDataPlugin.TrackPageEnd (SceneManager.GetActiveScene().name);
		SceneManager.LoadScene(previousscene);
	}
}
