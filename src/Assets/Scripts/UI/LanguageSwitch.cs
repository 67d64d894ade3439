/*
 * At start, fills this object's Text and Dropdown labels from the shared current-language string
 * table by index, then shows only the scroll-text object matching the active language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSwitch : MonoBehaviour
{
    /// <summary>
    /// Indexes into Languages.singleton.currentText; a Text uses only element 0, while a Dropdown
    /// needs one per option.
    /// </summary>
    public int[] textIndex;
    public GameObject[] scrollRectText;
    Text text;
    Dropdown dropDown;


    void Start()
    {
        text = GetComponent<Text>();
        dropDown = GetComponent<Dropdown>();
        if (text)
        {
            text.text = Languages.singleton.currentText[textIndex[0]];
        }
        if (dropDown)
        {
            // Labels are replaced only when the counts match exactly; otherwise the options keep
            // their existing labels.
            if (textIndex.Length == dropDown.options.Count)
            {
                for (int i = 0; i < textIndex.Length; i++)
                {
                    dropDown.options[i].text = Languages.singleton.currentText[textIndex[i]];
                }
                // Updates the caption so it shows the new label of the currently selected option.
                dropDown.RefreshShownValue();
            }
        }

        if (scrollRectText.Length > 0)
        {
            // English selects element 0 and Chinese element 1; any other language falls back to 0.
            byte scrollIndex = 0;

            if(Languages.singleton.language == Languages.Language.English)
            {
                scrollIndex = 0;
            }
            else if (Languages.singleton.language == Languages.Language.Chinese)
            {
                scrollIndex = 1;
            }

            for (int i = 0; i < scrollRectText.Length; i++)
            {
                if (i == scrollIndex)
                {
                    scrollRectText[i].SetActive(true);
                }
                else
                {
                    scrollRectText[i].SetActive(false);
                }
            }
        }
    }
}
