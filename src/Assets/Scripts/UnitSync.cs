/*
 * Keeps a pooled soldier or zombie body in step between the server and its clients using Unity's
 * UNet networking. On the server, Start takes a body from an object pool and links its PlayerState
 * or EnemyState back to this component. Update then copies the body's hp, ammo, transform and
 * animator parameters into synced fields, but only when they drift. On clients, a coroutine polls
 * the pool until it gets a body, and from then on Update pushes the synced values back onto that
 * body, interpolating position and rotation. One-off events travel as ClientRpc methods sent
 * through the CallRpc wrappers. The server destroys the network object one second after hp reaches
 * zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.AI;
using System.Collections.Generic;

/// <summary>
/// Network behaviour whose visible body is a separate pooled GameObject held in obj, while this
/// object carries the synced state; unitTypy decides which branch Start, Update and the creation
/// path take.
/// </summary>
public class UnitSync : NetworkBehaviour {
    /// <summary>
    /// Chooses between the soldier branch (PlayerState, gun and name tag) and the zombie branch
    /// (EnemyState) throughout the class.
    /// </summary>
    public enum UnitTypy{
        Soldier,
        Zombie
    };
    /// <summary>
    /// Server writes this only when the body has moved more than 0.01 units from it; clients lerp
    /// or snap toward it.
    /// </summary>
    [SyncVar]
    Vector3 unitPos;//更新单位坐标
    /// <summary>
    /// Server writes this only when the body has turned more than 1 degree away from it.
    /// </summary>
    [SyncVar]
    Quaternion unitRot;//更新单位朝向
    [SyncVar]
    public string selectedGun = "UMP45";//更新手部武器显示
    [SyncVar]
    public string secondaryGun = "M870";//更新背部武器显示
    /// <summary>
    /// Mirrors the animator float "lookDirection", refreshed on the server when it differs by more
    /// than 0.01.
    /// </summary>
    [SyncVar]
    float animLookDir;//更新下半部动作视角同步
    /// <summary>
    /// Starts at 100; on the server a value of zero or less schedules destruction, and on both
    /// sides it picks the name tag colour band.
    /// </summary>
    [SyncVar]
    float hpSync = 100f;//更新生命值同步
    /// <summary>
    /// Copied from the gun script on the server and written back into it on clients every frame.
    /// </summary>
    [SyncVar]
    int ammoSync = 40;//更新弹药量同步
    [SyncVar]
    bool isReloading;//换弹交互
    //角色状态变量
    [SyncVar]
    bool animWalk;//更新下半部动作，正向走
    [SyncVar]
    bool animWalkLeft;//更新下半部动作，左侧走
    [SyncVar]
    bool animWalkRight;//更新下半部动作，右侧走
    [SyncVar]
    bool animWalkBack;//更新下半部动作，后退
    [SyncVar]
    bool animWalkShake;//摇摆走动（胡桃受伤）
    [SyncVar]
    bool animReload;//更新下半部动作，换弹
    [SyncVar]
    bool animDead;//更新下半部动作，死亡
    [SyncVar]
    bool animRun;//更新下半部动作，跑步
    [SyncVar]
    bool animAimming;//更新瞄准切换状态
    [SyncVar]
    bool animMelee;//更新下半部动作，近战
    [SyncVar]
    bool animIdleCheck;//更新上半部动作，待机查看
    [SyncVar]
    bool animIdleAim;//更新上半部动作，瞄准
    //僵尸状态变量
    [SyncVar]
    bool zbAttack;//开始攻击
    [SyncVar]
    bool zbAttacked;//被命中
    [SyncVar]
    bool zbRun;//变身跑步
    [SyncVar]
    bool zbDeath;//死亡
    [SyncVar]
    bool zbKnockback;//失神
    /// <summary>
    /// Defaults to 1 so a client animator plays at normal speed until the server sends another
    /// value.
    /// </summary>
    [SyncVar]
    float zbAnimSpeed = 1;//动作速度
    [SyncVar]
    float zbMoveSpeedAnim;//移动动画速度
    /// <summary>
    /// Together with unitNetID compared to the local netID, this separates the local player's own
    /// unit, another player's unit and an AI unit.
    /// </summary>
    [SyncVar]
    public bool isPlayerObj;//是否本地对象
    [SyncVar]
    public string playerName = "Player";
    [SyncVar]
    public string mutantType = "Normal1";
    /// <summary>
    /// Picks the soldier pool (cases 0 to 6) and is passed to the state scripts; the default 100
    /// matches no case, so the client coroutine keeps polling until the value matches one.
    /// </summary>
    [SyncVar]
    byte specificity = 100;
    /// <summary>
    /// Sent to clients every 0.5 seconds by SyncCurrentSelectGun while the server unit is alive.
    /// </summary>
    public byte currentGun;
    [HideInInspector]
    public GameObject obj;
    public UnitTypy unitTypy;//单位是士兵还是僵尸
    [HideInInspector]
    public Vector3 startPos;
    [HideInInspector]
    public NetworkInstanceId unitNetID;
    [HideInInspector]
    public Transform objTrans;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public PlayerState playerState;
    [HideInInspector]
    public PlayerNameUI playerNameScript;
    [HideInInspector]
    public GameObject playerNameUI;
    EnemyState enemyState;
    Transform playerNameTrans;
    /// <summary>
    /// Set once hp reaches zero so DestroyDelay is scheduled a single time even though hp stays at
    /// or below zero over many frames.
    /// </summary>
    bool destroyDelay;//死亡延时
    /// <summary>
    /// Filled by SendSpawnData and handed to PlayerState.SendSpawnData in the server's Start, so it
    /// must be set before Start runs.
    /// </summary>
    float resistance;
    /// <summary>
    /// Defaults to 50 and can be replaced by SendZbSpawnData before the server's Start copies it
    /// into EnemyState.
    /// </summary>
    int reward = 50;
    int strength;
    /// <summary>
    /// Kept in the range 0 to 5 by RpcSetPerkFactor and copied to PlayerState half a second after
    /// the body is set up.
    /// </summary>
    public int perkFactor;
    /// <summary>
    /// Server receives this through SendZbSpawnData and broadcasts it at the end of Start; clients
    /// apply it to zombie bodies in their creation coroutine.
    /// </summary>
    Quaternion startRotation = Quaternion.identity;

    /// <summary>
    /// The server builds and wires the body immediately, while clients start a polling coroutine
    /// instead. Values from SendSpawnData, SendSpecificityInfo and SendZbSpawnData are read here,
    /// so they must be supplied before this runs.
    /// </summary>
    void Start()
    {
        if (isServer)
        {
            if (unitTypy == UnitTypy.Soldier)
            {
                // With no preassigned body, the pool is chosen by specificity. A server-drawn
                // soldier starts with its NavMeshAgent off and at startPos; a preassigned body
                // keeps its position and gets its agent turned on.
                if (!obj)
                {
                    switch (specificity)
                    {
                        case 0:
                            obj = GameObject.Find("/ObjectPool/Soldiers").GetComponent<ObjectPool>().GetObject();
                            break;
                        case 1:
                            obj = GameObject.Find("/ObjectPool/Military").GetComponent<ObjectPool>().GetObject();
                            break;
                        case 2:
                            obj = GameObject.Find("/ObjectPool/SWAT").GetComponent<ObjectPool>().GetObject();
                            break;
                        case 3:
                            obj = GameObject.Find("/ObjectPool/Mercenary").GetComponent<ObjectPool>().GetObject();
                            break;
                        case 4:
                            obj = GameObject.Find("/ObjectPool/North").GetComponent<ObjectPool>().GetObject();
                            break;
                        case 5:
                            obj = GameObject.Find("/ObjectPool/DeltaForce").GetComponent<ObjectPool>().GetObject();
                            break;
                        case 6:
                            obj = GameObject.Find("/ObjectPool/Elite").GetComponent<ObjectPool>().GetObject();
                            break;
                    }
                    // Marks the body as server-driven and stores the gun names before the body is
                    // activated further down.
                    obj.GetComponent<PlayerState>().isServerCtrl = true;
                    obj.GetComponent<PlayerState>().selectGunTemp = selectedGun;
                    obj.GetComponent<PlayerState>().secondaryTemp = secondaryGun;
                    obj.GetComponent<NavMeshAgent>().enabled = false;
                    obj.transform.position = startPos;
                }
                else
                {
                    obj.GetComponent<NavMeshAgent>().enabled = true;
                }
                objTrans = obj.transform;
                animator = obj.GetComponent<Animator>();
                // Resetting through the setter marks the rotation dirty, so clients also receive
                // identity, and the first Update compares the body against identity.
                NetworkunitRot = Quaternion.identity;
                playerState = obj.GetComponent<PlayerState>();
                playerState.unitSyncScript = this;
                playerState.haveInvokeDead = false;
                playerState.unitNetID = unitNetID;
                // Resistance and specificity reach PlayerState before the body is activated and
                // before ReInvoke runs.
                playerState.SendSpawnData(resistance);
                playerState.ReciveSpecificityInfo(specificity);
                // SetPerkFactorDelay reads perkFactor when it fires 0.5 seconds later, not its
                // value at this moment.
                Invoke("SetPerkFactorDelay", 0.5f);
                // Player units switch PlayerState to player control. Only another connection's
                // player gets a name tag, which is pooled, parented under the player canvas,
                // hidden at first and repositioned by Update.
                if (isPlayerObj)
                {
                    playerState.TurnToPlayerControl();
                    if (unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                    {
                        playerNameUI = GameObject.Find("/ObjectPool/PlayerNameUI").GetComponent<ObjectPool>().GetObject();
                        playerNameUI.SetActive(true);
                        playerNameUI.GetComponent<PlayerNameUI>().playerName.text = playerName;
                        playerNameUI.transform.SetParent(GameObject.Find("/Player/Canvas/PlayerNames").transform);
                        playerNameScript = playerNameUI.GetComponent<PlayerNameUI>();
                        playerNameScript.unitSync = this.gameObject;
                        playerNameScript.Hide();
                        playerNameTrans = playerNameUI.transform;
                        playerState.playerNameRender.unitSyncScript = this;
                    }
                }
                obj.SetActive(true);
                // 添加到雷达上
                if (!isPlayerObj || unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                {
                    Radar.radarScript.AddRadarUnit(obj, true);
                }
                // Each AI soldier raises the shared count by one, and the new total is broadcast
                // to clients.
                if (!isPlayerObj)
                {
                    DataTemp.dataTemp.currentAISoldierAmount = DataTemp.dataTemp.currentAISoldierAmount + 1;
                    NetworkPlayerCtrl.networkCtrl.CallRpcSyncAISoldierAmount(DataTemp.dataTemp.currentAISoldierAmount);
                }
                playerState.ReInvoke();
                // Starts after 0.1 seconds and repeats every 0.5 seconds; it is cancelled when the
                // unit's hp reaches zero.
                InvokeRepeating("SyncCurrentSelectGun", 0.1f,0.5f);
                // UnitSyncAdd must sit on this same GameObject, since it is fetched with
                // GetComponent and given the animator and state.
                UnitSyncAdd unitSyncAdd = GetComponent<UnitSyncAdd>();
                unitSyncAdd.AddAnimator = animator;
                unitSyncAdd.AddPlayerState = playerState;
            }
            else if (unitTypy == UnitTypy.Zombie)
            {
                // On the server a missing zombie body always comes from the ZombieAA_V1 pool;
                // mutantType is not read on this path.
                if (!obj)
                {
                    obj = GameObject.Find("/ObjectPool/ZombieAA_V1").GetComponent<ObjectPool>().GetObject();
                }
                // The server zombie moves by NavMeshAgent while its rigidbody stays kinematic.
                NavMeshAgent navMesh = obj.GetComponent<NavMeshAgent>();
                navMesh.enabled = true;
                obj.GetComponent<Rigidbody>().isKinematic = true;
                objTrans = obj.transform;
                animator = obj.GetComponent<Animator>();
                NetworkunitRot = Quaternion.identity;
                enemyState = obj.GetComponent<EnemyState>();
                enemyState.isServerCtrl = true;
                enemyState.haveInvokeDead = false;
                enemyState.unitSyncScript = this;
                enemyState.reward = reward;
                enemyState.ReciveSpecificityInfo(specificity);
                // Reward and strength come from SendZbSpawnData, or reward keeps its default of
                // 50.
                enemyState.ReciveZbSpawnData(strength);
                enemyState.transform.rotation = startRotation;
                obj.SetActive(true);
                // 添加到雷达上
                if (enemyState.enemyType != EnemyState.EnemyType.Stealth)
                {
                    Radar.radarScript.AddRadarUnit(obj, false);
                }
                enemyState.ReInvoke();
                UnitSyncAdd unitSyncAdd = GetComponent<UnitSyncAdd>();
                unitSyncAdd.AddAnimator = animator;
                unitSyncAdd.AddEnemyState = enemyState;
            }
            // Runs for both unit types, so clients receive startRotation even for soldiers.
            CallRpcSendStartRotation(startRotation);
        }
        else
        {
            // Clients cannot build the body yet, so creation is retried by coroutine until the
            // pool returns one.
            if(unitTypy == UnitTypy.Soldier)
                StartCoroutine(ClientCreatDelay());//客户端创建对象
            else if (unitTypy == UnitTypy.Zombie)
                StartCoroutine(ClientCreatZbDelay());
        }
    }
    /// <summary>
    /// The server copies body state into synced fields, and clients copy synced fields onto the
    /// body; nothing happens on either side until the relevant body references exist.
    /// </summary>
    void Update () {
        if (isServer)
        {
            if (unitTypy == UnitTypy.Soldier)
            {
                // Projects the body's name anchor to screen space each frame so the tag follows
                // the unit.
                if (isPlayerObj && unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                {
                    playerNameTrans.position = Camera.main.WorldToScreenPoint(playerState.playerName.position);
                }
                // Colour bands: below 30 gives 2, 30 up to below 60 gives 1, and 60 or above gives
                // 0. For example, hp 45 selects band 1. No colour change happens once hp is at or
                // below zero.
                if (hpSync != playerState.hp)
                {
                    NetworkhpSync = playerState.hp;
                    if (isPlayerObj && unitNetID != NetworkPlayerCtrl.networkCtrl.netID && playerNameScript && hpSync > 0)
                    {
                        if (hpSync < 30)
                            playerNameScript.ChangeColor(2);
                        else if (hpSync >= 30 && hpSync < 60)
                            playerNameScript.ChangeColor(1);
                        else if (hpSync >= 60)
                            playerNameScript.ChangeColor(0);
                    }
                    // On death the name tag is returned, gun syncing stops and the network object
                    // is destroyed one second later.
                    if (hpSync <= 0 && !destroyDelay)
                    {
                        if (isPlayerObj && unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                        {
                            playerNameScript.Recycle();
                        }
                        CancelInvoke("SyncCurrentSelectGun");
                        destroyDelay = true;
                        Invoke("DestroyDelay", 1f);
                    }
                }
                // Ammo and reload state are mirrored from the gun script only when they differ, so
                // the setter fires only on change.
                if (ammoSync != playerState.gunScript.ammo)
                {
                    NetworkammoSync = playerState.gunScript.ammo;
                }
                if(isReloading != playerState.gunScript.isReloading)
                {
                    NetworkisReloading = playerState.gunScript.isReloading;
                }
                // The thresholds limit how often values are marked dirty: a move of 0.005 units or
                // a turn of 0.5 degrees sends nothing.
                if (Vector3.Distance(objTrans.position, unitPos) > 0.01f)
                {
                    NetworkunitPos = objTrans.position;
                }
                if(Quaternion.Angle(objTrans.rotation, unitRot) > 1f)
                {
                    NetworkunitRot = objTrans.rotation;
                }
                // Refreshes the look direction only when it has drifted more than 0.01 from the
                // last synced value.
                if (Mathf.Abs(animator.GetFloat("lookDirection") - animLookDir) > 0.01f)
                {
                    NetworkanimLookDir = animator.GetFloat("lookDirection");
                }

                // Each animator bool is compared with its synced copy and written only on change,
                // so unchanged flags cause no dirty bits.
                if (animator.GetBool("walk") != animWalk)
                {
                    NetworkanimWalk = animator.GetBool("walk");
                }
                if (animator.GetBool("walkLeft") != animWalkLeft)
                {
                    NetworkanimWalkLeft = animator.GetBool("walkLeft");
                }
                if (animator.GetBool("walkRight") != animWalkRight)
                {
                    NetworkanimWalkRight = animator.GetBool("walkRight");
                }
                if (animator.GetBool("walkBack") != animWalkBack)
                {
                    NetworkanimWalkBack = animator.GetBool("walkBack");
                }
                if (animator.GetBool("huWalkShake") != animWalkShake)
                {
                    NetworkanimWalkShake = animator.GetBool("huWalkShake");
                }
                if (animator.GetBool("huReload") != animReload)
                {
                    NetworkanimReload = animator.GetBool("huReload");
                }
                if (animator.GetBool("run") != animRun)
                {
                    NetworkanimRun = animator.GetBool("run");
                }
                if (animator.GetBool("aimming") != animAimming)
                {
                    NetworkanimAimming = animator.GetBool("aimming");
                }
                if (animator.GetBool("melee") != animMelee)
                {
                    NetworkanimMelee = animator.GetBool("melee");
                }
                if (animator.GetBool("idleCheck") != animIdleCheck)
                {
                    NetworkanimIdleCheck = animator.GetBool("idleCheck");
                }
                if (animator.GetBool("idleAim") != animIdleAim)
                {
                    NetworkanimIdleAim = animator.GetBool("idleAim");
                }
                if (animator.GetBool("huDead") != animDead)
                {
                    NetworkanimDead = animator.GetBool("huDead");
                }
            }
            else if(unitTypy == UnitTypy.Zombie)
            {
                // Zombie hp follows the same pattern as soldier hp: on reaching zero, destruction
                // is scheduled once, after one second.
                if (hpSync != enemyState.hp)
                {
                    NetworkhpSync = enemyState.hp;
                    if (hpSync <= 0 && !destroyDelay)
                    {
                        destroyDelay = true;
                        Invoke("DestroyDelay", 1f);
                    }
                }
                // Position and rotation stop updating once the zombie is dead, so clients keep the
                // last values received while alive.
                if(hpSync > 0)
                {
                    if (Vector3.Distance(objTrans.position, unitPos) > 0.01f)
                    {
                        NetworkunitPos = objTrans.position;
                    }
                    if (Quaternion.Angle(objTrans.rotation, unitRot) > 1f)
                    {
                        NetworkunitRot = objTrans.rotation;
                    }
                }
                if (animator.GetBool("zbAttack") != zbAttack)
                {
                    NetworkzbAttack = animator.GetBool("zbAttack");
                }
                if (animator.GetBool("zbAttacked") != zbAttacked)
                {
                    NetworkzbAttacked = animator.GetBool("zbAttacked");
                }
                if (animator.GetBool("zbRun") != zbRun)
                {
                    NetworkzbRun = animator.GetBool("zbRun");
                }
                if (animator.GetBool("zbDeath") != zbDeath)
                {
                    NetworkzbDeath = animator.GetBool("zbDeath");
                }
                if (animator.GetBool("zbKnockback") != zbKnockback)
                {
                    NetworkzbKnockback = animator.GetBool("zbKnockback");
                }
                // Animator playback speed and the moveSpeed float are synced by exact inequality,
                // with no threshold.
                if (enemyState.animator.speed != zbAnimSpeed)
                {
                    NetworkzbAnimSpeed = enemyState.animator.speed;
                }
                if (animator.GetFloat("moveSpeed") != zbMoveSpeedAnim)
                {
                    NetworkzbMoveSpeedAnim = animator.GetFloat("moveSpeed");
                }
            }
        }
        else
        {
            // Client side: synced values flow from the server onto the local body.
            if (unitTypy == UnitTypy.Soldier)
            {
                // Nothing is applied until ClientCreatDelay has obtained a body.
                if (obj)
                {
                    if (isPlayerObj && unitNetID != NetworkPlayerCtrl.networkCtrl.netID && playerNameScript && hpSync > 0)
                    {
                        if (hpSync < 30)
                            playerNameScript.ChangeColor(2);
                        else if (hpSync >= 30 && hpSync < 60)
                            playerNameScript.ChangeColor(1);
                        else if (hpSync >= 60)
                            playerNameScript.ChangeColor(0);
                    }
                    if (isPlayerObj && unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                    {
                        playerNameTrans.position = Camera.main.WorldToScreenPoint(playerState.playerName.position);
                    }
                    // These are overwritten every frame, so any change made locally to hp, ammo or
                    // reload state lasts only until the next frame.
                    playerState.hp = hpSync;
                    playerState.gunScript.ammo = ammoSync;
                    playerState.gunScript.isReloading = isReloading;
                    // Position, rotation and the movement flags are applied only to units this
                    // client does not control; the local player's own body keeps its locally
                    // driven movement.
                    if (!isPlayerObj || unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                    {
                        // Within 20 units the body lerps by deltaTime times 10. At 60 fps that
                        // factor is about 0.17, closing roughly a sixth of the gap each frame.
                        // Beyond 20 units it snaps.
                        if (Vector3.Distance(objTrans.position, unitPos) < 20f)
                        {
                            objTrans.position = Vector3.Lerp(objTrans.position, unitPos, Time.deltaTime * 10);
                        }
                        else
                        {
                            objTrans.position = unitPos;
                        }
                        objTrans.rotation = Quaternion.Lerp(objTrans.rotation, unitRot, Time.deltaTime * 10);
                        animator.SetFloat("lookDirection", Mathf.Lerp(animator.GetFloat("lookDirection"), animLookDir, Time.deltaTime * 10));
                        animator.SetBool("walk", animWalk);
                        animator.SetBool("walkLeft", animWalkLeft);
                        animator.SetBool("walkRight", animWalkRight);
                        animator.SetBool("walkBack", animWalkBack);
                        animator.SetBool("run", animRun);
                        animator.SetBool("aimming", animAimming);
                        animator.SetBool("melee", animMelee);
                    }
                    // The idle, shake, reload and death flags are applied to every soldier,
                    // including the local player's own.
                    animator.SetBool("idleCheck", animIdleCheck);
                    animator.SetBool("idleAim", animIdleAim);
                    animator.SetBool("huWalkShake", animWalkShake);
                    animator.SetBool("huReload", animReload);
                    animator.SetBool("huDead", animDead);
                }
            }
            else if(unitTypy == UnitTypy.Zombie)
            {
                // enemyState stays null until ClientCreatZbDelay has obtained a body.
                if (!enemyState)
                    return;
                enemyState.hp = hpSync;
                // A dead zombie on a client receives only hp; its transform and animator flags are
                // no longer written from here.
                if (hpSync > 0)
                {
                    // For a zombie driven by a client player, free movement is corrected only when
                    // it is more than 15 units off. Otherwise it lerps within 5 units or snaps,
                    // and its local movement is stopped.
                    if (enemyState.IsClientPlayerControl)
                    {
                        if (enemyState.IsClientAllowMove)
                        {
                            if (Vector3.Distance(objTrans.position, unitPos) > 15)
                            {
                                enemyState.ClientPlayerForceSyncToServerPosition(unitPos);
                            }
                        }
                        else
                        {
                            if (Vector3.Distance(objTrans.position, unitPos) < 5f)
                            {
                                objTrans.position = Vector3.Lerp(objTrans.position, unitPos, Time.deltaTime * 10);
                            }
                            else if (unitPos != Vector3.zero)
                            {
                                objTrans.position = unitPos;
                            }
                            objTrans.rotation = Quaternion.Lerp(objTrans.rotation, unitRot, Time.deltaTime * 10);
                            enemyState.ClientPlayerStopMove();
                        }

                    }
                    else
                    {
                        // AI zombies lerp within 30 units and snap beyond that, using the same
                        // zero-vector guard.
                        if (Vector3.Distance(objTrans.position, unitPos) < 30)
                        {
                            objTrans.position = Vector3.Lerp(objTrans.position, unitPos, Time.deltaTime * 10);
                        }
                        else if (unitPos != Vector3.zero)
                        {
                            objTrans.position = unitPos;
                        }
                        objTrans.rotation = Quaternion.Lerp(objTrans.rotation, unitRot, Time.deltaTime * 10);
                    }
                    animator.SetBool("zbAttack", zbAttack);
                    animator.SetBool("zbAttacked", zbAttacked);
                    animator.SetBool("zbRun", zbRun);
                    animator.SetBool("zbDeath", zbDeath);
                    animator.SetBool("zbKnockback", zbKnockback);
                    enemyState.animator.speed = zbAnimSpeed;
                    animator.SetFloat("moveSpeed", zbMoveSpeedAnim);
                }

            }
        }
    }

    /// <summary>
    /// The server's own instance ignores this message; other instances pass the hit details to
    /// PlayerState once a body exists.
    /// </summary>
    [ClientRpc]
    public void RpcServerSendHitMsg(string hitTag, Vector3 hitPos, Vector3 hitNor, byte bullet, byte _roundType)
    {
        if (!isServer)
        {
            if (playerState)
            {
                playerState.ClientReciveHitMessage(hitTag, hitPos, hitNor, bullet, _roundType);
            }
        }
    }
    /// <summary>
    /// Sets the id that the client creation coroutine copies into PlayerState and uses to detect
    /// the local player's unit.
    /// </summary>
    [ClientRpc]
    public void RpcSetNetID(NetworkInstanceId netID)
    {
        unitNetID = netID;
    }
    [ClientRpc]
    public void RpcSetStartPos(Vector3 StartP)
    {
        startPos = StartP;
    }
    /// <summary>
    /// Passes a ragdoll part name and knockback direction to the zombie body, if one exists on this
    /// instance.
    /// </summary>
    [ClientRpc]
    public void RpcServerSyncForce(string ragDollName, Vector3 knockBackDir)//同步射击力量至客户端
    {
        if (enemyState)
        {
            enemyState.GetRagdollPart(ragDollName, knockBackDir);
        }
    }
    [ClientRpc]
    public void RpcServerSyncGrenadeForce(Vector3 knockBackDir)
    {
        if (enemyState)
        {
            enemyState.AddGrenadeForce(knockBackDir);
        }
    }
    /// <summary>
    /// Values outside 0 to 5 become 0; for example, 7 gives 0 and 3 stays 3.
    /// </summary>
    [ClientRpc]
    public void RpcSetPerkFactor(int _perkFactor)
    {
        if(_perkFactor < 0 || _perkFactor > 5)
        {
            perkFactor = 0;
        }
        else
        {
            perkFactor = _perkFactor;
        }
    }
    /// <summary>
    /// Each attempt waits 0.5 seconds first, so the pool is never read earlier than that.
    /// Specificity, startPos, gun names, isPlayerObj and unitNetID are read at the moment of the
    /// attempt that succeeds.
    /// </summary>
    IEnumerator ClientCreatDelay()
    {
        while (!obj)//如果客户端没有创建对象，进行循环
        {
            yield return new WaitForSeconds(0.5f);
            switch (specificity)
            {
                case 0:
                    obj = GameObject.Find("/ObjectPool/Soldiers").GetComponent<ObjectPool>().GetObject();
                    break;
                case 1:
                    obj = GameObject.Find("/ObjectPool/Military").GetComponent<ObjectPool>().GetObject();
                    break;
                case 2:
                    obj = GameObject.Find("/ObjectPool/SWAT").GetComponent<ObjectPool>().GetObject();
                    break;
                case 3:
                    obj = GameObject.Find("/ObjectPool/Mercenary").GetComponent<ObjectPool>().GetObject();
                    break;
                case 4:
                    obj = GameObject.Find("/ObjectPool/North").GetComponent<ObjectPool>().GetObject();
                    break;
                case 5:
                    obj = GameObject.Find("/ObjectPool/DeltaForce").GetComponent<ObjectPool>().GetObject();
                    break;
                case 6:
                    obj = GameObject.Find("/ObjectPool/Elite").GetComponent<ObjectPool>().GetObject();
                    break;
            }
            if (obj)
            {
                obj.GetComponent<PlayerState>().isServerCtrl = false;//不是服务器控制
                obj.GetComponent<PlayerState>().selectGunTemp = selectedGun;//补充选中武器值
                obj.GetComponent<PlayerState>().secondaryTemp = secondaryGun;
                // Client bodies get no CharacterController or NavMeshAgent and a kinematic
                // rigidbody, so Update's sync moves them. The capsule collider stays on for hits.
                obj.GetComponent<CharacterController>().enabled = false;
                obj.GetComponent<NavMeshAgent>().enabled = false;
                obj.GetComponent<Rigidbody>().isKinematic = true;
                obj.GetComponent<CapsuleCollider>().enabled = true;
                obj.transform.position = startPos;
                objTrans = obj.transform;
                animator = obj.GetComponent<Animator>();
                playerState = obj.GetComponent<PlayerState>();
    			playerState.unitSyncScript = this;
                playerState.haveInvokeDead = false;
                playerState.unitNetID = unitNetID;
                playerState.ReciveSpecificityInfo(specificity);
                Invoke("SetPerkFactorDelay", 0.5f);
                if (isPlayerObj)
                {
                    playerState.TurnToPlayerControl();
                    if (unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                    {
                        playerNameUI = GameObject.Find("/ObjectPool/PlayerNameUI").GetComponent<ObjectPool>().GetObject();
                        playerNameUI.SetActive(true);
                        playerNameUI.GetComponent<PlayerNameUI>().playerName.text = playerName;
                        playerNameUI.transform.SetParent(GameObject.Find("/Player/Canvas/PlayerNames").transform);
                        playerNameScript = playerNameUI.GetComponent<PlayerNameUI>();
                        playerNameScript.unitSync = this.gameObject;
                        playerNameScript.Hide();
                        playerNameTrans = playerNameUI.transform;
                        playerState.playerNameRender.unitSyncScript = this;
                    }
                }
                obj.SetActive(true);
                // 添加到雷达上
                if (!isPlayerObj || unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
                {
                    Radar.radarScript.AddRadarUnit(obj, true);
                }
                // Clients call ClientReInvoke rather than ReInvoke, and no AI soldier count is
                // raised here.
                playerState.ClientReInvoke();
                // Only the local player's own unit becomes PlayerControl.player and gets its
                // CharacterController back for local movement.
                if (isPlayerObj && unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
                {
                    PlayerControl.player = obj;
                    obj.GetComponent<CharacterController>().enabled = true;
                }
                UnitSyncAdd unitSyncAdd = GetComponent<UnitSyncAdd>();
                unitSyncAdd.AddAnimator = animator;
                unitSyncAdd.AddPlayerState = playerState;
            }
        }
    }
    /// <summary>
    /// Polls every 0.2 seconds and chooses the pool by mutantType. An unknown type matches no case,
    /// so polling continues.
    /// </summary>
    IEnumerator ClientCreatZbDelay()
    {
        while (!obj)//如果客户端没有创建对象，进行循环
        {
            yield return new WaitForSeconds(0.2f);
            switch (mutantType)
            {
                case "Normal1":
                    obj = GameObject.Find("/ObjectPool/ZombieAA_V1").GetComponent<ObjectPool>().GetObject();
                    break;
                case "Normal2":
                    obj = GameObject.Find("/ObjectPool/ZombieAA_V2").GetComponent<ObjectPool>().GetObject();
                    break;
                case "Normal3":
                    obj = GameObject.Find("/ObjectPool/ZombieAA_V3").GetComponent<ObjectPool>().GetObject();
                    break;
                case "Stealth":
                    obj = GameObject.Find("/ObjectPool/Zombie_Stealth").GetComponent<ObjectPool>().GetObject();
                    break;
                case "Dark":
                    obj = GameObject.Find("/ObjectPool/Mutant_Dark").GetComponent<ObjectPool>().GetObject();
                    break;
                case "Nightmare":
                    obj = GameObject.Find("/ObjectPool/Mutant_Nightmare").GetComponent<ObjectPool>().GetObject();
                    break;
                case "Corroded":
                    obj = GameObject.Find("/ObjectPool/Mutant_Corroded").GetComponent<ObjectPool>().GetObject();
                    break;
                case "Crawler":
                    obj = GameObject.Find("/ObjectPool/Mutant_Crawler").GetComponent<ObjectPool>().GetObject();
                    break;
            }
            if (obj)
            {
                obj.GetComponent<NavMeshAgent>().enabled = false;
                obj.GetComponent<Rigidbody>().isKinematic = true;
                objTrans = obj.transform;
                animator = obj.GetComponent<Animator>();
                enemyState = obj.GetComponent<EnemyState>();
                enemyState.isServerCtrl = false;
                enemyState.haveInvokeDead = false;
                enemyState.unitSyncScript = this;
                // Applies startRotation as it stands at this moment, which may still be identity
                // if RpcSendStartRotation has not arrived.
                enemyState.transform.rotation = startRotation;
                enemyState.ReciveSpecificityInfo(specificity);
                obj.SetActive(true);
                UnitSyncAdd unitSyncAdd = GetComponent<UnitSyncAdd>();
                unitSyncAdd.AddAnimator = animator;
                unitSyncAdd.AddEnemyState = enemyState;
                // 添加到雷达上
                if (enemyState.enemyType != EnemyState.EnemyType.Stealth)
                {
                    Radar.radarScript.AddRadarUnit(obj, false);
                }
            }
        }
    }
    /// <summary>
    /// Destroys the network object on the server and its clients at once, with no one-second delay.
    /// </summary>
    public void FirstDestory()//第一次销毁
    {
        NetworkServer.Destroy(gameObject);
    }
    /// <summary>
    /// Invoke target scheduled one second after hp reaches zero.
    /// </summary>
    void DestroyDelay()
    {
        NetworkServer.Destroy(gameObject);//服务端及客户端销毁对象
    }
    /// <summary>
    /// When the rules allow changes, any value is kept; otherwise anything outside 0 to 0.5 becomes
    /// 0. For example, 0.3 stays 0.3 and 0.8 becomes 0.
    /// </summary>
    public void SendSpawnData(float _resistance)
    {
        if (DataBase.dataBaseScript.allowChangeRules)
        {
            resistance = _resistance;
        }
        else if (_resistance < 0 || _resistance > 0.5f)
        {
            resistance = 0;
        }
        else
        {
            resistance = _resistance;
        }
    }
    /// <summary>
    /// Writing through the setter marks specificity dirty so clients receive the new pool choice.
    /// </summary>
    public void SendSpecificityInfo(byte _specificity)
    {
        Networkspecificity = _specificity;
    }
    /// <summary>
    /// Stored only on the server and read by Start for zombies, so this must be called before Start
    /// runs.
    /// </summary>
    public void SendZbSpawnData(int _reward, int _strength,Quaternion _startRotation)
    {
        reward = _reward;
        strength = _strength;
        startRotation = _startRotation;
    }
    [ClientRpc]
    void RpcSendSpecificityInfo(byte _specificity)
    {
        Networkspecificity = _specificity;
    }
    [ClientRpc]
    void RpcSendStartRotation(Quaternion _startRotation)
    {
        startRotation = _startRotation;
    }
    /// <summary>
    /// Tells the zombie body to disable its head part.
    /// </summary>
    [ClientRpc]
    public void RpcZbHeadShotMsg()
    {
        enemyState.DisableHeadPart();
    }
    /// <summary>
    /// Repeating server task that broadcasts the current gun index.
    /// </summary>
    void SyncCurrentSelectGun()
    {
        CallRpcSyncCurrentSelectGun(currentGun);
    }
    /// <summary>
    /// Clients store the index and switch the displayed weapon, once a soldier body exists.
    /// </summary>
    [ClientRpc]
    public void RpcSyncCurrentSelectGun(byte _currentGun)
    {
        if(playerState)
        {
            playerState.currentGun = _currentGun;
            playerState.SwitchWeapon(_currentGun);
        }
    }
    /// <summary>
    /// Passes a weapon replacement target to PlayerState.
    /// </summary>
    [ClientRpc]
    public void RpcReplaceWeapon(string _replaceTarget)
    {
        playerState.ReplaceWeapon(_replaceTarget);
    }
    /// <summary>
    /// Stores two positions on PlayerState through its setters.
    /// </summary>
    [ClientRpc]
    public void RpcSendCatchingEnemyPos(Vector3 _pos,Vector3 _pos2)
    {
        playerState.SetCatchingEnemyPos1 = _pos;
        playerState.SetCatchingEnemyPos2 = _pos2;
    }
    /// <summary>
    /// Returns the synced hp; on the server it lags the state's hp until the next Update copies it.
    /// </summary>
    public float GetHp
    {
        get
        {
            return hpSync;
        }
    }
    /// <summary>
    /// Does nothing if no soldier body was set up, as with zombies.
    /// </summary>
    void SetPerkFactorDelay()
    {
        if (playerState)
            playerState.perkFactor = perkFactor;
    }
    /// <summary>
    /// Only the client whose NetworkPlayerCtrl netId equals the given id takes control; every other
    /// client ignores the call.
    /// </summary>
    [ClientRpc]
    public void RpcStartPlayerControl(NetworkInstanceId _controllerId)
    {
        if(NetworkPlayerCtrl.networkCtrl.netId == _controllerId)
        {
            StartCoroutine(StartPlayerControl());
        }
    }
    /// <summary>
    /// Polls every 0.2 seconds until a body transform exists, then hands the zombie to
    /// PlayerControl only if it is still alive.
    /// </summary>
    IEnumerator StartPlayerControl()
    {
        while (!objTrans)
        {
            yield return new WaitForSeconds(0.2f);
        }
        if(hpSync > 0)
            PlayerControl.singleton.ZombieControl(objTrans);
    }
    /// <summary>
    /// Plays a blood effect on the soldier body, if present.
    /// </summary>
    [ClientRpc]
    public void RpcCreatBloodEffect()
    {
        if(playerState)
            playerState.CreatBloodEffect();
    }
    /// <summary>
    /// Passes the lighting id to the zombie body, if present.
    /// </summary>
    [ClientRpc]
    public void RpcLightUpZombie(NetworkInstanceId _lightUpId)
    {
        if (enemyState)
            enemyState.LightUp(_lightUpId);
    }
    [ClientRpc]
    public void RpcHealEffect()
    {
        if (playerState)
            playerState.HealEffect();
    }

    /// <summary>
    /// Each CallRpc method passes a lambda that invokes the matching Rpc method to SendRPCInternal.
    /// Server code in this class calls these wrappers, not the Rpc methods directly.
    /// </summary>
    public void CallRpcCreatBloodEffect()
    {
        SendRPCInternal(() => RpcCreatBloodEffect());
    }

    public void CallRpcHealEffect()
    {
        SendRPCInternal(() => RpcHealEffect());
    }

    public void CallRpcLightUpZombie(NetworkInstanceId _lightUpId)
    {
        SendRPCInternal(() => RpcLightUpZombie(_lightUpId));
    }

    public void CallRpcReplaceWeapon(string _replaceTarget)
    {
        SendRPCInternal(() => RpcReplaceWeapon(_replaceTarget));
    }

    public void CallRpcSendCatchingEnemyPos(Vector3 _pos,Vector3 _pos2)
    {
        SendRPCInternal(() => RpcSendCatchingEnemyPos(_pos, _pos2));
    }

    public void CallRpcSendStartRotation(Quaternion _startRotation)
    {
        SendRPCInternal(() => RpcSendStartRotation(_startRotation));
    }

    public void CallRpcServerSendHitMsg(string hitTag, Vector3 hitPos, Vector3 hitNor, byte bullet, byte _roundType)
    {
        SendRPCInternal(() => RpcServerSendHitMsg(hitTag, hitPos, hitNor, bullet, _roundType));
    }

    public void CallRpcServerSyncForce(string ragDollName, Vector3 knockBackDir)
    {
        SendRPCInternal(() => RpcServerSyncForce(ragDollName, knockBackDir));
    }

    public void CallRpcServerSyncGrenadeForce(Vector3 knockBackDir)
    {
        SendRPCInternal(() => RpcServerSyncGrenadeForce(knockBackDir));
    }

    public void CallRpcSetNetID(NetworkInstanceId netID)
    {
        SendRPCInternal(() => RpcSetNetID(netID));
    }

    public void CallRpcSetPerkFactor(int _perkFactor)
    {
        SendRPCInternal(() => RpcSetPerkFactor(_perkFactor));
    }

    public void CallRpcSetStartPos(Vector3 StartP)
    {
        SendRPCInternal(() => RpcSetStartPos(StartP));
    }

    public void CallRpcStartPlayerControl(NetworkInstanceId _controllerId)
    {
        SendRPCInternal(() => RpcStartPlayerControl(_controllerId));
    }

    public void CallRpcSyncCurrentSelectGun(byte _currentGun)
    {
        SendRPCInternal(() => RpcSyncCurrentSelectGun(_currentGun));
    }

    public void CallRpcZbHeadShotMsg()
    {
        SendRPCInternal(() => RpcZbHeadShotMsg());
    }

    /// <summary>
    /// Every Network setter gives SetSyncVar its own single-bit mask, which marks the field dirty
    /// so it is sent to clients. The masks run in declaration order, from 1 for unitPos to
    /// 1073741824 for specificity. Writing the private field directly skips this.
    /// </summary>
    public int NetworkammoSync
    {
        get { return ammoSync; }
        set { SetSyncVar(value, ref ammoSync, 64u); }
    }

    public bool NetworkanimAimming
    {
        get { return animAimming; }
        set { SetSyncVar(value, ref animAimming, 65536u); }
    }

    public bool NetworkanimDead
    {
        get { return animDead; }
        set { SetSyncVar(value, ref animDead, 16384u); }
    }

    public bool NetworkanimIdleAim
    {
        get { return animIdleAim; }
        set { SetSyncVar(value, ref animIdleAim, 524288u); }
    }

    public bool NetworkanimIdleCheck
    {
        get { return animIdleCheck; }
        set { SetSyncVar(value, ref animIdleCheck, 262144u); }
    }

    public float NetworkanimLookDir
    {
        get { return animLookDir; }
        set { SetSyncVar(value, ref animLookDir, 16u); }
    }

    public bool NetworkanimMelee
    {
        get { return animMelee; }
        set { SetSyncVar(value, ref animMelee, 131072u); }
    }

    public bool NetworkanimReload
    {
        get { return animReload; }
        set { SetSyncVar(value, ref animReload, 8192u); }
    }

    public bool NetworkanimRun
    {
        get { return animRun; }
        set { SetSyncVar(value, ref animRun, 32768u); }
    }

    public bool NetworkanimWalk
    {
        get { return animWalk; }
        set { SetSyncVar(value, ref animWalk, 256u); }
    }

    public bool NetworkanimWalkBack
    {
        get { return animWalkBack; }
        set { SetSyncVar(value, ref animWalkBack, 2048u); }
    }

    public bool NetworkanimWalkLeft
    {
        get { return animWalkLeft; }
        set { SetSyncVar(value, ref animWalkLeft, 512u); }
    }

    public bool NetworkanimWalkRight
    {
        get { return animWalkRight; }
        set { SetSyncVar(value, ref animWalkRight, 1024u); }
    }

    public bool NetworkanimWalkShake
    {
        get { return animWalkShake; }
        set { SetSyncVar(value, ref animWalkShake, 4096u); }
    }

    /// <summary>
    /// Uses mask 32; written only by Update on the server.
    /// </summary>
    public float NetworkhpSync
    {
        get { return hpSync; }
        set { SetSyncVar(value, ref hpSync, 32u); }
    }

    public bool NetworkisPlayerObj
    {
        get { return isPlayerObj; }
        set { SetSyncVar(value, ref isPlayerObj, 134217728u); }
    }

    public bool NetworkisReloading
    {
        get { return isReloading; }
        set { SetSyncVar(value, ref isReloading, 128u); }
    }

    public string NetworkmutantType
    {
        get { return mutantType; }
        set { SetSyncVar(value, ref mutantType, 536870912u); }
    }

    public string NetworkplayerName
    {
        get { return playerName; }
        set { SetSyncVar(value, ref playerName, 268435456u); }
    }

    public string NetworksecondaryGun
    {
        get { return secondaryGun; }
        set { SetSyncVar(value, ref secondaryGun, 8u); }
    }

    public string NetworkselectedGun
    {
        get { return selectedGun; }
        set { SetSyncVar(value, ref selectedGun, 4u); }
    }

    /// <summary>
    /// Set by both SendSpecificityInfo and RpcSendSpecificityInfo.
    /// </summary>
    public byte Networkspecificity
    {
        get { return specificity; }
        set { SetSyncVar(value, ref specificity, 1073741824u); }
    }

    /// <summary>
    /// Mask 1, the lowest bit; written only while the body drifts more than 0.01 units.
    /// </summary>
    public Vector3 NetworkunitPos
    {
        get { return unitPos; }
        set { SetSyncVar(value, ref unitPos, 1u); }
    }

    /// <summary>
    /// Mask 2; also reset to identity in Start before any body rotation is copied.
    /// </summary>
    public Quaternion NetworkunitRot
    {
        get { return unitRot; }
        set { SetSyncVar(value, ref unitRot, 2u); }
    }

    /// <summary>
    /// Mask 33554432; the client applies it to enemyState.animator.speed each frame while the
    /// zombie is alive.
    /// </summary>
    public float NetworkzbAnimSpeed
    {
        get { return zbAnimSpeed; }
        set { SetSyncVar(value, ref zbAnimSpeed, 33554432u); }
    }

    public bool NetworkzbAttack
    {
        get { return zbAttack; }
        set { SetSyncVar(value, ref zbAttack, 1048576u); }
    }

    public bool NetworkzbAttacked
    {
        get { return zbAttacked; }
        set { SetSyncVar(value, ref zbAttacked, 2097152u); }
    }

    public bool NetworkzbDeath
    {
        get { return zbDeath; }
        set { SetSyncVar(value, ref zbDeath, 8388608u); }
    }

    public bool NetworkzbKnockback
    {
        get { return zbKnockback; }
        set { SetSyncVar(value, ref zbKnockback, 16777216u); }
    }

    public float NetworkzbMoveSpeedAnim
    {
        get { return zbMoveSpeedAnim; }
        set { SetSyncVar(value, ref zbMoveSpeedAnim, 67108864u); }
    }

    public bool NetworkzbRun
    {
        get { return zbRun; }
        set { SetSyncVar(value, ref zbRun, 4194304u); }
    }
}
