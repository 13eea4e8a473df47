using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirm button of the category selection: saves the chosen option and closes the selection.
/// </summary>
public class confirm_category : MonoBehaviour
{
    private Button m_start;
    public int index;
    // Use this for initialization
    void Start()
    {
        m_start = this.GetComponent<Button>();
        m_start.onClick.AddListener(OnClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick()
    {
        PlayerPrefs.SetInt("kitchen_index", index);
        // Option 1 also changes the other bin, as showcategory shows other_images[1] for it.
        if (1 == index)
            PlayerPrefs.SetInt("other_index", 1);
        else
            PlayerPrefs.SetInt("other_index", 0);
        // The selection is this button's parent; scale 0 hides it but keeps it active.
        this.transform.parent.localScale = Vector3.zero;
    }
}
