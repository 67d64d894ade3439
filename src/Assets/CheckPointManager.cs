/*
 * Spawns networked checkpoints on the server at this object's child transform positions and
 * activates them one at a time in list order. When all are gone during a started wave, it reports
 * wave completion. CreatCheckPoints and DestroyAllCheckPoints do nothing off the server, and
 * Update returns early on clients. Because hasActive stays set until DestroyAllCheckPoints runs,
 * the wave-complete RPC repeats every frame while the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

public class CheckPointManager : MonoBehaviour
{
    public GameObject checkPoint;
    public static CheckPointManager singleton;

    Transform[] preSetTrans;
    List<CheckPoint> checkPointList;
    bool hasActive;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        // GetComponentsInChildren includes this object's own Transform, which CreatCheckPoints
        // skips.
        preSetTrans = GetComponentsInChildren<Transform>();
        checkPointList = new List<CheckPoint>();
    }

    public void CreatCheckPoints()
    {
        if (NetworkPlayerCtrl.networkCtrl.isServer)
        {
            for (int i = 0; i < preSetTrans.Length; i++)
            {
                if (preSetTrans[i].gameObject != gameObject)
                {
                    GameObject checkPointObj = Instantiate(checkPoint, preSetTrans[i].position, Quaternion.identity);
                    NetworkServer.Spawn(checkPointObj);
                    checkPointList.Add(checkPointObj.GetComponent<CheckPoint>());
                }
            }

            hasActive = true;
        }
    }

    public void DestroyAllCheckPoints()
    {
        if (NetworkPlayerCtrl.networkCtrl.isServer)
        {
            for (int i = 0; i < checkPointList.Count; i++)
            {
                checkPointList[i].DestroyMe();
            }

            checkPointList.Clear();
            hasActive = false;
        }
    }

    public void DestroyTargetCheckPoint(GameObject checkPointObj)
    {
        checkPointObj.GetComponent<CheckPoint>().DestroyMe();
        // Removing the entry lets Update activate the next checkpoint, which is now at index 0.
        checkPointList.Remove(checkPointObj.GetComponent<CheckPoint>());

        // The AI is told to set its next amount only while checkpoints remain.
        if (checkPointList.Count > 0)
        {
            AISystem.aiSystemSript.aiMain.SetCheckPointNextZbAmount();
        }
    }

    void Update()
    {
        if (NetworkPlayerCtrl.networkCtrl)
        {
            if (!NetworkPlayerCtrl.networkCtrl.isServer)
            {
                return;
            }
        }

        if (checkPointList.Count <= 0)
        {
            if (hasActive && WaveManager.waveManagerScript.waveStarted)
            {
                NetworkPlayerCtrl.networkCtrl.CallRpcSyncWaveCompleteUI(1);
            }
        }
        else
        {
            // Only the head of the list is activated, so later checkpoints wait until earlier ones
            // are removed.
            if (!checkPointList[0].GetActive)
            {
                checkPointList[0].ActiveFromServer();
            }
        }
    }

    public int GetCheckpointRemain
    {
        get { return checkPointList.Count; }
    }
}
