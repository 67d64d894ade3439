/*
 * Runs a networked gate that counts down once activated; when time runs out, it either shows a
 * fallback message with a sound or, as an evacuation point, kills non-evacuated soldiers and
 * non-invincible enemies. The server owns the state: it copies its transform and countdown into
 * synced variables that clients apply to their own transform and to a pooled screen label above
 * the gate. A second after Start, each peer takes a pooled gate or evacuation marker, chosen by
 * the synced flag. ActiveGate starts repeating timers for the countdown and for marking nearby
 * soldiers as evacuated; DestroyMe stops them, hides the visuals on clients and removes the object
 * a second later.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Gate : NetworkBehaviour
{
    [SyncVar]
    int timeRemain = 0;
    [SyncVar]
    bool hasActived = false;
    [SyncVar]
    Vector3 gatePos = Vector3.zero;
    [SyncVar]
    Quaternion gateRot = Quaternion.identity;
    [SyncVar]
    bool evacuationPoint = false;

    private Transform cameraTrans;
    private GameObject gateUI;
    private GameObject gateObj;
    private GameObject evacuationPointObj;
    private Transform gateUI_trans;
    private Text timeUI;
    private Transform selfTransform;

    private Collider[] units;
    private CanvasGroup canvasGroup;

    private GameObject attention;
    private Collider[] soldiers;
    private PlayerState soldierState;

    private PlayerState[] soldiersArray;
    private EnemyState[] enemysArray;

    // Use this for initialization
    void Start ()
    {
        cameraTrans = Camera.main.transform;
        selfTransform = transform;
        gateUI = GameObject.Find("/ObjectPool/GateUI").GetComponent<ObjectPool>().GetObject();
        gateUI_trans = gateUI.transform;
        gateUI_trans.SetParent(GameObject.Find("Player/Canvas/BaseUI").transform);
        timeUI = gateUI_trans.Find("Text").GetComponent<Text>();
        canvasGroup = gateUI.GetComponent<CanvasGroup>();
        gateUI.SetActive(true);

        // Delayed by one second because it reads the synced position, rotation and flag; on the
        // server gatePos is only filled in by Update, so at Start it is still zero.
        Invoke("CreatGateObject", 1);

        attention = GameObject.Find("/Player/Canvas/Attention");
	}

    void Update()
    {
        UIPos();
        UIText();

        if (isServer)
        {
            // Assigning only on change avoids marking the SyncVar dirty every frame.
            if (selfTransform.position != gatePos)
            {
                gatePos = selfTransform.position;
            }

            if(selfTransform.rotation != gateRot)
            {
                gateRot = selfTransform.rotation;
            }
        }
        else
        {
            // Clients never move the gate themselves; the server's synced values overwrite their
            // transform each frame.
            selfTransform.position = gatePos;
            selfTransform.rotation = gateRot;
        }
    }

    public void SetAsEvacuationPoint()
    {
        // This must run before CreatGateObject fires, one second after Start, or the normal gate
        // object is created instead of the evacuation marker.
        if (isServer)
        {
            evacuationPoint = true;
        }
    }

    void CreatGateObject()
    {
        if (evacuationPoint)
        {
            evacuationPointObj = GameObject.Find("/ObjectPool/EvacuationPoint").GetComponent<ObjectPool>().GetObject();
            evacuationPointObj.transform.position = gatePos + Vector3.up * 0.1f;
            evacuationPointObj.SetActive(true);
        }
        else
        {
            gateObj = GameObject.Find("/ObjectPool/GateOBJ").GetComponent<ObjectPool>().GetObject();
            gateObj.transform.position = gatePos;
            gateObj.transform.rotation = gateRot;
            gateObj.SetActive(true);
        }
    }

    void CountDown()
    {
        // Runs once a second on the server. With gateTime 3, the ticks go 2, then 1 (the nuke
        // effect RPC for an evacuation point), then 0, which destroys the gate and resolves it.
        if(timeRemain > 0)
        {
            timeRemain = timeRemain - 1;

            if(timeRemain == 1 && evacuationPoint)
            {
                NetworkPlayerCtrl.networkCtrl.RpcEnableNukeEffectUI();
            }

            if(timeRemain <= 0)
            {
                EvacuationManager.singleton.DestroyTargetGate(gameObject);
                // Clearing the synced flag hides the label on every peer through UIPos.
                hasActived = false;

                if(evacuationPoint)
                {
                    Nuke();
                    Invoke("WaveCompleteDelay", 1);
                }
                else
                {
                    RpcFallbackMsg();
                }

                CancelInvoke("CountDown");
            }
        }
    }

    void EvacuationPointCheck()
    {
        // Layer mask 1 << 8 limits the 5-unit sphere to layer 8; this check is scheduled for both
        // gate types.
        soldiers = Physics.OverlapSphere(selfTransform.position, 5, 1 << 8);

        for(int _i = 0; _i < soldiers.Length; _i++)
        {
            soldierState = soldiers[_i].GetComponent<PlayerState>();

            if (soldierState)
            {
                soldierState.SetEvacuated();
            }
        }
    }

    void Nuke()
    {
        // Both pools are copied to arrays before the loops.
        enemysArray = DataTemp.dataTemp.zombiePool.ToArray();
        soldiersArray = DataTemp.dataTemp.soldierPool.ToArray();

        for(int _i = 0; _i < enemysArray.Length; _i++)
        {
            if(!enemysArray[_i].GetInvincible)
            {
                // 1000000 damage kills outright; invincible enemies are skipped.
                enemysArray[_i].ZbUnderAttack(Vector3.zero, 0, 0, 1000000);
            }
        }

        for (int _i = 0; _i < soldiersArray.Length; _i++)
        {
            if (!soldiersArray[_i].CheckEvacuated)
            {
                soldiersArray[_i].Damaged(1000000);
            }
        }
    }

    void WaveCompleteDelay()
    {
        // Runs one second after Nuke and shows wave completion only if the wave is still marked as
        // started.
        if(WaveManager.waveManagerScript.waveStarted)
        {
            NetworkPlayerCtrl.networkCtrl.RpcSyncWaveCompleteUI(1);
        }
    }

    void UIPos()
    {
        if (hasActived)
        {
            // A negative dot product means the point 2 units above the gate is behind the camera,
            // where WorldToScreenPoint would give a mirrored position, so the label is hidden.
            if (Vector3.Dot(cameraTrans.TransformDirection(Vector3.forward), selfTransform.position + Vector3.up * 2 - cameraTrans.position) < 0)
            {
                canvasGroup.alpha = 0;
            }
            else
            {
                canvasGroup.alpha = 1;
                gateUI_trans.position = Camera.main.WorldToScreenPoint(selfTransform.position + Vector3.up * 2);
            }
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    void UIText()
    {
        if (evacuationPoint)
        {
            //检查本地语言
            if (DataBase.dataBaseScript.language == 0)
            {
                timeUI.text = "Evacuate " + timeRemain + "s";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                timeUI.text = "撤离 " + timeRemain + "s";
            }
        }
        else
        {
            //检查本地语言
            if (DataBase.dataBaseScript.language == 0)
            {
                timeUI.text = "Defend " + timeRemain + "s";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                timeUI.text = "防守 " + timeRemain + "s";
            }
        }
    }

    /// <summary>
    /// 关口启动
    /// </summary>
    public void ActiveGate(int gateTime)
    {
        // Only the server acts: the countdown first ticks after one second, and the proximity
        // check runs every 0.2 s.
        if (isServer)
        {
            hasActived = true;
            timeRemain = gateTime;

            InvokeRepeating("CountDown", 1, 1);
            InvokeRepeating("EvacuationPointCheck", 0.2F, 0.2F);
        }
    }

    public void DestroyMe()
    {
        if (isServer)
        {
            // Clients hide the visuals at once, and the network destroy follows one second later.
            RpcDestroyMsg();
            Invoke("DestroyDelay", 1);
            CancelInvoke("CountDown");
            CancelInvoke("EvacuationPointCheck");
        }
    }

    void DestroyDelay()
    {
        NetworkServer.Destroy(gameObject);
    }

    [ClientRpc]
    void RpcDestroyMsg()
    {
        // Alpha is restored before the pooled label is deactivated, so it is visible when taken
        // from the pool again.
        canvasGroup.alpha = 1;
        gateUI.SetActive(false);

        if (gateObj)
        {
            gateObj.SetActive(false);
        }

        if (evacuationPointObj)
        {
            evacuationPointObj.SetActive(false);
        }
    }

    [ClientRpc]
    void RpcFallbackMsg()
    {
        if (attention)
        {
            // The message is entry 220 of the current language table.
            attention.GetComponent<Text>().text = Languages.singleton.currentText[220];
            attention.GetComponent<WordsAlpha>().Run();
        }

        if(SoundEffects.singleton)
        {
            SoundEffects.singleton.PlaySoundEffect("captured");
        }
    }
}
