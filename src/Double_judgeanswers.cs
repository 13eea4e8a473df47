/*
 * A board cell button: a click passes this cell's index to Double_datahandle.Judgeanswers, which
 * decides whether the tap selects a cell or completes a pair.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Double_judgeanswers : MonoBehaviour{
    /// <summary>
    /// Set per cell; it must match the cell's position in Double_datahandle.garbage_pairs, the
    /// index used for answers and for the cell's child objects.
    /// </summary>
    public int index;
	// Use this for initialization
	Button m_start;
    GameObject m_data;
    GameObject[] answer;
	void Start () {
        m_start = GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
        m_data = GameObject.Find("Datas");
    }

	// Update is called once per frame
	void Update () {
		
	}
    public void OnClick()
    {
        m_data.GetComponent<Double_datahandle>().Judgeanswers(index);
    }
}
