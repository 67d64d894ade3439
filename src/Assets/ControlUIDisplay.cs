/*
 * Shows the control UI and makes it interactive only while cursorMenus is zero; any other value
 * hides it and disables interaction, and this is rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlUIDisplay : MonoBehaviour
{
    CanvasGroup canvasGroup;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if (DataBase.dataBaseScript.cursorMenus == 0)
        {
            canvasGroup.alpha = 1.0f;
            canvasGroup.interactable = true;
        }
        else
        {
            canvasGroup.alpha = 0.0f;
            canvasGroup.interactable = false;
        }
    }
}
