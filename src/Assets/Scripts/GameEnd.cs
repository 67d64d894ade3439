/*
 * Ends a match. SendPlayerInfo settles and saves this player's earnings, then starts ShowEndUI,
 * which shows a result banner and, after four seconds, sends the player's totals to the server.
 * ShowPlayersInfo opens the scoreboard and fills in the name, death count and income for each
 * slot. Text is chosen by DataBase language values 0 and 1; any other value leaves the text
 * unchanged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameEnd : MonoBehaviour
{
    public static GameEnd endScript;

    public GameObject endUI;
    public GameObject moneyFailed;
    public GameObject result;
    public Text victory;
    public Text unlock;
    public Text[] player;
    public Text[] dead;
    public Text[] money;

    [HideInInspector]
    public int humanBaseAmount = 0;
    [HideInInspector]
    public int zombieBaseAmount = 0;
    [HideInInspector]
    public bool isEnded = false;
    [HideInInspector]
    public bool isVictory = false;
    [HideInInspector]
    public int deadTimes = 0;

    /// <summary>
    /// Set by SendPlayerInfo, so ShowPlayersInfo shows 0 if it runs before that call.
    /// </summary>
    private int earnedMoney = 0;

    void Start()
    {
        endScript = this;
    }

    public void SendPlayerInfo()
    {
			earnedMoney = DataBase.dataBaseScript.moneyTemp;

			// A loss halves the earnings with truncation, so 301 becomes 150, and the halved value
			// replaces moneyTemp before saving.
			if (!isVictory) {
				earnedMoney = (int)(earnedMoney * 0.5f);
				DataBase.dataBaseScript.moneyTemp = earnedMoney;
			}

			DataBase.dataBaseScript.Save ();

			// Stopping by name first means a repeat call restarts the countdown instead of running
			// a second one alongside it.
			StopCoroutine ("ShowEndUI");
			StartCoroutine ("ShowEndUI");          
    }

    public void ShowPlayersInfo(string[] playerName, int[] deadTimes, int[] income)
    {
        endUI.SetActive(true);
        Cursor.visible = true;

        //检查本地语言
        if(isVictory)
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                victory.text = "<color=#ff8e00ff>Mission Complete</color>";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                victory.text = "<color=#ff8e00ff>任务完成</color>";
            }
        }
        else
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                victory.text = "<color=#7a7a7aff>Mission Failed</color>";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                victory.text = "<color=#7a7a7aff>任务失败</color>";
            }

            moneyFailed.SetActive(true);
        }


        //检查本地语言
        if (DataBase.dataBaseScript.language == 0)
        {
            unlock.text = "EXP: " + earnedMoney;
        }
        else if (DataBase.dataBaseScript.language == 1)
        {
            unlock.text = "经验: " + earnedMoney;
        }        

        // The loop runs over player.Length, so playerName, deadTimes and income need at least that
        // many entries. An empty name or a zero count leaves that slot's existing text in place.
        for(int _i = 0; _i < player.Length; _i++)
        {
            if(playerName[_i] != string.Empty)
            {
                player[_i].text = playerName[_i];
            }

            if(deadTimes[_i] > 0)
            {
                dead[_i].text = deadTimes[_i].ToString();
            }

            if(income[_i] > 0)
            {
                money[_i].text = income[_i].ToString();
            }
        }
    }

    IEnumerator ShowEndUI()
    {
        DataTemp.dataTemp.hasStarted = false;

        result.SetActive(true);
        Text resultTxt = result.transform.Find("Text").GetComponent<Text>();
        //检查本地语言
        if(isVictory)
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                resultTxt.text = "<color=#ff8e00ff>Mission Complete</color>";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                resultTxt.text = "<color=#ff8e00ff>任务完成</color>";
            }
        }
        else if (DataBase.dataBaseScript.language == 0)
        {
            resultTxt.text = "<color=#7a7a7aff>Mission Failed</color>";
        }
        else if (DataBase.dataBaseScript.language == 1)
        {
            resultTxt.text = "<color=#7a7a7aff>任务失败</color>";
        }

        // The banner stays on screen for four seconds before the totals are sent.
        yield return new WaitForSeconds(4);

        // Sends moneyTemp, which is already halved after a loss, together with this script's
        // deadTimes field.
        NetworkPlayerCtrl.networkCtrl.CmdSendPlayerInfoToServer(DataBase.Commander, DataBase.playerName, deadTimes, DataBase.dataBaseScript.moneyTemp);
    }
}
