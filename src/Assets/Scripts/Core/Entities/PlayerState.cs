/*
 * Runs one human soldier in a networked wave game, either as AI or under a player's control. The
 * instance with isServerCtrl set simulates the unit: each frame it turns toward enemies, blends
 * the look direction, and drives NavMeshAgent destinations and animator flags. Other instances
 * only watch for death and mirror it in ClientDead. ReInvoke (server) or ClientReInvoke (client)
 * takes a primary gun from a named object pool, CreatSecondaryWeapon adds a hidden secondary 0.5 s
 * later, and on the server InitalFinished ends spawn invincibility after 1 s and starts the
 * repeating timers: EnemyDetect, MeleeDetect, ConnectionCheck, BlackListCheck, Healing and
 * SystemExecute. Damaged applies resistance and, at zero hp, tears the unit down and starts
 * HuRecycle, which resets its state and deactivates the object so the pool can reuse it.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PlayerState : MonoBehaviour
{
    /// <summary>
    /// Of these types, only Mercenary changes behaviour in this class: InitalFinished schedules
    /// AutoRecover for it.
    /// </summary>
    public enum CharacterType {Normal, Ranger, SWAT, Mercenary, North, Delta, Elite}
    public CharacterType characterType = CharacterType.Normal;

    /// <summary>
    /// Current health. Start copies the inspector value into hpDefault, which caps all healing and
    /// is restored by HuRecycle.
    /// </summary>
    public float hp = 100f;

    /// <summary>
    /// Base agent speed. SpeedDown and SpeedRecover scale from it. While the agent is heading
    /// somewhere during a wave, AnimAndNav writes nav.speed as a fixed 4.5 or 7.
    /// </summary>
    public float speedDefault = 4.5f;
    /// <summary>
    /// True on the instance that simulates this unit. Update runs AI and movement only when it is
    /// set and otherwise only checks for death. HuRecycle clears it.
    /// </summary>
    [HideInInspector]
    public bool isServerCtrl = false;

    /// <summary>
    /// Network sync component that carries the hit, heal, blood and catch RPCs. On a non-server
    /// instance, a missing component makes Update treat the unit as dead.
    /// </summary>
    [HideInInspector]
    public UnitSync unitSyncScript;

    /// <summary>
    /// Makes ClientDead run once per life. HuRecycle clears it.
    /// </summary>
    [HideInInspector]
    public bool haveInvokeDead = false;

    /// <summary>
    /// Network id of the owning player. It is compared with NetworkPlayerCtrl.networkCtrl.netID to
    /// pick out the local player's own unit.
    /// </summary>
    [HideInInspector]
    public NetworkInstanceId unitNetID;

    /// <summary>
    /// Pool name of the primary weapon, resolved as "ObjectPool/" plus this name. The value
    /// "Shield" switches on shield parenting, collider and animation everywhere it is checked.
    /// </summary>
    [HideInInspector]
    public string selectGunTemp = "UMP45";

    /// <summary>
    /// Pool name of the secondary weapon, resolved and checked the same way as selectGunTemp.
    /// </summary>
    [HideInInspector]
    public string secondaryTemp = "M870";

    /// <summary>
    /// Guns component of the weapon currently in use. SwitchWeapon and ReplaceWeapon repoint it,
    /// and EnemyDetect fires and reloads through it.
    /// </summary>
    [HideInInspector]
    public Guns gunScript;

    /// <summary>
    /// Weapon object. Start reads the starting ammo from the inspector value. ReInvoke,
    /// CreatSecondaryWeapon and ReplaceWeapon then reassign it to whatever object they last took
    /// from a pool, so after spawning it holds the secondary.
    /// </summary>
    public GameObject gun;

    [HideInInspector]
    public float speedCurrent;

    /// <summary>
    /// Index in enemyGroup of the closest visible enemy. It is only read during an EnemyDetect pass
    /// that found one.
    /// </summary>
    private int nearestIndex = 0;

    /// <summary>
    /// Locomotion state cached so walk bools are only rewritten on change: 0 idle or running, 1
    /// forward, 2 left, 3 right, 4 back.
    /// </summary>
    private int animState = 0;

    /// <summary>
    /// Full ammo of the primary. It is restored to that gun on death or replacement, and
    /// EnemyDetect schedules a reload when the ammo falls below it.
    /// </summary>
    private int ammoDefault = 0;

    /// <summary>
    /// Full ammo of the secondary, read when CreatSecondaryWeapon or ReplaceWeapon sets it up.
    /// </summary>
    private int ammoDefaultSec = 0;

    /// <summary>
    /// Target for the animator float lookDirection, from -1 (aiming down) to 1 (aiming up),
    /// computed in EnemyDetect from the pitch toward the enemy.
    /// </summary>
    private float lookDir = 0f;

    /// <summary>
    /// Smoothed lookDirection value that Update writes to the animator each frame.
    /// </summary>
    private float lookDir2 = 0f;

    [HideInInspector]
    public bool isDead = false;

    /// <summary>
    /// When true, EnemyDetect runs the hold-position and retreat logic. When false, it only tracks
    /// closelyContact.
    /// </summary>
    [HideInInspector]
    public bool groupAIEnabled = true;

    [HideInInspector]
    public bool isCaptain = false;

    /// <summary>
    /// Either "Normal" or "Shield", following the weapon that is in use.
    /// </summary>
    [HideInInspector]
    public string currentGunType = "Normal";

    /// <summary>
    /// Maximum health, captured in Start before any damage is taken.
    /// </summary>
    private float hpDefault;

    /// <summary>
    /// Enemies in line of sight during the current EnemyDetect pass. The list is cleared at the end
    /// of every pass.
    /// </summary>
    private List<GameObject> detectedEnemy;

    /// <summary>
    /// Attachment point that GunsIK moves the weapon's "IK" child onto.
    /// </summary>
    public Transform iK;

    public Transform hand;

    public Transform shield;

    /// <summary>
    /// Origin of every detection sphere, line of sight check and retreat ray, and the height probe
    /// in SystemExecute.
    /// </summary>
    public Transform shootRayOrigin;

    public Transform grenadePoint;

    /// <summary>
    /// The "IK" child of the most recently equipped weapon.
    /// </summary>
    private Transform gunIK;

    /// <summary>
    /// Retreat destination that AnimAndNav uses while isBacking is set.
    /// </summary>
    private Vector3 targetPosition = Vector3.zero;

    /// <summary>
    /// Closest visible enemy distance. The value 1000000 means none was seen, so it must be reset
    /// after each pass.
    /// </summary>
    private float distanceTemp = 1000000;

    /// <summary>
    /// Yaw-only rotation toward the nearest enemy, which Update lerps toward.
    /// </summary>
    private Quaternion finalRotation;

    /// <summary>
    /// Colliders on layer 9 within 35 units: the enemy candidates.
    /// </summary>
    private Collider[] enemyGroup;

    /// <summary>
    /// Colliders on layer 23 within 10 units. Any hit makes EnemyDetect consider retreating even
    /// when no enemy is close.
    /// </summary>
    private Collider[] darkSphereGroup;

    private bool turnToEnemy;

    /// <summary>
    /// Keeps lookDirection lerping. It stays true for 2 s after contact is lost so the value can
    /// ease back to 0.
    /// </summary>
    private bool lerpLookDir;

    private NavMeshAgent nav;

    private Animator animator;

    /// <summary>
    /// This same component, passed to each weapon through PlayerStateMessage.
    /// </summary>
    private PlayerState playerState;

    private PlayerControl playerControl;

    private ColorBlock colorBlock;

    /// <summary>
    /// While true, AnimAndNav sends the agent to targetPosition instead of holding or returning to
    /// groupPos.
    /// </summary>
    private bool isBacking;

    /// <summary>
    /// While true and not backing, the agent holds its current spot. It is set on contact and
    /// cleared 3 s after contact ends.
    /// </summary>
    private bool isChecking;

    /// <summary>
    /// An AIReload coroutine is pending.
    /// </summary>
    private bool isReloading;

    /// <summary>
    /// Set and cleared from outside through SetReloadT and SetReloadF. While it is set, EnemyDetect
    /// does not schedule an AI reload.
    /// </summary>
    private bool isReloading2;

    /// <summary>
    /// ResetIsChecking is already scheduled, so it is not queued again each pass.
    /// </summary>
    private bool checkingReset;

    private Vector3 backDirectionTemp = Vector3.zero;

    /// <summary>
    /// Retreat direction: the renormalized sum of unit vectors pointing away from each visible
    /// enemy. It is zeroed after each pass.
    /// </summary>
    private Vector3 backDirectionFinal = Vector3.zero;

    [HideInInspector]
    public Transform selfTransform;

    /// <summary>
    /// Hit points and normals of the sideways probes in EnemyDetect. A zero point means that side's
    /// ray hit nothing.
    /// </summary>
    private Vector3 secDetectPoint1 = Vector3.zero;

    private Vector3 secDetectPoint2 = Vector3.zero;

    private Vector3 secDetectNormal1 = Vector3.zero;

    private Vector3 secDetectNormal2 = Vector3.zero;

    private Vector3 navDir;

    private RaycastHit hit;

    private EnemyState groupState;

    private bool aiControlled = true;

    /// <summary>
    /// aiControlled as it was at death, passed on when an infected unit is spawned. Damaged may set
    /// aiControlled to true right after saving it.
    /// </summary>
    private bool aiControlledTmp = true;

    /// <summary>
    /// Last destination given to the agent. Comparing against it avoids re-requesting a path every
    /// frame, and its distance selects run or walk speed.
    /// </summary>
    private Vector3 destinationTemp = Vector3.zero;

    /// <summary>
    /// Set for the first second after ReInvoke. During that time only the 1000000 removal damage
    /// gets through.
    /// </summary>
    private bool isInvincible = false;

    /// <summary>
    /// While true, EnemyDetect stops computing new retreats and the unit keeps heading to the far
    /// waypoint. StopBreakOut clears it after 10 s.
    /// </summary>
    private bool breakOut = false;

    private Collider[] meleeGroup;

    /// <summary>
    /// Blocks a new melee for 1 s after one starts.
    /// </summary>
    private bool meleeCD = false;

    /// <summary>
    /// True for 0.9 s of each melee. AI gunfire is held back during that time.
    /// </summary>
    private bool meleeing = false;

    /// <summary>
    /// Fraction of incoming damage removed. For example, 0.25 turns a 40 point hit into 30.
    /// </summary>
    private float resistance = 0f;

    /// <summary>
    /// Cleared by RoofCheck once the unit is below height 4.
    /// </summary>
    public bool roof = false;

    /// <summary>
    /// ResetBackingDelay is already scheduled.
    /// </summary>
    private bool backingReset = false;

    /// <summary>
    /// 0 means no effect. A value n shows specificityObj[n - 1].
    /// </summary>
    private byte specificity = 0;

    /// <summary>
    /// Raw damage of the latest hit, kept so the death path can tell the 1000000 removal apart from
    /// a real kill.
    /// </summary>
    private float damageOrigin = 0f;

    /// <summary>
    /// Allows a new retreat calculation. Each retreat clears it for 1 s.
    /// </summary>
    private bool enableBack = true;

    /// <summary>
    /// hp at the moment of the last retreat. A shield carrier only retreats again once hp differs
    /// from it.
    /// </summary>
    private float backHp = 100;

    /// <summary>
    /// Health added per AutoRecover tick.
    /// </summary>
    [HideInInspector]
    public int perkFactor;

    public Transform playerName;

    public PlayerNameRender playerNameRender;

    public Melee meleeScript;

    /// <summary>
    /// Optional visuals selected by specificity. HuRecycle hides all of them.
    /// </summary>
    public GameObject[] specificityObj;

    private ObjectPool huDeadSoundPool;

    private GameObject huDeadSound;

    /// <summary>
    /// Default destination when the unit is neither backing nor checking. Spawning sets it to the
    /// spawn position.
    /// </summary>
    public Vector3 groupPos;

    /// <summary>
    /// 0 for the primary slot, anything else for the secondary. It tells ReplaceWeapon which slot
    /// to replace, and HuRecycle resets it to 0.
    /// </summary>
    [HideInInspector]
    public byte currentGun = 0;

    private GameObject primaryWeapon;

    private GameObject secondaryWeapon;

    /// <summary>
    /// SwitchWeapon does nothing until CreatSecondaryWeapon has set this.
    /// </summary>
    private bool allGunsInitialized = false;

    /// <summary>
    /// Renderer of the shield being switched to, enabled 0.1 s later by ShieldMeshRendererEnable.
    /// </summary>
    private MeshRenderer shieldMeshRenderer;

    /// <summary>
    /// Last seen value of the animator bool "aimming", used by AimmingCheck to detect changes.
    /// </summary>
    private bool aimmingTemp = false;

    private bool enemyDetected = false;

    /// <summary>
    /// Pickup last reported by DetectWeapon. ReplaceWeapon drops the old gun at its position and
    /// then destroys it.
    /// </summary>
    [HideInInspector]
    public GunStandard gunStandard;

    /// <summary>
    /// True while an enemy holds this unit. It halves incoming damage, stops movement and pauses
    /// EnemyDetect.
    /// </summary>
    private bool isCatched = false;

    private EnemyState catchingEnemy;

    /// <summary>
    /// Catch positions stored through the property setters below, for other code to read.
    /// </summary>
    private Vector3 catchingEnemyPos1 = Vector3.zero;

    private Vector3 catchingEnemyPos2 = Vector3.zero;

    /// <summary>
    /// True when the nearest visible enemy is within 3 units. It is only updated while
    /// groupAIEnabled is false.
    /// </summary>
    private bool closelyContact = false;

    private ObjectPool humanBlood;

    private GameObject humanBloodObj;

    /// <summary>
    /// Stays true for 0.5 s after each SetEvacuated call.
    /// </summary>
    private bool inEvacuationPoint = false;

    /// <summary>
    /// Banked healing from 0 to 10, which Healing turns into hp over time.
    /// </summary>
    private int healPoint = 0;

    private ObjectPool healEffectPool;

    private GameObject healEffectObj;

    private NavMeshHit navMeshHit;

    // Use this for initialization
    void Start ()
    {
        // Scene objects are found by absolute hierarchy path, so /Player and the named /ObjectPool
        // children must exist. animator is not set here but in ReInvoke or ClientReInvoke.
        nav = GetComponent<NavMeshAgent>();

        huDeadSoundPool = GameObject.Find("/ObjectPool/HuDeadSound").GetComponent<ObjectPool>();

        playerControl = GameObject.Find("/Player").GetComponent<PlayerControl>();

        gunScript = gun.GetComponent<Guns>();

        selfTransform = transform;

        // Starting values taken from the inspector gun. ReInvoke overwrites them once the pooled
        // weapon is equipped.
        ammoDefault = gunScript.ammo;

        hpDefault = hp;

        detectedEnemy = new List<GameObject>();

        nav.speed = speedDefault;

        speedCurrent = speedDefault;
        
        humanBlood = GameObject.Find("/ObjectPool/BloodSplashHuman").GetComponent<ObjectPool>();

        healEffectPool = GameObject.Find("/ObjectPool/MedicHealEffect").GetComponent<ObjectPool>();
    }

    // Update is called once per frame
    void Update ()
    {
        // Instances that do not simulate the unit only detect death. A missing sync component or
        // hp at or below zero runs ClientDead once.
        if (!isServerCtrl)
        {
            if ((!unitSyncScript && !haveInvokeDead) || (hp <= 0f && !haveInvokeDead))
            {
                ClientDead();
                haveInvokeDead = true;
            }

            return;
        }

        // EnemyDetect sets nav.angularSpeed to 0 while facing an enemy, so the body turns here
        // instead: the rotation moves toward finalRotation at 6 × deltaTime per frame, unless a
        // catch has taken over the rotation.
        if (turnToEnemy && aiControlled && !isCatched)
        {
            selfTransform.rotation = Quaternion.Lerp(selfTransform.rotation, finalRotation, Time.deltaTime * 6);
        }

        if (aiControlled && lerpLookDir)
        {
            // Starts from the animator's current value, so the blend continues smoothly from
            // wherever it is.
            lookDir2 = Mathf.Lerp(animator.GetFloat("lookDirection"), lookDir, Time.deltaTime * 6);
            animator.SetFloat("lookDirection", lookDir2);
        }

        AnimAndNav();

        AimmingCheck();
    }

    /// <summary>
    /// Applies one hit to hp and, on the hit that brings hp to zero or below, runs the whole death
    /// sequence. RemoveUnit, ConnectionCheck and SystemExecute pass 1000000 to remove a unit
    /// outright. That value skips invincibility and the wave check, and it gets no blood, infection
    /// or death sound.
    /// </summary>
    public void Damaged (float damage)
    {
        // Hits on a dead unit are ignored, so the teardown below runs only once.
        if (hp <= 0f)
        {
            return;
        }

        if ((isInvincible && damage != 1000000) || (!WaveManager.waveManagerScript.waveStarted && damage != 1000000))
        {
            return;
        }

        damageOrigin = damage;

        // Resistance is applied first, then a catch halves the result, then it is rounded up. For
        // example, 33 damage with resistance 0.2 while caught: 33 - 6.6 = 26.4, halved to 13.2,
        // rounded up to 14.
        damage -= damage * resistance;

        if (isCatched)
        {
            damage *= 0.5f;
        }

        //roundUp
        damage = Mathf.Ceil(damage);
        // Any hit that gets past the checks above costs at least 1 hp, however high the
        // resistance.
        if (damage < 1)
        {
            damage = 1;
        }

        hp -= damage;

        if (damageOrigin != 1000000)
        {
            CreatBloodRequest();
        }

        if (hp <= 0f)
        {
            // Stops every repeating behaviour so nothing acts on the body while it waits to be
            // recycled.
            CancelInvoke("EnemyDetect");

            CancelInvoke("MeleeDetect");

            CancelInvoke("ConnectionCheck");

            CancelInvoke("BlackListCheck");

            CancelInvoke("SetSpecialIdleState");

            CancelInvoke("ResetSpecialIdleState");

            // Physics and navigation are switched off so the ragdoll or the move to the origin is
            // not fought by the agent or the colliders.
            GetComponent<CapsuleCollider>().enabled = false;

            GetComponent<NavMeshAgent>().enabled = false;

            GetComponent<CharacterController>().enabled = false;

            GetComponent<Rigidbody>().isKinematic = true;

            GetComponent<NavMeshObstacle>().enabled = false;

            animator.SetFloat("lookDirection", 0f);

            animator.SetBool("walk", false);

            animator.SetBool("walkLeft", false);

            animator.SetBool("walkRight", false);

            animator.SetBool("walkBack", false);

            animator.SetBool("huWalkShake", false);

            animator.SetBool("huReload", false);

            animator.SetBool("aimming", false);

            animator.SetBool("run", false);

            animator.SetBool("melee", false);

            animator.SetBool("shield", false);

            animator.SetBool("idleCheck", false);

            animator.SetBool("idleAim", false);

            animator.SetBool("catched", false);

            animator.SetBool("huDead", true);

            // Each weapon is a pooled object. It is refilled, stopped, handed back to AI control
            // and deactivated so the pool can hand it out again.
            if (primaryWeapon)
            {
                Guns primaryTemp = primaryWeapon.GetComponent<Guns>();

                if (primaryTemp)
                {
                    primaryTemp.gunsFire.SetActive(false);

                    primaryTemp.ForceStopFire();

                    primaryTemp.ammo = ammoDefault;

                    primaryTemp.ReloadRefresh();

                    primaryTemp.TurnToAIControl();

                    primaryTemp.SetGunState(false);
                }

                primaryWeapon.SetActive(false);
            }

            if (secondaryWeapon)
            {
                Guns secondaryTemp = secondaryWeapon.GetComponent<Guns>();

                if (secondaryTemp)
                {
                    secondaryTemp.gunsFire.SetActive(false);

                    secondaryTemp.ForceStopFire();

                    secondaryTemp.ammo = ammoDefaultSec;

                    secondaryTemp.ReloadRefresh();

                    secondaryTemp.TurnToAIControl();

                    secondaryTemp.SetGunState(false);
                }

                secondaryWeapon.SetActive(false);
            }

            // Saved before the local player branch below forces aiControlled to true.
            aiControlledTmp = aiControlled;

            // The shared AI soldier count is reduced and sent to the clients.
            if (aiControlled && isServerCtrl)
            {
                DataTemp.dataTemp.currentAISoldierAmount--;

                NetworkPlayerCtrl.networkCtrl.CallRpcSyncAISoldierAmount(DataTemp.dataTemp.currentAISoldierAmount);
            }

            if (!aiControlled)
            {
                DataTemp.dataTemp.SetAlive(unitNetID, false);
            }

            // When this is the local player's own unit, control leaves it and the death counter
            // goes up.
            if (!aiControlled && unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
            {
                playerControl.DeadExitControl();
                aiControlled = true;
                GameEnd.endScript.deadTimes++;
            }

            isDead = true;

            // Taken out of the shared soldier list so other code stops treating it as alive.
            DataTemp.dataTemp.soldierPool.Remove(this);

            CancelInvoke("AutoRecover");

            CancelInvoke("Healing");

            // The body stays for 3 s at the lowest graphics level and 5 s otherwise before being
            // recycled.
            if (DataBase.dataBaseScript.graphicsLevel <= 0)
            {
                StartCoroutine(HuRecycle(3));
            }
            else
            {
                StartCoroutine(HuRecycle(5));
            }

            if (WaveManager.waveManagerScript.waveStarted)
            {
                // In an infection wave, a real kill spawns an infected unit in this spot, plays
                // the infection effect and moves the body to the origin. Other real kills during a
                // wave play a pooled death sound.
                if (RulesMenu.singleton.infection == true && damageOrigin != 1000000)
                {
                    DataTemp.dataTemp.spawnerSingleton.SpawnInfectedHuman(transform.position, transform.rotation, unitNetID, aiControlledTmp);
                    
                    NetworkPlayerCtrl.networkCtrl.CallRpcCreatInfectionEffect(transform.position);

                    transform.position = Vector3.zero;
                }
                else if (damageOrigin != 1000000)
                {
                    huDeadSound = huDeadSoundPool.GetObject();

                    huDeadSound.transform.position = selfTransform.position;

                    huDeadSound.SetActive(true);
                }
            }
            else
            {
                transform.position = Vector3.zero;
            }

            GetComponent<Animator>().enabled = false;

            // A dedicated server moves the body to the origin. Other builds switch to the ragdoll.
            if (DataBase.dataBaseScript.gameServer)
            {
                transform.position = Vector3.zero;
            }
            else
            {
                GetComponent<RagdollController>().SetRagdoll(true);
            }
        }
    }

    /// <summary>
    /// Slows the unit to 20% of its base speed for 1 s: 4.5 becomes 0.9. Restarting SpeedRecover by
    /// name makes repeated calls extend the slow rather than stack. The local player also gets the
    /// mucus overlay.
    /// </summary>
    public void SpeedDown()
    {
        if (GetComponent<NavMeshAgent>().enabled)
        {
            GetComponent<NavMeshAgent>().speed = speedDefault * 0.2f;
        }

        speedCurrent = speedDefault * 0.2f;

        if (!aiControlled && unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
        {
            playerControl.MucusUIEnable();
        }

        StopCoroutine("SpeedRecover");

        StartCoroutine("SpeedRecover");
    }

    /// <summary>
    /// Moves the weapon so its IK child lands on iK at 0.01, 0.11 and 0.41 s after equipping.
    /// Repeating the move corrects for the parent being moved by animation in between.
    /// </summary>
    IEnumerator GunsIK()
    {
        yield return new WaitForSeconds(0.01f);

        gun.transform.Translate(iK.position - gunIK.position, Space.World);

        gun.transform.rotation = new Quaternion(0, 0, 0, 0);

        yield return new WaitForSeconds(0.1f);

        gun.transform.Translate(iK.position - gunIK.position, Space.World);

        yield return new WaitForSeconds(0.3f);

        gun.transform.Translate(iK.position - gunIK.position, Space.World);
    }

    /// <summary>
    /// AI perception and combat step, repeated every 0.3 s from InitalFinished or every 0.5 s from
    /// NavEnable. It finds the nearest visible enemy, decides whether to hold, retreat or break
    /// out, then turns, aims and fires. With no enemy in sight it stops firing, reloads and
    /// schedules resets of the hold and retreat states.
    /// </summary>
    void EnemyDetect()
    {
        // After the game ends the unit is frozen: firing stops, the agent is disabled and the
        // movement bools are cleared.
        if (GameEnd.endScript.isEnded)
        {
            gunScript.ForceStopFire();

            GetComponent<NavMeshAgent>().enabled = false;

            animator.SetFloat("lookDirection", 0f);

            animator.SetBool("walk", false);

            animator.SetBool("walkLeft", false);

            animator.SetBool("walkRight", false);

            animator.SetBool("walkBack", false);

            animator.SetBool("huWalkShake", false);

            animator.SetBool("huReload", false);

            animator.SetBool("aimming", false);

            animator.SetBool("run", false);

            animator.SetBool("melee", false);

            return;
        }

        // Before a wave, while frozen, or while caught, the unit only stops firing. The timer
        // keeps running.
        if (!WaveManager.waveManagerScript.waveStarted || DataTemp.dataTemp.freezing || isCatched)
        {
            gunScript.AIFireStop();

            return;
        }

        // A player has taken over, so this timer cancels itself. NavEnable starts it again.
        if (!aiControlled)
        {
            CancelInvoke("EnemyDetect");

            return;
        }

        // An enemy on layer 9 within 35 units counts as visible when the line from shootRayOrigin
        // to its raycast point crosses nothing on layers 11 to 13.
        enemyGroup = Physics.OverlapSphere(shootRayOrigin.position, 35f, 1 << 9);

        for (int i = 0; i < enemyGroup.Length; i++)
        {
            groupState = enemyGroup[i].GetComponent<EnemyState>();

            if (!Physics.Linecast(shootRayOrigin.position, groupState.raycast.position, 1 << 11 | 1 << 12 | 1 << 13))
            {
                detectedEnemy.Add(enemyGroup[i].gameObject);

                if (Vector3.Distance(shootRayOrigin.position, groupState.raycast.position) < distanceTemp)
                {
                    distanceTemp = Vector3.Distance(shootRayOrigin.position, groupState.raycast.position);

                    nearestIndex = i;
                }
            }
        }

        // Any layer 23 collider within 10 units triggers the retreat logic and blocks the
        // straight-back retreat below.
        darkSphereGroup = Physics.OverlapSphere(shootRayOrigin.position, 10f, 1 << 23);

        // The distance is still the sentinel, so no enemy is visible.
        if (distanceTemp == 1000000)
        {
            gunScript.AIFireStop();

            turnToEnemy = false;

            // Lets the agent steer its own rotation again.
            nav.angularSpeed = 360;

            lookDir = 0f;

            StartCoroutine("LookDirLerpStop");

            // isBacking is cleared 1.5 s later unless a break-out is running. It is scheduled only
            // once per contact loss.
            if (!backingReset)
            {
                CancelInvoke("ResetBackingDelay");

                Invoke("ResetBackingDelay", 1.5f);

                backingReset = true;
            }

            breakOut = false;
            CancelInvoke("StopBreakOut");

            nav.stoppingDistance = 2;

            // A reload happens 4 or 5 s later if the gun is not full and no reload is pending or
            // flagged from outside.
            if (!isReloading && !isReloading2 && gunScript.ammo < ammoDefault)
            {
                StartCoroutine("AIReload");
                isReloading = true;
            }

            // The unit keeps holding position for 3 s after losing contact before returning to
            // groupPos.
            if (groupAIEnabled && !checkingReset)
            {
                Invoke("ResetIsChecking", 3f);

                checkingReset = true;
            }

            enemyDetected = false;

            closelyContact = false;
        }
        else
        {
            enemyDetected = true;

            // Contact cancels any pending reload, so a reload only happens out of combat.
            StopCoroutine("AIReload");

            isReloading = false;

            if (groupAIEnabled)
            {
                isChecking = true;

                CancelInvoke("ResetIsChecking");

                checkingReset = false;
            }

            // A shield carrier does not retreat again until it has taken damage since the last
            // retreat.
            if (selectGunTemp == "Shield")
            {
                if (backHp == hp)
                {
                    enableBack = false;
                }
                else
                {
                    enableBack = true;
                }
            }

            // A retreat is considered when the nearest enemy is within 10 units or a layer 23
            // collider is near, and only if the navmesh straight line to that enemy reaches it
            // without crossing an edge.
            if (groupAIEnabled && (distanceTemp < 10 || darkSphereGroup.Length > 0))
            {
                if (!NavMesh.Raycast(selfTransform.position, enemyGroup[nearestIndex].transform.position, out navMeshHit, NavMesh.AllAreas))
                {
                    // Allows at most one retreat calculation per second. ResetBackInfo re-enables
                    // it.
                    if (enableBack)
                    {
                        enableBack = false;

                        backHp = hp;

                        Invoke("ResetBackInfo", 1f);

                        if (!breakOut)
                        {
                            // Adds up the unit vectors pointing away from each visible enemy. For
                            // example, enemies due east and due north give west, then west + south
                            // normalized, which points southwest.
                            for (int i = 0; i < detectedEnemy.Count; i++)
                            {
                                backDirectionTemp = shootRayOrigin.position - detectedEnemy[i].GetComponent<EnemyState>().raycast.position;

                                backDirectionTemp.Normalize();

                                backDirectionFinal = backDirectionFinal + backDirectionTemp;

                                backDirectionFinal.Normalize();
                            }

                            // Casts along the retreat direction to the first obstacle. If nothing
                            // is hit, the unit does not retreat.
                            if (Physics.Raycast(shootRayOrigin.position, backDirectionFinal, out hit, 1000, 1 << 11 | 1 << 12 | 1 << 13))
                            {
                                isBacking = true;

                                nav.stoppingDistance = 0;

                                // With more than 3 units of room and nothing on layer 23 nearby,
                                // the target is the floor below a point just off that obstacle: a
                                // second ray is cast down from 0.1 units along the hit normal.
                                if (Vector3.Distance(shootRayOrigin.position, hit.point) > 3f && darkSphereGroup.Length <= 0)
                                {
                                    Debug.DrawLine(shootRayOrigin.position, hit.point);

                                    if (Physics.Raycast(hit.point + hit.normal * 0.1f, Vector3.down, out hit, 1000, 1 << 11 | 1 << 12 | 1 << 13))
                                    {
                                        targetPosition = hit.point;

                                        Debug.DrawLine(shootRayOrigin.position, hit.point);
                                    }
                                }
                                else
                                {
                                    // With too little room behind, the rays test both
                                    // perpendicular directions, rotated 90° about the vertical.
                                    if (Physics.Raycast(shootRayOrigin.position, Quaternion.Euler(0, 90, 0) * backDirectionFinal, out hit, 1000, 1 << 11 | 1 << 12 | 1 << 13))
                                    {
                                        secDetectPoint1 = hit.point;

                                        secDetectNormal1 = hit.normal;
                                    }

                                    if (Physics.Raycast(shootRayOrigin.position, Quaternion.Euler(0, -90, 0) * backDirectionFinal, out hit, 1000, 1 << 11 | 1 << 12 | 1 << 13))
                                    {
                                        secDetectPoint2 = hit.point;

                                        secDetectNormal2 = hit.normal;
                                    }

                                    if (secDetectPoint1 != Vector3.zero && secDetectPoint2 != Vector3.zero)
                                    {
                                        // If either side is more than 6 units away, the unit moves
                                        // to the floor point of the farther side.
                                        if (Vector3.Distance(shootRayOrigin.position, secDetectPoint1) > 6f || Vector3.Distance(shootRayOrigin.position, secDetectPoint2) > 6f)
                                        {
                                            if (Vector3.Distance(shootRayOrigin.position, secDetectPoint1) > Vector3.Distance(shootRayOrigin.position, secDetectPoint2))
                                            {
                                                Debug.DrawLine(shootRayOrigin.position, secDetectPoint1);

                                                if (Physics.Raycast(secDetectPoint1 + secDetectNormal1 * 0.1f, Vector3.down, out hit, 1000, 1 << 11 | 1 << 12 | 1 << 13))
                                                {
                                                    targetPosition = hit.point;

                                                    Debug.DrawLine(shootRayOrigin.position, hit.point);
                                                }
                                            }
                                            else
                                            {
                                                Debug.DrawLine(shootRayOrigin.position, secDetectPoint2);

                                                if (Physics.Raycast(secDetectPoint2 + secDetectNormal2 * 0.1f, Vector3.down, out hit, 1000, 1 << 11 | 1 << 12 | 1 << 13))
                                                {
                                                    targetPosition = hit.point;

                                                    Debug.DrawLine(shootRayOrigin.position, hit.point);
                                                }
                                            }
                                        }
                                        else if (Vector3.Distance(enemyGroup[nearestIndex].transform.position, selfTransform.position) < 3f)
                                        {
                                            breakOut = true;

                                            CancelInvoke("StopBreakOut");

                                            Invoke("StopBreakOut", 10f);

                                            Vector3 furthestPoint = shootRayOrigin.position;

                                            for (int i = 0; i < AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length; i++)
                                            {
                                                if (Vector3.Distance(shootRayOrigin.position, AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position) > Vector3.Distance(shootRayOrigin.position, furthestPoint))
                                                {
                                                    furthestPoint = AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position;
                                                }
                                            }

                                            targetPosition = furthestPoint;
                                        }
                                    }
                                    else
                                    {
                                        // One side probe found nothing, so no side retreat is
                                        // taken.
                                        isBacking = false;
                                    }

                                    // The probes are zeroed so the zero check above reflects only
                                    // the next pass's hits.
                                    secDetectPoint1 = Vector3.zero;

                                    secDetectPoint2 = Vector3.zero;
                                }
                            }
                            else
                            {
                                isBacking = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // The enemy is far and nothing is on layer 23 nearby: normal stopping distance,
                // and any break-out ends.
                nav.stoppingDistance = 2;

                breakOut = false;

                CancelInvoke("StopBreakOut");
            }

            if (!groupAIEnabled)
            {
                if (Vector3.Distance(enemyGroup[nearestIndex].transform.position, selfTransform.position) < 3f)
                {
                    closelyContact = true;
                }
                else
                {
                    closelyContact = false;
                }
            }

            StopCoroutine("LookDirLerpStop");

            lerpLookDir = true;

            nav.angularSpeed = 0f;

            // lookDir comes from the pitch toward the enemy. A pitch of 0 to 60° (enemy below)
            // maps to 0 to -1, and 330 to 360° (enemy above) maps to 1 to 0. For example, 30°
            // below gives -0.5 and 15° above (x = 345) gives 0.5. Pitches in between leave the
            // previous value.
            finalRotation = Quaternion.LookRotation(enemyGroup[nearestIndex].transform.position - selfTransform.position);

            if (finalRotation.eulerAngles.x <= 60)
            {
                lookDir = -finalRotation.eulerAngles.x / 60;
            }
            else
            {
                if (finalRotation.eulerAngles.x >= 330)
                {
                    lookDir = -(finalRotation.eulerAngles.x - 360) / 30;
                }
            }

            // Only the yaw is kept, so the body turns horizontally while lookDirection handles the
            // pitch.
            finalRotation.eulerAngles = new Vector3(0, finalRotation.eulerAngles.y, 0);

            turnToEnemy = true;

            // The unit fires only once it faces within 15° of the enemy, is not in a melee, and is
            // not holding a shield.
            if (Quaternion.Angle(selfTransform.rotation, finalRotation) <= 15f)
            {
                if (!meleeing && selectGunTemp != "Shield")
                {
                    gunScript.AIFire(shootRayOrigin.position, enemyGroup[nearestIndex].GetComponent<EnemyState>().raycast.position);
                }
            }
            else
            {
                gunScript.AIFireStop();
            }
        }

        // Per-pass accumulators are reset. The distance must go back to the sentinel or the next
        // pass would see a stale enemy.
        backDirectionFinal = Vector3.zero;

        detectedEnemy.Clear();

        distanceTemp = 1000000;
    }

    /// <summary>
    /// Gives the unit to a player: the agent stops and the tag changes. EnemyDetect cancels itself
    /// on its next run.
    /// </summary>
    public void TurnToPlayerControl()
    {
        aiControlled = false;
        GetComponent<NavMeshAgent>().enabled = false;
        tag = "Player";
    }

    /// <summary>
    /// Returns the unit to AI after a short delay through NavEnable, which also restarts
    /// EnemyDetect.
    /// </summary>
    public void TurnToAIControl()
    {
        StartCoroutine(NavEnable());
    }

    public bool GetAIControlled
    {
        get
        {
            return aiControlled;
        }
    }

    IEnumerator LookDirLerpStop()
    {
        yield return new WaitForSeconds(2f);

        lerpLookDir = false;
    }

    /// <summary>
    /// The integer overload of Random.Range excludes its upper bound, so the wait is 4 or 5 s. If
    /// the game has ended by then, nothing is reloaded and isReloading stays set.
    /// </summary>
    IEnumerator AIReload()
    {
        yield return new WaitForSeconds(Random.Range(4, 6));

        if (!GameEnd.endScript.isEnded)
        {
            gunScript.AIReload();

            isReloading = false;
        }
    }

    /// <summary>
    /// Re-enables the agent, restores the "AI" tag and control flag, and restarts perception at a
    /// 0.5 s interval.
    /// </summary>
    IEnumerator NavEnable()
    {
        yield return new WaitForSeconds(0.01f);

        GetComponent<NavMeshAgent>().enabled = true;

        tag = "AI";

        aiControlled = true;

        InvokeRepeating("EnemyDetect", 0.001f, 0.5f);
    }

    public void SetReloadF()
    {
        isReloading2 = false;
    }

    public void SetReloadT()
    {
        isReloading2 = true;
    }

    /// <summary>
    /// Returns a dead unit to its pool. It hides the specificity visuals, stops SystemExecute,
    /// waits recycleTime seconds, restores components, control flags and equipment state, and moves
    /// the unit to the origin. After another 0.5 s it refills hp, clears the server and death
    /// flags, resets the ragdoll joints and deactivates the object.
    /// </summary>
    IEnumerator HuRecycle(int recycleTime)
    {
        for (int i = 0; i < specificityObj.Length; i++)
        {
            specificityObj[i].SetActive(false);
        }

        CancelInvoke("SystemExecute");

        yield return new WaitForSeconds(recycleTime);

        GetComponent<CapsuleCollider>().enabled = true;

        GetComponent<RagdollController>().SetRagdoll(false);

        GetComponent<Animator>().enabled = true;

        animator.SetBool("huDead", false);

        nav.speed = speedDefault;

        speedCurrent = speedDefault;

        tag = "AI";

        groupAIEnabled = true;

        aiControlled = true;

        isDead = false;

        breakOut = false;

        enableBack = true;

        isBacking = false;

        isChecking = false;

        selfTransform.position = Vector3.zero;

        allGunsInitialized = false;

        // The next ReInvoke starts with the primary slot selected.
        currentGun = 0;

        isCatched = false;

        closelyContact = false;

        yield return new WaitForSeconds(0.5f);

        hp = hpDefault;

        backHp = hpDefault;

        isServerCtrl = false;

        haveInvokeDead = false;

        GetComponent<RagdollController>().InitializeJoint();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends a SpeedDown after 1 s. The agent speed is only written if the agent is still enabled.
    /// </summary>
    IEnumerator SpeedRecover()
    {
        yield return new WaitForSeconds(1f);

        if (GetComponent<NavMeshAgent>().enabled)
        {
            GetComponent<NavMeshAgent>().speed = speedDefault;
        }

        speedCurrent = speedDefault;

        if (!aiControlled && unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
        {
            playerControl.MucusUIDisable();
        }
    }

    /// <summary>
    /// Server-side spawn. It takes the primary from its pool, parents it to the hand or shield,
    /// aligns it, binds it to this unit, and marks it active. It then schedules the secondary for
    /// 0.5 s later and InitalFinished for 1 s later. Until then the unit is invincible.
    /// </summary>
    public void ReInvoke ()
    {
        animator = GetComponent<Animator>();

        playerState = GetComponent<PlayerState>();

        // Pools are found as "ObjectPool/" plus the weapon name, so each name needs a matching
        // pool object.
        gun = GameObject.Find("ObjectPool/" + selectGunTemp).GetComponent<ObjectPool>().GetObject();

        gun.SetActive(true);

        gun.GetComponent<MeshRenderer>().enabled = true;

        if (gun.GetComponent<Guns>().magazine)
        {
            gun.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = true;
        }

        if (selectGunTemp == "Shield")
        {
            animator.SetBool("shield", true);

            gun.transform.parent = shield;

            currentGunType = "Shield";

            gun.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            gun.transform.parent = hand;
        }

        gunIK = gun.transform.Find("IK");

        StartCoroutine("GunsIK");

        gunScript = gun.GetComponent<Guns>();

        gunScript.isServerCtrl = true;

        gunScript.PlayerStateMessage(animator, playerState);

        gunScript.unitNetID = unitNetID;

        gunScript.SetGunState(true);

        if (!aiControlled)
        {
            gunScript.TurnToPlayerControl();
        }

        // Taken from the freshly pooled gun, which the death and replacement paths refill to this
        // value.
        ammoDefault = gunScript.ammo;

        primaryWeapon = gun;

        Invoke("CreatSecondaryWeapon", 0.5f);

        // The spawn position becomes the rally point the AI returns to.
        groupPos = gameObject.transform.position;

        isDead = false;

        isInvincible = true;

        meleeScript.Initial(isServerCtrl, unitNetID, this);

        SetSpecificityEffect();

        // Joins the shared soldier list. Damaged removes it again on death.
        DataTemp.dataTemp.soldierPool.Add(this);

        Invoke("InitalFinished", 1f);
    }

    /// <summary>
    /// Takes the secondary from its pool and parents it like the primary, but keeps it hidden,
    /// inactive and with its shield collider off until SwitchWeapon selects it. The weapon's server
    /// flag follows this machine's network role.
    /// </summary>
    void CreatSecondaryWeapon()
    {
        gun = GameObject.Find("ObjectPool/" + secondaryTemp).GetComponent<ObjectPool>().GetObject();

        gun.SetActive(true);

        gun.GetComponent<MeshRenderer>().enabled = false;

        if (gun.GetComponent<Guns>().magazine)
        {
            gun.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = false;
        }

        if (secondaryTemp == "Shield")
        {
            gun.transform.parent = shield;

            gun.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            gun.transform.parent = hand;
        }

        gunIK = gun.transform.Find("IK");

        StartCoroutine("GunsIK");

        Guns secondaryGun = gun.GetComponent<Guns>();

        secondaryGun.isServerCtrl = NetworkPlayerCtrl.networkCtrl.isServer;

        secondaryGun.PlayerStateMessage(animator, playerState);

        secondaryGun.unitNetID = unitNetID;

        secondaryGun.SetGunState(false);

        if (!aiControlled)
        {
            secondaryGun.TurnToPlayerControl();
        }

        ammoDefaultSec = secondaryGun.ammo;

        secondaryWeapon = gun;

        // Switching is allowed from now on.
        allGunsInitialized = true;
    }

    /// <summary>
    /// Makes slot 0 (primary) or any other value (secondary) the active weapon. It does nothing
    /// before the secondary exists or if the requested gun is already active. The outgoing gun
    /// stops reloading and firing and is hidden. A shield's renderer reappears 0.1 s later through
    /// ShieldMeshRendererEnable.
    /// </summary>
    public void SwitchWeapon(byte switchType)
    {
        if (allGunsInitialized)
        {
            if (switchType == 0)
            {
                if (!primaryWeapon.GetComponent<Guns>().GetGunState)
                {
                    gunScript.ForceStopReload();

                    gunScript = primaryWeapon.GetComponent<Guns>();

                    gunScript.SetGunState(true);

                    secondaryWeapon.GetComponent<Guns>().SetGunState(false);

                    secondaryWeapon.GetComponent<Guns>().ForceStopFire();

                    secondaryWeapon.GetComponent<MeshRenderer>().enabled = false;

                    if (secondaryWeapon.GetComponent<Guns>().magazine)
                    {
                        secondaryWeapon.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = false;
                    }

                    if (secondaryWeapon.GetComponent<BoxCollider>())
                    {
                        secondaryWeapon.GetComponent<BoxCollider>().enabled = false;
                    }

                    if (selectGunTemp == "Shield")

                   {
                        shieldMeshRenderer = primaryWeapon.GetComponent<MeshRenderer>();

                        CancelInvoke("ShieldMeshRendererEnable");

                        Invoke("ShieldMeshRendererEnable", 0.1f);

                        animator.SetBool("shield", true);

                        currentGunType = "Shield";

                        primaryWeapon.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        primaryWeapon.GetComponent<MeshRenderer>().enabled = true;

                        if (primaryWeapon.GetComponent<Guns>().magazine)
                        {
                            primaryWeapon.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = true;
                        }

                        animator.SetBool("shield", false);

                        currentGunType = "Normal";
                    }



                    animator.Play("SwitchWeapon");
                }
            }

            else
            {
                if (!secondaryWeapon.GetComponent<Guns>().GetGunState)
                {
                    gunScript.ForceStopReload();

                    gunScript = secondaryWeapon.GetComponent<Guns>();

                    gunScript.SetGunState(true);

                    primaryWeapon.GetComponent<Guns>().SetGunState(false);

                    primaryWeapon.GetComponent<Guns>().ForceStopFire();

                    primaryWeapon.GetComponent<MeshRenderer>().enabled = false;

                    if (primaryWeapon.GetComponent<Guns>().magazine)
                    {
                        primaryWeapon.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = false;
                    }

                    if (primaryWeapon.GetComponent<BoxCollider>())
                    {
                        primaryWeapon.GetComponent<BoxCollider>().enabled = false;
                    }

                    if (secondaryTemp == "Shield")
                   {
                        shieldMeshRenderer = secondaryWeapon.GetComponent<MeshRenderer>();

                        CancelInvoke("ShieldMeshRendererEnable");

                        Invoke("ShieldMeshRendererEnable", 0.1f);

                        animator.SetBool("shield", true);

                        currentGunType = "Shield";

                        secondaryWeapon.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        secondaryWeapon.GetComponent<MeshRenderer>().enabled = true;

                        if (secondaryWeapon.GetComponent<Guns>().magazine)
                        {
                            secondaryWeapon.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = true;
                        }

                        animator.SetBool("shield", false);

                        currentGunType = "Normal";
                    }



                    animator.Play("SwitchWeapon");
                }
            }
        }
    }

    /// <summary>
    /// Remembers the pickup in range. If this is the local player's own unit, it shows the replace
    /// prompt for the offered weapon.
    /// </summary>
    public void DetectWeapon(string replaceTarget, GunStandard _gunStandard)
    {
        gunStandard = _gunStandard;

        if (!aiControlled)
        {
            if (PlayerControl.player && PlayerControl.player == gameObject)
            {
                PlayerControl.singleton.ShowReplaceWeaponUI(replaceTarget);
            }
        }
    }

    /// <summary>
    /// Swaps the weapon in slot currentGun for the pooled weapon replaceTarget. The server copy
    /// refills and returns the old gun, updates the synced name, drops the old weapon as a pickup
    /// at the pickup's position and destroys that pickup. The client copy only retires the old gun
    /// locally. Both then equip the new gun as the active weapon of that slot.
    /// </summary>
    public void ReplaceWeapon(string replaceTarget)
    {
        if (isServerCtrl)
        {
            if (currentGun == 0)
            {
                if (primaryWeapon)
                {
                    Guns primaryTemp = primaryWeapon.GetComponent<Guns>();

                    primaryTemp.gunsFire.SetActive(false);

                    primaryTemp.ForceStopFire();

                    primaryTemp.ammo = ammoDefault;

                    primaryTemp.ReloadRefresh();

                    primaryTemp.TurnToAIControl();

                    primaryTemp.SetGunState(false);

                    primaryWeapon.SetActive(false);

                    if (unitSyncScript)
                    {
                        unitSyncScript.NetworkselectedGun = replaceTarget;
                    }

                    if (gunStandard)
                    {
                        WeaponsManager.weaponsManagerScript.CreatGunStandard(selectGunTemp, gunStandard.transform.position);
                    }

                    selectGunTemp = replaceTarget;
                }
            }

            else
            {
                if (secondaryWeapon)
                {
                    Guns secondaryGun = secondaryWeapon.GetComponent<Guns>();

                    secondaryGun.gunsFire.SetActive(false);

                    secondaryGun.ForceStopFire();

                    secondaryGun.ammo = ammoDefaultSec;

                    secondaryGun.ReloadRefresh();

                    secondaryGun.TurnToAIControl();

                    secondaryGun.SetGunState(false);

                    secondaryWeapon.SetActive(false);

                    if (unitSyncScript)
                    {
                        unitSyncScript.NetworksecondaryGun = replaceTarget;
                    }

                    if (gunStandard)
                    {
                        WeaponsManager.weaponsManagerScript.CreatGunStandard(secondaryTemp, gunStandard.transform.position);
                    }

                    secondaryTemp = replaceTarget;
                }
            }

            if (gunStandard)
            {
                gunStandard.DestroyThis();
            }

            // gunScript still points at the outgoing gun here, so its reload is stopped before the
            // reference moves.
            gunScript.ForceStopReload();

            gun = GameObject.Find("ObjectPool/" + replaceTarget).GetComponent<ObjectPool>().GetObject();

            gun.SetActive(true);

            gun.GetComponent<MeshRenderer>().enabled = true;

            if (gun.GetComponent<Guns>().magazine)
            {
                gun.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = true;
            }

            if (replaceTarget == "Shield")
            {
                animator.SetBool("shield", true);

                gun.transform.parent = shield;

                currentGunType = "Shield";

                gun.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                animator.SetBool("shield", false);

                gun.transform.parent = hand;

                currentGunType = "Normal";
            }

            gunIK = gun.transform.Find("IK");

            StartCoroutine("GunsIK");

            gunScript = gun.GetComponent<Guns>();

            gunScript.isServerCtrl = true;

            gunScript.PlayerStateMessage(animator, playerState);

            gunScript.unitNetID = unitNetID;

            gunScript.SetGunState(true);

            if (!aiControlled)
            {
                gunScript.TurnToPlayerControl();
            }

            // The new gun's ammo becomes that slot's full-ammo value.
            if (currentGun == 0)
            {
                ammoDefault = gunScript.ammo;

                primaryWeapon = gun;
            }

            else
            {
                ammoDefaultSec = gunScript.ammo;

                secondaryWeapon = gun;
            }

            animator.Play("SwitchWeapon");
        }

        else
        {
            if (currentGun == 0)
            {
                if (primaryWeapon)
                {
                    Guns primaryTemp = primaryWeapon.GetComponent<Guns>();

                    primaryTemp.gunsFire.SetActive(false);

                    primaryTemp.ForceStopFire();

                    primaryTemp.TurnToAIControl();

                    primaryTemp.SetGunState(false);

                    primaryWeapon.SetActive(false);

                    selectGunTemp = replaceTarget;

                }
            }

            else
            {
                if (secondaryWeapon)
                {
                    Guns secondaryGun = secondaryWeapon.GetComponent<Guns>();

                    secondaryGun.gunsFire.SetActive(false);

                    secondaryGun.ForceStopFire();

                    secondaryGun.TurnToAIControl();

                    secondaryGun.SetGunState(false);

                    secondaryWeapon.SetActive(false);

                    secondaryTemp = replaceTarget;
                }
            }

            gunScript.ForceStopReload();

            gun = GameObject.Find("ObjectPool/" + replaceTarget).GetComponent<ObjectPool>().GetObject();

            gun.SetActive(true);

            gun.GetComponent<MeshRenderer>().enabled = true;

            if (gun.GetComponent<Guns>().magazine)
            {
                gun.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = true;
            }

            if (replaceTarget == "Shield")
            {
                animator.SetBool("shield", true);

                gun.transform.parent = shield;

                currentGunType = "Shield";

                gun.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                animator.SetBool("shield", false);

                gun.transform.parent = hand;

                currentGunType = "Normal";
            }

            gunIK = gun.transform.Find("IK");

            StartCoroutine("GunsIK");

            gunScript = gun.GetComponent<Guns>();

            gunScript.isServerCtrl = false;

            gunScript.PlayerStateMessage(animator, playerState);

            gunScript.unitNetID = unitNetID;

            gunScript.SetGunState(true);

            if (!aiControlled)
            {
                gunScript.TurnToPlayerControl();
            }

            if (currentGun == 0)
            {
                ammoDefault = gunScript.ammo;

                primaryWeapon = gun;
            }

            else
            {
                ammoDefaultSec = gunScript.ammo;

                secondaryWeapon = gun;
            }

            animator.Play("SwitchWeapon");
        }
    }

    void ShieldMeshRendererEnable()
    {
        shieldMeshRenderer.enabled = true;
    }

    /// <summary>
    /// Slot 0 checks the primary and any other value checks the secondary. Only the four listed
    /// names count as snipers.
    /// </summary>
    public bool CheckSniper(byte weaponIndex)
    {
        if (weaponIndex == 0)
        {
            if (selectGunTemp == "L115A3" || selectGunTemp == "M107" || selectGunTemp == "RailGun" || selectGunTemp == "M14EBR")
            {
                return true;
            }

            else
            {
                return false;
            }
        }

        else
        {
            if (secondaryTemp == "L115A3" || secondaryTemp == "M107" || secondaryTemp == "RailGun" || secondaryTemp == "M14EBR")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Only "Shield" counts as a melee weapon, checked on the slot chosen the same way as in
    /// CheckSniper.
    /// </summary>
    public bool CheckMeleeWeapon(byte weaponIndex)
    {
        if (weaponIndex == 0)
        {
            if (selectGunTemp == "Shield")
            {
                return true;
            }

            else
            {
                return false;
            }
        }

        else
        {
            if (secondaryTemp == "Shield")
            {
                return true;
            }

            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Ends spawn invincibility and starts the repeating behaviours. A unit that died during its
    /// invincible second gets none of them. Perception and idle variations run only for AI units.
    /// Melee detection runs for AI units and for the local player's own unit.
    /// </summary>
    void InitalFinished()
    {
        if (hp <= 0)
        {
            return;
        }

        isInvincible = false;

        if (aiControlled)
        {
            InvokeRepeating("EnemyDetect", 0.001f, 0.3f);

            InvokeRepeating("SetSpecialIdleState", 5f, 8f);
        }

        InvokeRepeating("ConnectionCheck", 0.1f, 1f);

        InvokeRepeating("BlackListCheck", 1f, 1f);

        InvokeRepeating("Healing", 2f, 2f);

        if (characterType == CharacterType.Mercenary)
        {
            InvokeRepeating("AutoRecover", 10, 10);
        }

        if (NetworkPlayerCtrl.networkCtrl.netID == unitNetID || aiControlled)
        {
            InvokeRepeating("MeleeDetect", 0.1f, 0.1f);
        }

        // The first removal check runs 5 s after spawning, then every 3 s.
        InvokeRepeating("SystemExecute", 5, 3);
    }

    /// <summary>
    /// Client-side spawn. It equips weapons like ReInvoke but with non-server guns, no
    /// invincibility, no soldier list entry and no InitalFinished. Melee detection starts only for
    /// the local player's own unit when a player controls it.
    /// </summary>
    public void ClientReInvoke()
    {
        animator = GetComponent<Animator>();

        playerState = GetComponent<PlayerState>();

        gun = GameObject.Find("ObjectPool/" + selectGunTemp).GetComponent<ObjectPool>().GetObject();

        gun.SetActive(true);

        gun.GetComponent<MeshRenderer>().enabled = true;

        if (gun.GetComponent<Guns>().magazine)
        {
            gun.GetComponent<Guns>().magazine.GetComponent<MeshRenderer>().enabled = true;
        }

        if (selectGunTemp == "Shield")
        {
            animator.SetBool("shield", true);

            gun.transform.parent = shield;

            currentGunType = "Shield";
        }
        else
        {
            gun.transform.parent = hand;
        }

        gunIK = gun.transform.Find("IK");

        StartCoroutine("GunsIK");


        gunScript = gun.GetComponent<Guns>();

        gunScript.isServerCtrl = false;

        gunScript.PlayerStateMessage(animator, playerState);

        gunScript.unitNetID = unitNetID;

        gunScript.SetGunState(true);

        if (!aiControlled)
        {
            gunScript.TurnToPlayerControl();
        }

        ammoDefault = gunScript.ammo;

        primaryWeapon = gun;

        Invoke("CreatSecondaryWeapon", 0.5f);

        groupPos = gameObject.transform.position;

        isDead = false;

        meleeScript.Initial(isServerCtrl, unitNetID, this);

        SetSpecificityEffect();

        if (NetworkPlayerCtrl.networkCtrl.netID == unitNetID && !aiControlled)
        {
            InvokeRepeating("MeleeDetect", 0.1f, 0.1f);
        }
    }

    /// <summary>
    /// Client mirror of the death in Damaged. It stops melee, hides and stops the weapons, sets the
    /// death animation and schedules HuRecycle, but does not touch hp or the shared counters.
    /// </summary>
    public void ClientDead()
    {
        CancelInvoke("MeleeDetect");

        GetComponent<CapsuleCollider>().enabled = false;

        GetComponent<NavMeshObstacle>().enabled = false;

        animator.SetFloat("lookDirection", 0f);

        animator.SetBool("walk", false);

        animator.SetBool("walkLeft", false);

        animator.SetBool("walkRight", false);

        animator.SetBool("walkBack", false);

        animator.SetBool("huWalkShake", false);

        animator.SetBool("huReload", false);

        animator.SetBool("aimming", false);

        animator.SetBool("run", false);

        animator.SetBool("melee", false);

        animator.SetBool("shield", false);

        animator.SetBool("idleCheck", false);

        animator.SetBool("idleAim", false);

        animator.SetBool("catched", false);

        animator.SetBool("huDead", true);

        if (primaryWeapon)
        {
            Guns primaryTemp = primaryWeapon.GetComponent<Guns>();

            primaryTemp.gunsFire.SetActive(false);

            primaryTemp.ForceStopFire();

            primaryTemp.TurnToAIControl();

            primaryTemp.SetGunState(false);

            primaryWeapon.SetActive(false);
        }

        if (secondaryWeapon)
        {
            Guns secondaryTemp = secondaryWeapon.GetComponent<Guns>();

            secondaryTemp.gunsFire.SetActive(false);

            secondaryTemp.ForceStopFire();

            secondaryTemp.TurnToAIControl();

            secondaryTemp.SetGunState(false);

            secondaryWeapon.SetActive(false);
        }

        if (!aiControlled && unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
        {
            playerControl.DeadExitControl();
            aiControlled = true;
            GameEnd.endScript.deadTimes++;

            {
                // The local player's unit asks the server to place it at the origin when it dies
                // in an infection wave or outside a wave, matching where the server moves the
                // body.
                if (WaveManager.waveManagerScript.waveStarted)
                {
                    if (RulesMenu.singleton.infection == true)
                    {
                        NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncPos(Vector3.zero);
                    }
                }
                else
                {
                    NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncPos(Vector3.zero);
                }
            }
        }

        isDead = true;

        if (DataBase.dataBaseScript.graphicsLevel <= 0)
        {
            StartCoroutine(HuRecycle(3));
        }
        else
        {
            StartCoroutine(HuRecycle(5));
        }

        if (WaveManager.waveManagerScript.waveStarted)
        {
            if (RulesMenu.singleton.infection == true)
            {
                transform.position = Vector3.zero;
            }
            else
            {
                huDeadSound = huDeadSoundPool.GetObject();

                huDeadSound.transform.position = selfTransform.position;

                huDeadSound.SetActive(true);
            }
        }
        else
        {
            transform.position = Vector3.zero;
        }

        GetComponent<Animator>().enabled = false;

        GetComponent<RagdollController>().SetRagdoll(true);
    }

    /// <summary>
    /// Relays a hit from the server to the clients through the sync component's RPC.
    /// </summary>
    public void ServerSendHitMessage(string hitTag, Vector3 hitPos, Vector3 hitNor, byte bullet, byte _roundType)
    {
        unitSyncScript.CallRpcServerSendHitMsg(hitTag, hitPos, hitNor, bullet, _roundType);
    }

    /// <summary>
    /// Replays a hit received from the server as a visual shot on the active gun.
    /// </summary>
    public void ClientReciveHitMessage(string hitTag, Vector3 hitPos, Vector3 hitNor, byte bullet, byte _roundType)
    {
        gunScript.ClientFireSim(hitTag, hitPos, hitNor, bullet, _roundType);
    }

    /// <summary>
    /// Paired with the subscription in OnEnable, so a pooled unit is registered only while it is
    /// active.
    /// </summary>
    void OnDisable()
    {
        DataTemp.existUnits -= new DataTemp.ExistUnits(RemoveUnit);

        CancelInvoke("EnemyDetect");
    }

    /// <summary>
    /// Starts checking after 15 s, then once per second until the unit is below height 4.
    /// </summary>
    public void StartRoofCheck()
    {
        InvokeRepeating("RoofCheck", 15f, 1f);
    }

    void RoofCheck()
    {
        if (selfTransform.position.y < 4f)
        {
            roof = false;

            CancelInvoke("RoofCheck");
        }
    }

    /// <summary>
    /// Mercenary regeneration every 10 s, capped at hpDefault. For example, with hpDefault 100, hp
    /// 95 and perkFactor 8: 103, clamped to 100.
    /// </summary>
    void AutoRecover()
    {
        if (hp > 0 && hp < hpDefault)
        {
            hp += perkFactor;

            if (hp > hpDefault)
            {
                hp = hpDefault;
            }
        }
    }

    /// <summary>
    /// Runs every 2 s and turns banked heal points into hp: 2 per tick while more than 5 are
    /// banked, 1 per tick otherwise. A full bank of 10 gives +2, +2, +2, +1, +1, +1, +1 over 7
    /// ticks. A unit at full health drops its bank.
    /// </summary>
    void Healing()
    {
        if (hp > 0)
        {
            if (hp < hpDefault)
            {
                if (healPoint > 0)
                {
                    if (healPoint > 5)
                    {
                        hp += 2;

                        healPoint -= 2;
                    }

                    else
                    {
                        hp += 1;

                        healPoint -= 1;
                    }


                    if (hp > hpDefault)
                    {
                        hp = hpDefault;
                    }
                }
            }
            else
            {
                healPoint = 0;
            }
        }
    }

    /// <summary>
    /// Banks 2 heal points, capped at 10, for Healing to pay out, and shows the heal effect through
    /// the sync component.
    /// </summary>
    public void Heal()
    {
        healPoint += 2;

        if (healPoint > 10)
        {
            healPoint = 10;
        }

        if (unitSyncScript)
        {
            unitSyncScript.CallRpcHealEffect();
        }
    }

    /// <summary>
    /// Adds 1 hp per call while the unit is alive and hurt, and shows the heal effect.
    /// </summary>
    public void LifeSteal()
    {
        if (hp > 0 && hp < hpDefault)
        {
            hp += 1;

            if (unitSyncScript)
            {
                unitSyncScript.CallRpcHealEffect();
            }
        }
    }

    public void HealEffect()
    {
        if (healEffectPool)
        {
            healEffectObj = healEffectPool.GetObject();
            healEffectObj.transform.position = transform.position + Vector3.up * 2;
            healEffectObj.SetActive(true);
        }
    }

    /// <summary>
    /// Deals 10 damage 0.1 s later. It goes through Damaged, so resistance, invincibility and the
    /// wave check apply.
    /// </summary>
    public void LifeLost()
    {
        Invoke("LifeLostDelay", 0.1f);
    }

    void LifeLostDelay()
    {
        Damaged(10);
    }

    /// <summary>
    /// Plays a melee: the animation bool lasts 0.5 s, the meleeing flag 0.9 s and the cooldown 1 s.
    /// The server runs the hit directly. A client runs it locally and also sends a command to the
    /// server.
    /// </summary>
    public void StartMelee()
    {
        if (!meleeCD && hp > 0)
        {
            animator.SetBool("melee", true);

            Invoke("SetMeleeFalse", 0.5f);

            Invoke("SetMeleeingFalse", 0.9f);

            meleeing = true;

            meleeCD = true;

            Invoke("MeleeCD", 1);

            if (NetworkPlayerCtrl.networkCtrl.isServer)
            {
                meleeScript.StartMelee();
            }

            else
            {
                meleeScript.StartMelee();

                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerMelee();
            }
        }
    }

    void SetMeleeFalse()
    {
        animator.SetBool("melee", false);
    }

    void SetMeleeingFalse()
    {
        meleeing = false;
    }

    void MeleeCD()
    {
        meleeCD = false;
    }

    /// <summary>
    /// Runs each frame on the simulating instance. It sets locomotion animation from the agent's
    /// velocity, holds the unit while it is caught, and picks the agent's destination and speed.
    /// </summary>
    void AnimAndNav()
    {
        if (GameEnd.endScript.isEnded)
        {
            animator.SetFloat("lookDirection", 0f);

            animator.SetBool("walk", false);

            animator.SetBool("walkLeft", false);

            animator.SetBool("walkRight", false);

            animator.SetBool("walkBack", false);

            animator.SetBool("huWalkShake", false);

            animator.SetBool("huReload", false);

            animator.SetBool("aimming", false);

            animator.SetBool("run", false);

            animator.SetBool("melee", false);

            return;
        }

        if (isCatched)
        {
            // The catch lasts only while the catching enemy still reports it. Otherwise the flag
            // is dropped and normal movement resumes.
            if (catchingEnemy && catchingEnemy.GetCatchState)
            {
                animator.SetBool("catched", true);

                if (nav.enabled)
                {
                    nav.isStopped = true;
                }

                return;
            }
            else
            {
                isCatched = false;
            }
        }

        else
        {
            animator.SetBool("catched", false);

            if (nav.enabled)
            {
                nav.isStopped = false;
            }
        }

        if (nav.enabled && aiControlled)
        {
            // Below 0.1 units/s the unit counts as standing. It aims only if an enemy is in sight.
            if (nav.velocity.magnitude < 0.1f)
            {
                if (animState != 0)
                {
                    animator.SetBool("walk", false);

                    animator.SetBool("walkLeft", false);

                    animator.SetBool("walkRight", false);

                    animator.SetBool("walkBack", false);

                    animator.SetBool("huWalkShake", false);

                    animState = 0;
                }

                animator.SetBool("run", false);

                if (!enemyDetected)
                {
                    animator.SetBool("aimming", false);
                }
                else
                {
                    animator.SetBool("aimming", true);
                }
            }
            else
            {
                // Within 20 units of the destination, or with an enemy in sight, the unit walks
                // while aiming. Farther away and with no contact, it runs.
                if (Vector3.Distance(selfTransform.position, destinationTemp) < 20f)
                {
                    animator.SetBool("run", false);

                    animator.SetBool("aimming", true);
                }
                else if (!enemyDetected)
                {
                    animator.SetBool("walk", false);

                    animator.SetBool("walkLeft", false);

                    animator.SetBool("walkRight", false);

                    animator.SetBool("walkBack", false);

                    animState = 0;

                    animator.SetBool("run", true);

                    animator.SetBool("aimming", false);
                }
                else
                {
                    animator.SetBool("run", false);

                    animator.SetBool("aimming", true);
                }

                if (animator.GetBool("aimming"))
                {
                    navDir = nav.velocity;

                    navDir.y = 0;

                    // Strafe choice comes from the angle between facing and horizontal velocity:
                    // up to 45° forward, 45 to 135° sideways, 135° or more backward. Facing north
                    // and moving east gives a positive cross product y, so walkRight. Moving west
                    // gives negative y, so walkLeft.
                    if (Vector3.Angle(selfTransform.forward, navDir) > 45f && Vector3.Angle(selfTransform.forward, navDir) < 135f)
                    {
                        if (Vector3.Cross(selfTransform.forward, navDir).y < 0)
                        {
                            if (animState != 2)
                            {
                                animator.SetBool("walk", false);

                                animator.SetBool("walkRight", false);

                                animator.SetBool("walkBack", false);

                                animator.SetBool("walkLeft", true);

                                animState = 2;
                            }
                        }
                        else
                        {
                            if (animState != 3)
                            {
                                animator.SetBool("walk", false);

                                animator.SetBool("walkLeft", false);

                                animator.SetBool("walkBack", false);

                                animator.SetBool("walkRight", true);

                                animState = 3;
                            }
                        }
                    }

                    else
                    {
                        if (Vector3.Angle(selfTransform.forward, navDir) <= 45f)
                        {
                            if (animState != 1)
                            {
                                animator.SetBool("walkLeft", false);

                                animator.SetBool("walkRight", false);

                                animator.SetBool("walkBack", false);

                                animator.SetBool("walk", true);

                                animState = 1;
                            }
                        }
                        else
                        {
                            if (Vector3.Angle(selfTransform.forward, navDir) >= 135f)
                            {
                                if (animState != 4)
                                {
                                    animator.SetBool("walkLeft", false);

                                    animator.SetBool("walkRight", false);

                                    animator.SetBool("walk", false);

                                    animator.SetBool("walkBack", true);

                                    animState = 4;
                                }
                            }
                        }
                    }

                    animator.SetBool("huWalkShake", true);
                }
            }
        }

        // Any active action cancels the special idle animations started by SetSpecialIdleState.
        if (animator.GetBool("huReload") || animator.GetBool("melee") || animator.GetBool("run") || animator.GetBool("aimming") || animator.GetBool("huDead") || animator.GetBool("huWalkShake"))
        {
            animator.SetBool("idleCheck", false);

            animator.SetBool("idleAim", false);
        }

        if (nav.enabled)
        {
            // Before a wave or while frozen, the unit holds its current spot.
            if (WaveManager.waveManagerScript.waveStarted == false || DataTemp.dataTemp.freezing)
            {
                if (destinationTemp != selfTransform.position)
                {
                    nav.destination = selfTransform.position;

                    destinationTemp = selfTransform.position;
                }

                return;
            }

            // Destination priority: the retreat target, then holding in place while checking, then
            // the rally point.
            if (isBacking)
            {
                if (destinationTemp != targetPosition)
                {
                    nav.destination = targetPosition;

                    destinationTemp = targetPosition;
                }
            }

            else
            {
                if (isChecking)
                {
                    if (destinationTemp != selfTransform.position)
                    {
                        nav.destination = selfTransform.position;

                        destinationTemp = selfTransform.position;
                    }
                }
                else
                {
                    if (destinationTemp != groupPos)
                    {
                        nav.destination = groupPos;

                        destinationTemp = groupPos;
                    }
                }
            }

            // Speed is 4.5 near the destination or in contact, and 7 when travelling far with no
            // enemy in sight.
            if (Vector3.Distance(selfTransform.position, destinationTemp) < 20f)
            {
                nav.speed = 4.5f;
            }
            else
            {
                if (!enemyDetected)
                {
                    nav.speed = 7f;
                }
                else
                {
                    nav.speed = 4.5f;
                }
            }
        }
        
    }

    /// <summary>
    /// Every 0.1 s, any layer 9 collider within 1.8 units starts a melee. The local player's unit
    /// skips this while PlayerControl.fired is set.
    /// </summary>
    void MeleeDetect()
    {
        if (!meleeCD && WaveManager.waveManagerScript.waveStarted && !DataTemp.dataTemp.freezing && !isCatched)
        {
            if (PlayerControl.player && PlayerControl.player == gameObject)
            {
                if (PlayerControl.fired)
                {
                    return;
                }
            }

            meleeGroup = Physics.OverlapSphere(selfTransform.position, 1.8f, 1 << 9);

            if (meleeGroup.Length > 0)
            {
                StartMelee();

                if (aiControlled)
                {
                    gunScript.AIFireStop();
                }
            }
        }
    }

    public bool CheckMeleeing
    {
        get
        {
            return meleeing;
        }
    }

    /// <summary>
    /// Sets the damage resistance used by Damaged.
    /// </summary>
    public void SendSpawnData(float _resistance)
    {
        resistance = _resistance;
    }

    void ResetIsChecking()
    {
        isChecking = false;
    }

    /// <summary>
    /// Allows the next retreat calculation. A shield carrier also stops its current retreat at this
    /// point.
    /// </summary>
    void ResetBackInfo()
    {
        enableBack = true;
        
        if (selectGunTemp == "Shield")
        {
            isBacking = false;
        }
    }

    /// <summary>
    /// Ends the retreat 1.5 s after contact is lost, unless a break-out is still running.
    /// </summary>
    void ResetBackingDelay()
    {
        backingReset = false;

        if (!breakOut)
        {
            isBacking = false;
        }
    }

    void StopBreakOut()
    {
        breakOut = false;
    }

    public void ReciveSpecificityInfo(byte _specificity)
    {
        specificity = _specificity;
    }

    /// <summary>
    /// 0 hides every effect object. A value n shows specificityObj[n - 1], so 2 shows element 1. A
    /// value above the array length shows nothing.
    /// </summary>
    public void SetSpecificityEffect()
    {
        if (specificity == 0)
        {
            for (int i = 0; i < specificityObj.Length; i++)
            {
                specificityObj[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < specificityObj.Length + 1; i++)
            {
                if (i == specificity)
                {
                    specificityObj[i - 1].SetActive(true);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// When the aiming state changes, the animator is forced to AlwaysAnimate for 0.5 s, so the
    /// transition is evaluated even when the renderers are off screen. It then goes back to
    /// BasedOnRenderers.
    /// </summary>
    void AimmingCheck()
    {
        if (animator && animator.isInitialized && aimmingTemp != animator.GetBool("aimming"))
        {
            aimmingTemp = animator.GetBool("aimming");

            Animator huAnimator = GetComponent<Animator>();

            huAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

            CancelInvoke("ResetCullingMode");

            Invoke("ResetCullingMode", 0.5f);
        }
    }

    /// <summary>
    /// Applies the same 0.5 s AlwaysAnimate window on each activation and subscribes to the
    /// DataTemp.existUnits broadcast.
    /// </summary>
    void OnEnable()
    {
        Animator huAnimator = GetComponent<Animator>();

        huAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        CancelInvoke("ResetCullingMode");

        Invoke("ResetCullingMode", 0.5f);

        DataTemp.existUnits += new DataTemp.ExistUnits(RemoveUnit);
    }

    void ResetCullingMode()
    {
        Animator huAnimator = GetComponent<Animator>();

        huAnimator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
    }

    /// <summary>
    /// Handler for the DataTemp.existUnits broadcast: it removes the unit with the 1000000 damage
    /// value.
    /// </summary>
    void RemoveUnit()
    {
        Damaged(1000000);
    }

    /// <summary>
    /// Runs every second. For a player-controlled unit whose owner fails DataTemp's connection
    /// check, the server spawns an AI group at this position with a flag array marking the weapons
    /// entries named like the primary. It then removes this unit and moves it to the origin.
    /// </summary>
    void ConnectionCheck()
    {
        if (!DataTemp.dataTemp.CheckConnection(unitNetID) && !aiControlled)
        {
            if (NetworkPlayerCtrl.networkCtrl.isServer)
            {
                int[] gunIndex = new int[WeaponsManager.weaponsManagerScript.weapons.Length];

                for (int i = 0; i < WeaponsManager.weaponsManagerScript.weapons.Length; i++)
                {
                    if (WeaponsManager.weaponsManagerScript.weapons[i].name == selectGunTemp)
                    {
                        gunIndex[i] = 1;
                    }
                }

                NetworkPlayerCtrl.networkCtrl.AICreatGroup(transform.position, 1, gunIndex, resistance, 0, secondaryTemp, 1);

                Damaged(1000000);

                transform.position = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Runs every second. A player-controlled unit on the blacklist takes 1000 damage through the
    /// normal damage rules.
    /// </summary>
    void BlackListCheck()
    {
        if (DataTemp.dataTemp.BlackListCheck(unitNetID) && !aiControlled)
        {
            Damaged(1000);
        }
    }

    /// <summary>
    /// Every 8 s, the integer Random.Range(0, 2) picks 0 or 1: a 2.5 s idleCheck or a 3 s idleAim.
    /// </summary>
    void SetSpecialIdleState()
    {
        if (animator)
        {
            int idleIndex = Random.Range(0, 2);

            if (idleIndex == 0)
            {
                animator.SetBool("idleCheck", true);

                CancelInvoke("ResetSpecialIdleState");

                Invoke("ResetSpecialIdleState", 2.5f);
            }

            else
            {
                animator.SetBool("idleAim", true);

                CancelInvoke("ResetSpecialIdleState");

                Invoke("ResetSpecialIdleState", 3f);
            }
        }
    }

    void ResetSpecialIdleState()
    {
        animator.SetBool("idleCheck", false);

        animator.SetBool("idleAim", false);
    }

    /// <summary>
    /// Runs every 3 s. It removes the unit if shootRayOrigin is at height -100 or below or 100 or
    /// above, within 7 units of the origin, or, for AI, off the navmesh.
    /// </summary>
    void SystemExecute()
    {
        if (shootRayOrigin.position.y <= -100 || shootRayOrigin.position.y >= 100)
        {
            Damaged(1000000);

            Debug.Log("A human has been executed by system!");
        }

        if (Vector3.Distance(shootRayOrigin.position, Vector3.zero) < 7f)
        {
            Damaged(1000000);

            Debug.Log("A human has been executed by system!");
        }

        if (nav && aiControlled && !nav.isOnNavMesh)
        {
            Damaged(1000000);

            Debug.Log("A human has been executed by system!");
        }
    }

    public float GetResistance
    {
        get
        {
            return resistance;
        }
    }

    public byte GetSpecificity
    {
        get
        {
            return specificity;
        }
    }

    /// <summary>
    /// On the first catch, an AI unit is moved 0.88 units in front of the catching enemy. Each call
    /// turns an AI unit to face the catcher. For player-controlled units, the catcher's position
    /// and the spot in front of it are sent by RPC instead.
    /// </summary>
    public void SetCatch(EnemyState _catchingEnemy)
    {
        if (!isCatched)
        {
            catchingEnemy = _catchingEnemy;

            if (aiControlled)
            {
                transform.position = catchingEnemy.transform.position + catchingEnemy.transform.TransformDirection(Vector3.forward) * 0.88f;
            }
        }

        if (aiControlled)
        {
            transform.LookAt(catchingEnemy.transform.position);
        }

        isCatched = true;

        if (!aiControlled && unitSyncScript)
        {
            unitSyncScript.CallRpcSendCatchingEnemyPos(catchingEnemy.transform.position, catchingEnemy.transform.position + catchingEnemy.transform.TransformDirection(Vector3.forward) * 0.88f);
        }
    }

    /// <summary>
    /// Sets or clears the caught state without moving the unit.
    /// </summary>
    public void SetCatch(bool _isCatched)
    {
        isCatched = _isCatched;
    }

    public bool GetCatch
    {
        get
        {
            return isCatched;
        }
    }

    public Vector3 SetCatchingEnemyPos1
    {
        set
        {
            catchingEnemyPos1 = value;
        }
    }

    public Vector3 GetCatchingEnemyPos1
    {
        get
        {
            return catchingEnemyPos1;
        }
    }

    public Vector3 SetCatchingEnemyPos2
    {
        set
        {
            catchingEnemyPos2 = value;
        }
    }

    public Vector3 GetCatchingEnemyPos2
    {
        get
        {
            return catchingEnemyPos2;
        }
    }

    public bool GetCloselyContact
    {
        get
        {
            return closelyContact;
        }
    }

    /// <summary>
    /// Asks the sync component to play blood on every client. CreatBloodEffect then shows it only
    /// when the blood setting is on.
    /// </summary>
    void CreatBloodRequest()
    {
        if (unitSyncScript)
        {
            unitSyncScript.CallRpcCreatBloodEffect();
        }
    }

    public void CreatBloodEffect()
    {
        if (DataBase.dataBaseScript.bloody == true && humanBlood)
        {
            humanBloodObj = humanBlood.GetObject();

            humanBloodObj.transform.position = transform.position + Vector3.up * 2;

            humanBloodObj.SetActive(true);
        }
    }

    /// <summary>
    /// Marks the unit as in the evacuation point for 0.5 s, so callers must repeat it to keep the
    /// flag set.
    /// </summary>
    public void SetEvacuated()
    {
        CancelInvoke("ResetEvacuated");

        inEvacuationPoint = true;

        Invoke("ResetEvacuated", 0.5f);
    }

    void ResetEvacuated()
    {
        inEvacuationPoint = false;
    }

    public bool CheckEvacuated
    {
        get
        {
            return inEvacuationPoint;
        }
    }
}
