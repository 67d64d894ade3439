/*
 * Sets the label once at start from language entries 19 and 21, or 19 and 22, depending on the
 * autoFire setting, so later changes are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoFireCheckUI : MonoBehaviour
{
    void Start()
    {
        if (DataBase.dataBaseScript.autoFire)
        {
            GetComponent<Text>().text = Languages.singleton.currentText[19] + Languages.singleton.currentText[21];
        }
        else
        {
            GetComponent<Text>().text = Languages.singleton.currentText[19] + Languages.singleton.currentText[22];
        }
    }
}
