/*
 * Tracks rounds. WaveStart and WaveComplete flip waveStarted, so each acts once per round; between
 * them the manager counts rounds and human wins, shows banners, fires analytics events and drives
 * the record board. After a round ends, timed Invoke calls show the record board and call
 * ResetRound. On the server, ResetRound restarts through RulesMenu or quits a dedicated server
 * that has reached its round limit; on clients it only shows a restart message. Several steps run
 * by name through Invoke, so renaming those methods breaks them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
public class WaveManager : MonoBehaviour
{
    public static WaveManager waveManagerScript;
    public GameObject waveStartUI;
    public GameObject waveCompleteUI;
    public RecordBoard recordBoard;
    [HideInInspector]
    public bool waveStarted;
    [HideInInspector]
    public int wavesCurrent;
    [HideInInspector]
    public int wavesVictory;
    /// <summary>
    /// Set for three seconds after ResetRound runs, so repeated calls in that time are dropped.
    /// </summary>
    bool resetRoundCD;
    /// <summary>
    /// Set by a human win and used up by the next WaveStart.
    /// </summary>
    bool isVictoryLastWave;
    GameObject restartMsgUI;

    void Awake()
    {
        waveManagerScript = this;
    }

    void Start()
    {
        waveStarted = false;
        wavesCurrent = 0;
        wavesVictory = 1;
        restartMsgUI = recordBoard.transform.Find("RestartMsg").gameObject;
    }

    public void WaveStart(int wave)
    {
        if (!waveStarted)
        {
            wavesCurrent = wavesCurrent + 1;
            // Shifted by one for display; a passed 0 becomes 1, which skips the banner below.
            wave = wave + 1;
            waveStarted = true;
            if (isVictoryLastWave)
            {
                wavesVictory = wavesVictory + 1;
                isVictoryLastWave = false;
            }

            DataBase.dataBaseScript.grenadeTemp = 1;

            recordBoard.DisableRecordBoard();

            // Cancelling first keeps only one pending menu call if rounds start in quick
            // succession.
            CancelInvoke("TurnOnWeaponAllocateMenu");
            Invoke("TurnOnWeaponAllocateMenu", 5.0f);

            // Analytics fire only when the rules can't be changed, with one tracker object per
            // difficulty 0, 1 and 2; a missing object is skipped.
            if (!DataBase.dataBaseScript.allowChangeRules)
            {
                if (DataBase.dataBaseScript.gameDifficulty == 0)
                {
                    GameObject eventTrigger = GameObject.Find("/Analytics/Analytics_GameStartE");
                    if (eventTrigger)
                    {
                        eventTrigger.GetComponent<AnalyticsTracker>().TriggerEvent();
                    }
                }
                if (DataBase.dataBaseScript.gameDifficulty == 1)
                {
                    GameObject eventTrigger = GameObject.Find("/Analytics/Analytics_GameStartH");
                    if (eventTrigger)
                    {
                        eventTrigger.GetComponent<AnalyticsTracker>().TriggerEvent();
                    }
                }
                if (DataBase.dataBaseScript.gameDifficulty == 2)
                {
                    GameObject eventTrigger = GameObject.Find("/Analytics/Analytics_GameStartN");
                    if (eventTrigger)
                    {
                        eventTrigger.GetComponent<AnalyticsTracker>().TriggerEvent();
                    }
                }
            }

            // A wave argument of 0 shows no banner, but every step above has already run.
            if (wave == 1)
            {
                return;
            }

            waveStartUI.SetActive(true);
            // Only languages 0 and 1 set the banner text; any other value shows the banner with
            // its existing text.
            if (DataBase.dataBaseScript.language == 0)
            {
                waveStartUI.transform.Find("Text").GetComponent<Text>().text = "Round " + wave;
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                waveStartUI.transform.Find("Text").GetComponent<Text>().text = "第 " + wave + " 局";
            }
        }
    }
    /// <summary>
    /// A value of 0 ends the round as "RoundOver", 1 as a human win and 2 as a zombie win. Any
    /// other value keeps the panel's existing text but still takes the record board path below.
    /// </summary>
    public void WaveComplete(int value)
    {
        if (waveStarted)
        {
            waveStarted = false;
            // Resets the static countdown to the round time from RulesMenu.
            CountDown.time = RulesMenu.singleton.time;
            PlayerControl.singleton.SetWeaponAllocated(false);
            waveCompleteUI.SetActive(true);

            if (DataBase.dataBaseScript.language == 0)
            {
                if(value == 0)
                {
                    waveCompleteUI.transform.Find("Text").GetComponent<Text>().text = "RoundOver";
                }
                else if(value == 1)
                {
                    waveCompleteUI.transform.Find("Text").GetComponent<Text>().text = "HUMAN WIN";
                }
                else if (value == 2)
                {
                    waveCompleteUI.transform.Find("Text").GetComponent<Text>().text = "ZOMBIE WIN";
                }
            }
            else if(DataBase.dataBaseScript.language == 1)
            {
                if(value == 0)
                {
                    waveCompleteUI.transform.Find("Text").GetComponent<Text>().text = "回合结束";
                }
                else if (value == 1)
                {
                    waveCompleteUI.transform.Find("Text").GetComponent<Text>().text = "人类胜利";
                }
                else if (value == 2)
                {
                    waveCompleteUI.transform.Find("Text").GetComponent<Text>().text = "僵尸胜利";
                }
            }

            // Server-side only; clients receive the record board settings through the RPC.
            if(NetworkPlayerCtrl.networkCtrl.isServer)
            {
                PlayerControl.singleton.FreezeButtonOnClick();

                CheckPointManager.singleton.DestroyAllCheckPoints();
                EvacuationManager.singleton.DestroyAllGates();

                NetworkPlayerCtrl.networkCtrl.CallRpcSyncRecordBoardInfo(DataBase.dataBaseScript.allowChangeRules, DataBase.dataBaseScript.gameMode, DataBase.dataBaseScript.gameDifficulty, DataBase.dataBaseScript.gameMap, wavesVictory);
            }

            if (value == 1)
            {
                recordBoard.SetResult = true;
                // Counted toward wavesVictory at the next WaveStart.
                isVictoryLastWave = true;
            }
            else if (value == 2)
            {
                recordBoard.SetResult = false;
            }
            // A round with value 0 skips the record board and restarts after 5 s, scheduled only
            // by the server.
            if (value == 0)
            {
                if (NetworkPlayerCtrl.networkCtrl.isServer)
                {
                    Invoke("ResetRound", 5.0f);
                }
            }
            else
            {
                // Server and clients both show the board after 5 s; only a dedicated game server
                // schedules the reset at 20 s.
                Invoke("ShowRecordBoard", 5.0f);
                if (DataBase.dataBaseScript.gameServer)
                {
                    Invoke("ResetRound", 20.0f);

                    // The round limit is 10 for modes 2 and 3 and 5 for all others. For example,
                    // in mode 1 the fifth completed round sends the game-over message, and
                    // ResetRound quits 20 s later.
                    if (DataBase.dataBaseScript.gameMode == 2 || DataBase.dataBaseScript.gameMode == 3)
                    {
                        if(wavesCurrent >= 10)
                        {
                            NetworkPlayerCtrl.networkCtrl.CallRpcServerSendGameOverMsg();
                        }
                    }
                    else
                    {
                        if (wavesCurrent >= 5)
                        {
                            NetworkPlayerCtrl.networkCtrl.CallRpcServerSendGameOverMsg();
                        }
                    }
                }
            }
            // Victory analytics use the same difficulty mapping as the start events and fire only
            // for human wins.
            if (!DataBase.dataBaseScript.allowChangeRules)
            {

                if (value == 1)
                {
                    if (DataBase.dataBaseScript.gameDifficulty == 0)
                    {
                        GameObject eventTrigger = GameObject.Find("/Analytics/Analytics_VictoryE");
                        if (eventTrigger)
                        {
                            eventTrigger.GetComponent<AnalyticsTracker>().TriggerEvent();
                        }
                    }
                    if (DataBase.dataBaseScript.gameDifficulty == 1)
                    {
                        GameObject eventTrigger = GameObject.Find("/Analytics/Analytics_VictoryH");
                        if (eventTrigger)
                        {
                            eventTrigger.GetComponent<AnalyticsTracker>().TriggerEvent();
                        }
                    }
                    if (DataBase.dataBaseScript.gameDifficulty == 2)
                    {
                        GameObject eventTrigger = GameObject.Find("/Analytics/Analytics_VictoryN");
                        if (eventTrigger)
                        {
                            eventTrigger.GetComponent<AnalyticsTracker>().TriggerEvent();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A wrapper so the record board can be shown through Invoke by name.
    /// </summary>
    void ShowRecordBoard()
    {
        recordBoard.CauculateAndShowRecord();
    }

    public void ResetRound()
    {
        // Blocks repeat calls for three seconds after each call, on server and client alike.
        if (!resetRoundCD)
        {
            if (NetworkPlayerCtrl.networkCtrl.isServer)
            {
                if (DataBase.dataBaseScript.gameServer)
                {
                    // Uses the same round limits as WaveComplete, so a dedicated server quits
                    // instead of restarting once the limit is reached.
                    if (DataBase.dataBaseScript.gameMode == 2 || DataBase.dataBaseScript.gameMode == 3)
                    {
                        if(wavesCurrent >= 10)
                        {
                            Application.Quit();
                        }
                    }
                    else
                    {
                        if (wavesCurrent >= 5)
                        {
                            Application.Quit();
                        }
                    }
                }

                DataTemp.dataTemp.ResetPlayerStats();

                RulesMenu.singleton.ApplyRulesData();
            }
            else
            {
                // Clients can't restart the round; they only show a message chosen by networkType,
                // and only while the message object is visible.
                if (restartMsgUI)
                {
                    if (restartMsgUI.activeInHierarchy)
                    {
                        if (DataBase.dataBaseScript.networkInfo.networkType == 0)
                        {
                            restartMsgUI.GetComponent<Text>().text = Languages.singleton.currentText[135];
                            restartMsgUI.GetComponent<WordsAlpha>().Run();
                        }
                        else
                        {
                            restartMsgUI.GetComponent<Text>().text = Languages.singleton.currentText[134];
                            restartMsgUI.GetComponent<WordsAlpha>().Run();
                        }
                    }
                }
            }

            StartCoroutine(ResetRoundCD());
        }
    }

    IEnumerator ResetRoundCD()
    {
        resetRoundCD = true;
        yield return new WaitForSeconds(3.0f);
        resetRoundCD = false;
    }

    void TurnOnWeaponAllocateMenu()
    {
        WeaponAllocateMenu.singleton.AddWeight();
        // The weight budget grows linearly with rounds: with weightGrow 2, the third round gives 1
        // + 3 × 2 = 7.
        WeaponAllocateMenu.singleton.InitialStartWeight(1 + wavesCurrent * RulesMenu.singleton.weightGrow);
        WeaponAllocateMenu.singleton.WeightCheck();
        WeaponAllocateMenu.singleton.ShowWeightRemaining();
        WeaponAllocateMenu.singleton.TurnOnMenu();

        // Half a second later, the local player asks the server for its soldier position, passing
        // its own netId.
        Invoke("GetSoldierPositionDelay", 0.5f);
    }
    void GetSoldierPositionDelay()
    {
        NetworkPlayerCtrl.networkCtrl.CallCmdGetSoldierPosition(NetworkPlayerCtrl.networkCtrl.netId);
    }
}
