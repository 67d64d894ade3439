/*
 * Chooses the help panel from DataBase.Commander and hides the other one, then closes the chosen
 * panel through its OK handler. As a result both panels start hidden and the one-time start
 * bookkeeping runs during Start.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour
{
    public GameObject commanderHelp;
    public GameObject soldierHelp;
    bool hasClick;

    private void Start()
    {
        if (DataBase.Commander)
        {
            soldierHelp.SetActive(false);
            CommanderOK();
        }
        else
        {
            commanderHelp.SetActive(false);
            SoldierOK();
        }
    }

    public void CommanderOK()
    {
        commanderHelp.SetActive(false);
        // hasClick limits setting hasStarted and decrementing cursorMenus to a single run; after
        // CommanderHelpOpen, pressing OK only hides the panel.
        if (!hasClick)
        {
            DataTemp.dataTemp.hasStarted = true;
            DataBase.dataBaseScript.cursorMenus--;
            hasClick = true;
        }
    }

    public void SoldierOK()
    {
        soldierHelp.SetActive(false);
        if (!hasClick)
        {
            DataTemp.dataTemp.hasStarted = true;
            DataBase.dataBaseScript.cursorMenus--;
            hasClick = true;
        }
    }

    public void CommanderHelpOpen()
    {
        commanderHelp.SetActive(true);
    }
}
