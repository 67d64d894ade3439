/*
 * Runs the match clock and the spawn timers on a one-second repeat and writes the clock to a UI
 * Text. Start sets default values and picks the Soldier or Commander clock by DataBase.Soldier.
 * Nothing ticks until Inital is called, and only a server call also starts the zombie and human
 * spawn countdowns. The timers are static, so other scripts share one copy, and ResetRound reloads
 * them from RulesMenu. Only the server decrements time; clients just format the value time already
 * holds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown and time calculation
/// </summary>
public class CountDown : MonoBehaviour {
    public static CountDown singleton = null;

    void Awake() {
        // Each Awake overwrites the static reference, so the last instance to wake is the one
        // other scripts reach.
        singleton = this;
    }

    public static int time;
    public static int totalTime;
    public static int zbStartTime;
    public static int zbSpawnTime;
    public static int huStartTime;
    public static int huSpawnTime;

    private bool isPause;

    private int min;
    private int sec;
    private Text timeUI;
    
    private bool isServer;

    void Start() {

        time = 60;
        totalTime = 0;
        zbStartTime = 60;
        zbSpawnTime = 60;

        if (DataBase.Soldier)
        {
            timeUI = GameObject.Find("/Player/Canvas/SoldierUI/Clock/Text").GetComponent<Text>();
        }
        else
        {
            timeUI = GameObject.Find("/Canvas/CommanderUI/Clock/Text").GetComponent<Text>();
        }
    }

    public void Inital(bool isServerMes)//Start countdown
    {
        isServer = isServerMes;
        // Both repeats first fire after 0.01 seconds and then once per second, so each counter
        // unit is one second.
        InvokeRepeating("Countdown", 0.01f, 1f);
        if (isServer)
        {
            InvokeRepeating("ZombieSpawnTime", 0.01f, 1f);
            InvokeRepeating("HumanSpawnTime", 0.01f, 1f);
        }
    }

    private void Countdown() //Calculate the time
    {
        if (WaveManager.waveManagerScript.waveStarted)
        {
            TimeCoundDown();
        }

        // This runs after TimeCoundDown, so when timeover is 0 the infinity sign replaces the
        // formatted clock on every tick.
        if (GameEnd.endScript.isEnded || !WaveManager.waveManagerScript.waveStarted || RulesMenu.singleton.timeover == 0)
        {
            timeUI.text = "∞";
            return;
        }
    }

    void TimeCoundDown()
    {
        totalTime++;

        // This check runs before the decrement below. The tick that takes time from 1 to 0 shows
        // 00:00, the wave-complete RPC goes out on the next tick, and it is sent again on each
        // later tick while the wave runs.
        if (time <= 0)
        {
            time = 0;
            if (isServer)
            {
                if (RulesMenu.singleton.timeover == 1)
                {
                    NetworkPlayerCtrl.networkCtrl.CallRpcSyncWaveCompleteUI(1);
                }
                else if (RulesMenu.singleton.timeover == 2)
                {
                    NetworkPlayerCtrl.networkCtrl.CallRpcSyncWaveCompleteUI(2);
                }
            }
        }
        //Display UI

        if (isServer)
        {
            //Only the server can timekeeping
            if (!isPause && time > 0) {
                time--;
            }
            // Pads minutes and seconds to two digits. For example, time 125 gives min 2 and sec 5
            // and shows 02:05, while time 600 shows 10:00.
            min = time / 60;
            sec = time % 60;
            if (sec < 10) {
                if (min < 10) {
                    timeUI.text = "0" + min + ":0" + sec;
                } else {
                    timeUI.text = "" + min + ":0" + sec;
                }
            } else if (min < 10) {
                timeUI.text = "0" + min + ":" + sec;
            } else {
                timeUI.text = "" + min + ":" + sec;
            }

        }
        else
        {
            min = time / 60;
            sec = time % 60;
            if (sec < 10) {
                if (min < 10) {
                    timeUI.text = "0" + min + ":0" + sec;
                } else {
                    timeUI.text = "" + min + ":0" + sec;
                }
            } else if (min < 10) {
                timeUI.text = "0" + min + ":" + sec;
            } else {
                timeUI.text = "" + min + ":" + sec;
            }
        }
    }

    private void ZombieSpawnTime()
    {
        // Each value drops by one per second and is held at zero, so a negative value is also set
        // to 0.
        if (zbStartTime <= 0)
        {
            zbStartTime = 0;
        }
        else
        {
            zbStartTime--;
        }

        if (zbSpawnTime <= 0)
        {
            zbSpawnTime = 0;
        }
        else
        {
            zbSpawnTime--;
        }
    }

    private void HumanSpawnTime()
    {
        if (huStartTime <= 0)
        {
            huStartTime = 0;
        }
        else
        {
            huStartTime--;
        }

        if (huSpawnTime <= 0)
        {
            huSpawnTime = 0;
        }
        else
        {
            huSpawnTime--;
        }
    }

    public void ResetRound()
    {
        time = RulesMenu.singleton.time;
        totalTime = 0;

        //Spawn
        zbStartTime = RulesMenu.singleton.zbStartTime;
        zbSpawnTime = RulesMenu.singleton.zbSpawnRate;
        huStartTime = RulesMenu.singleton.huStartTime;
        huSpawnTime = RulesMenu.singleton.huSpawnRate;
    }
}
