/*
 * Runs one weapon for a player or AI unit: firing, hit resolution, pooled effects, reloading and a
 * pickup-detection mode. When isServerCtrl is set, player input in Update starts a repeating Fire.
 * Otherwise it starts a repeating ClientPlayerFireSim, which sends aim and any probed enemy hit
 * through NetworkPlayerCtrl; Fire's clientPFire path rebuilds a shot from those same fields.
 * AIFire starts Fire's AI branch. Fire raycasts each bullet, applies perk-scaled damage, knockback
 * and lag, records damage when server-controlled, and draws tracers, blood, decals and holes;
 * ClientFireSim redraws these for reported hits. Start caches the pools, and PlayerStateMessage
 * supplies the animator and PlayerState these paths use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Most per-shot values live in fields rather than locals (ray, hit, obj, damage, knockBackTemp,
/// lagTemp), so each step of Fire reads what the step before it left there. The public
/// HideInInspector fields are hidden from the inspector but left open for other scripts to read or
/// set between calls.
/// </summary>
public class Guns: MonoBehaviour
{
	/// <summary>
	/// Muzzle object. Start takes its transform as the tracer origin, the muzzle-flash spawn point
	/// and the part that is rolled each shot. Fire returns at once while this is unassigned.
	/// </summary>
	public GameObject gunsFire;
    /// <summary>
    /// FireSound is called once per shot, and only while the DataBase sound option is on.
    /// </summary>
    public GunsFireingSound gunsAudio;
    /// <summary>
    /// When set, each shot takes an effect from the pool named after this transform instead of the
    /// muzzle-flash pool. Projectile shots from the local and AI paths also launch from its
    /// position, so an objectSync gun needs this assigned.
    /// </summary>
    public Transform specialEffect;
    /// <summary>
    /// Projectile prefab spawned over the network once per bullet. When it is set, the hitscan
    /// block in Fire (hit messages, tracers, damage and hit effects) is skipped, and the projectile
    /// is handed damage, knockback and lag through SendWeaponInfo instead.
    /// </summary>
    public GameObject objectSync;
    /// <summary>
    /// When set, the server spawns a networked line from the muzzle to each hit point, and normal
    /// tracers are not drawn.
    /// </summary>
    public GameObject railGunLine;
    /// <summary>
    /// Optional separate magazine mesh; its renderer is shown and re-skinned together with the gun
    /// during pickup detection.
    /// </summary>
    public GameObject magazine;
    public Material specialMaterial;
    /// <summary>
    /// Spawn point for ejected shells. Fire uses it only for the local player's own unit, while
    /// ClientPlayerFireSim uses it on every call.
    /// </summary>
    public Transform bulletShellEffect;
    /// <summary>
    /// Prefab created at each hit enemy, one unit above its root, and given the hit's damage and
    /// lag.
    /// </summary>
    public GameObject chainwave;

    /// <summary>
    /// Rotating barrel. Each shot sets gatlingRatationSpeed to 100, and Update winds it down frame
    /// by frame.
    /// </summary>
    public Transform gatling;

    /// <summary>
    /// While true, Fire and ClientPlayerFireSim return before spending ammo or showing effects.
    /// </summary>
    public bool isShield;
    public bool incendiaryRounds;
    public bool lifeSteal;
    /// <summary>
    /// When true, the shooter's PlayerState.LifeLost is called on every shot fired while the
    /// shooter object is active.
    /// </summary>
    public bool lifeLost;
    /// <summary>
    /// knockBackProb and lagProb are percent chances rolled against Random.Range(1, 101), which
    /// gives 1 to 100. So 0 never applies, 100 always applies, and 25 applies on a roll of 1 to 25.
    /// </summary>
    public float knockBack;
    public int knockBackProb;
    public int lagProb;

    /// <summary>
    /// Sent with the start position in the RPC for every projectile this gun spawns.
    /// </summary>
    public ObjectSync.ObjectType objectSyncType = ObjectSync.ObjectType.Plasma;

    /// <summary>
    /// Recomputed from defaultDamage before each use, so the Elite boost is applied fresh and never
    /// stacks across shots.
    /// </summary>
    public float damage = 30f;
    /// <summary>
    /// Seconds between repeated Fire or ClientPlayerFireSim calls; Start clamps it to 0.04 to 3600.
    /// </summary>
    public float fireRate = 0.1f;
    public int recoil = 1;
    /// <summary>
    /// Percent from 0 to 100. Start turns it into accuracyMax, the cap on how far spread can grow.
    /// </summary>
    public int accuracy = 100;
    public float lagTime = 0.2f;
    /// <summary>
    /// Rounds left in the magazine. Only Fire (minus one per call) and Reload (refill to
    /// ammoDefault) change it in this class.
    /// </summary>
    public int ammo = 50;
    public float reloadTime = 3f;
    public int weight = 1;
    /// <summary>
    /// Pellets per shot. Every pellet is traced separately but costs one round in total, and a
    /// value above 1 switches to fixed pellet scatter instead of accuracy-based spread.
    /// </summary>
    public int bullets = 1;
    /// <summary>
    /// Starts true, so a gun behaves as AI until TurnToPlayerControl is called.
    /// </summary>
    bool aiControlled = true;
    /// <summary>
    /// Cooldown left from the last shot, in seconds. Update drains it to a resting floor of 0.001,
    /// it is the first delay passed to InvokeRepeating, and Fire rejects calls while it is above
    /// 0.05.
    /// </summary>
    float fireCD = .001f;
    float realReloadTime = 3f;
    /// <summary>
    /// lagTimeBoost, damageBoost and knockBackBoost are fractions added per point of perkFactor for
    /// the SWAT, Elite and Delta character types.
    /// </summary>
    float lagTimeBoost = 0.15f;

    /// <summary>
    /// Snapshot of the inspector damage taken in Start; every damage computation starts from it.
    /// </summary>
    float defaultDamage = 1f;
    float damageBoost = 0.1f;

    float knockBackBoost = 0.2f;

    [HideInInspector]
    public bool isServerCtrl;
    [HideInInspector]
    public NetworkInstanceId unitNetID;
    [HideInInspector]
    public bool clientPFire;
    [HideInInspector]
    public Vector3 cameraSimPos1;
    [HideInInspector]
    public Vector3 cameraSimPos2;
    [HideInInspector]
    public float clientShakeValue;
    [HideInInspector]
    public bool isReloading;
    [HideInInspector]
    public int ammoDefault;
    [HideInInspector]
    public byte roundType;
    [HideInInspector]
    public NetworkInstanceId clientHitNetIdOnServer;
    [HideInInspector]
    public Vector3 hitLocalPoint;

    /// <summary>
    /// Pools found by hierarchy path in Start and shared by every shot and decal this gun makes.
    /// </summary>
    ObjectPool bulletHole;
    ObjectPool burstEffect;
    ObjectPool bloodSplash;
    ObjectPool bloodProjector01;
    ObjectPool bloodProjector02;
    ObjectPool railGunEffectPool;

    GameObject obj;
    GameObject objAI;
    GameObject railObj;

    /// <summary>
    /// Found once in Start; receives recoil and reload-animation calls for the local unit.
    /// </summary>
    PlayerControl playerControl;
    Animator unitAnimator;
    PlayerState playerState;

    Text ammoDisplay;

    /// <summary>
    /// fireRotate and gunFireTrans are both gunsFire's transform, set in Start.
    /// </summary>
    Transform fireRotate;
    /// <summary>
    /// Set to the main camera in Update's first input frame and used as the knockback source for
    /// local, non-replayed shots.
    /// </summary>
    Transform knockBackDir;
    /// <summary>
    /// Main camera transform. The Linecast checks use it to hide AI and reported hit effects that
    /// are blocked from view.
    /// </summary>
    Transform cameraTrans;

    /// <summary>
    /// Shooter and target points supplied by AIFire, used as the ray origin, aim point and
    /// knockback source in Fire's AI branch.
    /// </summary>
    Vector3 aiSelfPosition;
    Vector3 aiEnemyPosition;
    Vector3 aiEnemyPositionTemp;
    /// <summary>
    /// Holds cameraSimPos2 while one pellet's jitter is applied, so every pellet scatters from the
    /// same base aim.
    /// </summary>
    Vector3 cameraSimPos2Temp;

    /// <summary>
    /// Lets Update find the ammo text and camera only once. PlayerStateMessage clears it so the
    /// lookup runs again.
    /// </summary>
    bool uiInitaled;
    /// <summary>
    /// Stops AIFire from starting a second repeating Fire while one is running.
    /// </summary>
    bool aiFiring;

    Ray ray;
    RaycastHit hit;
    Ray decalRay;
    RaycastHit decalHit;

    EnemyState enemyState;
    HeadCollider headCollider;

    int bloodProjectorRandom;
    int controlRandom;

    float knockBackTemp;
    float lagTemp;

    Transform bulletTrailTrans;
    Transform bulletTrail;
    /// <summary>
    /// Tracer pools in the order Start adds them, so roundType 0 to 4 maps to BulletTrail,
    /// TracerYellow, TracerGreen, TracerBlue and TracerRed.
    /// </summary>
    List<ObjectPool> tracerList;
    float bulletLifeTime;

    /// <summary>
    /// accuracyMax caps the spread. accuracyCurrent grows 0.01 per shot and shrinks 0.05 per second
    /// in Update. accuracyAI is accuracyCurrent scaled by ten into world units for AI aim.
    /// </summary>
    float accuracyMax;
    float accuracyCurrent;
    float accuracyAI;

    /// <summary>
    /// Set through SetGunState. Player input in Update is only read while this is true.
    /// </summary>
    bool isEnable;
    /// <summary>
    /// True between StartWeaponUnitDetect and StopWeaponUnitDetect; while true, Update returns
    /// before any cooldown, spread or input handling.
    /// </summary>
    bool unitDetecting;
    string detectWeaponName;
    Collider[] detectedUnit;
    GunStandard gunStandard;
    /// <summary>
    /// Original gun and magazine materials saved before the detect material is swapped in, so
    /// StopWeaponUnitDetect can put them back.
    /// </summary>
    Material specialMaterialTemp;
    Material magazineMaterialTemp;
    /// <summary>
    /// True when the hit enemy's type is anything but Normal; passed as the last argument of each
    /// damage record.
    /// </summary>
    bool isSpecialZ;
    bool haveAssist;

    ObjectPool gunFirePool;
    GameObject gunFireObj;
    Transform gunFireTrans;

    ObjectPool bulletShellPool;
    GameObject bulletShellObj;

    /// <summary>
    /// Counts down by 1 per frame in Update and spins the gatling while above zero.
    /// </summary>
    float gatlingRatationSpeed;

	void Start()
	{
        // Tracer pools must be added in this order, because roundType is used directly as the list
        // index.
        tracerList = new List<ObjectPool>();

        // Every lookup here uses an absolute hierarchy path. If one of these objects is missing,
        // GetComponent is called on null and throws, leaving later fields unset.
        playerControl = GameObject.Find("/Player").GetComponent<PlayerControl>();

        bulletHole = GameObject.Find("/ObjectPool/BulletHole").GetComponent<ObjectPool>();
        burstEffect = GameObject.Find("/ObjectPool/BurstEffect").GetComponent<ObjectPool>();
        // The bloody setting picks between two blood-splash pools here, and BuildDecal checks the
        // same setting before placing any blood decal.
        if (DataBase.dataBaseScript.bloody)
        {
            bloodSplash = GameObject.Find("/ObjectPool/BloodSplash").GetComponent<ObjectPool>();
        }
        else
        {
            bloodSplash = GameObject.Find("/ObjectPool/BloodSplashHX").GetComponent<ObjectPool>();
        }
        bloodProjector01 = GameObject.Find("/ObjectPool/BloodProjector01").GetComponent<ObjectPool>();
        bloodProjector02 = GameObject.Find("/ObjectPool/BloodProjector02").GetComponent<ObjectPool>();

        // Graphics levels above 1 get the full muzzle flash, and levels 0 and 1 get the low one.
        if (DataBase.dataBaseScript.graphicsLevel > 1)
        {
            gunFirePool = GameObject.Find("/ObjectPool/GunFire").GetComponent<ObjectPool>();
        }
        else
        {
            gunFirePool = GameObject.Find("/ObjectPool/GunFireLow").GetComponent<ObjectPool>();
        }

        tracerList.Add(GameObject.Find("/ObjectPool/BulletTrail").GetComponent<ObjectPool>());
        tracerList.Add(GameObject.Find("/ObjectPool/TracerYellow").GetComponent<ObjectPool>());
        tracerList.Add(GameObject.Find("/ObjectPool/TracerGreen").GetComponent<ObjectPool>());
        tracerList.Add(GameObject.Find("/ObjectPool/TracerBlue").GetComponent<ObjectPool>());
        tracerList.Add(GameObject.Find("/ObjectPool/TracerRed").GetComponent<ObjectPool>());

        bulletShellPool = GameObject.Find("/ObjectPool/BulletShell").GetComponent<ObjectPool>();

        // A gun without gunsFire leaves these three transforms null; Fire returns early for such a
        // gun, so they are never used through that path.
        if (gunsFire)
        {
            bulletTrailTrans = gunsFire.transform;
            fireRotate = gunsFire.transform;
            gunFireTrans = gunsFire.transform;
        }

        // Keeps InvokeRepeating intervals sane. For example, an inspector value of 0.01 becomes
        // 0.04, which is at most 25 shots per second.
        fireRate = Mathf.Clamp(fireRate, 0.04f, 3600);

        // ammoDefault is the magazine size that Reload refills to and that the reload checks
        // compare against.
        ammoDefault = ammo;
		realReloadTime = reloadTime;

        defaultDamage = damage;
        cameraTrans = Camera.main.transform;
        
        if(specialEffect)
        {
            // The effect pool must share specialEffect's object name under /ObjectPool.
            railGunEffectPool = GameObject.Find("/ObjectPool/" + specialEffect.name).GetComponent<ObjectPool>();
        }

        decalRay = new Ray();

        // Turns accuracy into a maximum spread fraction. For example, 100 gives 0 (no spread), 80
        // gives 0.02 and 0 gives 0.1, and inputs outside 0 to 100 are clamped first.
        accuracyMax = (100 - Mathf.Clamp(accuracy, 0, 100)) * 0.001f;
        accuracyCurrent = 0;
    }

    void Update()
    {
        // Pickup-detection mode freezes the gun entirely: no cooldown drain, no spread recovery
        // and no input.
        if(unitDetecting)
        {
            return;
        }

        // Drains the cooldown by frame time and stops at 0.001, the resting value that Fire's 0.05
        // guard and InvokeRepeating's first delay both see.
        if(fireCD > .001f)
        {
            fireCD -= Time.deltaTime;
            if(fireCD < .001f)
            {
                fireCD = .001f;
            }
        }

        // Spread recovers at 0.05 per second; for example, 0.02 returns to 0 in 0.4 s. A last step
        // that goes below zero is snapped back to 0 on the next frame.
        if(accuracyCurrent > 0)
        {
            accuracyCurrent -= 0.05f * Time.deltaTime;
        }
        else
        {
            accuracyCurrent = 0;
        }

        // Everything below runs only for guns owned by this peer's NetworkPlayerCtrl, including
        // the gatling spin.
        if (unitNetID != NetworkPlayerCtrl.networkCtrl.netID)
        {
            return;
        }

        // Player input is read only in Soldier mode, for a gun switched to player control and
        // enabled through SetGunState.
        if (!aiControlled && DataBase.Soldier && isEnable)
        {
            if (!uiInitaled)
            {
                ammoDisplay = GameObject.Find("/Player/Canvas/SoldierUI/Gun/Ammo").GetComponent<Text>();
                knockBackDir = Camera.main.transform;
                uiInitaled = true;
            }
            // The ammo text is refreshed every frame, so the round Fire spends shows up on the
            // next frame.
            ammoDisplay.text = ammo.ToString();

            // While the fire input is held, one repeating call is started and the IsInvoking check
            // keeps it from stacking. Its first delay is the remaining cooldown: with 0.06 s left,
            // the first shot comes after 0.06 s and then one every fireRate.
            if (PlayerControl.fired)
            {
                if(isServerCtrl)
                {
                    if (!base.IsInvoking("Fire"))
                    {
                        base.InvokeRepeating("Fire", fireCD, fireRate);
                    }
                }
                else
                {
                    if(!base.IsInvoking("ClientPlayerFireSim"))
                    {
                        base.InvokeRepeating("ClientPlayerFireSim", fireCD, fireRate);
                    }
                }
            }
            else
            {
                // Releasing the input cancels the repeating call, and the cooldown left in fireCD
                // delays the next press.
                if (isServerCtrl)
                {
                    if (base.IsInvoking("Fire"))
                    {
                        base.CancelInvoke("Fire");
                    }
                }
                else
                {
                    if(base.IsInvoking("ClientPlayerFireSim"))
                    {
                        base.CancelInvoke("ClientPlayerFireSim");
                    }
                }
            }

            // The reload request is consumed at once. It acts only when not already reloading and
            // the magazine is not full, either by starting Reload here or by asking the server
            // through a command.
            if (PlayerControl.reload)
            {
                PlayerControl.reload = false;
                if(isServerCtrl)
                {
                    if (!isReloading && ammo < ammoDefault)
                    {
                        base.StartCoroutine("Reload");
                    }
                }
                else
                {
                    if (!isReloading && ammo < ammoDefault)
                    {
                        NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerReload();
                    }
                }
            }
        }

        // Fire sets the speed to 100. Each frame then turns the barrel speed × 0.1 degrees about
        // its local z axis and lowers speed by 1, so it spins 10°, 9.9° and so on, for 505° in
        // total over 100 frames. The spin is tied to frame rate, not time.
        if(gatling && gatlingRatationSpeed > 0)
        {
            gatling.Rotate(Vector3.forward * gatlingRatationSpeed * 0.1f, Space.Self);
            gatlingRatationSpeed -= 1;
            if(gatlingRatationSpeed <= 0)
            {
                gatlingRatationSpeed = 0;
            }
        }
    }

    /// <summary>
    /// One shot per call, reached from InvokeRepeating (host player input or AIFire) or called
    /// directly. It checks its guards, spends a round, plays muzzle feedback, then runs the player
    /// branch or the AI branch for every bullet. It finishes by growing the spread and starting a
    /// reload when the magazine is empty.
    /// </summary>
    public void Fire()
	{
		if(isShield)
		{
			return;
		}

        if(!gunsFire)
        {
            return;
        }

        // Rejects a call that comes too soon after the last shot. With fireRate 0.3, a direct call
        // 0.1 s after a shot still sees about 0.2 left and is dropped. Guns with fireRate 0.05 or
        // less are never blocked, because fireCD never starts above 0.05.
        if(fireCD > 0.05f)
        {
            return;
        }

		// While reloading nothing happens. With ammo at 0 and no reload running, the check at the
		// end of this block starts one.
		if(!isReloading)
		{
            if (ammo > 0)
            {
                // One round per call however many pellets follow. A gun with bullets 8 spends 1
                // round for 8 traced pellets.
                ammo -= 1;

                fireCD = fireRate;

                // Muzzle visuals: the special effect pool when specialEffect is set, otherwise a
                // pooled flash placed at the muzzle.
                if (specialEffect)
                {
                    railObj = railGunEffectPool.GetObject();
                    if (railObj)
                    {
                        railObj.transform.position = specialEffect.position;
                        railObj.transform.rotation = specialEffect.rotation;
                        railObj.SetActive(true);
                    }
                }
                else
                {
                    gunFireObj = gunFirePool.GetObject();
                    gunFireObj.transform.position = gunFireTrans.position;
                    gunFireObj.SetActive(true);
                    // Rolls the muzzle transform by a whole number of degrees from 0 to 89. The
                    // integer overload of Random.Range excludes its upper bound.
                    fireRotate.Rotate(new Vector3(0, 0, Random.Range(0, 90)));
                }

                //bulletshell
                if (playerState && PlayerControl.player)
                {
                    // Shells are ejected here only when this gun belongs to the local player's own
                    // object, not to AI or other players' units.
                    if (playerState.gameObject == PlayerControl.player)
                    {
                        if (bulletShellEffect)
                        {
                            bulletShellObj = bulletShellPool.GetObject();
                            bulletShellObj.transform.position = bulletShellEffect.position;
                            bulletShellObj.transform.rotation = bulletShellEffect.rotation;
                            bulletShellObj.SetActive(true);
                        }
                    }
                }

                //gatling
                if(gatling)
                {
                    // Restarts the barrel spin at full speed for Update to wind down.
                    gatlingRatationSpeed = 100;
                }

                //lifelost
                if (lifeLost && playerState && playerState.gameObject.activeInHierarchy)
                {
                    // Costs the shooter life on every round fired, not only on hits.
                    playerState.LifeLost();
                }

                if (DataBase.dataBaseScript.sound)
                {
                    gunsAudio.FireSound();
                }

                if (!aiControlled)
                {
                    // Replay of a client shot that reported an enemy hit. Each living zombie in
                    // the pool with the matching id moves cameraSimPos2 to two units from the
                    // origin, toward where the client's local hit point sits on that zombie now.
                    // This follows enemy movement since the client aimed. With no living match,
                    // the client's own aim point stays, and with several matches the last one
                    // wins.
                    if (clientPFire && clientHitNetIdOnServer.IsEmpty() == false)
                    {
                        foreach (var item in DataTemp.dataTemp.zombiePool)
                        {
                            if (item.unitSyncScript.GetComponent<NetworkIdentity>().netId == clientHitNetIdOnServer)
                            {
                                if(item.hp > 0)
                                {
                                    cameraSimPos2 = cameraSimPos1 + Vector3.Normalize(item.transform.TransformPoint(hitLocalPoint) - cameraSimPos1) * 2;
                                }
                            }
                        }
                    }

                    // Each pellet uses its loop index i, converted to a byte, as the bullet number
                    // in hit messages. ClientFireSim plays muzzle effects only for bullet 0.
                    // Convert.ToByte throws for values above 255, so bullets beyond 256 would fail
                    // here.
                    for (int i = 0; i < bullets; i++)
                    {
                        if (bullets > 1)
                        {
                            // Replayed pellet: cameraSimPos2 is jittered by up to 0.05 on each
                            // axis around a point two units out, about 1.4 degrees at most per
                            // axis, then restored so the next pellet starts from the same aim.
                            if (clientPFire)
                            {
                                cameraSimPos2Temp = cameraSimPos2;
                                cameraSimPos2.x = cameraSimPos2.x + Random.Range(-0.05f, 0.05f);
                                cameraSimPos2.y = cameraSimPos2.y + Random.Range(-0.05f, 0.05f);
                                cameraSimPos2.z = cameraSimPos2.z + Random.Range(-0.05f, 0.05f);

                                ray.origin = cameraSimPos1;
                                ray.direction = cameraSimPos2 - cameraSimPos1;
                                cameraSimPos2 = cameraSimPos2Temp;
                            }
                            else
                            {
                                // Local pellet: aims through a random screen point between 48% and
                                // 52% of width and height. On a 1920×1080 screen that is up to
                                // about 38 px sideways and 22 px vertically, a fixed cone that
                                // ignores accuracyCurrent.
                                ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * Random.Range(0.48f, 0.52f), Screen.height * Random.Range(0.48f, 0.52f), 0));
                                // Local shots take the selected round type from DataBase, while
                                // replayed shots keep whatever roundType was set before this call.
                                roundType = DataBase.dataBaseScript.roundType;
                            }
                        }
                        else
                        {
                            if (clientPFire)
                            {
                                // Replayed single bullet: offset by up to three times
                                // clientShakeValue per axis, for example ±0.03 for a value of 0.01
                                // on the two-unit offset. Unlike the pellet path, the offset is
                                // not undone.
                                cameraSimPos2.x = cameraSimPos2.x + Random.Range(-clientShakeValue * 3, clientShakeValue * 3);
                                cameraSimPos2.y = cameraSimPos2.y + Random.Range(-clientShakeValue * 3, clientShakeValue * 3);
                                cameraSimPos2.z = cameraSimPos2.z + Random.Range(-clientShakeValue * 3, clientShakeValue * 3);

                                ray.origin = cameraSimPos1;
                                ray.direction = cameraSimPos2 - cameraSimPos1;

                                // Projectile weapon: spawns a networked object for this bullet.
                                // Its start and type are sent by RPC, and its force direction is
                                // aimed at what the ray hits within 1000 units.
                                if (objectSync)
                                {
                                    ObjectSync objSync = Instantiate(objectSync).GetComponent<ObjectSync>();
                                    NetworkServer.Spawn(objSync.gameObject);
                                    objSync.CallRpcReciveServerType(objectSyncType, cameraSimPos1);
                                    objSync.startPos = cameraSimPos1;
                                    if (Physics.Raycast(ray, out hit, 1000, 1050624))
                                    {
                                        // forceDir is left unnormalized: the full vector to the
                                        // hit point, or the two-unit offset to cameraSimPos2 when
                                        // nothing is hit.
                                        objSync.forceDir = hit.point - cameraSimPos1;
                                    }
                                    else
                                    {
                                        objSync.forceDir = cameraSimPos2 - cameraSimPos1;
                                    }
                                    objSync.unitNetID = unitNetID;

                                    // Elite boost. With defaultDamage 30, damageBoost 0.1 and
                                    // perkFactor 2, damage is 30 × 1.2 = 36. Resetting to
                                    // defaultDamage first keeps the boost from compounding.
                                    if (playerState && playerState.characterType == PlayerState.CharacterType.Elite)
                                    {
                                        damage = defaultDamage;
                                        damage *= 1 + damageBoost * playerState.perkFactor;
                                    }
                                    else
                                    {
                                        damage = defaultDamage;
                                    }

                                    //knockback
                                    if (knockBack > 0)
                                    {
                                        // Projectiles always carry their knockback, with no
                                        // knockBackProb roll. For a Delta shooter with knockBack 5
                                        // and perkFactor 2, the value is 5 × 1.4 = 7.
                                        knockBackTemp = knockBack;
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.Delta)
                                        {
                                            knockBackTemp = knockBack * (1 + knockBackBoost * playerState.perkFactor);
                                        }
                                    }
                                    else
                                    {
                                        knockBackTemp = 0;
                                    }

                                    //lagTime
                                    if (playerState && playerState.characterType == PlayerState.CharacterType.SWAT)
                                    {
                                        // SWAT boost on lag. For example, 0.2 × (1 + 0.15 × 2) =
                                        // 0.26 s, and projectiles always carry it, with no lagProb
                                        // roll.
                                        lagTemp = lagTime * (1 + lagTimeBoost * playerState.perkFactor);
                                    }
                                    else
                                    {
                                        lagTemp = lagTime;
                                    }

                                    // The projectile receives the same three values that hitscan
                                    // hits would apply directly.
                                    objSync.SendWeaponInfo(damage, knockBackTemp, lagTemp);

                                    // Reports the shot for bullet i with the Environment tag and a
                                    // zero point rather than a real hit, since projectile hits are
                                    // handled by the spawned object.
                                    playerState.ServerSendHitMessage("Environment", Vector3.zero, Vector3.forward, System.Convert.ToByte(i), roundType);
                                }
                            }
                            else
                            {
                                // Local single bullet: spread comes from accuracyCurrent as a
                                // fraction of the screen. At 0.02 the aim lands between 48% and
                                // 52% of each dimension, and at 0 it is the exact center.
                                ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * Random.Range(0.5f - accuracyCurrent, 0.5f + accuracyCurrent), Screen.height * Random.Range(0.5f - accuracyCurrent, 0.5f + accuracyCurrent), 0));
                                roundType = DataBase.dataBaseScript.roundType;

                                // Same projectile setup as the replay path, but launched from
                                // specialEffect. When the ray hits nothing, the fallback direction
                                // is the camera's forward axis.
                                if (objectSync)
                                {
                                    ObjectSync objSync = Instantiate(objectSync).GetComponent<ObjectSync>();
                                    NetworkServer.Spawn(objSync.gameObject);
                                    objSync.CallRpcReciveServerType(objectSyncType, specialEffect.position);
                                    objSync.startPos = specialEffect.position;
                                    if (Physics.Raycast(ray, out hit, 1000, 1050624))
                                    {
                                        objSync.forceDir = hit.point - specialEffect.position;
                                    }
                                    else
                                    {
                                        objSync.forceDir = Camera.main.transform.TransformDirection(Vector3.forward);
                                    }
                                    objSync.unitNetID = unitNetID;

                                    if (playerState && playerState.characterType == PlayerState.CharacterType.Elite)
                                    {
                                        damage = defaultDamage;
                                        damage *= 1 + damageBoost * playerState.perkFactor;
                                    }
                                    else
                                    {
                                        damage = defaultDamage;
                                    }

                                    //knockback
                                    if (knockBack > 0)
                                    {
                                        knockBackTemp = knockBack;
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.Delta)
                                        {
                                            knockBackTemp = knockBack * (1 + knockBackBoost * playerState.perkFactor);
                                        }
                                    }
                                    else
                                    {
                                        knockBackTemp = 0;
                                    }

                                    //lagTime
                                    if (playerState && playerState.characterType == PlayerState.CharacterType.SWAT)
                                    {
                                        lagTemp = lagTime * (1 + lagTimeBoost * playerState.perkFactor);
                                    }
                                    else
                                    {
                                        lagTemp = lagTime;
                                    }

                                    objSync.SendWeaponInfo(damage, knockBackTemp, lagTemp);

                                    playerState.ServerSendHitMessage("Environment", Vector3.zero, Vector3.forward, System.Convert.ToByte(i), roundType);
                                }
                            }
                        }

                        // Hitscan trace up to 1000 units with the two masks added together. For
                        // objectSync guns the whole block below is skipped, so the projectile
                        // alone deals damage.
                        if (Physics.Raycast(ray, out hit, 1000, 1050624 + 33792))
                        {
                            if (!objectSync)
                            {
                                // Only the server-controlled gun reports the hit (tag, point,
                                // normal, bullet index, round type) and spawns the networked rail
                                // line. Setting its Network-prefixed start and end properties
                                // places the line.
                                if (isServerCtrl)
                                {
                                    playerState.ServerSendHitMessage(hit.collider.tag, hit.point, hit.normal, System.Convert.ToByte(i), roundType);

                                    if (railGunLine)
                                    {
                                        RailGunLine rail = Instantiate(railGunLine).GetComponent<RailGunLine>();
                                        NetworkServer.Spawn(rail.gameObject);
                                        rail.NetworkstartPos = gunsFire.transform.position;
                                        rail.NetworkendPos = hit.point;
                                    }
                                }

                                // Round type 0 draws a tracer only at graphics level above 0,
                                // while coloured rounds always draw one.
                                if (!railGunLine && !objectSync)
                                {
                                    if ((roundType == 0 && DataBase.dataBaseScript.graphicsLevel > 0) || roundType != 0)
                                    {
                                        if(roundType == 5)
                                        {
                                            // Type 5 becomes a random 1 to 4 and is written back.
                                            // Later pellets in this call reuse that colour, and
                                            // the server hit message for those pellets also sends
                                            // the resolved value.
                                            roundType = System.Convert.ToByte(Random.Range(1, 5));
                                        }
                                        // An index past the five pools gives no tracer instead of
                                        // an out-of-range read.
                                        obj = roundType < tracerList.Count ? tracerList[roundType].GetObject() : null;

                                        if (obj)
                                        {
                                            bulletTrail = obj.transform;
                                            bulletTrail.position = bulletTrailTrans.position;
                                            bulletTrail.LookAt(hit.point);

                                            //tracer length and lifetime
                                            bulletLifeTime = Vector3.Distance(bulletTrail.position, hit.point) / 100;

                                            // Tracer life is distance / 100 seconds, and the
                                            // tracer is shown only above 0.1 s. A hit 50 units
                                            // away gets a 0.5 s tracer, while one 8 units away
                                            // gets none.
                                            if (bulletLifeTime > 0.1f)
                                            {
                                                bulletTrail.GetComponent<ObjectDestory>().lifeTime = bulletLifeTime;
                                                bulletTrail.gameObject.SetActive(true);
                                            }
                                        }
                                    }
                                }

                                // Body hit: blood, decal, rolled knockback and lag, damage record,
                                // optional chainwave, life steal, burning and hitmarker, in that
                                // order.
                                if (hit.collider.CompareTag("Enemy"))
                                {
                                    obj = bloodSplash.GetObject();
                                    if (obj)
                                    {
                                        obj.transform.position = hit.point;
                                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                        obj.SetActive(true);
                                    }

                                    //decal
                                    BuildDecal(hit.point, hit.normal);

                                    // Every Enemy-tagged collider this ray can reach must carry a
                                    // RagdollPart, because its enemyState drives all the damage
                                    // steps below.
                                    enemyState = hit.collider.GetComponent<RagdollPart>().enemyState;

                                    //knockback
                                    controlRandom = UnityEngine.Random.Range(1, 101);
                                    // Knockback applies on a roll of 1 to 100 at or below
                                    // knockBackProb; otherwise it is 0 for this hit.
                                    if (controlRandom <= knockBackProb)
                                    {
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.Delta)
                                        {
                                            knockBackTemp = knockBack * (1 + knockBackBoost * playerState.perkFactor);
                                        }
                                        else
                                        {
                                            knockBackTemp = knockBack;
                                        }
                                    }
                                    else
                                    {
                                        knockBackTemp = 0;
                                    }

                                    //lagTime
                                    controlRandom = UnityEngine.Random.Range(1, 101);
                                    // Lag is rolled separately with its own percentage, so a hit
                                    // can get knockback, lag, both or neither.
                                    if (controlRandom <= lagProb)
                                    {
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.SWAT)
                                        {
                                            lagTemp = lagTime * (1 + lagTimeBoost * playerState.perkFactor);
                                        }
                                        else
                                        {
                                            lagTemp = lagTime;
                                        }
                                    }
                                    else
                                    {
                                        lagTemp = 0;
                                    }

                                    //reward
                                    if (enemyState.enemyType == EnemyState.EnemyType.Normal)
                                        isSpecialZ = false;
                                    else
                                        isSpecialZ = true;

                                    // elite boost
                                    if (playerState && playerState.characterType == PlayerState.CharacterType.Elite)
                                    {
                                        damage = defaultDamage;
                                        damage *= 1 + damageBoost * playerState.perkFactor;
                                    }
                                    else
                                    {
                                        damage = defaultDamage;
                                    }

                                    //record who did the last hit
                                    if (enemyState.hp > 0 && enemyState.hp - damage <= 0)
                                    {
                                        // Predicts the killing blow from hp before damage is
                                        // applied. With hp 25 and damage 30, 25 − 30 ≤ 0 makes
                                        // this a kill and assists are checked; an enemy already at
                                        // 0 hp takes the non-kill branch. Only the
                                        // server-controlled gun writes anything.
                                        if (isServerCtrl)
                                        {
                                            enemyState.WriteDamagerData(unitNetID, damage);
                                            haveAssist = enemyState.CheckAssist;

                                            // The sixth argument is knockBackTemp halved plus
                                            // lagTemp; for example, 6 and 0.2 give 3.2. The flags
                                            // after it are the kill prediction, haveAssist, false
                                            // for a body hit (true in the head branch) and the
                                            // special-type flag.
                                            NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, damage,
                                                knockBackTemp * 0.5f + lagTemp, true, haveAssist, false, isSpecialZ);
                                        }
                                    }
                                    else
                                    {
                                        if (isServerCtrl)
                                        {
                                            enemyState.WriteDamagerData(unitNetID, damage);
                                            NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, damage,
                                                knockBackTemp * 0.5f + lagTemp, false, haveAssist, false, isSpecialZ);
                                        }
                                    }

                                    // The chainwave is created locally with Instantiate, not
                                    // network-spawned, and told which enemy it started from.
                                    if (chainwave)
                                    {
                                        GameObject chain = Instantiate(chainwave, enemyState.transform.position + Vector3.up, Quaternion.identity);
                                        chain.GetComponent<Chainwave>().Initialize(2, damage, lagTemp, unitNetID);
                                        chain.GetComponent<Chainwave>().HittedTarget = enemyState.gameObject;
                                    }

                                    //lifesteal
                                    if (lifeSteal)
                                    {
                                        // Life steal is triggered per pellet that hits, so a
                                        // shotgun blast can trigger it several times.
                                        playerState.LifeSteal();
                                    }

                                    if (incendiaryRounds)
                                    {
                                        if (enemyState.unitSyncScript)
                                        {
                                            // Burning is sent through the enemy's sync script and
                                            // skipped for an enemy without one.
                                            enemyState.unitSyncScript.CallRpcLightUpZombie(unitNetID);
                                        }
                                    }

                                    //hitmaker
                                    if (playerState.gameObject == PlayerControl.player && PlayerControl.singleton)
                                    {
                                        // The hitmarker shows false for body hits and true for
                                        // head hits, and only when this gun is the local player's.
                                        PlayerControl.singleton.ShowHitmarker(false);
                                    }

                                    // The knockback source is the client's origin for replayed
                                    // shots and the local camera otherwise. The same point goes to
                                    // ForceSync with the struck ragdoll part.
                                    if (clientPFire)
                                    {
                                        enemyState.ZbUnderAttack(cameraSimPos1, knockBackTemp, lagTemp, damage);

                                        enemyState.ForceSync(hit.collider.GetComponent<RagdollPart>(), cameraSimPos1, damage);
                                    }
                                    else
                                    {
                                        enemyState.ZbUnderAttack(knockBackDir.position, knockBackTemp, lagTemp, damage);

                                        enemyState.ForceSync(hit.collider.GetComponent<RagdollPart>(), knockBackDir.position, damage);
                                    }
                                }

                                // Environment and ground hits get a burst effect and a bullet
                                // hole, both turned to face along the surface normal.
                                if (hit.collider.CompareTag("Environment") || hit.collider.CompareTag("Ground"))
                                {
                                    obj = burstEffect.GetObject();
                                    if (obj)
                                    {
                                        obj.transform.position = hit.point;
                                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                        obj.SetActive(true);
                                    }

                                    obj = bulletHole.GetObject();
                                    if (obj)
                                    {
                                        // Lifts the hole 0.01 units out along the normal so it
                                        // sits on the surface rather than inside it.
                                        obj.transform.position = hit.point + hit.normal * 0.01f;
                                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                        obj.SetActive(true);
                                    }
                                }

                                // Head hit: like a body hit but reached through HeadCollider, with
                                // heavier knockback and lag and triple damage in the kill check
                                // and records.
                                if (hit.collider.CompareTag("HeadCollider"))
                                {
                                    // The impact sound plays only when this gun's owner matches
                                    // NetworkPlayerCtrl's netId.
                                    if (unitNetID == NetworkPlayerCtrl.networkCtrl.netId)
                                    {
                                        SoundEffects.singleton.PlaySoundEffect("bullet");
                                    }

                                    obj = bloodSplash.GetObject();
                                    if (obj)
                                    {
                                        obj.transform.position = hit.point;
                                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                        obj.SetActive(true);
                                    }

                                    //decal
                                    BuildDecal(hit.point, hit.normal);

                                    // The head collider needs a HeadCollider component, whose
                                    // enemyState is used for type, hp, records and effects.
                                    headCollider = hit.collider.GetComponent<HeadCollider>();

                                    //knockback
                                    controlRandom = UnityEngine.Random.Range(1, 101);
                                    if (controlRandom <= knockBackProb)
                                    {
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.Delta)
                                        {
                                            // Head knockback is tripled. A Delta shooter with
                                            // knockBack 5 and perkFactor 2 gets 5 × 1.4 × 3 = 21.
                                            knockBackTemp = knockBack * (1 + knockBackBoost * playerState.perkFactor) * 3;
                                        }
                                        else
                                        {
                                            knockBackTemp = knockBack * 3;
                                        }
                                    }
                                    else
                                    {
                                        knockBackTemp = 0;
                                    }

                                    //lagTime
                                    controlRandom = UnityEngine.Random.Range(1, 101);
                                    if (controlRandom <= lagProb)
                                    {
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.SWAT)
                                        {
                                            // Head lag is doubled. 0.2 becomes 0.4, or 0.52 for a
                                            // SWAT shooter with perkFactor 2.
                                            lagTemp = lagTime * (1 + lagTimeBoost * playerState.perkFactor) * 2;
                                        }
                                        else
                                        {
                                            lagTemp = lagTime * 2;
                                        }
                                    }
                                    else
                                    {
                                        lagTemp = 0;
                                    }

                                    //reward
                                    if (headCollider.enemyState.enemyType == EnemyState.EnemyType.Normal)
                                        isSpecialZ = false;
                                    else
                                        isSpecialZ = true;

                                    // elite boost
                                    if (playerState && playerState.characterType == PlayerState.CharacterType.Elite)
                                    {
                                        damage = defaultDamage;
                                        damage *= 1 + damageBoost * playerState.perkFactor;
                                    }
                                    else
                                    {
                                        damage = defaultDamage;
                                    }

                                    // Kill check at triple damage. With hp 80 and damage 30, 80 −
                                    // 90 ≤ 0, so this counts as a kill even though a body hit
                                    // would not.
                                    if (headCollider.enemyState.hp > 0 && headCollider.enemyState.hp - damage * 3 <= 0)
                                    {
                                        if (isServerCtrl)
                                        {
                                            headCollider.enemyState.WriteDamagerData(unitNetID, damage * 3);
                                            haveAssist = headCollider.enemyState.CheckAssist;

                                            NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, headCollider.enemyState.GetAssistPlayerID, headCollider.enemyState.reward, damage * 3,
                                                knockBackTemp * 0.5f + lagTemp, true, haveAssist, true, isSpecialZ);
                                        }
                                    }
                                    else
                                    {
                                        if (isServerCtrl)
                                        {
                                            headCollider.enemyState.WriteDamagerData(unitNetID, damage * 3);
                                            NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, headCollider.enemyState.GetAssistPlayerID, headCollider.enemyState.reward, damage * 3,
                                                knockBackTemp * 0.5f + lagTemp, false, haveAssist, true, isSpecialZ);
                                        }
                                    }

                                    if (chainwave)
                                    {
                                        GameObject chain = Instantiate(chainwave, headCollider.enemyState.transform.position + Vector3.up, Quaternion.identity);
                                        // The chainwave starts with triple damage, matching the
                                        // recorded head damage.
                                        chain.GetComponent<Chainwave>().Initialize(2, damage * 3, lagTemp, unitNetID);
                                        chain.GetComponent<Chainwave>().HittedTarget = headCollider.enemyState.gameObject;
                                    }

                                    //lifesteal
                                    if (lifeSteal)
                                    {
                                        playerState.LifeSteal();
                                    }

                                    if (incendiaryRounds)
                                    {
                                        if (headCollider.enemyState.unitSyncScript)
                                        {
                                            headCollider.enemyState.unitSyncScript.CallRpcLightUpZombie(unitNetID);
                                        }
                                    }

                                    //hitmaker
                                    if (playerState.gameObject == PlayerControl.player && PlayerControl.singleton)
                                    {
                                        PlayerControl.singleton.ShowHitmarker(true);
                                    }

                                    if (clientPFire)
                                    {
                                        // HeadCollider.Damage receives the unmultiplied damage,
                                        // while the records above use damage × 3.
                                        headCollider.Damage(cameraSimPos1, knockBackTemp, lagTemp, damage);

                                        headCollider.enemyState.ForceSync(hit.collider.GetComponent<RagdollPart>(), cameraSimPos1, damage);
                                    }
                                    else
                                    {
                                        headCollider.Damage(knockBackDir.position, knockBackTemp, lagTemp, damage);

                                        headCollider.enemyState.ForceSync(hit.collider.GetComponent<RagdollPart>(), knockBackDir.position, damage);
                                    }
                                }
                            }
                        }
                    }

                    // Clears the replay inputs after every player-branch call, so the next local
                    // shot aims from the camera and reads its round type fresh.
                    clientPFire = false;
                    roundType = 0;

                    // Restarts the shooting animation from its beginning for every shot.
                    unitAnimator.Play("Hu_Shooting", -1, 0);

                    // Recoil is applied only to this peer's own unit.
                    if (unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
                    {
                        playerControl.RecoilForce(recoil);
                    }
                }
                else if(aiControlled)
                {
                    // AI spread. At accuracyCurrent 0.02, accuracyAI is 0.2, so x and z jitter
                    // widen from ±0.35 to ±0.55 units, and y ranges from −1.1 to +0.55, which
                    // leans shots downward.
                    accuracyAI = accuracyCurrent * 10;

                    aiEnemyPosition.x = aiEnemyPosition.x + Random.Range(-0.35f - accuracyAI, 0.35f + accuracyAI);
                    aiEnemyPosition.y = aiEnemyPosition.y + Random.Range(-0.9f - accuracyAI, 0.35f + accuracyAI);
                    aiEnemyPosition.z = aiEnemyPosition.z + Random.Range(-0.35f - accuracyAI, 0.35f + accuracyAI);

                    // Keeps the jittered aim so each pellet below scatters up to 0.6 units around
                    // the same point.
                    aiEnemyPositionTemp = aiEnemyPosition;

                    for (int i = 0; i < bullets; i++)
                    {
                        if (bullets > 1)
                        {
                            aiEnemyPosition.x = aiEnemyPositionTemp.x + Random.Range(-0.6f, 0.6f);
                            aiEnemyPosition.y = aiEnemyPositionTemp.y + Random.Range(-0.6f, 0.6f);
                            aiEnemyPosition.z = aiEnemyPositionTemp.z + Random.Range(-0.6f, 0.6f);
                        }

                        if (objectSync)
                        {
                            // AI projectile: launched from specialEffect toward the raw offset
                            // between the two AI points. Its hit message always uses round type 0.
                            ObjectSync objSync = Instantiate(objectSync).GetComponent<ObjectSync>();
                            NetworkServer.Spawn(objSync.gameObject);
                            objSync.CallRpcReciveServerType(objectSyncType, specialEffect.position);
                            objSync.startPos = specialEffect.position;
                            objSync.forceDir = aiEnemyPosition - aiSelfPosition;
                            objSync.unitNetID = unitNetID;

                            if (playerState && playerState.characterType == PlayerState.CharacterType.Elite)
                            {
                                damage = defaultDamage;
                                damage *= 1 + damageBoost * playerState.perkFactor;
                            }
                            else
                            {
                                damage = defaultDamage;
                            }

                            //knockback
                            if (knockBack > 0)
                            {
                                knockBackTemp = knockBack;
                                if (playerState && playerState.characterType == PlayerState.CharacterType.Delta)
                                {
                                    knockBackTemp = knockBack * (1 + knockBackBoost * playerState.perkFactor);
                                }
                            }
                            else
                            {
                                knockBackTemp = 0;
                            }

                            //lagTime
                            if (playerState && playerState.characterType == PlayerState.CharacterType.SWAT)
                            {
                                lagTemp = lagTime * (1 + lagTimeBoost * playerState.perkFactor);
                            }
                            else
                            {
                                lagTemp = lagTime;
                            }

                            objSync.SendWeaponInfo(damage, knockBackTemp, lagTemp);

                            playerState.ServerSendHitMessage("Environment", Vector3.zero, Vector3.forward, System.Convert.ToByte(i), 0);
                        }

                        // The AI ray starts at aiSelfPosition, not at the muzzle. The muzzle is
                        // used only for tracer and rail-line drawing.
                        if (Physics.Raycast(aiSelfPosition, aiEnemyPosition - aiSelfPosition, out hit, 1000, 1050624 + 33792))
                        {
                            // Debug.DrawLine only draws in the editor's Scene view; it has no
                            // effect in a build.
                            Debug.DrawLine(aiSelfPosition, hit.point);

                            if (!objectSync)
                            {
                                if (isServerCtrl)
                                {
                                    playerState.ServerSendHitMessage(hit.collider.tag, hit.point, hit.normal, System.Convert.ToByte(i), 0);

                                    if (railGunLine)
                                    {
                                        RailGunLine rail = Instantiate(railGunLine).GetComponent<RailGunLine>();
                                        NetworkServer.Spawn(rail.gameObject);
                                        rail.NetworkstartPos = gunsFire.transform.position;
                                        rail.NetworkendPos = hit.point;
                                    }
                                }

                                if (!railGunLine && !objectSync)
                                {
                                    // AI tracers need graphics level above 0 and use roundType as
                                    // earlier code left it, which the player branch resets to 0.
                                    if (DataBase.dataBaseScript.graphicsLevel > 0)
                                    {
                                        objAI = roundType < tracerList.Count ? tracerList[roundType].GetObject() : null;
                                        if (objAI)
                                        {
                                            bulletTrail = objAI.transform;
                                            bulletTrail.position = bulletTrailTrans.position;
                                            bulletTrail.LookAt(hit.point);

                                            //tracer length and lifetime
                                            bulletLifeTime = Vector3.Distance(bulletTrail.position, hit.point) / 100;

                                            if (bulletLifeTime > 0.1f)
                                            {
                                                bulletTrail.GetComponent<ObjectDestory>().lifeTime = bulletLifeTime;
                                                bulletTrail.gameObject.SetActive(true);
                                            }
                                        }
                                    }
                                }

                                if (hit.collider.CompareTag("Enemy"))
                                {
                                    // Blood and decals for AI hits are shown only when no collider
                                    // on layer 1 << 11 lies between the hit and the camera, or
                                    // always in Commander mode.
                                    if (!Physics.Linecast(hit.point, cameraTrans.position, 1 << 11) || DataBase.Commander)
                                    {
                                        objAI = bloodSplash.GetObject();
                                        if (objAI)
                                        {
                                            objAI.transform.position = hit.point;
                                            objAI.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                            objAI.SetActive(true);
                                        }

                                        //decal
                                        BuildDecal(hit.point, hit.normal);
                                    }

                                    // Damage is applied only while this gun is active in the
                                    // hierarchy. The visual effects above do not depend on it.
                                    if (gameObject.activeInHierarchy)
                                    {
                                        enemyState = hit.collider.GetComponent<RagdollPart>().enemyState;

                                        //knockback
                                        controlRandom = UnityEngine.Random.Range(1, 101);
                                        if (controlRandom <= knockBackProb)
                                        {
                                            if (playerState && playerState.characterType == PlayerState.CharacterType.Delta)
                                            {
                                                knockBackTemp = knockBack * (1 + knockBackBoost * playerState.perkFactor);
                                            }
                                            else
                                            {
                                                knockBackTemp = knockBack;
                                            }
                                        }
                                        else
                                        {
                                            knockBackTemp = 0;
                                        }

                                        //lagTime
                                        controlRandom = UnityEngine.Random.Range(1, 101);
                                        if (controlRandom <= lagProb)
                                        {
                                            if (playerState && playerState.characterType == PlayerState.CharacterType.SWAT)
                                            {
                                                lagTemp = lagTime * (1 + lagTimeBoost * playerState.perkFactor);
                                            }
                                            else
                                            {
                                                lagTemp = lagTime;
                                            }
                                        }
                                        else
                                        {
                                            lagTemp = 0;
                                        }

                                        //reward
                                        if (enemyState.enemyType == EnemyState.EnemyType.Normal)
                                            isSpecialZ = false;
                                        else
                                            isSpecialZ = true;

                                        // elite boost
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.Elite)
                                        {
                                            damage = defaultDamage;
                                            damage *= 1 + damageBoost * playerState.perkFactor;
                                        }
                                        else
                                        {
                                            damage = defaultDamage;
                                        }

                                        //record who did the last hit
                                        if (enemyState.hp > 0 && enemyState.hp - damage <= 0)
                                        {
                                            if (isServerCtrl)
                                            {
                                                enemyState.WriteDamagerData(unitNetID, damage);
                                                haveAssist = enemyState.CheckAssist;

                                                NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, damage,
                                                    knockBackTemp * 0.5f + lagTemp, true, haveAssist, false, isSpecialZ);
                                            }
                                        }
                                        else
                                        {
                                            if (isServerCtrl)
                                            {
                                                enemyState.WriteDamagerData(unitNetID, damage);
                                                NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, damage,
                                                    knockBackTemp * 0.5f + lagTemp, false, haveAssist, false, isSpecialZ);
                                            }
                                        }

                                        if (chainwave)
                                        {
                                            GameObject chain = Instantiate(chainwave, enemyState.transform.position + Vector3.up, Quaternion.identity);
                                            chain.GetComponent<Chainwave>().Initialize(2, damage, lagTemp, unitNetID);
                                            chain.GetComponent<Chainwave>().HittedTarget = enemyState.gameObject;
                                        }

                                        //lifesteal
                                        if (lifeSteal)
                                        {
                                            playerState.LifeSteal();
                                        }

                                        if (incendiaryRounds)
                                        {
                                            if (enemyState.unitSyncScript)
                                            {
                                                enemyState.unitSyncScript.CallRpcLightUpZombie(unitNetID);
                                            }
                                        }

                                        // Knockback for AI hits pushes away from the AI shooter's
                                        // position.
                                        enemyState.ZbUnderAttack(aiSelfPosition, knockBackTemp, lagTemp, damage);

                                        enemyState.ForceSync(hit.collider.GetComponent<RagdollPart>(), aiSelfPosition, damage);
                                    }
                                }

                                if (hit.collider.CompareTag("Environment") || hit.collider.CompareTag("Ground"))
                                {
                                    if (!Physics.Linecast(hit.point, cameraTrans.position, 1 << 11) || DataBase.Commander)
                                    {
                                        objAI = burstEffect.GetObject();
                                        if (objAI)
                                        {
                                            objAI.transform.position = hit.point;
                                            objAI.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                            objAI.SetActive(true);
                                        }

                                        objAI = bulletHole.GetObject();
                                        if (objAI)
                                        {
                                            objAI.transform.position = hit.point + hit.normal * 0.01f;
                                            objAI.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                            objAI.SetActive(true);
                                        }
                                    }
                                }

                                // AI head hits spray two splashes, one facing out along the normal
                                // and one facing back into it.
                                if (hit.collider.CompareTag("HeadCollider"))
                                {
                                    if (!Physics.Linecast(hit.point, cameraTrans.position, 1 << 11) || DataBase.Commander)
                                    {
                                        objAI = bloodSplash.GetObject();
                                        if (objAI)
                                        {
                                            objAI.transform.position = hit.point;
                                            objAI.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
                                            objAI.SetActive(true);
                                        }

                                        objAI = bloodSplash.GetObject();
                                        if (objAI)
                                        {
                                            objAI.transform.position = hit.point;
                                            objAI.transform.rotation = Quaternion.FromToRotation(Vector3.forward, -hit.normal);
                                            objAI.SetActive(true);
                                        }

                                        //decal
                                        BuildDecal(hit.point, hit.normal);
                                    }

                                    if (gameObject.activeInHierarchy)
                                    {
                                        headCollider = hit.collider.GetComponent<HeadCollider>();

                                        //knockback
                                        controlRandom = UnityEngine.Random.Range(1, 101);
                                        if (controlRandom <= knockBackProb)
                                        {
                                            if (playerState && playerState.characterType == PlayerState.CharacterType.Delta)
                                            {
                                                knockBackTemp = knockBack * (1 + knockBackBoost * playerState.perkFactor) * 3;
                                            }
                                            else
                                            {
                                                knockBackTemp = knockBack * 3;
                                            }
                                        }
                                        else
                                        {
                                            knockBackTemp = 0;
                                        }

                                        //lagTime
                                        controlRandom = UnityEngine.Random.Range(1, 101);
                                        if (controlRandom <= lagProb)
                                        {
                                            if (playerState && playerState.characterType == PlayerState.CharacterType.SWAT)
                                            {
                                                lagTemp = lagTime * (1 + lagTimeBoost * playerState.perkFactor) * 2;
                                            }
                                            else
                                            {
                                                lagTemp = lagTime * 2;
                                            }
                                        }
                                        else
                                        {
                                            lagTemp = 0;
                                        }

                                        //reward
                                        if (headCollider.enemyState.enemyType == EnemyState.EnemyType.Normal)
                                            isSpecialZ = false;
                                        else
                                            isSpecialZ = true;

                                        // elite boost
                                        if (playerState && playerState.characterType == PlayerState.CharacterType.Elite)
                                        {
                                            damage = defaultDamage;
                                            damage *= 1 + damageBoost * playerState.perkFactor;
                                        }
                                        else
                                        {
                                            damage = defaultDamage;
                                        }

                                        if (headCollider.enemyState.hp > 0 && headCollider.enemyState.hp - damage * 3 <= 0)
                                        {
                                            if (isServerCtrl)
                                            {
                                                headCollider.enemyState.WriteDamagerData(unitNetID, damage * 3);
                                                haveAssist = headCollider.enemyState.CheckAssist;

                                                NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, headCollider.enemyState.GetAssistPlayerID, headCollider.enemyState.reward, damage * 3,
                                                    knockBackTemp * 0.5f + lagTemp, true, haveAssist, true, isSpecialZ);
                                            }
                                        }
                                        else
                                        {
                                            if (isServerCtrl)
                                            {
                                                headCollider.enemyState.WriteDamagerData(unitNetID, damage * 3);
                                                NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, headCollider.enemyState.GetAssistPlayerID, headCollider.enemyState.reward, damage * 3,
                                                    knockBackTemp * 0.5f + lagTemp, false, haveAssist, true, isSpecialZ);
                                            }
                                        }

                                        if (chainwave)
                                        {
                                            GameObject chain = Instantiate(chainwave, headCollider.enemyState.transform.position + Vector3.up, Quaternion.identity);
                                            chain.GetComponent<Chainwave>().Initialize(2, damage * 3, lagTemp, unitNetID);
                                            chain.GetComponent<Chainwave>().HittedTarget = headCollider.enemyState.gameObject;
                                        }

                                        //lifesteal
                                        if (lifeSteal)
                                        {
                                            playerState.LifeSteal();
                                        }

                                        if (incendiaryRounds)
                                        {
                                            if (headCollider.enemyState.unitSyncScript)
                                            {
                                                headCollider.enemyState.unitSyncScript.CallRpcLightUpZombie(unitNetID);
                                            }
                                        }

                                        headCollider.Damage(aiSelfPosition, knockBackTemp, lagTemp, damage);

                                        headCollider.enemyState.ForceSync(hit.collider.GetComponent<RagdollPart>(), aiSelfPosition, damage);
                                    }
                                }
                            }
                        }
                    }

                    unitAnimator.Play("Hu_Shooting", -1, 0);
                }

                // Every accepted shot widens spread by 0.01 up to accuracyMax. With a cap of 0.02
                // the cap is reached after two shots. With a cap of 0.025 one shot can sit at 0.03
                // before the next call clamps it.
                if(accuracyCurrent < accuracyMax)
                {
                    accuracyCurrent += 0.01f;
                }
                else
                {
                    accuracyCurrent = accuracyMax;
                }
            }

            // Starts a reload once the magazine is empty, including when Fire is called with 0
            // rounds already.
            if (ammo == 0 && !isReloading)
            {
                base.StartCoroutine("Reload");

            }
        }
	}

    /// <summary>
    /// Remote-client shot. It plays all local feedback at once and sends the aim to the server
    /// through NetworkPlayerCtrl. Ammo is left unchanged here; only Fire and Reload change it.
    /// </summary>
    void ClientPlayerFireSim()
    {
        if (isShield)
        {
            return;
        }

        if (!isReloading)
        {
            if (ammo > 0)
            {
                fireCD = fireRate;

                // Projectile guns aim from their launch point and hitscan guns from the camera, so
                // the server replay starts from the same origin.
                if (objectSync)
                {
                    cameraSimPos1 = specialEffect.position;
                }
                else
                {
                    cameraSimPos1 = Camera.main.transform.position;
                }

                // The aim point is two units along the camera's forward axis; Fire's replay builds
                // its ray from these two points.
                cameraSimPos2 = cameraSimPos1 + Camera.main.transform.TransformDirection(Vector3.forward * 2f);

                Ray ray = new Ray(cameraSimPos1, cameraSimPos2 - cameraSimPos1);
                RaycastHit hit;
                EnemyState enemyLocalState;
                // These keep their initial values unless the probe below hits an enemy that has a
                // unitSyncScript.
                NetworkInstanceId enemyNetId = new NetworkInstanceId();
                Vector3 enemyLocalPoint = Vector3.zero;

                // Probes straight ahead with only the enemy mask and no spread. The current spread
                // is sent to the server as a number instead.
                if (Physics.Raycast(ray, out hit, 1000, 33792))
                {
                    if (hit.collider.CompareTag("Enemy"))
                    {
                        enemyLocalState = hit.collider.GetComponent<RagdollPart>().enemyState;
                        if (enemyLocalState.unitSyncScript)
                        {
                            enemyNetId = enemyLocalState.unitSyncScript.GetComponent<NetworkIdentity>().netId;
                            // Stores the hit point in the enemy's local space, so the server can
                            // turn it back into a world point on its own copy of that enemy.
                            enemyLocalPoint = enemyLocalState.transform.InverseTransformPoint(hit.point);
                        }
                    }
                    if (hit.collider.CompareTag("HeadCollider"))
                    {
                        enemyLocalState = hit.collider.GetComponent<HeadCollider>().enemyState;
                        if (enemyLocalState.unitSyncScript)
                        {
                            enemyNetId = enemyLocalState.unitSyncScript.GetComponent<NetworkIdentity>().netId;
                            enemyLocalPoint = enemyLocalState.transform.InverseTransformPoint(hit.point);
                        }
                    }
                }

                // Sends origin, aim point, spread, selected round type, enemy id and local hit
                // point in one command.
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerFire(cameraSimPos1, cameraSimPos2, accuracyCurrent, DataBase.dataBaseScript.roundType, enemyNetId, enemyLocalPoint);

                if (unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
                {
                    playerControl.RecoilForce(recoil);
                }

                if (specialEffect)
                {
                    railObj = railGunEffectPool.GetObject();

                    if (railObj)
                    {
                        railObj.transform.position = specialEffect.position;
                        railObj.transform.rotation = specialEffect.rotation;
                        railObj.SetActive(true);
                    }
                }
                else
                {
                    gunFireObj = gunFirePool.GetObject();
                    gunFireObj.transform.position = gunFireTrans.position;
                    gunFireObj.SetActive(true);
                    fireRotate.Rotate(new Vector3(0, 0, Random.Range(0, 90)));
                }

                // Shells are ejected on every call here, with no local-player check as in Fire.
                if (bulletShellEffect)
                {
                    bulletShellObj = bulletShellPool.GetObject();
                    bulletShellObj.transform.position = bulletShellEffect.position;
                    bulletShellObj.transform.rotation = bulletShellEffect.rotation;
                    bulletShellObj.SetActive(true);
                }

                if (DataBase.dataBaseScript.sound)
                {
                    gunsAudio.FireSound();
                }

                //gatling
                if (gatling)
                {
                    gatlingRatationSpeed = 100;
                }

                unitAnimator.Play("Hu_Shooting", -1, 0);

                if (accuracyCurrent < accuracyMax)
                {
                    accuracyCurrent += 0.01f;
                }
                else
                {
                    accuracyCurrent = accuracyMax;
                }
            }
            else
            {
                // With an empty magazine, the client asks the server to reload instead of
                // shooting.
                if (!isReloading)
                {
                    NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerReload();
                }
            }
        }
    }

    /// <summary>
    /// Same condition as the host's manual reload: not already reloading and the magazine not full.
    /// </summary>
    public void ClientPlayerReloadCheck()
    {
        if (!isReloading && ammo < ammoDefault)
        {
            base.StartCoroutine("Reload");
        }
    }

    /// <summary>
    /// Draws a reported hit without dealing damage. Bullet 0 also plays muzzle flash, sound, barrel
    /// spin and animation, once per shot, but only for guns that do not belong to the local player,
    /// whose own firing code already played them.
    /// </summary>
    public void ClientFireSim(string hitTag, Vector3 hitPos, Vector3 hitNor, byte bullet, byte _roundType)
    {
        if (gameObject)
        {
            if (bullet == 0)
            {
                if (playerState.gameObject != PlayerControl.player)
                {
                    if (specialEffect)
                    {
                        railObj = railGunEffectPool.GetObject();

                        if (railObj)
                        {
                            railObj.transform.position = specialEffect.position;
                            railObj.transform.rotation = specialEffect.rotation;
                            railObj.SetActive(true);
                        }
                    }
                    else
                    {
                        gunFireObj = gunFirePool.GetObject();
                        gunFireObj.transform.position = gunFireTrans.position;
                        gunFireObj.SetActive(true);
                        fireRotate.Rotate(new Vector3(0, 0, Random.Range(0, 90)));
                    }

                    if (DataBase.dataBaseScript.sound)
                    {
                        gunsAudio.FireSound();
                    }

                    //gatling
                    if (gatling)
                    {
                        gatlingRatationSpeed = 100;
                    }

                    unitAnimator.Play("Hu_Shooting", -1, 0);
                }
            }

            // Tracers follow the same rules as in Fire, including round type 5 turning into a
            // random 1 to 4 and the 0.1 s minimum lifetime.
            if (!railGunLine && !objectSync)
            {
                if ((_roundType == 0 && DataBase.dataBaseScript.graphicsLevel > 0) || _roundType != 0)
                {
                    if (_roundType == 5)
                    {
                        _roundType = System.Convert.ToByte(Random.Range(1, 5));
                    }
                    obj = _roundType < tracerList.Count ? tracerList[_roundType].GetObject() : null;

                    if (obj)
                    {
                        bulletTrail = obj.transform;
                        bulletTrail.position = bulletTrailTrans.position;
                        bulletTrail.LookAt(hitPos);

                        //tracer length and lifetime
                        bulletLifeTime = Vector3.Distance(bulletTrail.position, hitPos) / 100;

                        if (bulletLifeTime > 0.1f)
                        {
                            bulletTrail.GetComponent<ObjectDestory>().lifeTime = bulletLifeTime;
                            bulletTrail.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Blood and decals appear only when unobstructed from the camera or in Commander mode.
            // The hitmarker is shown only on non-server peers, for the local player's gun.
            if (hitTag == "Enemy")
            {
                if (!Physics.Linecast(hitPos, cameraTrans.position, 1 << 11) || DataBase.Commander)
                {
                    obj = bloodSplash.GetObject();
                    if (obj)
                    {
                        obj.transform.position = hitPos;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hitNor);
                        obj.SetActive(true);
                    }

                    //decal
                    BuildDecal(hitPos, hitNor);
                }

                //hitmaker
                if (NetworkPlayerCtrl.networkCtrl)
                {
                    if (!NetworkPlayerCtrl.networkCtrl.isServer)
                    {
                        if (playerState.gameObject == PlayerControl.player && PlayerControl.singleton)
                        {
                            PlayerControl.singleton.ShowHitmarker(false);
                        }
                    }
                }
            }

            // The bullet hole here is placed exactly at hitPos, without the 0.01 lift used in
            // Fire.
            if (hitTag == "Environment" || hitTag == "Ground")
            {
                if (!Physics.Linecast(hitPos, cameraTrans.position, 1 << 11) || DataBase.Commander)
                {
                    obj = burstEffect.GetObject();
                    if (obj)
                    {
                        obj.transform.position = hitPos;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hitNor);
                        obj.SetActive(true);
                    }

                    obj = bulletHole.GetObject();
                    if (obj)
                    {
                        obj.transform.position = hitPos;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hitNor);
                        obj.SetActive(true);
                    }
                }
            }

            // Head hits draw the same paired splashes as the AI path, and the hitmarker shows
            // true.
            if (hitTag == "HeadCollider")
            {
                if (!Physics.Linecast(hitPos, cameraTrans.position, 1 << 11) || DataBase.Commander)
                {
                    obj = bloodSplash.GetObject();
                    if (obj)
                    {
                        obj.transform.position = hitPos;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hitNor);
                        obj.SetActive(true);
                    }

                    obj = bloodSplash.GetObject();
                    if (obj)
                    {
                        obj.transform.position = hitPos;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, -hitNor);
                        obj.SetActive(true);
                    }

                    //decal
                    BuildDecal(hitPos, hitNor);
                }

                //hitmaker
                if (NetworkPlayerCtrl.networkCtrl)
                {
                    if (!NetworkPlayerCtrl.networkCtrl.isServer)
                    {
                        if (playerState.gameObject == PlayerControl.player && PlayerControl.singleton)
                        {
                            PlayerControl.singleton.ShowHitmarker(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// After 0.03 s, hides the muzzle object if it is still assigned.
    /// </summary>
    IEnumerator Firefade()
	{
		yield return new WaitForSeconds(0.03f);
		if(gunsFire)
        {
            gunsFire.SetActive(false);
        }
	}

	/// <summary>
	/// Started by name, so ForceStopReload can stop it by name. If the gun is inactive in the
	/// hierarchy it does nothing, and isReloading stays as it was.
	/// </summary>
	IEnumerator Reload()
	{
        if (gameObject.activeInHierarchy)
        {
            // The reload voice line comes from the UnitVoice on the shooter's PlayerState object.
            playerState.gameObject.GetComponent<UnitVoice>().HuReloadSpeak();

            // The local player's reload goes through PlayerControl, while other players' units and
            // AI set the animator's huReload flag directly, and AI also marks the reload on
            // PlayerState.
            if (!aiControlled)
            {
                if (unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
                {
                    playerControl.ReloadAnim();
                }
                else
                {
                    unitAnimator.SetBool("huReload", true);
                }
            }
            else
            {
                if (aiControlled)
                {
                    unitAnimator.SetBool("huReload", true);
                    playerState.SetReloadT();
                }
            }

            // Set after the animation starts; from here until the wait ends, Fire and
            // ClientPlayerFireSim do nothing.
            isReloading = true;

            // The Ranger perk cuts 8% per perkFactor point. A 3 s reload with perkFactor 2 takes 3
            // × 0.84 = 2.52 s.
            if (playerState && playerState.characterType == PlayerState.CharacterType.Ranger)
            {
                realReloadTime = reloadTime * (1 - playerState.perkFactor * 0.08f);
            }
            else
            {
                realReloadTime = reloadTime;
            }

            yield return new WaitForSeconds(realReloadTime);

            // Refills to the full magazine regardless of rounds left; no reserve ammo is counted
            // here.
            ammo = ammoDefault;

            if (!aiControlled)
            {
                if (unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
                {
                    if (ammoDisplay)
                    {
                        ammoDisplay.text = ammo.ToString();
                    }
                    playerControl.ReloadAnimStop();
                }
                else
                {
                    unitAnimator.SetBool("huReload", false);
                }
            }
            else
            {
                if (aiControlled)
                {
                    unitAnimator.SetBool("huReload", false);
                    playerState.SetReloadF();
                }
            }

            // The flag is cleared last, after the UI and animation updates.
            isReloading = false;
        }
	}

    /// <summary>
    /// Cancels a running Reload without refilling. Ammo stays at its value, the reload animation is
    /// reset for whichever kind of unit owns the gun, and firing is allowed again.
    /// </summary>
    public void ForceStopReload()
    {
        StopCoroutine("Reload");

        if (!aiControlled)
        {
            if (unitNetID == NetworkPlayerCtrl.networkCtrl.netID)
            {
                if (ammoDisplay)
                {
                    ammoDisplay.text = ammo.ToString();
                }
                playerControl.ReloadAnimStop();
            }
            else
            {
                unitAnimator.SetBool("huReload", false);
            }
        }
        else
        {
            if (aiControlled)
            {
                unitAnimator.SetBool("huReload", false);
                playerState.SetReloadF();
            }
        }

        isReloading = false;
    }

    /// <summary>
    /// Each call refreshes the shooter and target points that Fire's AI branch reads. Only the
    /// first call while not firing starts the repeating Fire, with the remaining cooldown as its
    /// first delay.
    /// </summary>
    public void AIFire(Vector3 selfPosition, Vector3 enemyPosition)
	{
        aiSelfPosition = selfPosition;
        aiEnemyPosition = enemyPosition;

        if (!aiFiring)
		{
			aiFiring = true;
			InvokeRepeating("Fire", fireCD, fireRate);
		}
	}

	/// <summary>
	/// Cancels only a Fire started through AIFire, tracked by aiFiring.
	/// </summary>
	public void AIFireStop()
	{
		if(aiFiring)
		{
			base.CancelInvoke("Fire");
			aiFiring = false;
		}
	}

	/// <summary>
	/// Switches Fire to its player branch and lets Update read player input for this gun.
	/// </summary>
	public void TurnToPlayerControl()
	{
		aiControlled = false;
	}

	/// <summary>
	/// Switches Fire back to its AI branch; Update then ignores player input for this gun.
	/// </summary>
	public void TurnToAIControl()
	{
		aiControlled = true;
	}

	/// <summary>
	/// Supplies the animator and PlayerState that firing and reloading use, and forces Update to
	/// look up the ammo text and camera again.
	/// </summary>
	public void PlayerStateMessage(Animator animator,PlayerState playerSta)
	{
		unitAnimator = animator;
		playerState = playerSta;

        uiInitaled = false;
    }
    
    /// <summary>
    /// Starts a reload even with a full magazine, as long as none is running and the gun is active.
    /// </summary>
    public void AIReload()
	{
        if(!isReloading && gameObject.activeInHierarchy)
        {
            base.StartCoroutine("Reload");
        }
	}

    /// <summary>
    /// Cancels whichever repeating call the player path would have started, chosen by isServerCtrl,
    /// and clears aiFiring.
    /// </summary>
    public void ForceStopFire()
    {
        if(isServerCtrl)
        {
            aiFiring = false;
            base.CancelInvoke("Fire");
        }
        else
        {
            aiFiring = false;
            base.CancelInvoke("ClientPlayerFireSim");
        }
    }

    /// <summary>
    /// Clears the flag only; a Reload coroutine still waiting will still refill the magazine and
    /// reset the animation when its wait ends.
    /// </summary>
    public void ReloadRefresh()
    {
        isReloading = false;
    }

    /// <summary>
    /// Stops a repeating Fire when this component is disabled.
    /// </summary>
    private void OnDisable()
    {
        base.CancelInvoke("Fire");
    }

    /// <summary>
    /// Places at most one blood decal. It first tries the surface behind the hit, then the floor
    /// below it. Nothing is placed when gore is off or the graphics level is 0.
    /// </summary>
    void BuildDecal(Vector3 hitPos, Vector3 hitNor)
    {
        if (!DataBase.dataBaseScript.bloody)
        {
            return;
        }
        if(DataBase.dataBaseScript.graphicsLevel == 0)
        {
            return;
        }

        // The first ray runs from the hit point against the hit normal, onward past the target,
        // for up to 10 units, against layer 1 << 11 only.
        decalRay.origin = hitPos;
        decalRay.direction = -hitNor;
        if (Physics.Raycast(decalRay, out decalHit, 10, 1 << 11))
        {
            if (!decalHit.collider.CompareTag("AirWall"))
            {
                // Random.Range(0, 3) returns 0, 1 or 2, so the second projector is used one time
                // in three and the first two times in three.
                bloodProjectorRandom = UnityEngine.Random.Range(0, 3);

                if (bloodProjectorRandom == 1)
                {
                    obj = bloodProjector02.GetObject();
                    if (obj)
                    {
                        obj.transform.position = decalHit.point + decalHit.normal * 0.01f;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, decalHit.normal);

                        // The decal is shown only if its own DecalCheck passes; success returns
                        // here, so the floor ray is skipped.
                        if (obj.GetComponent<DecalObject>().DecalCheck)
                        {
                            obj.SetActive(true);
                            return;
                        }
                    }
                }
                else
                {
                    obj = bloodProjector01.GetObject();
                    if (obj)
                    {
                        obj.transform.position = decalHit.point + decalHit.normal * 0.01f;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, decalHit.normal);

                        if (obj.GetComponent<DecalObject>().DecalCheck)
                        {
                            obj.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }



        // Runs when the first ray missed, hit an AirWall, got no pooled decal or failed
        // DecalCheck. It tries straight down within 10 units.
        decalRay.origin = hitPos;
        decalRay.direction = Vector3.down;
        if (Physics.Raycast(decalRay, out decalHit, 10, 1 << 11))
        {
            if (!decalHit.collider.CompareTag("AirWall"))
            {
                bloodProjectorRandom = UnityEngine.Random.Range(0, 3);

                if (bloodProjectorRandom == 1)
                {
                    obj = bloodProjector02.GetObject();
                    if (obj)
                    {
                        obj.transform.position = decalHit.point + decalHit.normal * 0.01f;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, decalHit.normal);

                        if (obj.GetComponent<DecalObject>().DecalCheck)
                        {
                            obj.SetActive(true);
                        }
                    }
                }
                else
                {
                    obj = bloodProjector01.GetObject();
                    if (obj)
                    {
                        obj.transform.position = decalHit.point + decalHit.normal * 0.01f;
                        obj.transform.rotation = Quaternion.FromToRotation(Vector3.forward, decalHit.normal);

                        if (obj.GetComponent<DecalObject>().DecalCheck)
                        {
                            obj.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The enable flag read by Update; player input is ignored while it is false.
    /// </summary>
    public void SetGunState(bool _isEnable)
    {
        isEnable = _isEnable;
    }

    public bool GetGunState
    {
        get
        {
            return isEnable;
        }
    }

    /// <summary>
    /// Enters pickup-detection mode. It freezes Update, shows the gun and magazine, and swaps in
    /// specialMaterial. WeaponUnitDetecting then runs every 0.5 s after a 0.1 s delay.
    /// </summary>
    public void StartWeaponUnitDetect(string _detectWeaponName)
    {
        detectWeaponName = _detectWeaponName;
        unitDetecting = true;
        base.InvokeRepeating("WeaponUnitDetecting", 0.1f, 0.5f);
        GetComponent<MeshRenderer>().enabled = true;

        if (magazine)
        {
            magazine.GetComponent<MeshRenderer>().enabled = true;
        }

        // Saves the current materials before the swap. Reading MeshRenderer.material returns this
        // renderer's own material instance.
        specialMaterialTemp = GetComponent<MeshRenderer>().material;
        GetComponent<MeshRenderer>().material = specialMaterial;

        if (magazine)
        {
            magazineMaterialTemp = magazine.GetComponent<MeshRenderer>().material;
            magazine.GetComponent<MeshRenderer>().material = specialMaterial;
        }
    }

    /// <summary>
    /// Leaves detection mode and stops reporting. The saved materials are restored only if one was
    /// saved; the renderers stay visible.
    /// </summary>
    public void StopWeaponUnitDetect()
    {
        unitDetecting = false;
        gunStandard = null;
        base.CancelInvoke("WeaponUnitDetecting");

        if (specialMaterialTemp)
        {
            GetComponent<MeshRenderer>().material = specialMaterialTemp;

            if (magazine)
            {
                magazine.GetComponent<MeshRenderer>().material = magazineMaterialTemp;
            }
        }
    }

    /// <summary>
    /// Reports this gun to every collider on layer 8 within one unit. It does nothing until
    /// SendGunStandardClass has supplied a GunStandard, and each such collider must carry a
    /// PlayerState.
    /// </summary>
    void WeaponUnitDetecting()
    {
        detectedUnit = Physics.OverlapSphere(transform.position, 1, 1 << 8);
        for (int i = 0; i < detectedUnit.Length; i++)
        {
            if (gunStandard)
            {
                detectedUnit[i].GetComponent<PlayerState>().DetectWeapon(detectWeaponName, gunStandard);
            }
        }
    }

    /// <summary>
    /// Supplies the GunStandard passed along to nearby units during detection; StopWeaponUnitDetect
    /// clears it.
    /// </summary>
    public void SendGunStandardClass(GunStandard _gunStandard)
    {
        gunStandard = _gunStandard;
    }
}
