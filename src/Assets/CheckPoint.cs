/*
 * Networked capture point. The server owns its position and capture progress, while every instance
 * shows a floating objective label. After ActiveFromServer, the server checks every 0.1 seconds
 * for colliders with layer mask 256 within 6 units. While any are present, percent rises by one
 * per tick until it reaches 100; the point is then handed to CheckPointManager and clients are
 * notified. percent, hasActived and the position are SyncVars, so clients only mirror them. Start
 * takes the label from an object pool and parents it under the player canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CheckPoint : NetworkBehaviour
{
    [SyncVar]
    int percent;
    [SyncVar]
    bool hasActived;
    [SyncVar]
    Vector3 checkPointPos = Vector3.zero;

    Transform cameraTrans;
    GameObject checkPointUI;
    Transform checkPointUI_trans;
    Text capturingUI;
    Transform selfTransform;
    Collider[] units;
    CanvasGroup canvasGroup;
    GameObject attention;

    void Start()
    {
        cameraTrans = Camera.main.transform;
        selfTransform = transform;

        checkPointUI = GameObject.Find("/ObjectPool/CheckPointUI").GetComponent<ObjectPool>().GetObject();
        checkPointUI_trans = checkPointUI.transform;
        checkPointUI_trans.SetParent(GameObject.Find("Player/Canvas/BaseUI").transform);
        capturingUI = checkPointUI_trans.Find("CapturingUI").GetComponent<Text>();
        canvasGroup = checkPointUI.GetComponent<CanvasGroup>();
        checkPointUI.SetActive(true);

        attention = GameObject.Find("/Player/Canvas/Attention");
    }

    void Update()
    {
        BaseUIPos();
        CapturingUI();

        if (isServer)
        {
            // The server publishes its position, and clients snap their transform to the synced
            // value every frame.
            if (selfTransform.position != checkPointPos)
            {
                checkPointPos = selfTransform.position;
            }
        }
        else
        {
            selfTransform.position = checkPointPos;
        }
    }

    void HumanCheck()
    {
        if (percent < 100)
        {
            units = Physics.OverlapSphere(selfTransform.position, 6, 256);

            if (units.Length > 0)
            { 
                if (!IsInvoking("Capturing"))
                {
                    // With one checkpoint left, ticks every 0.3 seconds take about 30 seconds to
                    // reach 100. Otherwise, ticks every 0.01 seconds finish in about one second.
                    if (CheckPointManager.singleton.GetCheckpointRemain == 1)
                    {
                        InvokeRepeating("Capturing", 0.01f, 0.3f);
                    }
                    else
                    {
                        InvokeRepeating("Capturing", 0.01f, 0.01f);
                    }
                }
            }
            else
            {
                // When the area empties, capture pauses; percent is kept, so progress resumes from
                // the same value.
                if (IsInvoking("Capturing"))
                {
                    CancelInvoke("Capturing");
                }
            }
        }
        else
        {
            // Once capture reaches 100, the poll cancels itself.
            CancelInvoke("HumanCheck");
        }
    }

    void Capturing()
    {
        percent = percent + 1;

        if (percent >= 100)
        {
            // The clamp keeps the label from ever showing more than 100%.
            percent = 100;
            CancelInvoke("Capturing");
            CheckPointManager.singleton.DestroyTargetCheckPoint(gameObject);

            // Clients are notified only if GetCheckpointRemain, read after
            // DestroyTargetCheckPoint, is above zero.
            if (CheckPointManager.singleton.GetCheckpointRemain > 0)
            {
                RpcCapturedMsg();
            }
        }
    }

    void BaseUIPos()
    {
        if (hasActived)
        {
            // A negative dot product between the camera's forward vector and the direction to the
            // point means the point is behind the camera. WorldToScreenPoint would then give a
            // mirrored position, so the label is hidden instead.
            if (Vector3.Dot(cameraTrans.TransformDirection(Vector3.forward), selfTransform.position - cameraTrans.position) < 0)
            {
                canvasGroup.alpha = 0;
            }
            else
            {
                if (percent < 100)
                {
                    canvasGroup.alpha = 1;
                }
                else
                {
                    canvasGroup.alpha = 0;
                }

                checkPointUI_trans.position = Camera.main.WorldToScreenPoint(selfTransform.position);
            }
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    void CapturingUI()
    {
        // A language value of 1 selects the Chinese label and any other value selects English. The
        // percentage is appended only after capture has started.
        if (percent <= 0)
        {
            if (DataBase.dataBaseScript.language == 1)
            {
                capturingUI.text = "目标";
            }
            else
            {
                capturingUI.text = "Objective";
            }
        }
        else
        {
            if (DataBase.dataBaseScript.language == 1)
            {
                capturingUI.text = "目标 " + percent.ToString() + "%";
            }
            else
            {
                capturingUI.text = "Objective " + percent.ToString() + "%";
            }
        }
    }

    public void ActiveFromServer()
    {
        // Only the server starts polling. Setting hasActived syncs to clients and lets BaseUIPos
        // show the label.
        if (isServer)
        {
            InvokeRepeating("HumanCheck", 0.01f, 0.1f);
            hasActived = true;
        }
    }

    public void DestroyMe()
    {
        if (isServer)
        {
            // Clients hide their label through the RPC first, and the networked object is
            // destroyed one second later.
            RpcDestroyMsg();
            Invoke("DestroyDelay", 1);
        }
    }

    public bool GetActive
    {
        get { return hasActived; }
    }

    void DestroyDelay()
    {
        NetworkServer.Destroy(gameObject);
    }

    [ClientRpc]
    void RpcDestroyMsg()
    {
        canvasGroup.alpha = 1;
        checkPointUI.SetActive(false);
    }

    [ClientRpc]
    void RpcCapturedMsg()
    {
        if (attention)
        {
            // Entry 122 of the current language table supplies the captured message, which
            // WordsAlpha then displays.
            attention.GetComponent<Text>().text = Languages.singleton.currentText[122];
            attention.GetComponent<WordsAlpha>().Run();
        }

        if (SoundEffects.singleton)
        {
            SoundEffects.singleton.PlaySoundEffect("captured");
        }
    }
}
