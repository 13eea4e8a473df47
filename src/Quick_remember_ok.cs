/*
 * A button that sends the current truck off at once through cars_go. This is the same path the
 * timer takes when it runs out, moving on to the next truck or ending the round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Quick_remember_ok : MonoBehaviour
{
    UnityEngine.UI.Button m_start;
    GameObject datas;
    void Start()
    {
        m_start = this.GetComponent<UnityEngine.UI.Button>();
        m_start.onClick.AddListener(delegate () { this.OnClick(); });
        datas = GameObject.Find("Answers/Datas");

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnClick()
    {

        datas.GetComponent<Quick_remember_datahandle>().cars_go();


    }
}
