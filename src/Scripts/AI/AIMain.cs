/*
 * Runs the server-side spawning and targeting for a zombie side and a human side, reading both
 * unit lists from DataTemp's zombiePool and soldierPool. Inital starts the repeating timers: it
 * creates one spawner per waypoint, advances checkpoint spawners, checks soldier positions,
 * refreshes the zombie target and shuffles the human deploy points. ZombieSpawnRequest and
 * HumanSpawnRequest gate each request on wave state, countdowns, a cooldown flag and unit caps
 * from RulesMenu, then pass a batch size to the given Spawner. ResetRound loads the per-round
 * amounts from RulesMenu. ResetSystemSpawner either activates every spawner or switches to
 * checkpoint mode, where spawners turn on one by one based on NavMesh path length to soldiers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;

public class AIMain : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated at each waypoint by CreatSpawner; inside the two spawn request methods a
    /// Spawner parameter with the same name hides this field.
    /// </summary>
    public GameObject spawner;

    /// <summary>
    /// ZombieMove sets this true only while the zombie pool holds 1 to 3 units, and false
    /// otherwise.
    /// </summary>
    [HideInInspector]
    public bool zbAttack;
    [HideInInspector]
    public Vector3 zbAttackPos;
    [HideInInspector]
    public bool huAttack;
    [HideInInspector]
    public Vector3 huAttackPos;
    [HideInInspector]
    public int huGroupAmount;
    [HideInInspector]
    public int zbGroupAmount;
    [HideInInspector]
    public bool haveTarget;
    /// <summary>
    /// ResetRound sizes this to 2, 3 or 4 entries, and HumanDeployPosSwitch refills every entry
    /// with a random waypoint position.
    /// </summary>
    [HideInInspector]
    public Vector3[] huDeployPos;

    /// <summary>
    /// Each flag is set after a batch is sent and cleared by a delayed Invoke 0.2–0.6 s later, so
    /// each side sends at most one batch in that window.
    /// </summary>
    bool zbSpawnCD;
    bool huSpawnCD;
    int randomValue;
    int randomDeployValue;
    int maxUnitsAmount;

    /// <summary>
    /// The totals are what the round may still spawn; the per-wave values are the budget left in
    /// the current wave.
    /// </summary>
    int zbTotalAmount;
    int zbAmountPerWave;
    int huTotalAmount;
    int huAmountPerWave;
    int zbSpawnAmount;
    int huSpawnAmount;

    EnemyState mtCmdState;
    Transform zbAttackTrans;
    PlayerState zbAttackTarget;
    List<Spawner> spawnerList;
    /// <summary>
    /// Index of the spawner that checkpoint mode is trying to activate next.
    /// </summary>
    int spawnerListIndex;
    bool isCheckPointMode;
    /// <summary>
    /// SetCheckPointNextZbAmount adds checkpointNextZbAmount here and then raises it by 20, so
    /// three calls add 20, 40 and 60, giving 120.
    /// </summary>
    int checkpointRemainZbAmount;
    int checkpointNextZbAmount = 20;
    public int checkpointPathDistance = 150;
    NavMeshPath navMeshPath;
    int soldierPoolIndex;
    /// <summary>
    /// Counts failed position checks in a row for the soldier at soldierPoolIndex.
    /// </summary>
    int bugCheckThreshold;
    NavMeshPath bugCheckPath;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {       
        // Defaults that hold only until ResetRound copies the RulesMenu values.
        maxUnitsAmount = 5;

        zbTotalAmount = 100;
        zbAmountPerWave = 0;
        huTotalAmount = 100;
        huAmountPerWave = 0;

        zbAttackPos = Vector3.zero;
        huAttackPos = Vector3.zero;

        huDeployPos = new Vector3[2];
        spawnerList = new List<Spawner>();

        // Reused as output buffers by every NavMesh.CalculatePath call in this class.
        navMeshPath = new NavMeshPath();
        bugCheckPath = new NavMeshPath();
    }

    public void Inital()
    {
        // The spawners are created after 0.1 s; the checkpoint and position checks run every
        // second, starting after 1 s.
        Invoke("CreatSpawner", 0.1f);
        InvokeRepeating("CheckPointSpawnerControl", 1f, 1f);
        InvokeRepeating("PlayerBugPositionCheck", 1f, 1f);

        EnableHumanAI();
        EnableZombieAI();
    }

    public void EnableZombieAI()
    {
        InvokeRepeating("ZombieMove", 0.1f, 1f);
        InvokeRepeating("ZombieTargetSelect", 0.1f, 15f);
    }

    public void EnableHumanAI()
    {
        InvokeRepeating("HumanDeployPosSwitch", 0.1f, 60f);
    }

    void ZombieMove()
    {
        // An empty pool or one with 4 or more zombies turns the flag off.
        if (DataTemp.dataTemp.zombiePool.Count < 4 && DataTemp.dataTemp.zombiePool.Count > 0)
        {
            if (!zbAttack)
            {
                zbAttack = true;
            }
        }
        else
        {
            zbAttack = false;
        }

        
        // Cleared every tick and set only for a live target; a dead target is replaced at once,
        // but haveTarget stays false until the next tick.
        haveTarget = false;

        if (zbAttackTarget && zbAttackTarget.gameObject.activeInHierarchy)
        {
            if (zbAttackTarget.hp <= 0)
            {
                ZombieTargetSelect();
            }
            else
            {
                haveTarget = true;
            }
        }

        // Unity treats a destroyed Transform as false, so the stored position stops following a
        // destroyed target.
        if (zbAttackTrans)
        {
            zbAttackPos = zbAttackTrans.position;
        }
    }

    void ZombieTargetSelect()
    {
        // With no soldiers, the previous target and transform are kept.
        if (DataTemp.dataTemp.soldierPool.Count > 0)
        {
            int soldierIndex = Random.Range(0, DataTemp.dataTemp.soldierPool.Count);
            zbAttackTrans = DataTemp.dataTemp.soldierPool[soldierIndex].transform;
            zbAttackTarget = DataTemp.dataTemp.soldierPool[soldierIndex].GetComponent<PlayerState>();
        }
    }

    void HumanDeployPosSwitch()
    {
        for (int i = 0; i < huDeployPos.Length; i++)
        {
            // The integer Random.Range excludes its maximum, so any waypoint index can be picked,
            // and two entries may get the same point.
            randomDeployValue = Random.Range(0, AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length);
            huDeployPos[i] = AISystem.aiSystemSript.aiWayPoint.wayPointTrans[randomDeployValue].position;
        }

    }

    public void ZombieSpawnRequest(Spawner spawner)
    {
        // A request does nothing unless the wave has started, the zombie start countdown is zero
        // and no cooldown is pending.
        if (WaveManager.waveManagerScript.waveStarted && CountDown.zbStartTime == 0 && !zbSpawnCD)
        {
            //Check if zombie is already Zero
            if (DataTemp.dataTemp.zombiePool.Count + zbTotalAmount <= 0)
            {
                for (int i = 0; i < RulesMenu.singleton.victoryTrigger.Count; i++)
                {
                    if (RulesMenu.singleton.victoryTrigger[i] == RulesMenu.VictoryT.ZbWipedOut)
                    {
                        NetworkPlayerCtrl.networkCtrl.CallRpcSyncWaveCompleteUI(1);//Zombie Complete Wave
                    }
                }
            }

            // At the shared unit cap the wave budget is emptied, which lets the refill below run
            // once the spawn countdown reaches zero.
            if (DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count >= RulesMenu.singleton.maxUnitsAmount)
            {
                zbAmountPerWave = 0;
            }

            // Caps the wave budget by what the checkpoint allows: remaining 7 with a budget of 10
            // gives 7, and remaining 0 gives 0, which blocks spawning.
            if (isCheckPointMode)
            {
                if (checkpointRemainZbAmount > 0)
                {
                    if (checkpointRemainZbAmount < zbAmountPerWave)
                    {
                        zbAmountPerWave = checkpointRemainZbAmount;
                    }
                }
                else
                {
                    zbAmountPerWave = 0;
                }
            }

            //Can Spawn
            if (zbTotalAmount > 0 && DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count < RulesMenu.singleton.maxUnitsAmount && DataTemp.dataTemp.zombiePool.Count < RulesMenu.singleton.zbAmountPerWave && zbAmountPerWave > 0)
            {
                // A batch needs zombies left in the round, room under the shared cap, fewer live
                // zombies than the per-wave rule, and a positive budget.
                CalculateZombieSpawnAmount();
                spawner.ZbReciveSpawnMsg(zbSpawnAmount);


                if (isCheckPointMode)
                {
                    checkpointRemainZbAmount -= zbSpawnAmount;
                }

                zbAmountPerWave -= zbSpawnAmount;
                zbSpawnCD = true;
                Invoke("ZombieSpawnCD", Random.Range(0.2f, 0.6f));
            }

            // When the budget is used up and the spawn countdown is idle, the budget is refilled
            // from RulesMenu and the countdown restarts at zbSpawnRate.
            if (zbAmountPerWave <= 0 && CountDown.zbSpawnTime == 0)
            {
                zbAmountPerWave = RulesMenu.singleton.zbAmountPerWave;//Reset Zombie Amount
                CountDown.zbSpawnTime = RulesMenu.singleton.zbSpawnRate;
            }
        }
    }

    public void HumanSpawnRequest(Spawner spawner)
    {
        // Same gates as ZombieSpawnRequest, using the human countdowns and cooldown.
        if (WaveManager.waveManagerScript.waveStarted && CountDown.huStartTime == 0 && !huSpawnCD)
        {
            //Check if Human is already Zero
            if (DataTemp.dataTemp.soldierPool.Count + huTotalAmount <= 0)
            {
                for (int i = 0; i < RulesMenu.singleton.defeatTrigger.Count; i++)
                {
                    if (RulesMenu.singleton.defeatTrigger[i] == RulesMenu.DefeatT.HuWipedOut)
                    {
                        NetworkPlayerCtrl.networkCtrl.CallRpcSyncWaveCompleteUI(2);//Human Complete Wave
                    }
                }
            }

            if (DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count >= RulesMenu.singleton.maxUnitsAmount)
            {
                huAmountPerWave = 0;
            }

            if (huTotalAmount > 0 && DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count < RulesMenu.singleton.maxUnitsAmount && DataTemp.dataTemp.soldierPool.Count < RulesMenu.singleton.huAmountPerWave && huAmountPerWave > 0)
            {

                CalculateHumanSpawnAmount();
                spawner.HuReciveSpawnMsg(huSpawnAmount);
                // The human round total goes down here by each batch sent.
                huTotalAmount -= huSpawnAmount;
                huAmountPerWave -= huSpawnAmount;
                
                huSpawnCD = true;
                Invoke("HumanSpawnCD", Random.Range(0.2f, 0.6f));
            }

            if (huAmountPerWave <= 0 && CountDown.huSpawnTime == 0)
            {
                huAmountPerWave = RulesMenu.singleton.huAmountPerWave;//Reset Human Amount
                CountDown.huSpawnTime = RulesMenu.singleton.huSpawnRate;
            }
        }
    }

    void CreatSpawner()
    {
        // Spawners are added in waypoint order, so the spawner at list index 0 comes from the
        // first waypoint and is the one marked as first spawner.
        for (int i = 0; i < AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length; i++)
        {
            GameObject spawnerObj = Instantiate(spawner, AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position, Quaternion.identity);
            NetworkServer.Spawn(spawnerObj);
            spawnerObj.GetComponent<Spawner>().InitalizeSpawn(true);
            spawnerList.Add(spawnerObj.GetComponent<Spawner>());
            if (i == 0)
            {
                spawnerObj.GetComponent<Spawner>().SetFirstSpawner = true;
            }

        }
    }

    public void ResetRound()
    {
        maxUnitsAmount = RulesMenu.singleton.maxUnitsAmount;
        zbTotalAmount = RulesMenu.singleton.zbTotalAmount;
        zbAmountPerWave = RulesMenu.singleton.zbAmountPerWave;
        huTotalAmount = RulesMenu.singleton.huTotalAmount;
        huAmountPerWave = RulesMenu.singleton.huAmountPerWave;

        // The number of deploy points comes from the human per-wave amount: below 10 gives 2,
        // 10–14 gives 3, 15 or more gives 4. They are filled right away.
        if (RulesMenu.singleton.huAmountPerWave < 10)
        {
            huDeployPos = new Vector3[2];
        }
        else if (RulesMenu.singleton.huAmountPerWave >= 10 && RulesMenu.singleton.huAmountPerWave < 15)
        {
            huDeployPos = new Vector3[3];
        }
        else if (RulesMenu.singleton.huAmountPerWave >= 15)
        {
            huDeployPos = new Vector3[4];
        }

        HumanDeployPosSwitch();
    }

    void ZombieSpawnCD()
    {
        zbSpawnCD = false;
    }

    void HumanSpawnCD()
    {
        huSpawnCD = false;
    }

    void CalculateZombieSpawnAmount()
    {
        // Takes the smallest of four limits. Example: total 100, budget 10, cap 30 with 4 zombies
        // and 8 soldiers gives 18, rule 10 minus 4 gives 6, so 6. Any result of 5 or more becomes
        // 3, 4 or 5 at random, which never exceeds the original.
        zbSpawnAmount = Mathf.Min(new int[] { zbTotalAmount, zbAmountPerWave, maxUnitsAmount - DataTemp.dataTemp.zombiePool.Count - DataTemp.dataTemp.soldierPool.Count, RulesMenu.singleton.zbAmountPerWave - DataTemp.dataTemp.zombiePool.Count });
        if (zbSpawnAmount >= 5)
        {
            zbSpawnAmount = Random.Range(3, 6);
        }
    }

    void CalculateHumanSpawnAmount()
    {
        huSpawnAmount = Mathf.Min(new int[] { huTotalAmount, huAmountPerWave, maxUnitsAmount - DataTemp.dataTemp.soldierPool.Count - DataTemp.dataTemp.zombiePool.Count, RulesMenu.singleton.huAmountPerWave - DataTemp.dataTemp.soldierPool.Count });
        if (huSpawnAmount >= 5)
        {
            huSpawnAmount = Random.Range(3, 6);
        }
    }

    /// <summary>
    /// Reading and writing the totals are split into a get-only property and a set-only property.
    /// </summary>
    public int GetZombieTotalAmount
    {
        get { return zbTotalAmount; }
    }

    public int GetHumanTotalAmount
    {
        get { return huTotalAmount; }
    }

    public int SetZombieTotalAmount
    {
        set { zbTotalAmount = value; }
    }

    public int SetHumanTotalAmount
    {
        set { huTotalAmount = value; }
    }

    /// <summary>
    /// Checked once per second. While the current spawner is inactive, a path check starts each
    /// tick; once it is active, the next spawner becomes the candidate.
    /// </summary>
    void CheckPointSpawnerControl()
    {
        if (isCheckPointMode && spawnerListIndex < spawnerList.Count)
        {
            if (!spawnerList[spawnerListIndex].isActive)
            {
                StartCoroutine(SpawnerCheckPath(spawnerListIndex));
            }
            else
            {
                spawnerListIndex++;
            }
        }
    }

    /// <summary>
    /// Adds up the corner-to-corner lengths of the path to each soldier, one soldier per frame. The
    /// first nonzero length under checkpointPathDistance activates this spawner and deactivates the
    /// one before it. Example: corners (0,0,0), (30,0,40), (30,0,100) give 50 + 60 = 110, which is
    /// under the default 150. A failed path leaves 0, which is ignored.
    /// </summary>
    IEnumerator SpawnerCheckPath(int spawnerIndex)
    {
        float pathDistance = 0;
        for (int i = 0; i < DataTemp.dataTemp.soldierPool.Count; i++)
        {
            pathDistance = 0;
            if (NavMesh.CalculatePath(spawnerList[spawnerIndex].selfTrans.position, DataTemp.dataTemp.soldierPool[i].selfTransform.position, NavMesh.AllAreas, navMeshPath))
            {
                for (int k = 0; k < navMeshPath.corners.Length - 1; k++)
                {
                    pathDistance += Vector3.Distance(navMeshPath.corners[k], navMeshPath.corners[k + 1]);
                }
            }
            // The pool count is read again after each yield, so soldiers added or removed in
            // between change the loop.
            yield return new WaitForEndOfFrame();
            if (pathDistance < checkpointPathDistance && pathDistance != 0)
            {
                spawnerList[spawnerIndex].isActive = true;
                if (spawnerIndex - 1 >= 0)
                {
                    spawnerList[spawnerIndex - 1].isActive = false;
                }
                break;
            }
        }

        
    }

    public void ResetSystemSpawner(bool _isCheckPointMode)
    {
        isCheckPointMode = _isCheckPointMode;
        // Checkpoint activation starts at the second spawner, and activating it turns off the
        // first.
        spawnerListIndex = 1;

        if (isCheckPointMode) //CheckPoint Mode
        {
            for (int i = 0; i < spawnerList.Count; i++)
            {
                spawnerList[i].isActive = false;
            }
            ResetCheckPointZbAmount();
        }
        else
        {
            for (int i = 0; i < spawnerList.Count; i++)
            {
                spawnerList[i].isActive = true;
            }
        }
    }

    void ResetCheckPointZbAmount()
    {
        checkpointRemainZbAmount = 0;
        checkpointNextZbAmount = 20;
    }

    public void SetCheckPointNextZbAmount()
    {
        checkpointRemainZbAmount += checkpointNextZbAmount;
        checkpointNextZbAmount += 20;
    }

    /// <summary>
    /// Checks one soldier per second, taking them in turn. It is skipped while rules can be
    /// changed, when there are no soldiers, or while mvpPlacedObstacle is set.
    /// </summary>
    void PlayerBugPositionCheck()
    {
        if (DataBase.dataBaseScript.allowChangeRules)
        {
            return;
        }

        if (DataTemp.dataTemp.soldierPool.Count <= 0)
        {
            return;
        }

        if (DataTemp.dataTemp.mvpPlacedObstacle)
        {
            return;
        }

        // Goes back to the first soldier when the index passes the end, for example after the pool
        // shrinks.
        if (soldierPoolIndex >= DataTemp.dataTemp.soldierPool.Count)
        {
            soldierPoolIndex = 0;
            bugCheckThreshold = 0;
        }

        // The path runs from the evacuation start point; its last corner is where the NavMesh path
        // ends near the soldier.
        if (NavMesh.CalculatePath(EvacuationManager.singleton.startPoint.position, DataTemp.dataTemp.soldierPool[soldierPoolIndex].selfTransform.position, NavMesh.AllAreas, bugCheckPath))
        {
            // A linecast from the path end to the soldier, both lifted one unit, against the
            // numeric layer mask. A hit deals 1000 damage, and the same soldier is checked again
            // next second.
            if (Physics.Linecast(bugCheckPath.corners[bugCheckPath.corners.Length - 1] + Vector3.up, DataTemp.dataTemp.soldierPool[soldierPoolIndex].selfTransform.position + Vector3.up, 1050624))
            {
                DataTemp.dataTemp.soldierPool[soldierPoolIndex].Damaged(1000);
                Debug.Log("Player Hack Position Detected!");
            }
            else if (Vector3.Distance(bugCheckPath.corners[bugCheckPath.corners.Length - 1], DataTemp.dataTemp.soldierPool[soldierPoolIndex].selfTransform.position) > 1.3f)
            {
                bugCheckThreshold++;
                if (bugCheckThreshold > 3)
                {
                    DataTemp.dataTemp.soldierPool[soldierPoolIndex].Damaged(8);
                    Debug.Log("Player Bug Position Detected!");
                }
            }
            else
            {
                // Only a passing check moves on to the next soldier and clears the miss count.
                soldierPoolIndex++;
                bugCheckThreshold = 0;
            }
        }
        else
        {
            // When no path can be found, it counts as a miss in the same way.
            bugCheckThreshold++;
            if (bugCheckThreshold > 3)
            {
                DataTemp.dataTemp.soldierPool[soldierPoolIndex].Damaged(8);
                Debug.Log("Player Bug Position Detected!");
            }
        }

    }

}
