/*
 * A networked spawn point that, on the server, repeatedly asks the AI system to spawn zombies
 * and/or humans here. InitalizeSpawn decides which of the two repeating request loops run. Each
 * request goes ahead only while a wave runs without freezing, the rules allow this kind of
 * spawner, the spawner is active, the game has not ended and everyone is ready. Unless forced, a
 * request is also blocked when a nearby opposing unit or any tracked player has clear sight of the
 * spawn point. ZbReciveSpawnMsg and HuReciveSpawnMsg create the units, picking each unit's type
 * with ChooseSpawnType, which spends per-type quotas held in RulesMenu. Non-system spawners keep
 * clients at the server's position through spawnerPos.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Spawner : NetworkBehaviour
{
        public GameObject obj;
        [SyncVar] public bool systemSpawner = false; //是否是系统用刷新点：生成分配的人机与僵尸
        /// <summary>
        /// Only the server writes this, in Update. Clients copy it onto their own transform.
        /// </summary>
        [SyncVar] public Vector3 spawnerPos = Vector3.zero;
        [HideInInspector] public Transform selfTrans;
        /// <summary>
        /// Zombie requests need this to be true. Human requests also go through when firstSpawner
        /// is set.
        /// </summary>
        public bool isActive = false;
        /// <summary>
        /// 0 runs both request loops, 1 runs only zombies and 2 runs only humans. It is copied from
        /// UnitSpawnMenu in InitalizeSpawn.
        /// </summary>
        int spawnType = 0;
        /// <summary>
        /// When true, the line-of-sight checks are skipped. System spawners always reset it to
        /// false.
        /// </summary>
        bool forceSpawn = false;
        /// <summary>
        /// This is a scratch flag for one request. It is set back to true at the end of every
        /// request that gets past the early returns.
        /// </summary>
        bool allowSpawn = true;
        int randomValue = 0;
        /// <summary>
        /// Written by ChooseSpawnType and used as the index into RulesMenu's per-type arrays.
        /// </summary>
        int choosedType = 0;
        Collider[] soldierGroup;
        Collider[] zombieGroup;
        /// <summary>
        /// Holds one slot per weapon and is reused for every spawned human. Before each
        /// AICreatGroup call, all slots are cleared and exactly one is set to 1.
        /// </summary>
        int[] buildings;
        /// <summary>
        /// Set through SetFirstSpawner. It lets human requests run while the spawner is inactive
        /// and skips their line-of-sight checks.
        /// </summary>
        bool firstSpawner = false;

        void Start ()
        {
                selfTrans = transform;
                // Sized from WeaponsManager at Start, so that manager's weapons must already exist
                // by then.
                buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];

                // The check runs every second until systemSpawner reads true. On clients that
                // happens only once the SyncVar has arrived.
                InvokeRepeating("CheckSystemSpawner", 0.1f, 1f);
        }

        void Update ()
        {
                if (systemSpawner == false)
                {
                        if (isServer)
                        {
                                // The server writes the SyncVar only when the position has
                                // actually changed.
                                if (spawnerPos != selfTrans.position) spawnerPos = selfTrans.position;
                        }
                        else
                        {
                                // Clients snap to the server's position. System spawners skip both
                                // branches and are never moved this way.
                                if (spawnerPos != selfTrans.position) selfTrans.position = spawnerPos;
                        }
                }
        }

        public void InitalizeSpawn (bool _systemSpawner)
        {
                systemSpawner = _systemSpawner;  //第一次游戏开始生成的没有m_Human/Zombie
                forceSpawn = UnitSpawnMenu.unitSpawnMenuScript.forceSpawn;
                spawnType = UnitSpawnMenu.unitSpawnMenuScript.spawnType;

                if (systemSpawner)
                {
                        // Each loop's period is drawn once, here, between 0.5 and 1 s. Calling
                        // InitalizeSpawn again starts further loops alongside the existing ones
                        // rather than replacing them.
                        InvokeRepeating("ZbSendSpawnRequest", 0.1f, Random.Range(0.5f, 1f));
                        InvokeRepeating("HuSendSpawnRequest", 0.1f, Random.Range(0.5f, 1f));
                        // The last system spawner initialised becomes DataTemp's spawner
                        // singleton.
                        DataTemp.dataTemp.spawnerSingleton = this;
                        forceSpawn = false;
                }
                else if (spawnType == 0)
                {
                        InvokeRepeating("ZbSendSpawnRequest", 0.1f, Random.Range(0.5f, 1f));
                        InvokeRepeating("HuSendSpawnRequest", 0.1f, Random.Range(0.5f, 1f));
                }
                else if (spawnType == 1)
                {
                        InvokeRepeating("ZbSendSpawnRequest", 0.1f, Random.Range(0.5f, 1f));
                }
                else if (spawnType == 2)
                {
                        InvokeRepeating("HuSendSpawnRequest", 0.1f, Random.Range(0.5f, 1f));
                }
        }

        void ZbSendSpawnRequest ()
        {
                if (WaveManager.waveManagerScript.waveStarted == false || DataTemp.dataTemp.freezing) return;
                // A spawnLoc of 2 blocks system spawners and 1 blocks all other spawners. Any
                // other value lets both kinds through.
                if (systemSpawner)
                {
                        if (RulesMenu.singleton.spawnLoc == 2) return;
                }
                else if (RulesMenu.singleton.spawnLoc == 1) return;
                if (isActive == false) return;
                // While networkCtrl is null, the loop keeps running and does nothing. On a client,
                // the first call after it exists cancels the loop for good.
                if (NetworkPlayerCtrl.networkCtrl != null)
                {
                        if (NetworkPlayerCtrl.networkCtrl.isServer)
                        {
                                if (GameEnd.endScript.isEnded == false && DataTemp.dataTemp.allReady)
                                {
                                        if (forceSpawn == false)  //强制生成僵尸
                                        {
                                                // Looks for colliders on layer 8 within radius 10,
                                                // each of which is read as a PlayerState. A linecast
                                                // from 2.5 units above the spawner that hits nothing
                                                // on layer 11 means clear sight, which blocks this
                                                // spawn.
                                                soldierGroup = Physics.OverlapSphere(selfTrans.position, 10, 1 << 8);
                                                for (int i = 0; i < soldierGroup.Length; i++)
                                                {
                                                        if (!Physics.Linecast(selfTrans.position + Vector3.up * 2.5f, soldierGroup[i].GetComponent<PlayerState>().shootRayOrigin.position, 1 << 11))
                                                        {
                                                                allowSpawn = false;
                                                                break;
                                                        }
                                                }

                                                if (allowSpawn)
                                                {
                                                        // The tracked players are checked the same way. A
                                                        // visible entry blocks the spawn if its stats match
                                                        // its ID and the player is alive, or if the ID does
                                                        // not match its stats at all.
                                                        for (int i = 0; i < DataTemp.dataTemp.playerPos.Count; i++)
                                                        {
                                                                if (!Physics.Linecast(selfTrans.position + Vector3.up * 2.5f, DataTemp.dataTemp.playerPos[i], 1 << 11))
                                                                {
                                                                        if (DataTemp.dataTemp.playerID[i] == DataTemp.dataTemp.playerStats[i].networkID)
                                                                        {
                                                                                if (DataTemp.dataTemp.playerStats[i].isAlive)
                                                                                {
                                                                                        allowSpawn = false;
                                                                                        break;
                                                                                }
                                                                        }
                                                                        else
                                                                        {
                                                                                allowSpawn = false;
                                                                                break;
                                                                        }
                                                                }
                                                        }
                                                }
                                        }

                                        if (allowSpawn)
                                        {
                                                // Spawns at most once per tick. The count actually
                                                // created is decided outside this class.
                                                AISystem.aiSystemSript.aiMain.ZombieSpawnRequest(this);
                                        }
                                        // Resetting here means every tick starts out permitted.
                                        allowSpawn = true;
                                }
                        }
                        else CancelInvoke("ZbSendSpawnRequest");
                }
        }

        void HuSendSpawnRequest()
        {
                if (WaveManager.waveManagerScript.waveStarted == false || DataTemp.dataTemp.freezing) return;  //波次结束停止生成
                if (systemSpawner)
                {
                        if (RulesMenu.singleton.spawnLoc == 2) return;
                }
                else if (RulesMenu.singleton.spawnLoc == 1) return;
                // Unlike the zombie loop, this one also runs for an inactive spawner when it is
                // the first spawner.
                if (isActive == false && firstSpawner == false) return;
                if (NetworkPlayerCtrl.networkCtrl != null)
                {
                        if (NetworkPlayerCtrl.networkCtrl.isServer)
                        {
                                if (GameEnd.endScript.isEnded == false && DataTemp.dataTemp.allReady)
                                {
                                        if (forceSpawn == false && firstSpawner == false)  //强制生成
                                        {
                                                // Mirrors the zombie check but looks at layer 9
                                                // colliders, read as EnemyState. Line of sight is
                                                // measured to their raycast transform.
                                                zombieGroup = Physics.OverlapSphere(selfTrans.position, 10, 1 << 9);
                                                for (int i = 0; i < zombieGroup.Length; i++)
                                                {
                                                        if (!Physics.Linecast(selfTrans.position + Vector3.up * 2.5f, zombieGroup[i].GetComponent<EnemyState>().raycast.position, 1 << 11))
                                                        {
                                                                allowSpawn = false;
                                                                break;
                                                        }
                                                }

                                                if (allowSpawn)
                                                {
                                                        for (int i = 0; i < DataTemp.dataTemp.playerPos.Count; i++)
                                                        {
                                                                if (!Physics.Linecast(selfTrans.position + Vector3.up * 2.5f, DataTemp.dataTemp.playerPos[i], 1 << 11))
                                                                {
                                                                        if (DataTemp.dataTemp.playerID[i] == DataTemp.dataTemp.playerStats[i].networkID)
                                                                        {
                                                                                if (DataTemp.dataTemp.playerStats[i].isAlive)
                                                                                {
                                                                                        allowSpawn = false;
                                                                                        break;
                                                                                }
                                                                        }
                                                                        else
                                                                        {
                                                                                allowSpawn = false;
                                                                                break;
                                                                        }
                                                                }
                                                        }
                                                }
                                        }

                                        if (allowSpawn)
                                        {
                                                AISystem.aiSystemSript.aiMain.HumanSpawnRequest(this);
                                        }
                                        allowSpawn = true;
                                }
                        }
                        else CancelInvoke("HuSendSpawnRequest");
                }
        }

        /// <summary>
        /// Creates spawnAmount zombies one at a time at the spawner's position. Each uses the stats
        /// of the type ChooseSpawnType picks for it, an identity rotation and the local network
        /// controller's netId.
        /// </summary>
        public void ZbReciveSpawnMsg (int spawnAmount)
        {
                for (int i = 0; i < spawnAmount; i++)
                {
                        ChooseSpawnType(false);
                        NetworkPlayerCtrl.networkCtrl.AICreatZbGroup(selfTrans.position, 1, RulesMenu.singleton.zbHp[choosedType], RulesMenu.singleton.zbDamage[choosedType],
                                                                     RulesMenu.singleton.zbSpeed[choosedType], RulesMenu.singleton.zbSpecificity[choosedType], RulesMenu.singleton.zbReward[choosedType],
                                                                     RulesMenu.singleton.zbStrength[choosedType], RulesMenu.singleton.zbAggression[choosedType], Quaternion.identity,
                                                                     NetworkPlayerCtrl.networkCtrl.netId);
                }
        }

        /// <summary>
        /// Turns an infected human into a zombie at the given position and rotation, owned by the
        /// given net id. The zombie total goes up by one first. When the unit is not AI-controlled,
        /// 3 is passed in place of the type's aggression.
        /// </summary>
        public void SpawnInfectedHuman (Vector3 pos, Quaternion rot, NetworkInstanceId _playerNetId, bool _aiControlled)
        {
                AISystem.aiSystemSript.aiMain.SetZombieTotalAmount = AISystem.aiSystemSript.aiMain.GetZombieTotalAmount + 1;
                ChooseSpawnType(false);
                if (_aiControlled)
                {
                        NetworkPlayerCtrl.networkCtrl.AICreatZbGroup(pos, 1, RulesMenu.singleton.zbHp[choosedType], RulesMenu.singleton.zbDamage[choosedType],
                                                                     RulesMenu.singleton.zbSpeed[choosedType], RulesMenu.singleton.zbSpecificity[choosedType], RulesMenu.singleton.zbReward[choosedType],
                                                                     RulesMenu.singleton.zbStrength[choosedType], RulesMenu.singleton.zbAggression[choosedType], rot,
                                                                     _playerNetId);
                }
                else
                {
                        NetworkPlayerCtrl.networkCtrl.AICreatZbGroup(pos, 1, RulesMenu.singleton.zbHp[choosedType], RulesMenu.singleton.zbDamage[choosedType],
                                                                     RulesMenu.singleton.zbSpeed[choosedType], RulesMenu.singleton.zbSpecificity[choosedType], RulesMenu.singleton.zbReward[choosedType],
                                                                     RulesMenu.singleton.zbStrength[choosedType], 3, rot,
                                                                     _playerNetId);
                }
        }

        /// <summary>
        /// Creates spawnAmount humans at the spawner. Each gets only its type's primary weapon
        /// marked in buildings, and its secondary weapon passed by name.
        /// </summary>
        public void HuReciveSpawnMsg(int spawnAmount)
        {
                for (int i = 0; i < spawnAmount; i++)
                {
                        ChooseSpawnType(true);

                        for (int j = 0; j < buildings.Length; j++)
                        {
                                buildings[j] = 0;
                        }

                        // huWeapon and huWeaponSec values must be valid indices into
                        // WeaponsManager's weapons array.
                        buildings[RulesMenu.singleton.huWeapon[choosedType]] = 1;

                        NetworkPlayerCtrl.networkCtrl.AICreatGroup(selfTrans.position, 1, buildings, RulesMenu.singleton.huResistance[choosedType],
                                                                   RulesMenu.singleton.huSpecificity[choosedType], WeaponsManager.weaponsManagerScript.weapons[RulesMenu.singleton.huWeaponSec[choosedType]].name, RulesMenu.singleton.huAiBehaviour[choosedType]);
                }
        }

        public bool SetFirstSpawner
        {
                set
                {
                        firstSpawner = value;
                }
        }

        /// <summary>
        /// Walks the types in order. For each type with quota left, it rolls 1–100 and picks the
        /// type if the roll is at most that type's probability, spending one of its quota. With
        /// probabilities 30 and 100, a roll of 57 skips type 0, and type 1 is picked if it has
        /// quota. If nothing is picked, choosedType is left at the last type index and no quota is
        /// spent. If there are zero types, it keeps its previous value.
        /// </summary>
        void ChooseSpawnType (bool isHu)
        {
                if (isHu == false)
                {
                        for (int i = 0; i < RulesMenu.singleton.zbTypeAmount; i ++)
                        {
                                choosedType = i;
                                if (RulesMenu.singleton.zbAmount[i] > 0)
                                {
                                        // Random.Range with int arguments excludes the maximum, so
                                        // the roll is 1–100. A probability of 100 always passes
                                        // and 0 never does.
                                        randomValue = Random.Range(1, 101);
                                        if (randomValue <= RulesMenu.singleton.zbSpawnProb[i])
                                        {
                                                RulesMenu.singleton.zbAmount[i] -= 1;
                                                break;
                                        }
                                }
                        }
                }
                else
                {
                        for (int i = 0; i < RulesMenu.singleton.huTypeAmount; i++)
                        {
                                choosedType = i;
                                if (RulesMenu.singleton.huAmount[i] > 0)
                                {
                                        randomValue = Random.Range(1, 101);
                                        if (randomValue <= RulesMenu.singleton.huSpawnProb[i])
                                        {
                                                RulesMenu.singleton.huAmount[i] -= 1;
                                                break;
                                        }
                                }
                        }
                }
        }

        /// <summary>
        /// Non-system spawners keep running this check every second. A system spawner hides obj
        /// once and then stops checking.
        /// </summary>
        void CheckSystemSpawner ()
        {
                if (systemSpawner)
                {
                        obj.SetActive(false);  //不移除
                        CancelInvoke("CheckSystemSpawner");
                }
        }
}
