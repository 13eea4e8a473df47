using UnityEngine;
using UnityEngine.UI;

public class showcategory : MonoBehaviour
{
  	private Button m_start;
    private GameObject answer;
    public Transform selection_panel;
    public Transform[] selection_default;
    public Transform[] detail_texts;
    public GameObject kitchen_default;
    public GameObject other_default;

    public Sprite[] kitchen_images;
    public Sprite[] other_images;

    // Use this for initialization
    void Start ( 	) {
        answer= GameObject.Find("Answers/category_select/confirm");
        if (!PlayerPrefs.HasKey("kitchen_index"))
        {
            selection_panel.transform.localScale = Vector3.one;
            selection_default[0].transform.localScale = Vector3.zero;
            detail_texts[0].transform.localScale = Vector3.one;
            detail_texts[1].transform.localScale = Vector3.zero;
            detail_texts[2].transform.localScale = Vector3.zero;
            detail_texts[3].transform.localScale = Vector3.zero;
            answer.GetComponent<confirm_category>().index = 0;
        }

        m_start = this.GetComponent<Button>();
		m_start.onClick.AddListener(OnClick);

  

    }
	
	// Update is called once per frame
	void Update () {
    }

    public void OnClick()
    {
        if (PlayerPrefs.HasKey("kitchen_index"))
        {
            int index = PlayerPrefs.GetInt("kitchen_index");
            answer.GetComponent<confirm_category>().index = index;
            for (int i = 0; i != 4;i++)
            {
                if (i == index)
                {
                    selection_default[i].transform.localScale = Vector3.zero;
                    detail_texts[i].transform.localScale = Vector3.one;
                }
                else
                {
                    selection_default[i].transform.localScale = Vector3.one;
                    detail_texts[i].transform.localScale = Vector3.zero;
                }
            }
            kitchen_default.GetComponent<Image>().sprite = kitchen_images[index];
            if (1 == index)
            {
                other_default.GetComponent<Image>().sprite = other_images[1];
            }
            else{
                other_default.GetComponent<Image>().sprite = other_images[0];
            }
        }

        selection_panel.transform.localScale = Vector3.one;
       
    }
}
