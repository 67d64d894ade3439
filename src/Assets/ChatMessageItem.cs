/*
 * Starts the item's WordsAlpha effect if it has one, and destroys the item after 15 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChatMessageItem : MonoBehaviour
{
    WordsAlpha wordsAlpha;

    void Start()
    {
        wordsAlpha = GetComponent<WordsAlpha>();
        if(wordsAlpha)
        {
            wordsAlpha.GetCanvasGroup();
            wordsAlpha.Run();
        }

        Destroy(gameObject, 15.0f);
    }
}
