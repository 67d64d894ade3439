/*
 * Runs the server-side chain of networked gates that ends at an evacuation point, and switches a
 * set of obstacles on or off. Start caches the obstacle children and the transforms under the
 * gates parent. CreatGates spawns a gate at each child marker, opens the first gate, marks the
 * last as the evacuation point and spawns a spawner at the start. DestroyTargetGate advances the
 * chain, and DestroyAllGates removes the gates and the spawner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

public class EvacuationManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the scene's instance; a later instance overwrites
    /// it.
    /// </summary>
    public static EvacuationManager singleton;
    public GameObject obstaclesParent;
    public GameObject gatesParent;
    public Transform startPoint;

    public GameObject gate;
    public GameObject spawner;

    private List<GameObject> obstacles;
    private List<Gate> gatesList;
    private List<Vector3> gatesPosList;
    /// <summary>
    /// GetComponentsInChildren includes gatesParent's own transform first, so the gate markers
    /// follow that entry.
    /// </summary>
    private Transform[] preSetTrans;
    private GameObject spawnerObj;

    /// <summary>
    /// Reflects whichever of ActiveObstacles or InactiveObstacles ran last, and is read through
    /// GetActive.
    /// </summary>
    private bool hasActived = false;

    void Awake()
    {
        singleton = this;
    }

	// Use this for initialization
	void Start()
    {
        obstacles = new List<GameObject>();
        gatesList = new List<Gate>();
        gatesPosList = new List<Vector3>();

        foreach(Transform _temp in obstaclesParent.transform)
        {
            obstacles.Add(_temp.gameObject);
        }

        preSetTrans = gatesParent.transform.GetComponentsInChildren<Transform>();
    }

    public void ActiveObstacles()
    {
        for(int _i = 0; _i < obstacles.Count; _i++)
        {
            obstacles[_i].SetActive(true);
        }

        hasActived = true;
    }

    public void InactiveObstacles()
    {
        for (int _i = 0; _i < obstacles.Count; _i++)
        {
            obstacles[_i].SetActive(false);
        }

        hasActived = false;
    }

    public bool GetActive
    {
        get { return hasActived; }
    }

    public void CreatGates()
    {
        if (NetworkPlayerCtrl.networkCtrl.isServer)
        {
            for (int _i = 0; _i < preSetTrans.Length; _i++)
            {
                // Skips the parent's own transform, so with the parent at index 0 the first gate
                // marker is index 1, which is the one opened.
                if (preSetTrans[_i].gameObject != gatesParent)
                {
                    GameObject _gate = Instantiate(gate, preSetTrans[_i].position, preSetTrans[_i].rotation);
                    NetworkServer.Spawn(_gate);

                    if (_i == 1)
                    {
                        _gate.GetComponent<Gate>().ActiveGate(60);
                    }

                    // The same last marker is what GetEvacuationPosition returns.
                    if(_i == preSetTrans.Length - 1)
                    {
                        _gate.GetComponent<Gate>().SetAsEvacuationPoint();
                    }

                    gatesList.Add(_gate.GetComponent<Gate>());
                }
            }

            spawnerObj = Instantiate(spawner, startPoint.position, Quaternion.identity);
            NetworkServer.Spawn(spawnerObj);
            spawnerObj.GetComponent<Spawner>().InitalizeSpawn(false);
            spawnerObj.GetComponent<Spawner>().isActive = true;
        }
    }

    public void DestroyAllGates()
    {
        if (NetworkPlayerCtrl.networkCtrl.isServer)
        {
            for (int _i = 0; _i < gatesList.Count; _i++)
            {
                gatesList[_i].DestroyMe();
            }

            gatesPosList.Clear();
            gatesList.Clear();

            if (spawnerObj)
            {
                NetworkServer.Destroy(spawnerObj);
            }
        }
    }

    public void DestroyTargetGate(GameObject gateObj)
    {
        gatesPosList.Add(gateObj.transform.position);

        // Moves the spawner to the gate destroyed before this one. After the first destroy the
        // list holds 1 position and nothing moves; after the second the spawner goes to the first
        // gate's position.
        if(gatesPosList.Count - 2 >= 0)
        {
            spawnerObj.transform.position = gatesPosList[gatesPosList.Count - 2];
        }
        
        gateObj.GetComponent<Gate>().DestroyMe();
        gatesList.Remove(gateObj.GetComponent<Gate>());

        // Opens whichever gate now heads the list, which follows creation order.
        if(gatesList.Count > 0)
        {
            gatesList[0].ActiveGate(120);
        }

        // Once a single gate remains, the helicopter is created; if there is no HelicopterAnimCtrl
        // instance, this step is skipped.
        if(gatesList.Count == 1 && HelicopterAnimCtrl.singleton)
        {
            HelicopterAnimCtrl.singleton.CreateHelicopter();
        }
    }

    public Vector3 GetEvacuationPosition
    {
        get
        {
            if(preSetTrans.Length > 0)
            {
                return preSetTrans[preSetTrans.Length - 1].position;
            }

            return Vector3.zero;
        }
    }
}
