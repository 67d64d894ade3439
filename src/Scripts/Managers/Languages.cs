/*
 * Keeps one persistent instance whose currentText points to the Chinese string array only on
 * Simplified Chinese systems, and to the English one otherwise; later duplicates destroy
 * themselves.
 */
using UnityEngine;

public class Languages : MonoBehaviour
{
    public enum Language
    {
        English,
        Chinese,
    }

    public static Languages singleton;

    public Language language;

    public string[] textEnglish;
    public string[] textChinese;

    /// <summary>
    /// currentText is assigned, not copied, so it is the same array as the chosen source; any index
    /// used elsewhere must exist in both arrays.
    /// </summary>
    [HideInInspector]
    public string[] currentText;
    
	void Awake()
    {
        if (singleton)
        {
            Destroy(gameObject);
            return;
        }
        singleton = this;
        DontDestroyOnLoad(gameObject);

        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            currentText = textChinese;
            language = Language.Chinese;
        }
        else
        {
            currentText = textEnglish;
            language = Language.English;
        }
    }

    void Start()
    {
    }
}
