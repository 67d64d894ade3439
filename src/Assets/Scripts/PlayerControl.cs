/*
 * Drives the local player's camera, input and HUD in three roles picked by the DataBase flags: a
 * soldier who takes over a networked unit or flies a free observer, and a human or zombie
 * commander who pans a top-down camera and orders groups. Start sets up the camera and UI for the
 * role and schedules repeating network requests. Update returns early when the game has ended or
 * not started, handles Escape, and runs PcControl or MobileControl only while DataBase.cursorMenus
 * is zero. LateUpdate then makes the camera follow the unit, zombie or observer and sends changed
 * state to the server. Taking a unit runs through ReplaceAIUnit or SoldierControl and then
 * CreatUnitDelay, and death goes back to an observer through CreatObserver.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.AI;
public class PlayerControl : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so whichever instance woke last is the one other scripts reach.
	/// </summary>
	public static PlayerControl singleton;

	/// <summary>
	/// True from the end of CreatUnitDelay until ExitControl or DeadExitControl; LateUpdate, Update
	/// and both control methods branch on it.
	/// </summary>
	public static bool soldierControlled;
	/// <summary>
	/// Set by ZombieControlDelay half a second after ZombieControl and cleared by
	/// ZombieDeadExitControl.
	/// </summary>
	public static bool zombieControlled;
	/// <summary>
	/// Set by Fire and FireSec only while aiming with a non-shield weapon, and cleared by StopFire,
	/// ExitControl and DeadExitControl.
	/// </summary>
	public static bool fired;
	/// <summary>
	/// Reload sets this; nothing in this class clears it.
	/// </summary>
	public static bool reload;
	/// <summary>
	/// Recomputed on every spawn, weapon switch and weapon replace; when aiming it is passed to
	/// CameraCollider.SniperAimSwitch.
	/// </summary>
	public static bool isSniper;
	/// <summary>
	/// The soldier object under control, or null while observing. It is static, so Start resets it
	/// and other scripts read it.
	/// </summary>
	public static GameObject player;

	public GameObject cameraObj;
	public GameObject spawnGroup;

	public GameObject crossHair;
	public GameObject redPoint;
	public GameObject fire;
	public GameObject fire2;
	public GameObject aim;
	public GameObject gun;
	public GameObject enemyType;
	public GameObject enemyHP;

	public GameObject playerHP;
	public GameObject attention;
	public GameObject exit;
	public GameObject moveUI;
	public GameObject moveLimitUI;

	public GameObject groupCtrlUI;
	public GameObject baseCtrlUI;
	public GameObject consoleUI;
	public GameObject groupAIText;

	public GameObject damagedUI;
	public GameObject mucusedUI;
	public GameObject coordinate;
	public GameObject zombieAtkUI;
	public GameObject zombieSpitUI;

	public GameObject nukeEffectUI;
	public GameObject hitmarkerUI;
	public GameObject mvpObstacleUI;

	public GunSelect gunSelect;

	public GameObject unitSync;
	public GameObject grenadeSync;
	public GameObject spawner;
	public GameObject obstacleSync;
	public Transform originalSpawnPos;
	public GameObject observerObj;
	public GameObject[] observerButtons;
	public GameObject[] soldierButtons;
	/// <summary>
	/// Used as bounds, not as a rectangle: x is the minimum world X, y the maximum X, width the
	/// minimum Z and height the maximum Z. Both commander panning and the return to the global view
	/// clamp against these four values.
	/// </summary>
	public Rect cameraMoveRect;
	[HideInInspector] public bool isServerCtrl; //for server;
    private GameObject soldier;
    private GameObject selectedUI;
    private GameObject dataBase;
    private GameObject grenade;
    private GameObject unitObj;

    private Transform playerTransform;
    private Transform cameraTransform;
    private Transform moveUItransform;

	private CharacterController controller;
	private Animator animator;

    private Vector3 currentPositionNor = Vector3.zero;
    private Vector3 pcMovePos = Vector3.zero;
    private Vector3 pcMovePosNor = Vector3.zero;

    private Vector2 touchPosition;
    private Vector2 touchPositionRotate;
    private Vector2 currentPosition;
    private Vector2 currentPositionRotate;
    private Vector2 moveUIfirstPos;
    private Vector2 moveUIoriginalPos;
    private Vector2 cmdFirstTouchPos;

    private Camera cameraComponent;

    private int touchIndex;
    /// <summary>
    /// Last movement animation chosen: 0 none, 1 forward (walk or run), 2 left strafe, 3 right
    /// strafe, 4 back. It lets the control methods skip setting the same animator bools again.
    /// </summary>
    private int animState;
    /// <summary>
    /// Counts RecoilReturning ticks and stops the repeat once it reaches recoilA.
    /// </summary>
    private int returnLimit;
    /// <summary>
    /// One slot per weapon in WeaponsManager. It is used as a one-hot choice: every slot is 0
    /// except the chosen build or weapon, which is 1.
    /// </summary>
    private int[] buildings;

    /// <summary>
    /// Number of 0.2 degree return steps needed to undo a recoil kick; see RecoilForce.
    /// </summary>
    private float recoilA;
    /// <summary>
    /// Offsets from the followed transform, added in LateUpdate. DetailSwitch lerps them to (0,
    /// 2.3, 0) when it enters the detail view.
    /// </summary>
    private float followOffsetX;
    private float followOffsetY = 2.1f;
    private float followOffsetZ;
    /// <summary>
    /// Offsets captured when a transition phase starts, used as the lerp start values.
    /// </summary>
    private float offsetTempX;
    private float offsetTempY;
    private float offsetTempZ;
    /// <summary>
    /// Camera Euler angles captured when a rotation phase starts, used as the lerp start values.
    /// </summary>
    private float rotateTempX;
    private float rotateTempY;
    private float rotateTempZ;
    /// <summary>
    /// Time.time when the current transition phase started. Each Lerp uses Time.time minus this as
    /// t, so every phase finishes after one second, inside the 1.1 second coroutine waits.
    /// </summary>
    private float lerpTime;
    /// <summary>
    /// Clamped X and Z the commander camera returns to when it leaves the detail view; set in
    /// DetailSwitch and reused in GlobalCoroutine.
    /// </summary>
    private float toGlobalX;
    private float toGlobalZ;
    /// <summary>
    /// HP seen on the previous frame; a lower value this frame triggers the damage flash in Update.
    /// </summary>
    private float playerHpCurrent = 100f;
    private float pcMouseRotX;
    private float pcMouseRotY;

    /// <summary>
    /// Set by Fire and cleared when the stick is released. While it is true, MobileControl skips
    /// the soldier movement stick.
    /// </summary>
    private bool fireTouched;
    /// <summary>
    /// True from the first frame of the detail transition until it is left, so LateUpdate follows
    /// the group even during the zoom-in.
    /// </summary>
    private bool detailControl;
    /// <summary>
    /// Phase flags for the entry (1 and 2) and return (the toGlobal pair) transitions; each is on
    /// for one 1.1 second coroutine step.
    /// </summary>
    private bool toDetailControl1;
    private bool toDetailControl2;
    /// <summary>
    /// One-shot setup flags. DetailSwitch clears each one on the first frame of its phase, and the
    /// coroutines set them again for the next transition.
    /// </summary>
    private bool toDetailInitial1 = true;
    private bool toDetailInitial2 = true;
    /// <summary>
    /// True while any transition runs. It blocks commander input and a second toggle of
    /// StartDetailControl.
    /// </summary>
    private bool detailInitializing;
    /// <summary>
    /// True only after the entry transition has fully finished; it selects rotate mode over pan
    /// mode in commander input and lets FollowUpdate retarget.
    /// </summary>
    private bool detailControling;
    private bool toGlobalControl1;
    private bool toGlobalControl2;
    private bool toGlobalInitial1 = true;
    private bool toGlobalInitial2 = true;
    /// <summary>
    /// Makes the first move frame of a commander drag take its own position as the reference, so
    /// the drag does not jump.
    /// </summary>
    private bool firstTouchDetail = true;
    /// <summary>
    /// Set when the commander drag goes more than 10 pixels; a release after that is treated as a
    /// drag, not a tap order.
    /// </summary>
    private bool isTouchMoved;
    /// <summary>
    /// Set when the press began over a UI element; a release then sends no move order unless a
    /// deploy is being dropped.
    /// </summary>
    private bool isPointerOverGo;
    /// <summary>
    /// Makes Exit run only once.
    /// </summary>
    private bool haveExited;
    /// <summary>
    /// Cleared when a press starts on a UI element not tagged GroupUI, so dragging on buttons does
    /// not move the camera; reset on release and after transitions.
    /// </summary>
    private bool cmdMoveEnable = true;
    private bool aimPressing;
    private bool item01Pressing;
    private bool item02Pressing;
    /// <summary>
    /// PC Escape toggle: true while the exit menu counts as one open menu in cursorMenus.
    /// </summary>
    private bool hadPushEsc;
    private bool mouseMoved;
    private bool mouseHadPush;
    /// <summary>
    /// cmdDeployStart is set by CommanderDeployStart and cleared on release. cmdDepolyAble is
    /// cleared by CommanderDeployEnter and set by CommanderDeployExit. Both must be true for a
    /// release to count as a drop and for the coordinate marker to show.
    /// </summary>
    private bool cmdDeployStart;
    private bool cmdDepolyAble;
    /// <summary>
    /// False until the first look delta of a touch. That delta is normalized to length one and
    /// later ones are used raw.
    /// </summary>
    private bool firstDetla;
    /// <summary>
    /// Edge-detection latches so a held key triggers weapon switch or replace only once per press.
    /// </summary>
    private bool switchPressing;
    private bool replacePressing;

    private Ray ray;
    private Ray hpCheck;
    private RaycastHit hit;
    private RaycastHit hitHP;
    private RaycastHit spitHit;

    private Vector3 unitPos = Vector3.zero;
    private Quaternion unitRot = Quaternion.identity;


    private Text hpDisplay;
    private Text enemyHpDisplay;
    private Text enemyTypeDisplay;
    private Image enemyHpImage;

    private PlayerState playerState;

    private ObjectPool groupUIDisplay;

    private float animLookDir;
    private bool animWalk;
    private bool animWalkLeft;
    private bool animWalkRight;
    private bool animWalkBack;
    private bool animRun;
    private bool animAimming;
    private bool animMelee;
    private int randomValue;
    private Vector3 spawnPos;
    private UnitSync firstUnitSync;
    private CameraCollider cameraCollider;
    private Transform redPointTrans;
    private Vector3 redPointOriginPos;
    private Vector3 redPointOffset;
    /// <summary>
    /// Random direction in degrees and distance in pixels of the last red-dot kick, and the
    /// Time.time of that kick.
    /// </summary>
    private short redPointrandomAngle;
    private float redPointrandomRange;
    private float redPointTimeOrigin;
    private Transform coordinateTrans;
    /// <summary>
    /// Build-button cooldown scripts. They are only found for the human commander, and
    /// CommanderDeployStart and the deploy release index them by build type.
    /// </summary>
    private Cooling[] coolingScripts;
    private int cooldownButton;
    private RagdollPart ragdollPart;
    private Transform crossHairTrans;
    private Vector3 crossHairOriginScale;
    private ObjectPool cmdFxUI;
    private Transform mainCameraTrans;
    private Transform observerTrans;
    private Rigidbody observerRigid;
    public GameObject unitSpawnMenu;
    public GameObject rulesMenu;
    public Text humanAmountUI;
    public Text zombieAmountUI;
    private Vector3 spawnPlayerCtlUnitPos;
    private UnitSync unitSyncScript;
    /// <summary>
    /// Weapon name the next ReplaceWeapon asks for; ShowReplaceWeaponUI overwrites it.
    /// </summary>
    private string replaceTarget = "UMP45";
    public GameObject replaceWeaponUI;
    /// <summary>
    /// True for 0.5 seconds after ReplaceWeapon, which ignores presses until ReplaceCD clears it.
    /// </summary>
    private bool replaceCd;
    /// <summary>
    /// Copied each frame from PlayerState.GetCatch. While it is true, firing, reloading, throwing,
    /// switching and moving are all blocked and the camera shakes.
    /// </summary>
    private bool playerCatched;
    /// <summary>
    /// Escape presses less than 0.5 seconds apart; five in a row hides the whole player canvas.
    /// </summary>
    private int escClickTime;
    private bool isRecordMode;
    /// <summary>
    /// Set through SetWeaponAllocated; the repeating replace requests are only sent while it is
    /// true.
    /// </summary>
    private bool weaponAllocated;
    /// <summary>
    /// Random local camera angle the shake eases toward while caught; a new one is picked once the
    /// camera gets within 0.1.
    /// </summary>
    private Vector3 cameraShakeTargetV3 = Vector3.zero;

    //client controll zombie;
    private Transform zombieTrans; 
    /// <summary>
    /// Scratch results for the zombie move target search in both control methods.
    /// </summary>
    private NavMeshHit navHitZb;
    private NavMeshHit sampleHitZb;
    private RaycastHit rayHitZb;
    private Vector3 zombieRayPos;
    private Vector3 zombieTargetPos;
    private Vector3 zombieTargetPosTmp;
    /// <summary>
    /// Cleared every 0.1 seconds by ResetZombieMoveCD, so a new zombie target is computed at most
    /// ten times a second.
    /// </summary>
    private bool zombieMoveCd;
    /// <summary>
    /// Accumulated pitch and yaw for the zombie and observer cameras, with pitch clamped to plus or
    /// minus 90 degrees.
    /// </summary>
    private Vector3 selfEulerAngle = Vector3.zero;
    private EnemyState clientEnemyState;
    /// <summary>
    /// Set for 1.5 seconds after an attack or 2 seconds after a spit; on a client it suppresses
    /// local movement prediction in SendZombieTargetPosToServer.
    /// </summary>
    private bool clientPlayerMoveCD;

    //hitmarker
    private Transform hitmarkTrans;
    private Vector3 hitmarkOriginScale;
    /// <summary>
    /// Set to 1.2 by ShowHitmarker and lowered by 0.05 each frame in HitmarkerReturn until it
    /// reaches 0.
    /// </summary>
    private float hitmarkScaleFactor;
    private Image hitmarkImage;
    private Color hitmarkDefaultColor;
    /// <summary>
    /// Static, so its last value carries over; Start overwrites it on Android and Windows only and
    /// leaves other platforms at their current value.
    /// </summary>
    public static float sightSpeed = 10.0f;

    // Use this for initialization 
    void Awake () {
		singleton = this;
	}

	void Start() {
		// Soldier role: uses the player canvas and hides the commander UI.
		if (DataBase.Soldier) {
			
			cameraObj.SetActive (true);
			cameraTransform = cameraObj.transform;
			cameraComponent = cameraTransform.Find ("Main Camera").GetComponent<Camera> ();

			enemyHpDisplay = GameObject.Find ("/Player/Canvas/SoldierUI/EnemyHP").GetComponent<Text> ();
			enemyHpImage = GameObject.Find ("/Player/Canvas/SoldierUI/EnemyHP/HPImageE").GetComponent<Image> ();
			enemyTypeDisplay = enemyType.GetComponent<Text> ();
			GameObject.Find ("/Player/Canvas/CommanderUI").SetActive (false);
			DataBase.selfCamp = "Human";
			// Sized to the weapon list so SpawnUnit can mark one weapon as chosen.
			buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];

            redPointTrans = redPoint.transform;
			// Screen-space rest positions and scales, captured once; recoil and hitmarker effects
			// are offset from them and eased back to them.
			redPointOriginPos = redPointTrans.position;
            crossHairTrans = crossHair.transform;
            crossHairOriginScale = crossHairTrans.localScale;
            hitmarkTrans = hitmarkerUI.transform;
            hitmarkOriginScale = hitmarkTrans.localScale;
            hitmarkImage = hitmarkerUI.GetComponent<Image>();
            hitmarkDefaultColor = hitmarkImage.color;
            mainCameraTrans = cameraTransform.Find("Main Camera").GetComponent<Camera>().transform;
			// Repeating client jobs: replace requests every 2 seconds, the zombie move throttle
			// every 0.1 seconds, the server-side speed check each second and the MVP obstacle
			// button each second.
			if (!DataBase.dataBaseScript.gameServer) {
				InvokeRepeating ("ReplaceAIRequest", 3f, 2f);
                InvokeRepeating("ReplaceZombieRequest", 4f, 2f);
                InvokeRepeating("ResetZombieMoveCD", 0.1f, 0.1f);
                InvokeRepeating("SpeedHackCheck", 5f, 1f);
                InvokeRepeating("CheckObstacleAccess", 1f, 1f);
			}
		} else if (DataBase.Commander) {
			
			// Commander camera: 15 units above the spawn point, pitched 60 degrees down, with the
			// inner camera pulled back and to the side, and culling mask -1, which renders every
			// layer.
			cameraObj.SetActive (true);
			cameraTransform = cameraObj.transform;
			cameraComponent = cameraTransform.Find ("Main Camera").GetComponent<Camera> ();
			cameraTransform.Find ("Main Camera").transform.localPosition = new Vector3 (0.6f, 0, -2);
			cameraTransform.position = new Vector3 (originalSpawnPos.position.x, 15, originalSpawnPos.position.z);
			cameraTransform.Rotate (60,0,0);
			cameraComponent.cullingMask = -1;
			GameObject.Find ("/Canvas/SoldierUI").SetActive (false);
			groupUIDisplay = GameObject.Find ("/ObjectPool/GroupHu").GetComponent<ObjectPool> ();
            cmdFxUI = GameObject.Find("/ObjectPool/CmdFxUI").GetComponent<ObjectPool>();

            DataBase.selfCamp = "Human";

			buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];

			// Waits 0.1 seconds before refreshing the commander weapon list.
			Invoke ("CommanderGunRefreshDelay", 0.1f);
            coordinateTrans = coordinate.transform;
            coolingScripts = GameObject.Find("/Canvas/CommanderUI/Base/BuildMenu/Buttons").GetComponentsInChildren<Cooling>();
		}
		else if (DataBase.CommanderZom) {
		
			// Same camera setup as the human commander, but for the zombie side; no cooling
			// scripts are looked up.
			cameraObj.SetActive (true);
			cameraTransform = cameraObj.transform;
            cameraComponent = cameraTransform.Find ("Main Camera").GetComponent<Camera> ();
			cameraTransform.Find ("Main Camera").transform.localPosition = new Vector3 (0.6f, 0, -2);
			cameraTransform.position = new Vector3 (originalSpawnPos.position.x, 15, originalSpawnPos.position.z);
			cameraTransform.Rotate (60,0,0);
			cameraComponent.cullingMask = -1;
			GameObject.Find ("/Canvas/SoldierUI").SetActive (false);
			groupUIDisplay = GameObject.Find ("/ObjectPool/ZbGroup").GetComponent<ObjectPool> ();
            cmdFxUI = GameObject.Find("/ObjectPool/CmdFxUI").GetComponent<ObjectPool>();

            DataBase.selfCamp = "Zombie";

            buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];

			Invoke ("CommanderGunRefreshDelay", 0.1f);
            coordinateTrans = coordinate.transform;
        }

        dataBase = GameObject.Find ("DataBase");
		moveUItransform = moveUI.transform;
		moveUIoriginalPos = moveUItransform.position;

		// With auto fire on, the manual fire buttons stay hidden.
		if (DataBase.dataBaseScript.autoFire) {
			fire.SetActive (false);
			fire2.SetActive (false);	
		}
		cameraCollider = cameraTransform.Find ("Main Camera").GetComponent<CameraCollider> ();
		// The first observer is created 0.1 seconds after Start, at originalSpawnPos.
		Invoke ("InitializeObserver", 0.1f);
		// Reports the camera position to the server twice a second once everyone is ready.
		InvokeRepeating ("SetPlayerPosition", 1f, 0.5f);

        // These statics outlive the scene, so stale values from an earlier match are cleared here.
        soldierControlled = false;
        zombieControlled = false;
		fired = false;
		reload = false;
		isSniper = false;
		player = null;

		// Look speed scales with the saved sensitivity, 20 times on Android and 200 times on
		// Windows; for example, sensitivity 0.5 gives 10 or 100. CameraCollider gets the same
		// value as its default.
		if (Application.platform == RuntimePlatform.Android) {
			sightSpeed = 20f * DataBase.dataBaseScript.sensitivity;
			cameraCollider.defaultSightSpeed = sightSpeed;
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
			sightSpeed = 200f * DataBase.dataBaseScript.sensitivity;
			cameraCollider.defaultSightSpeed = sightSpeed;
		}
	}
	
	/// <summary>
	/// Camera follow happens after all Update calls, so it uses this frame's final unit position.
	/// </summary>
	void LateUpdate () {
		if (soldierControlled || detailControl) {
			if (playerTransform) {
				// The camera takes the body's yaw but keeps its own pitch, so mouse or touch pitch
				// and recoil stay on the camera.
				cameraTransform.position = new Vector3 (playerTransform.position.x + followOffsetX, playerTransform.position.y + followOffsetY, playerTransform.position.z + followOffsetZ);
                cameraTransform.eulerAngles = new Vector3(cameraTransform.eulerAngles.x, playerTransform.eulerAngles.y,cameraTransform.eulerAngles.z);
						
			}
		}
        if (zombieControlled)
        {
            if (zombieTrans)
            {
                // Only the zombie's position is followed; the zombie camera rotation comes from
                // selfEulerAngle in the control methods.
                cameraTransform.position = new Vector3(zombieTrans.position.x + followOffsetX, zombieTrans.position.y + followOffsetY, zombieTrans.position.z + followOffsetZ);
            }
        }
        if (DataBase.Soldier) {
			if (!soldierControlled && !zombieControlled) {
				if (observerTrans) {
					// While a soldier-role player controls nothing, the camera sits exactly on the
					// observer rigidbody.
					cameraTransform.position = new Vector3 (observerTrans.position.x , observerTrans.position.y , observerTrans.position.z);
				}
			}
		}
        if (soldierControlled)
        {
            // The server is sent only the values that changed since the last send; see the two
            // methods called here.
            ClientPlayerInfoSendToServer();
        }
        if (zombieControlled)
        {
            SendZombieTargetPosToServer();
        }
    }
	
	void Update () {
		// After the game ends or before it starts, no input, transitions or HUD effects run.
		if (GameEnd.endScript.isEnded) {
			return;
		}

        if (!DataTemp.dataTemp.hasStarted)
        {
            return;
        }
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {

			// Record-mode trace: presses 1, 3 and 5 open the exit menu and 2 and 4 close it, so
			// after the fifth, cursorMenus is up by one. The fifth press also hides the canvas and
			// subtracts one, so input works again with the canvas gone. The next Escape shows the
			// canvas and adds one, and the exit menu is still showing.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (isRecordMode) {
					GameObject.Find ("/Player/Canvas").GetComponent<Canvas> ().enabled = true;
					isRecordMode = false;
					DataBase.dataBaseScript.cursorMenus++;
				} else {
                    if (hadPushEsc)
                    {
                        DataBase.dataBaseScript.cursorMenus--;
                        hadPushEsc = false;
                        exit.SetActive(false);
                    }
                    else
                    {
                        DataBase.dataBaseScript.cursorMenus++;
                        hadPushEsc = true;
                        exit.SetActive(true);
                    }
                    escClickTime++;
					if (escClickTime >= 5) {
						GameObject.Find ("/Player/Canvas").GetComponent<Canvas> ().enabled = false;
						isRecordMode = true;
						DataBase.dataBaseScript.cursorMenus--;
					}
					// Each press restarts the 0.5 second window; a slower press resets the count
					// to 0.
					CancelInvoke ("ResetEscClickTime");
					Invoke ("ResetEscClickTime", 0.5f);
				}
			}

			// cursorMenus counts open menus; input only runs at zero. Otherwise firing stops and
			// all walk and run bools clear, so the unit does not keep moving behind a menu.
			if (DataBase.dataBaseScript.cursorMenus == 0) {
				PcControl ();
			} else {
				if (player) {
					StopFire ();
					animator.SetBool ("huWalkShake", false);
					animator.SetBool ("walk", false);
					animator.SetBool ("walkRight", false);
					animator.SetBool ("walkBack", false);
					animator.SetBool ("walkLeft", false);
					animator.SetBool ("run", false);
				}
				if (observerTrans) {
					observerRigid.velocity = Vector3.zero;
				}
			}
			if (DataBase.dataBaseScript.cursorMenus == 0) {
			
				// The cursor is hidden only while no menu is open.
				Cursor.visible = false;
			} else {
			
				Cursor.visible = true;
			}
		}

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {

			// On mobile Escape only opens the exit menu; it adds to cursorMenus only if the menu
			// was not already active, and closing goes through ExitBack.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (isRecordMode) {
					GameObject.Find ("/Player/Canvas").GetComponent<Canvas> ().enabled = true;
					isRecordMode = false;
					DataBase.dataBaseScript.cursorMenus++;
				} else {
                    if (!exit.activeInHierarchy)
                    {
                        DataBase.dataBaseScript.cursorMenus++;
                    }
					
					exit.SetActive (true);
					escClickTime++;
					if (escClickTime >= 5) {
						GameObject.Find ("/Player/Canvas").GetComponent<Canvas> ().enabled = false;
						isRecordMode = true;
						DataBase.dataBaseScript.cursorMenus--;
					}
					CancelInvoke ("ResetEscClickTime");
					Invoke ("ResetEscClickTime", 0.5f);
				}
			}
			if (DataBase.dataBaseScript.cursorMenus == 0) {
				MobileControl ();
			} else {
				if (player) {
					StopFire ();
					animator.SetBool ("huWalkShake", false);
					animator.SetBool ("walk", false);
					animator.SetBool ("walkRight", false);
					animator.SetBool ("walkBack", false);
					animator.SetBool ("walkLeft", false);
					animator.SetBool ("run", false);
				}
				if (observerTrans) {
					observerRigid.velocity = Vector3.zero;
				}
			}
		}

		// Runs every frame; it only does work while a detail or global transition flag is set.
		DetailSwitch ();
		if (playerState) {
			if (soldierControlled) {
				// Any HP drop since last frame shows the damage overlay. Restarting the coroutine
				// by name stops an earlier hide, so repeated hits keep the overlay up.
				if(playerState.hp < playerHpCurrent){
					damagedUI.SetActive (true);
                    SoundEffects.singleton.PlaySoundEffect("damaged");
                    StopCoroutine ("DamagedUIDisable");
					StartCoroutine ("DamagedUIDisable");
				}
				playerHpCurrent = playerState.hp;
			}
		}
		// Per-frame soldier HUD and camera effects: red-dot and crosshair recovery, run speed and
		// FOV, catch pinning, hitmarker fade.
		if (DataBase.Soldier) {
            RedPointReturn();
            CrossHairReturn();
            RunEffect();
            CheckPlayerCatched();
            HitmarkerReturn();
        }

        CommanderDeployUI();
	}

    /// <summary>
    /// Called every 2 seconds. A host only asks when free unit spawning is off, and a client asks
    /// whenever a weapon has been allocated; the server decides whether an AI unit is handed over.
    /// </summary>
    private void ReplaceAIRequest()
    {
        if (NetworkPlayerCtrl.networkCtrl)
        {
            if (NetworkPlayerCtrl.networkCtrl.isServer)
            {
                if (!RulesMenu.singleton.freeSpawnUnit && weaponAllocated)
                {
                    NetworkPlayerCtrl.networkCtrl.CallCmdPlayerReplaceAIRequest(NetworkPlayerCtrl.networkCtrl.netId);
                }
            }
            else
            {
                if (weaponAllocated)
                {
                    NetworkPlayerCtrl.networkCtrl.CallCmdPlayerReplaceAIRequest(NetworkPlayerCtrl.networkCtrl.netId);
                }
            }

        }
    }

    /// <summary>
    /// Zombie version of the replace request, with the same host and client conditions.
    /// </summary>
    private void ReplaceZombieRequest()
    {
        if (NetworkPlayerCtrl.networkCtrl)
        {
            if (NetworkPlayerCtrl.networkCtrl.isServer)
            {
                if (!RulesMenu.singleton.freeSpawnUnit && weaponAllocated)
                {
                    NetworkPlayerCtrl.networkCtrl.CallCmdPlayerReplaceZombieRequest(NetworkPlayerCtrl.networkCtrl.netId);
                }
            }
            else
            {
                if (weaponAllocated)
                {
                    NetworkPlayerCtrl.networkCtrl.CallCmdPlayerReplaceZombieRequest(NetworkPlayerCtrl.networkCtrl.netId);
                }
            }

        }
    }

    /// <summary>
    /// Only non-host clients send the check, once a second, with their network id; the host sends
    /// nothing.
    /// </summary>
    private void SpeedHackCheck()
    {
        if (NetworkPlayerCtrl.networkCtrl)
        {
            if (!NetworkPlayerCtrl.networkCtrl.isServer)
            {
                NetworkPlayerCtrl.networkCtrl.CallCmdSpeedHackCheck(NetworkPlayerCtrl.networkCtrl.netId);
            }
                
        }
    }

	/// <summary>
	/// Spawns the player-controlled soldier with the primary and secondary weapons chosen in
	/// WeaponAllocateMenu; the sniper flag comes from the primary weapon's name. The host builds
	/// the UnitSync object itself, and a client sends the same data in one command.
	/// </summary>
	public void ReplaceAIUnit(Vector3 startPos , float resistance , byte specificity,string primaryW,string secondaryW){
        if (CheckReplaceAISniper(WeaponsManager.weaponsManagerScript.weapons[WeaponAllocateMenu.singleton.PrimaryIndex].name))
        {
            isSniper = true;
        }
        else
        {
            isSniper = false;
        }
        if (isServerCtrl){
			unitObj = Instantiate (unitSync);
			NetworkServer.Spawn (unitObj);
			unitSyncScript = unitObj.GetComponent<UnitSync> ();
			// Network-synced fields and RPCs set up the unit on every peer before CreatUnitDelay
			// takes control of it.
			unitSyncScript.NetworkselectedGun = WeaponsManager.weaponsManagerScript.weapons[WeaponAllocateMenu.singleton.PrimaryIndex].name;
			unitSyncScript.NetworksecondaryGun = WeaponsManager.weaponsManagerScript.weapons[WeaponAllocateMenu.singleton.SecondaryIndex].name;
            unitSyncScript.startPos = startPos;
            unitSyncScript.CallRpcSetStartPos(startPos);
            unitSyncScript.NetworkisPlayerObj = true;
            unitSyncScript.unitNetID = NetworkPlayerCtrl.networkCtrl.netID;
            unitSyncScript.CallRpcSetNetID(NetworkPlayerCtrl.networkCtrl.netID);
            unitSyncScript.NetworkplayerName = DataBase.playerName;
			// The menu's resistance factor is scaled by 0.1, so a factor of 7 is sent as 0.7.
			unitSyncScript.SendSpawnData (WeaponAllocateMenu.singleton.ResistanceFactor * 0.1f);
			unitSyncScript.SendSpecificityInfo (DataBase.dataBaseScript.humanSkin);
            unitSyncScript.CallRpcSetPerkFactor(WeaponAllocateMenu.singleton.PerkFactor);
            // When an AI unit is being replaced, it is killed with overwhelming damage and moved
            // to the origin. Otherwise the AI's human total is lowered by one, so the new unit
            // counts as one of its humans.
            if (DataTemp.dataTemp.replacingController) {
                DataTemp.dataTemp.replacingController.Damaged(1000000f);
                DataTemp.dataTemp.replacingController.gameObject.transform.position = Vector3.zero;
                DataTemp.dataTemp.replacingController = null;
            }
            else {
                AISystem.aiSystemSript.aiMain.SetHumanTotalAmount = AISystem.aiSystemSript.aiMain.GetHumanTotalAmount - 1;
                
            }
            if (DataTemp.dataTemp)
            {
                DataTemp.dataTemp.SetAlive(NetworkPlayerCtrl.networkCtrl.netId, true);
            } 
            // The unit's body is created by UnitSync, so control is taken after a short delay.
            StartCoroutine (CreatUnitDelay (0.1f));
		} else {
            NetworkPlayerCtrl.networkCtrl.CallCmdStartTpsPlayer(WeaponsManager.weaponsManagerScript.weapons[WeaponAllocateMenu.singleton.PrimaryIndex].name, WeaponsManager.weaponsManagerScript.weapons[WeaponAllocateMenu.singleton.SecondaryIndex].name, startPos, DataBase.playerName, WeaponAllocateMenu.singleton.ResistanceFactor * 0.1f, DataBase.dataBaseScript.humanSkin,WeaponAllocateMenu.singleton.PerkFactor);
			StartCoroutine (CreatUnitDelay (0.1f));
		}
	}

    /// <summary>
    /// Spawns a player-controlled soldier from UnitSpawnMenu's weapon and resistance values with a
    /// fixed perk factor of 5, and always lowers the AI human total by one.
    /// </summary>
    public void SoldierControl(Vector3 spawnPos) {

		if (isServerCtrl){
			unitObj = Instantiate (unitSync);
			NetworkServer.Spawn (unitObj);
			unitSyncScript = unitObj.GetComponent<UnitSync> ();
            unitSyncScript.NetworkselectedGun = WeaponsManager.weaponsManagerScript.weapons[UnitSpawnMenu.unitSpawnMenuScript.weapon].name;
			unitSyncScript.NetworksecondaryGun = WeaponsManager.weaponsManagerScript.weapons[UnitSpawnMenu.unitSpawnMenuScript.weaponSec].name;
			unitSyncScript.startPos = spawnPos;
            unitSyncScript.CallRpcSetStartPos(spawnPos);
            unitSyncScript.NetworkisPlayerObj = true;
            unitSyncScript.unitNetID = NetworkPlayerCtrl.networkCtrl.netID;
            unitSyncScript.CallRpcSetNetID(NetworkPlayerCtrl.networkCtrl.netID);
            unitSyncScript.NetworkplayerName = DataBase.playerName;
			unitSyncScript.SendSpawnData (UnitSpawnMenu.unitSpawnMenuScript.resistance);
			unitSyncScript.SendSpecificityInfo (DataBase.dataBaseScript.humanSkin);
            unitSyncScript.CallRpcSetPerkFactor(5);
			AISystem.aiSystemSript.aiMain.SetHumanTotalAmount = AISystem.aiSystemSript.aiMain.GetHumanTotalAmount - 1;
            if (DataTemp.dataTemp)
            {
                DataTemp.dataTemp.SetAlive(NetworkPlayerCtrl.networkCtrl.netId, true);
            } 
            StartCoroutine (CreatUnitDelay (0.1f));
		} else {
            NetworkPlayerCtrl.networkCtrl.CallCmdStartTpsPlayer(WeaponsManager.weaponsManagerScript.weapons[UnitSpawnMenu.unitSpawnMenuScript.weapon].name, WeaponsManager.weaponsManagerScript.weapons[UnitSpawnMenu.unitSpawnMenuScript.weaponSec].name, spawnPos, DataBase.playerName, UnitSpawnMenu.unitSpawnMenuScript.resistance, DataBase.dataBaseScript.humanSkin,5);
			StartCoroutine (CreatUnitDelay (0.1f));
		}
	}

	/// <summary>
	/// Retries every 0.1 seconds until a controllable body exists. A host reads it from the
	/// UnitSync it spawned; on a client nothing here sets player, so it waits until player becomes
	/// non-null.
	/// </summary>
	IEnumerator CreatUnitDelay(float time){
		yield return new WaitForSeconds (time);
		if (isServerCtrl){
			player = unitObj.GetComponent<UnitSync> ().obj;
            StartCoroutine(EnableObstacle());
        }
		if (player) {
            // Hands the body from navigation to direct movement: the agent and capsule collider
            // are turned off and the CharacterController is turned on.
            player.GetComponent<NavMeshAgent>().enabled = false;
            player.GetComponent<CharacterController>().enabled = true;
            player.GetComponent<CapsuleCollider> ().enabled = false;
            for (int i = 0; i < soldierButtons.Length; i++) {
                // Button 5 stays hidden without grenades or equipment. Button 7 is shown only to a
                // host that may change rules.
                if (i == 5 && DataBase.dataBaseScript.grenadeTemp <= 0 || i == 5 && DataBase.dataBaseScript.equipment == 0) {
                    continue;
                }
				if (NetworkPlayerCtrl.networkCtrl.isServer) {
					if (i == 7 && !DataBase.dataBaseScript.allowChangeRules) {
						continue;
					}
				} else {
					if (i == 7) {
						continue;
					}
				}
				soldierButtons [i].SetActive (true);
			}
			for (int i = 0; i < observerButtons.Length; i++) {
				// While controlling, a host keeps observer buttons 3 and 4 when rules can change,
				// and a client hides them all.
				if (NetworkPlayerCtrl.networkCtrl.isServer) {
					observerButtons [i].SetActive (false);
					if (i == 4 && DataBase.dataBaseScript.allowChangeRules) {
						observerButtons [i].SetActive (true);
					}
					if (i == 3 && DataBase.dataBaseScript.allowChangeRules) {
						observerButtons [i].SetActive (true);
					}
				} else {
					observerButtons [i].SetActive (false);
				}

			}

			crossHair.SetActive (false);
			// Manual fire buttons only show when auto fire is off.
			if(!DataBase.dataBaseScript.autoFire){
				fire.SetActive (true);
				fire2.SetActive (true);
			} else {
				fire.SetActive (false);
				fire2.SetActive (false);
			}
			playerHP.SetActive (true);
			controller = player.GetComponent<CharacterController> ();
			animator = player.GetComponent<Animator> ();
			animator.SetFloat ("lookDirection", 0);
			playerTransform = player.transform;
			soldierControlled = true;
			// The free observer is no longer needed once a unit is controlled.
			if (observerTrans) {
				Destroy (observerTrans.gameObject);
			}

			hpDisplay = playerHP.transform.Find ("PlayerHP").GetComponent<Text> ();
			playerState = player.GetComponent<PlayerState> ();

            
			// Switches the unit's state and gun scripts from AI to player input.
			playerState.TurnToPlayerControl ();

			playerState.gun.GetComponent<Guns> ().TurnToPlayerControl ();
			player.transform.rotation = new Quaternion (0, 0, 0, 0);
			cameraTransform.rotation = new Quaternion (0, 0, 0, 0);
           
		} else {
			StartCoroutine (CreatUnitDelay (0.1f));
		}
	}

    /// <summary>
    /// Cancelling first means repeated calls restart the 0.5 second delay instead of stacking.
    /// </summary>
    public void ZombieControl(Transform _zombieTrans) {
        zombieTrans = _zombieTrans;
        clientEnemyState = zombieTrans.GetComponent<EnemyState>();
        CancelInvoke("ZombieControlDelay");
        Invoke("ZombieControlDelay", 0.5f);
    }

    /// <summary>
    /// The zombie may have died during the delay; in that case control is not taken.
    /// </summary>
    private void ZombieControlDelay() {
        if (!zombieTrans) {
            return;
        }
        if (NetworkPlayerCtrl.networkCtrl.isServer && DataBase.dataBaseScript.allowChangeRules) {
            soldierButtons[7].SetActive(true);
        }
        if (clientEnemyState) {
            clientEnemyState.EnableClientPlayerControl();
        }
        zombieAtkUI.SetActive(true);
        // Only the Mucus type gets the spit button.
        if (zombieTrans.GetComponent<EnemyState>().enemyType == EnemyState.EnemyType.Mucus)
        {
            zombieSpitUI.SetActive(true);
        }
        // While controlling a zombie, observer button 1 stays visible for everyone, and buttons 3
        // and 4 only for a host that may change rules.
        for (int i = 0; i < observerButtons.Length; i++)
        {
            if (NetworkPlayerCtrl.networkCtrl.isServer)
            {
                observerButtons[i].SetActive(false);
                if (i == 4 && DataBase.dataBaseScript.allowChangeRules)
                {
                    observerButtons[i].SetActive(true);
                }
                if (i == 3 && DataBase.dataBaseScript.allowChangeRules)
                {
                    observerButtons[i].SetActive(true);
                }
                if (i == 1)
                {
                    observerButtons[i].SetActive(true);
                }
            }
            else
            {
                observerButtons[i].SetActive(false);
                if (i == 1)
                {
                    observerButtons[i].SetActive(true);
                }
            }
        }

        zombieControlled = true;
        if (observerTrans)
        {
            Destroy(observerTrans.gameObject);
        }
    }

	public void ShootAction(){
		// Layer -1 lets the Animator find the state by name; normalized time 0 restarts the clip
		// on every shot.
		animator.Play ("Hu_Shooting", -1, 0);
	}

	/// <summary>
	/// Each step of RecoilReturning lowers the view by 0.2 degrees, so recoil divided by 0.2 steps
	/// undo the kick. For example, recoil 2 gives 10 steps at 0.02 seconds, about 0.2 seconds.
	/// </summary>
	public void RecoilForce(int recoil){
        recoilA = recoil / 0.2f;
		// The kick is only applied while the pitch is within the normal look band (at most 60 down
		// or from 330 up).
		if (cameraTransform.eulerAngles.x <= 60 || cameraTransform.eulerAngles.x >= 330) {
            cameraTransform.Rotate(-recoil, 0f, 0f);
        }
        CancelInvoke ("RecoilReturning");
        returnLimit = 0;
        InvokeRepeating("RecoilReturning", 0.001f, 0.02f);

        // The red dot jumps in a random direction by an integer distance in [5r, 8r) pixels, where
        // r is the recoil; with recoil 2 that is 10 to 14. The crosshair also grows 1.5 times.
        // Both ease back in Update.
        redPointrandomAngle = (short)Random.Range(0, 360);
        redPointrandomRange = Random.Range(recoil * 5, recoil * 8);
        redPointOffset = new Vector3(Mathf.Cos(redPointrandomAngle * Mathf.Deg2Rad), Mathf.Sin(redPointrandomAngle * Mathf.Deg2Rad), 0) * redPointrandomRange;
        redPointTrans.position = redPointOriginPos + redPointOffset;
        redPointTimeOrigin = Time.time;
        crossHairTrans.localScale = crossHairOriginScale * 1.5f;
    }

	/// <summary>
	/// Runs every 0.02 seconds after a kick. If the pitch ends up between 60 and 65 degrees, the
	/// step is undone so returning never pushes the view past the look-down limit.
	/// </summary>
	public void RecoilReturning(){
		if (animator && cameraTransform) {
			returnLimit++;
			if (returnLimit >= recoilA) {
				CancelInvoke ("RecoilReturning");
				returnLimit = 0;
			}
			cameraTransform.Rotate (0.2f, 0f, 0f);
            if (cameraTransform.eulerAngles.x > 60) {
                if (cameraTransform.eulerAngles.x < 65) {
                    cameraTransform.Rotate(-0.2f, 0f, 0f);
                }
			}
		}
	}

	/// <summary>
	/// Casts 40 units from the screen centre. The enemy HP and type labels show only for a live
	/// RagdollPart collider tagged Enemy or HeadCollider, and are hidden in every other case.
	/// </summary>
	void UIDisplay(){
		if (soldierControlled) {
			hpCheck = Camera.main.ScreenPointToRay (new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, 0));
			if (Physics.Raycast (hpCheck, out hitHP, 40f)) {
				if (!hitHP.collider.GetComponent<RagdollPart> ()) {
						enemyHpDisplay.enabled = false;
						enemyHpImage.enabled = false;
					  enemyTypeDisplay.enabled = false;
					return;
				}
				if (hitHP.collider.GetComponent<RagdollPart> ().enemyState.hp <= 0) {
						enemyHpDisplay.enabled = false;
						enemyHpImage.enabled = false;
					enemyTypeDisplay.enabled = false;
					return;
				}
				ragdollPart = hitHP.collider.GetComponent<RagdollPart> ();
				if (hitHP.collider.CompareTag ("Enemy")) {
							enemyHpDisplay.enabled = true;
							enemyHpDisplay.text = ragdollPart.enemyState.hp.ToString();
							enemyHpImage.enabled = true;
					enemyTypeDisplay.enabled = true;
					// Type labels: language 0 uses English, language 1 the localized string; other
					// languages leave the previous text.
					if (ragdollPart.enemyState.enemyType == EnemyState.EnemyType.Normal) {
                            if (DataBase.dataBaseScript.language == 0)
                            {
                                enemyTypeDisplay.text = "Mutant";
                            }
                            else if (DataBase.dataBaseScript.language == 1)
                            {
                                enemyTypeDisplay.text = "突变体";
                            }
					} else if (ragdollPart.enemyState.enemyType == EnemyState.EnemyType.Mucus) {
                            if (DataBase.dataBaseScript.language == 0)
                            {
                                enemyTypeDisplay.text = "Hunter";
                            }
                            else if (DataBase.dataBaseScript.language == 1)
                            {
                                enemyTypeDisplay.text = "猎人";
                            }
                    } else if (ragdollPart.enemyState.enemyType == EnemyState.EnemyType.Nightmare) {
                            if (DataBase.dataBaseScript.language == 0)
                            {
                                enemyTypeDisplay.text = "Crusher";
                            }
                            else if (DataBase.dataBaseScript.language == 1)
                            {
                                enemyTypeDisplay.text = "粉碎者";
                            }
                    }
                } else if (hitHP.collider.CompareTag ("HeadCollider")) {
							enemyHpDisplay.enabled = true;
					enemyHpDisplay.text = ragdollPart.enemyState.hp.ToString();
							enemyHpImage.enabled = true;
                    enemyTypeDisplay.enabled = true;
                    if (ragdollPart.enemyState.enemyType == EnemyState.EnemyType.Normal)
                    {
                        if (DataBase.dataBaseScript.language == 0)
                        {
                            enemyTypeDisplay.text = "Mutant";
                        }
                        else if (DataBase.dataBaseScript.language == 1)
                        {
                            enemyTypeDisplay.text = "突变体";
                        }
                    }
                    else if (ragdollPart.enemyState.enemyType == EnemyState.EnemyType.Mucus)
                    {
                        if (DataBase.dataBaseScript.language == 0)
                        {
                            enemyTypeDisplay.text = "Hunter";
                        }
                        else if (DataBase.dataBaseScript.language == 1)
                        {
                            enemyTypeDisplay.text = "猎人";
                        }
                    }
                    else if (ragdollPart.enemyState.enemyType == EnemyState.EnemyType.Nightmare)
                    {
                        if (DataBase.dataBaseScript.language == 0)
                        {
                            enemyTypeDisplay.text = "Crusher";
                        }
                        else if (DataBase.dataBaseScript.language == 1)
                        {
                            enemyTypeDisplay.text = "粉碎者";
                        }
                    }
                }
				else {
								enemyHpDisplay.enabled = false;
								enemyHpImage.enabled = false;
                        	enemyTypeDisplay.enabled = false;

                }
			} else {
							enemyHpDisplay.enabled = false;
							enemyHpImage.enabled = false;
							enemyTypeDisplay.enabled = false;
			}
		}
	}

	/// <summary>
	/// While aiming it fires, unless a shield is held, which melees instead. Without aiming it
	/// always melees. fireTouched is set too, so the mobile movement stick is held while firing.
	/// </summary>
	public void Fire(){
        if (GameEnd.endScript.isEnded)
        {
            return;
        }
        if (playerCatched) {
			StopFire ();
			return;
		}

		if (cameraCollider.aimming) {
			if (playerState.currentGunType == "Shield") {
				StopFire ();
				playerState.StartMelee ();
				return;
			}
			fired = true;
			fireTouched = true;
		} else {
			StopFire ();
			playerState.StartMelee ();
		}
	}

	/// <summary>
	/// Same as Fire, but leaves fireTouched unset, so the movement stick keeps working while this
	/// button fires.
	/// </summary>
	public void FireSec(){
        if (GameEnd.endScript.isEnded)
        {
            return;
        }
        if (playerCatched) {
			StopFire ();
			return;
		}

		if (cameraCollider.aimming) {
			if (playerState.currentGunType == "Shield") {
				StopFire ();
				playerState.StartMelee ();
				return;
			}
			fired = true;
		} else {
			StopFire ();
			playerState.StartMelee ();
		}
	}

	public void StopFire(){
		fired = false;
		fireTouched = false;
	}

	/// <summary>
	/// Only raises the shared flag; the reload itself is done by whatever reads
	/// PlayerControl.reload.
	/// </summary>
	public void Reload(){
		if (playerCatched) {
			return;
		}
		if (!reload) {
			reload = true;
		}
	}

	public void ReloadAnim(){
		animator.SetBool ("huReload", true);
	}

	public void ReloadAnimStop(){
		animator.SetBool ("huReload", false);
	}

	/// <summary>
	/// Returns the unit to AI: the soldier HUD is hidden, the body goes back to the capsule
	/// collider, and the state and gun scripts switch to AI. player stays assigned.
	/// </summary>
	public void ExitControl(){
        soldierControlled = false;
        crossHair.SetActive (false);
        redPoint.SetActive(false);
        fire.SetActive (false);
        fire2.SetActive (false);
        aim.SetActive (false);
        gun.SetActive (false);
        enemyType.SetActive (false);
        enemyHP.SetActive (false);
		playerHP.SetActive (false);
        mucusedUI.SetActive(false);
        player.GetComponent<CharacterController> ().enabled = false;
		player.GetComponent<CapsuleCollider> ().enabled = true;
		player.GetComponent<NavMeshObstacle> ().enabled = false;

		player.GetComponent<PlayerState> ().TurnToAIControl ();
		player.GetComponent<PlayerState> ().gun.GetComponent<Guns> ().TurnToAIControl ();
		fired = false;
	}

	/// <summary>
	/// After death the view drops to an observer at the body's position. player and animator are
	/// cleared, so the many player checks elsewhere stop touching the dead unit.
	/// </summary>
	public void DeadExitControl(){
        cameraCollider.AimInital();
        soldierControlled = false;
        playerCatched = false;
        for (int i = 0; i < soldierButtons.Length; i++) {
			soldierButtons [i].SetActive (false);
		}
		CreatObserver (player.transform.position);
		player = null;
		playerHP.SetActive (false);
		fired = false;
		animator = null;
	}

    /// <summary>
    /// Gives the zombie back to AI control and leaves an observer where it stood.
    /// </summary>
    public void ZombieDeadExitControl() {
        soldierButtons[7].SetActive(false);
        zombieAtkUI.SetActive(false);
        zombieSpitUI.SetActive(false);
        if (clientEnemyState) {
            clientEnemyState.DisableClientPlayerControl();
        }
        zombieControlled = false;
        CreatObserver(zombieTrans.position);
        zombieTrans = null;
    }

	IEnumerator EnableObstacle() {
		yield return new WaitForSeconds (0.01f);
	}


	/// <summary>
	/// Toggles between the top-down view and following the selected group. Entering needs a
	/// selected group and runs two 1.1 second phases, starts FollowUpdate and hides the group
	/// markers. Leaving runs the reverse phases; neither direction can start while a transition is
	/// running.
	/// </summary>
	public void StartDetailControl(){
		if (DataBase.groupData && !detailInitializing && !detailControl) {
			toDetailControl1 = true;
			detailInitializing = true;
			StartCoroutine (DetailCoroutine ());
			InvokeRepeating ("FollowUpdate", 0.001f, 0.1f);
            DataBase.groupHuTargetOff = true;
            for (int i = 0; i < groupUIDisplay.pool.Count; i++) {
				groupUIDisplay.pool [i].GetComponent<Image> ().enabled = false;
				groupUIDisplay.pool [i].GetComponent<Button> ().enabled = false;
				groupUIDisplay.pool [i].transform.Find ("Text").gameObject.SetActive (false);;
			}
		} else if(!detailInitializing && detailControl) {
			
			detailControl = false;
			detailControling = false;
			toGlobalControl1 = true;
			detailInitializing = true;
			CancelInvoke ("FollowUpdate");
			StartCoroutine (GlobalCoroutine ());
		}
	}

	/// <summary>
	/// Phase 1 slides the camera onto the group, phase 2 tilts it to 30 degrees; only then does
	/// detailControling allow orbit input.
	/// </summary>
	IEnumerator DetailCoroutine(){
		yield return new WaitForSeconds (1.1f);
		toDetailControl1 = false;
		toDetailControl2 = true;
		yield return new WaitForSeconds (1.1f);
		toDetailControl2 = false;
		toDetailInitial1 = true;
		toDetailInitial2 = true;
		detailControling = true;
		cmdMoveEnable = true;
		detailInitializing = false;
	}

	/// <summary>
	/// Phase 1 rotates back to (60, 0, 0) and phase 2 raises the camera to height 15 at the clamped
	/// X and Z. Afterwards the culling mask goes back to -1, and the group markers and their
	/// buttons return.
	/// </summary>
	IEnumerator GlobalCoroutine(){
		yield return new WaitForSeconds (1.1f);
		toGlobalControl1 = false;
		toGlobalControl2 = true;
		cameraTransform.eulerAngles = new Vector3 (60, 0, 0);
		cameraComponent.cullingMask = -4097;
		yield return new WaitForSeconds (1.1f);
		toGlobalControl2 = false;
		toGlobalInitial1 = true;
		toGlobalInitial2 = true;
		cameraTransform.position = new Vector3 (toGlobalX, 15, toGlobalZ);
		cameraComponent.cullingMask = -1;
		DataBase.groupHuTargetOff = false;
		for (int i = 0; i < groupUIDisplay.pool.Count; i++) {
			groupUIDisplay.pool [i].GetComponent<Image> ().enabled = true;
			groupUIDisplay.pool [i].GetComponent<Button> ().enabled = true;
			groupUIDisplay.pool [i].transform.Find ("Text").gameObject.SetActive (true);;
		}
		cmdMoveEnable = true;
		detailInitializing = false;
	}

	/// <summary>
	/// Every 0.1 seconds while in detail. A host follows the group's first member and goes back to
	/// the global view when the group is empty or deselected. A client follows the simulated
	/// transform and only goes back when deselected. A call made during the entry transition is
	/// ignored because detailInitializing blocks it.
	/// </summary>
	void FollowUpdate(){
		if (isServerCtrl) {
			if (DataBase.groupData) {
				if (DataBase.groupData.group.Count <= 0) {
					StartDetailControl ();
				} else {
					if (detailControling) {
						playerTransform = DataBase.groupData.group [0].transform;
					}
				}
			} else {
				StartDetailControl ();
			}
		} else {
			if (DataBase.groupData) {
				if (detailControling) {
					playerTransform = DataBase.groupData.unitSimTrans;
				}
			} else {
				StartDetailControl ();
			}
		}
	}
		
	/// <summary>
	/// The haveExited latch stops a second tap from starting a second shutdown.
	/// </summary>
	public void Exit(){
		if (!haveExited) {
			haveExited = true;
			StartCoroutine (ExitDelay ());

            CancelInvoke("ReplaceAIRequest");
        }
	}

    /// <summary>
    /// Undoes the cursorMenus increment from opening the exit menu.
    /// </summary>
    public void ExitBack() {
		
		DataBase.dataBaseScript.cursorMenus--;
		hadPushEsc = false;
		exit.SetActive (false);
	}

	/// <summary>
	/// A host stops LAN discovery broadcasting before stopping the host, with 0.1 seconds between;
	/// a client just stops its connection.
	/// </summary>
	IEnumerator ExitDelay(){
		yield return new WaitForSeconds (0.1f);
		if (isServerCtrl){
			if (NetDiscovery.singleton) {
                NetDiscovery.singleton.StopBroadcast();
			}
			yield return new WaitForSeconds (0.1f);
			NetworkManager.singleton.StopHost ();
		} else {
			NetworkManager.singleton.StopClient ();
		}
	}

	/// <summary>
	/// Throws from the unit's grenade point toward the camera's forward at speed 60. Equipment 1
	/// throws a frag and any other value an incendiary. The host spawns the synced object itself; a
	/// client asks the server by type string. Both paths then play the throw animation and use one
	/// grenade.
	/// </summary>
	public void Item01(){
        if (player) {
			if (playerCatched) {
				return;
			}
			if (isServerCtrl) {
				ObjectSync grenadeTemp = Instantiate (grenadeSync).GetComponent<ObjectSync> ();
				NetworkServer.Spawn (grenadeTemp.gameObject);
				if (DataBase.dataBaseScript.equipment == 1) {
					grenadeTemp.CallRpcReciveServerType (ObjectSync.ObjectType.Grenade, player.GetComponent<PlayerState> ().grenadePoint.position);
				} else {
					grenadeTemp.CallRpcReciveServerType (ObjectSync.ObjectType.Incendiary, player.GetComponent<PlayerState> ().grenadePoint.position);
				}
				grenadeTemp.startPos = player.GetComponent<PlayerState> ().grenadePoint.position;
				grenadeTemp.startRot = cameraTransform.TransformDirection (Vector3.forward) * 60f;
				grenadeTemp.cameraPos = cameraTransform.position;
				grenadeTemp.cameraRot = cameraTransform.rotation;
				grenadeTemp.unitNetID = NetworkPlayerCtrl.networkCtrl.netID;
			} else {
				if (DataBase.dataBaseScript.equipment == 1) {
					NetworkPlayerCtrl.networkCtrl.CallCmdClientThrowGrenade (player.GetComponent<PlayerState> ().grenadePoint.position, cameraTransform.TransformDirection (Vector3.forward) * 60f, cameraTransform.position, cameraTransform.rotation, "Frag", NetworkPlayerCtrl.networkCtrl.netID);
				} else {
					NetworkPlayerCtrl.networkCtrl.CallCmdClientThrowGrenade (player.GetComponent<PlayerState> ().grenadePoint.position, cameraTransform.TransformDirection (Vector3.forward) * 60f, cameraTransform.position, cameraTransform.rotation, "Incendiary", NetworkPlayerCtrl.networkCtrl.netID);
				}
			}
			animator.Play ("Hu_Throw", -1, 0);
			dataBase.GetComponent<DataBase> ().grenadeTemp--;
			gunSelect.ItemRefresh ();
		}
	}

	/// <summary>
	/// The same throw as Item01; PcControl gates the two on different counters.
	/// </summary>
	public void Item02(){
        if (player) {
			if (playerCatched) {
				return;
			}
			if (isServerCtrl) {
				ObjectSync grenadeTemp = Instantiate (grenadeSync).GetComponent<ObjectSync> ();
				NetworkServer.Spawn (grenadeTemp.gameObject);
				if (DataBase.dataBaseScript.equipment == 1) {
					grenadeTemp.CallRpcReciveServerType (ObjectSync.ObjectType.Grenade, player.GetComponent<PlayerState> ().grenadePoint.position);
				} else {
					grenadeTemp.CallRpcReciveServerType (ObjectSync.ObjectType.Incendiary, player.GetComponent<PlayerState> ().grenadePoint.position);
				}
				grenadeTemp.startPos = player.GetComponent<PlayerState> ().grenadePoint.position;
				grenadeTemp.startRot = cameraTransform.TransformDirection (Vector3.forward) * 60f;
				grenadeTemp.cameraPos = cameraTransform.position;
				grenadeTemp.cameraRot = cameraTransform.rotation;
				grenadeTemp.unitNetID = NetworkPlayerCtrl.networkCtrl.netID;
			} else {
				if (DataBase.dataBaseScript.equipment == 1) {
					NetworkPlayerCtrl.networkCtrl.CallCmdClientThrowGrenade (player.GetComponent<PlayerState> ().grenadePoint.position, cameraTransform.TransformDirection (Vector3.forward) * 60f, cameraTransform.position, cameraTransform.rotation, "Frag", NetworkPlayerCtrl.networkCtrl.netID);
				} else {
					NetworkPlayerCtrl.networkCtrl.CallCmdClientThrowGrenade (player.GetComponent<PlayerState> ().grenadePoint.position, cameraTransform.TransformDirection (Vector3.forward) * 60f, cameraTransform.position, cameraTransform.rotation, "Incendiary", NetworkPlayerCtrl.networkCtrl.netID);
				}
			}
			animator.Play ("Hu_Throw", -1, 0);
			dataBase.GetComponent<DataBase> ().grenadeTemp--;
			gunSelect.ItemRefresh ();
		}
	}

	/// <summary>
	/// Clears the selected group and swaps the group panel back for the console.
	/// </summary>
	public void Unselected(){
		DataBase.groupData = null;
		groupCtrlUI.SetActive (false);
		consoleUI.SetActive (true);
	}

	/// <summary>
	/// A host sets every member's flag and the group's synced value directly; a client asks the
	/// server by the group's object name. The label updates at once on both.
	/// </summary>
	public void GroupAIOn(){
		if (DataBase.groupData) {
			if (isServerCtrl) {
				for (int i = 0; i < DataBase.groupData.group.Count; i++) {
					DataBase.groupData.group [i].GetComponent<PlayerState> ().groupAIEnabled = true;
				}
                DataBase.groupData.NetworkgroupAI = true;
                if (DataBase.dataBaseScript.language == 0)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#00ff00ff>On</color>";
                }
                else if (DataBase.dataBaseScript.language == 1)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#00ff00ff>开</color>";
                }
            } else {
				NetworkPlayerCtrl.networkCtrl.CallCmdClientChangeGroupAI(DataBase.groupData.gameObject.name, true);
                if (DataBase.dataBaseScript.language == 0)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#00ff00ff>On</color>";
                }
                else if (DataBase.dataBaseScript.language == 1)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#00ff00ff>开</color>";
                }
            }
		}
	}

	public void GroupAIOff(){
		if (DataBase.groupData) {
			if (isServerCtrl) {
				for (int i = 0; i < DataBase.groupData.group.Count; i++) {
					DataBase.groupData.group [i].GetComponent<PlayerState> ().groupAIEnabled = false;
				}
                DataBase.groupData.NetworkgroupAI = false;
                if (DataBase.dataBaseScript.language == 0)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#ff0000ff>Off</color>";
                }
                else if (DataBase.dataBaseScript.language == 1)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#ff0000ff>关</color>";
                }
            } else {
				NetworkPlayerCtrl.networkCtrl.CallCmdClientChangeGroupAI(DataBase.groupData.gameObject.name, false);
                if (DataBase.dataBaseScript.language == 0)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#ff0000ff>Off</color>";
                }
                else if (DataBase.dataBaseScript.language == 1)
                {
                    groupAIText.GetComponent<Text>().text = "AI:    <color=#ff0000ff>关</color>";
                }
            }
		}
	}

    /// <summary>
    /// Client-only delta sync, called every LateUpdate while controlling a soldier. Position goes
    /// out after moving more than 0.1, rotation after turning more than 1 degree, look direction
    /// after changing more than 0.1, and each animator bool when it flips. The cached fields hold
    /// the last values sent.
    /// </summary>
    private void ClientPlayerInfoSendToServer() {
        
        if (!isServerCtrl) {
            if (Vector3.Distance(playerTransform.position, unitPos) > 0.1f)
            {
                unitPos = playerTransform.position;
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncPos(unitPos);
            }

            if (Quaternion.Angle(playerTransform.rotation, unitRot) > 1f)
            {
                unitRot = playerTransform.rotation;
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncRot(unitRot);
            }
            if (Mathf.Abs(animator.GetFloat("lookDirection") - animLookDir) > 0.1f) {
                animLookDir = animator.GetFloat("lookDirection");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncLD(animLookDir);
            }
            if (animator.GetBool("walk") != animWalk) {
                animWalk = animator.GetBool("walk");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncW(animWalk);
            }
            if (animator.GetBool("walkLeft") != animWalkLeft) {
                animWalkLeft = animator.GetBool("walkLeft");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncWL(animWalkLeft);
            }
            if (animator.GetBool("walkRight") != animWalkRight) {
                animWalkRight = animator.GetBool("walkRight");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncWR(animWalkRight);
            }
            if (animator.GetBool("walkBack") != animWalkBack) {
                animWalkBack = animator.GetBool("walkBack");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncWB(animWalkBack);
            }
            if (animator.GetBool("run") != animRun) {
                animRun = animator.GetBool("run");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncRun(animRun);
            }
            if (animator.GetBool("aimming") != animAimming) {
                animAimming = animator.GetBool("aimming");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncAim(animAimming);
            }
            if (animator.GetBool("melee") != animMelee) {
                animMelee = animator.GetBool("melee");
                NetworkPlayerCtrl.networkCtrl.CallCmdClientPlayerSyncMelee(animMelee);
            }
        }
    }

    /// <summary>
    /// The target goes to the server only after it moves more than 0.1 from the last one sent. A
    /// client also starts moving its local copy at once, except during an attack or spit cooldown.
    /// </summary>
    private void SendZombieTargetPosToServer() {
        if (Vector3.Distance(zombieTargetPos, zombieTargetPosTmp) > 0.1f) {
            NetworkPlayerCtrl.networkCtrl.CallCmdPlayerSetZombieTargetPos(zombieTargetPos);
            zombieTargetPosTmp = zombieTargetPos;
            if (!NetworkPlayerCtrl.networkCtrl.isServer && clientEnemyState && !clientPlayerMoveCD) {
                clientEnemyState.ClientPlayerMove(zombieTargetPos);
            }
        }
    }

	/// <summary>
	/// Started and restarted by name from Update, so the overlay hides 0.2 seconds after the last
	/// hit.
	/// </summary>
	IEnumerator DamagedUIDisable(){
		yield return new WaitForSeconds (0.2f);
		damagedUI.SetActive (false);
	}

	public void MucusUIEnable(){
		mucusedUI.SetActive (true);
	}

	public void MucusUIDisable(){
		mucusedUI.SetActive (false);
	}

	/// <summary>
	/// Touch input for every role. The left half of the screen is a floating movement stick and the
	/// right half drags the view. A commander instead drags to pan or orbit and taps to give
	/// orders.
	/// </summary>
	void MobileControl() {
		if (soldierControlled) {
			// HP text refreshes every frame, even while caught; being caught then blocks all other
			// touch input.
			hpDisplay.text = playerState.hp.ToString();
			if (playerCatched) {
				return;
			}
			// At most two touches are read. If both are on the left half the second is skipped, so
			// two fingers cannot drive the stick at once.
			for (touchIndex = 0; touchIndex < Input.touchCount; touchIndex++) {
				if (touchIndex > 1) {
					break;
				}
				if (touchIndex > 0) {
					if (Input.GetTouch (0).position.x <= Screen.width * 0.5) {
						if (Input.GetTouch (1).position.x <= Screen.width * 0.5) {
							break;
						}
					}
				}

				// A left-half touch anchors the stick where it lands; a right-half touch anchors
				// the look drag.
				if (Input.GetTouch (touchIndex).phase == TouchPhase.Began) {
						if (Input.GetTouch (touchIndex).position.x < Screen.width * 0.5) {
							moveUIfirstPos = Input.GetTouch (touchIndex).position;
							touchPosition = Input.GetTouch (touchIndex).position;
							moveUIoriginalPos = Input.GetTouch (touchIndex).position;
							moveLimitUI.transform.position = Input.GetTouch (touchIndex).position;
						}

						else if (Input.GetTouch (touchIndex).position.x >= Screen.width * 0.5) {
							touchPositionRotate = Input.GetTouch (touchIndex).position;
						}
				}

					if (Input.GetTouch (touchIndex).phase == TouchPhase.Moved) {
						if (Input.GetTouch (touchIndex).position.x < Screen.width * 0.5) {
							moveLimitUI.SetActive (true);
						}
					}

				if (Input.GetTouch (touchIndex).phase == TouchPhase.Stationary || Input.GetTouch (touchIndex).phase == TouchPhase.Moved) {
					if (!fireTouched) {

						// Movements within 10 pixels of the anchor are ignored.
						if (Vector2.Distance(Input.GetTouch (touchIndex).position , touchPosition) > 10f) {
							if (Input.GetTouch (touchIndex).position.x < Screen.width * 0.5) {

								// The knob follows the finger up to 80 pixels from the anchor;
								// beyond that the offset is scaled back onto the circle. A finger
								// 160 pixels right of the anchor is scaled by 80/160, so the knob
								// sits 80 pixels right.
								if (Vector2.Distance(Input.GetTouch (touchIndex).position , moveUIfirstPos) < 80f) {
									moveUItransform.position = moveUIoriginalPos + (Input.GetTouch (touchIndex).position - moveUIfirstPos);
								} else {
									moveUItransform.position = moveUIoriginalPos + (Input.GetTouch (touchIndex).position - moveUIfirstPos) * (80 / Vector2.Distance(Input.GetTouch (touchIndex).position , moveUIfirstPos));
								}

                                currentPosition = ((Input.GetTouch(touchIndex).position - touchPosition));
								// Stick X becomes the unit's right and stick Y its forward, so the
								// direction is relative to where the body faces.
								currentPositionNor = (playerTransform.TransformDirection (currentPosition.x, 0, currentPosition.y));
								// Buckets by angle from forward: 45 to 135 degrees is a strafe, 45
								// or less forward, 135 or more back. For a strafe the cross
								// product's Y picks the side: stick right gives (0,0,1)×(1,0,0) =
								// (0,1,0), which is positive, so walkRight.
								if (Vector3.Angle(playerTransform.forward, currentPositionNor) > 45f && Vector3.Angle(playerTransform.forward, currentPositionNor) < 135f) {
									var rightDir = Vector3.Cross(playerTransform.forward, currentPositionNor);
									if (rightDir.y < 0) {
										if (animState != 2) {
											animator.SetBool ("walk", false);
											animator.SetBool ("walkRight", false);
											animator.SetBool ("walkBack", false);
											animator.SetBool ("run", false);
											animator.SetBool ("walkLeft", true);
											animState = 2;
										}
									} else {
										if (animState != 3) {
											animator.SetBool ("walk", false);
											animator.SetBool ("walkLeft", false);
											animator.SetBool ("walkBack", false);
											animator.SetBool ("run", false);
											animator.SetBool ("walkRight", true);
											animState = 3;
										}
									}
								} else if (Vector3.Angle(playerTransform.forward, currentPositionNor) <= 45f) {
									// Moving forward walks while aiming and runs otherwise.
									if (cameraCollider.aimming) {
										animator.SetBool ("walkLeft", false);
										animator.SetBool ("walkRight", false);
										animator.SetBool ("walkBack", false);
										animator.SetBool ("run", false);
										animator.SetBool ("walk", true);
										animState = 1;
									} else {
										animator.SetBool ("walkLeft", false);
										animator.SetBool ("walkRight", false);
										animator.SetBool ("walkBack", false);
										animator.SetBool ("run", true);
										animator.SetBool ("walk", false);
										animState = 1;
									}
								} else if (Vector3.Angle(playerTransform.forward, currentPositionNor) >= 135f && animState != 4) {
									animator.SetBool ("walkLeft", false);
									animator.SetBool ("walkRight", false);
									animator.SetBool ("walk", false);
									animator.SetBool ("run", false);
									animator.SetBool ("walkBack", true);
									animState = 4;
								} 

                                // A run always moves along the body's forward whatever the stick
                                // angle; the other gaits move along the stick direction. RunEffect
                                // raises speedCurrent to 6.5 while running.
                                if (animator.GetBool("run"))
                                {
                                    controller.Move(Vector3.Normalize(playerTransform.forward) * Time.deltaTime * playerState.speedCurrent);
                                }
                                else {
                                    controller.Move(Vector3.Normalize(currentPositionNor) * Time.deltaTime * playerState.speedCurrent);
                                }

								animator.SetBool ("huWalkShake", true);
							}
						} 
					}

						if (Input.GetTouch (touchIndex).phase == TouchPhase.Began || Input.GetTouch (touchIndex).phase == TouchPhase.Moved) {
						if (Input.GetTouch (touchIndex).position.x >= Screen.width * 0.5) {
                                // Look drags are measured from the previous sample; a delta of 300
                                // pixels or more is ignored. The first delta of a touch is
                                // normalized so a fresh touch cannot spin the view.
                                if(Vector2.Distance(Input.GetTouch(touchIndex).position , touchPositionRotate) < 300f) {
						currentPositionRotate = ((Input.GetTouch(touchIndex).position - touchPositionRotate));
                            if (!firstDetla) {
                                currentPositionRotate = currentPositionRotate.normalized;
                                firstDetla = true;
                            }
                                    // Pitch turns the camera and yaw turns the body at 1.5 times
                                    // the rate; LateUpdate copies the body's yaw to the camera.
                                    cameraTransform.Rotate(-currentPositionRotate.y * Time.deltaTime * sightSpeed, 0f, 0f);
								playerTransform.Rotate (0f, currentPositionRotate.x * Time.deltaTime * 1.5f * sightSpeed, 0f);
                                touchPositionRotate = Input.GetTouch(touchIndex).position;
                            }


								// Maps pitch to the lookDirection blend: 0 to 45 degrees down
								// gives 0 to -1, and 330 to 360 gives 1 to 0. For example, 30
								// degrees down gives -0.667 and pitch 345 gives 0.5.
								if (cameraTransform.eulerAngles.x <= 45f) {
									animator.SetFloat ("lookDirection", -cameraTransform.eulerAngles.x / 45f);
								} else if (cameraTransform.eulerAngles.x >= 330f) {
									animator.SetFloat ("lookDirection", -(cameraTransform.eulerAngles.x - 360f) / 30f);
								} 


								// Pitch past 45 degrees down or 30 up is undone with the opposite
								// rotation, which keeps the camera inside that band.
								if (cameraTransform.eulerAngles.x > 45f && cameraTransform.eulerAngles.x < 330f) {
												cameraTransform.Rotate (currentPositionRotate.y * Time.deltaTime * sightSpeed, 0f, 0f);
								}                                    
							}
						}
					}

						// Lifting the stick finger stops all movement animation and returns the
						// knob. Lifting the look finger re-arms the first-delta normalization.
						if (Input.GetTouch (touchIndex).phase == TouchPhase.Ended) {
							if (Input.GetTouch (touchIndex).position.x < Screen.width * 0.5) {
								animator.SetBool ("walk", false);
								animator.SetBool ("walkLeft", false);
								animator.SetBool ("walkRight", false);
								animator.SetBool ("walkBack", false);
								animator.SetBool ("huWalkShake", false);
								animator.SetBool ("run", false);
								animState = 0;
								fireTouched	=false;
								moveUItransform.position = moveUIoriginalPos;

								moveLimitUI.SetActive (false);
							} else {
                            firstDetla = false;
                        }
					}
			}
			// With no touches at all, the same reset runs as a fallback.
			if (Input.touchCount <= 0) {
				animator.SetBool ("walk", false);
				animator.SetBool ("walkLeft", false);
				animator.SetBool ("walkRight", false);
				animator.SetBool ("walkBack", false);
				animator.SetBool ("huWalkShake", false);
				animator.SetBool ("run", false);
				animState = 0;
				fireTouched	=false;
                firstDetla = false;
                moveUItransform.position = moveUIoriginalPos;

                moveLimitUI.SetActive (false);
			}
		}

        if (zombieControlled)
        {
            for (touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
            {
                if (touchIndex > 1)
                {
                    break;
                }
                if (touchIndex > 0)
                {
                    if (Input.GetTouch(0).position.x <= Screen.width * 0.5)
                    {
                        if (Input.GetTouch(1).position.x <= Screen.width * 0.5)
                        {
                            break;
                        }
                    }
                }

                if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
                {
                    if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                    {
                        moveUIfirstPos = Input.GetTouch(touchIndex).position;
                        touchPosition = Input.GetTouch(touchIndex).position;
                        moveUIoriginalPos = Input.GetTouch(touchIndex).position;
                        moveLimitUI.transform.position = Input.GetTouch(touchIndex).position;
                    }
                    else if (Input.GetTouch(touchIndex).position.x >= Screen.width * 0.5)
                    {
                        touchPositionRotate = Input.GetTouch(touchIndex).position;
                    }
                }
                

                if (Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
                {
                    if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                    {
                        moveLimitUI.SetActive(true);
                    }
                }

                if (Input.GetTouch(touchIndex).phase == TouchPhase.Stationary || Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
                {
                        if (Vector2.Distance(Input.GetTouch(touchIndex).position, touchPosition) > 10f)
                        {
                            if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                            {
                                if (Vector2.Distance(Input.GetTouch(touchIndex).position, moveUIfirstPos) < 80f)
                                {
                                    moveUItransform.position = moveUIoriginalPos + (Input.GetTouch(touchIndex).position - moveUIfirstPos);
                                }
                                else
                                {
                                    moveUItransform.position = moveUIoriginalPos + (Input.GetTouch(touchIndex).position - moveUIfirstPos) * (80 / Vector2.Distance(Input.GetTouch(touchIndex).position, moveUIfirstPos));
                                }

                                currentPosition = ((Input.GetTouch(touchIndex).position - touchPosition));
                                // A zombie moves relative to the camera, not its body, toward a
                                // probe point 20 units away in the stick's direction.
                                currentPositionNor = cameraTransform.TransformDirection(currentPosition.x, 0, currentPosition.y);
                                currentPositionNor = currentPositionNor.normalized * 20f;
                                // Throttled to ten times a second. A line cast at 2 units height
                                // against layer 11 stops the probe at a wall. A navmesh ray from
                                // the zombie then finds where walking is blocked. A block closer
                                // than 0.5 falls back to the nearest navmesh point within 1 unit
                                // one step ahead; otherwise the zombie goes to the block point, or
                                // to the probe point if the ray is clear.
                                if (!zombieMoveCd) {
                                    if (Physics.Linecast(zombieTrans.position + Vector3.up * 2f, zombieTrans.position + Vector3.up * 2f + currentPositionNor, out rayHitZb, 1 << 11)) {
                                        zombieRayPos = rayHitZb.point;
                                    }
                                    else {
                                        zombieRayPos = zombieTrans.position + currentPositionNor;
                                    }
                                    if (NavMesh.Raycast(zombieTrans.position, zombieRayPos, out navHitZb, NavMesh.AllAreas)) {
                                        if (navHitZb.distance < 0.5f) {
                                            if (NavMesh.SamplePosition(zombieTrans.position + currentPositionNor.normalized, out sampleHitZb, 1f, NavMesh.AllAreas))
                                            {
                                                zombieTargetPos = sampleHitZb.position;
                                            }
                                            else {
                                                zombieTargetPos = navHitZb.position;
                                            }
                                        }
                                        else {
                                            zombieTargetPos = navHitZb.position;
                                        }
                                    }
                                    else {
                                        zombieTargetPos = zombieRayPos;
                                    }
                                    zombieMoveCd = true;
                                }
                            }
                        }
                    

                    if (Input.GetTouch(touchIndex).phase == TouchPhase.Began || Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
                    {
                        if (Input.GetTouch(touchIndex).position.x >= Screen.width * 0.5)
                        {
                            if (Vector2.Distance(Input.GetTouch(touchIndex).position, touchPositionRotate) < 300f)
                            {
                                currentPositionRotate = ((Input.GetTouch(touchIndex).position - touchPositionRotate));
                                if (!firstDetla)
                                {
                                    currentPositionRotate = currentPositionRotate.normalized;
                                    firstDetla = true;
                                }
                                // Drag deltas build up in selfEulerAngle, with yaw at 1.5 times
                                // the rate, and the pitch is clamped to plus or minus 90 before
                                // the camera takes it.
                                selfEulerAngle += new Vector3(-currentPositionRotate.y * Time.deltaTime * sightSpeed, currentPositionRotate.x * Time.deltaTime * 1.5f * sightSpeed, 0);
                                touchPositionRotate = Input.GetTouch(touchIndex).position;
                            }
                            if (selfEulerAngle.x > 90) {
                                selfEulerAngle = new Vector3(90, selfEulerAngle.y, 0);
                            }
                            else if (selfEulerAngle.x < -90) {
                                selfEulerAngle = new Vector3(-90, selfEulerAngle.y, 0);
                            }
                            cameraTransform.eulerAngles = selfEulerAngle;
                        }
                    }
                }

                if (Input.GetTouch(touchIndex).phase == TouchPhase.Ended)
                {
                    if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                    {
                        moveUItransform.position = moveUIoriginalPos;
                        // Lifting the stick sets the target to the zombie's own position, which
                        // stops it.
                        zombieTargetPos = zombieTrans.position;
                        moveLimitUI.SetActive(false);
                    }
                    else {
                        firstDetla = false;
                    }
                }
            }
            if (Input.touchCount <= 0)
            {
                firstDetla = false;
                moveUItransform.position = moveUIoriginalPos;

                moveLimitUI.SetActive(false);
            }
        }

        // A soldier-role player without a unit flies the observer. Its velocity is 20 along the
        // camera-relative stick direction, so the observer climbs or dives when the camera
        // pitches.
        if (DataBase.Soldier)
        {
            if (!soldierControlled && !zombieControlled)
            {
                if (observerTrans)
                {
                    for (touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
                    {
                        if (touchIndex > 1)
                        {
                            break;
                        }

                        if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
                        {
                            if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                            {
                                moveUIfirstPos = Input.GetTouch(touchIndex).position;
                                touchPosition = Input.GetTouch(touchIndex).position;
                                moveUIoriginalPos = Input.GetTouch(touchIndex).position;
                                moveLimitUI.transform.position = Input.GetTouch(touchIndex).position;
                            }
                            else if (Input.GetTouch(touchIndex).position.x >= Screen.width * 0.5)
                            {
                                touchPositionRotate = Input.GetTouch(touchIndex).position;
                            }
                        }
                       

                        if (Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
                        {
                            if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                            {
                                moveLimitUI.SetActive(true);
                            }
                        }

                        if (Input.GetTouch(touchIndex).phase == TouchPhase.Stationary || Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
                        {
                            if (Vector2.Distance(Input.GetTouch(touchIndex).position, touchPosition) > 10f)
                            {
                                if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                                {
                                    if (Vector2.Distance(Input.GetTouch(touchIndex).position, moveUIfirstPos) < 80f)
                                    {
                                        moveUItransform.position = moveUIoriginalPos + (Input.GetTouch(touchIndex).position - moveUIfirstPos);
                                    }
                                    else
                                    {
                                        moveUItransform.position = moveUIoriginalPos + (Input.GetTouch(touchIndex).position - moveUIfirstPos) * (80 / Vector2.Distance(Input.GetTouch(touchIndex).position, moveUIfirstPos));
                                    }

                                    currentPosition = ((Input.GetTouch(touchIndex).position - touchPosition));
                                    currentPositionNor = cameraTransform.TransformDirection(new Vector3(currentPosition.x, 0, currentPosition.y));
                                    observerRigid.velocity =  currentPositionNor.normalized * 20f;
                                }
                            }


                            if (Input.GetTouch(touchIndex).phase == TouchPhase.Began || Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
                            {
                                if (Input.GetTouch(touchIndex).position.x >= Screen.width * 0.5)
                                {
                                    if (Vector2.Distance(Input.GetTouch(touchIndex).position, touchPositionRotate) < 300f)
                                    {
                                        currentPositionRotate = ((Input.GetTouch(touchIndex).position - touchPositionRotate));
                                        if (!firstDetla)
                                        {
                                            currentPositionRotate = currentPositionRotate.normalized;
                                            firstDetla = true;
                                        }
                                        selfEulerAngle += new Vector3(-currentPositionRotate.y * Time.deltaTime * sightSpeed, currentPositionRotate.x * Time.deltaTime * 1.5f * sightSpeed, 0);
                                        touchPositionRotate = Input.GetTouch(touchIndex).position;
                                    }
                                    if (selfEulerAngle.x > 90)
                                    {
                                        selfEulerAngle = new Vector3(90, selfEulerAngle.y, 0);
                                    }
                                    else if (selfEulerAngle.x < -90)
                                    {
                                        selfEulerAngle = new Vector3(-90, selfEulerAngle.y, 0);
                                    }
                                    cameraTransform.eulerAngles = selfEulerAngle;
                                }
                            }
                        }

                        if (Input.GetTouch(touchIndex).phase == TouchPhase.Ended)
                        {
                            if (Input.GetTouch(touchIndex).position.x < Screen.width * 0.5)
                            {
                                moveUItransform.position = moveUIoriginalPos;
                                observerRigid.velocity = Vector3.zero;
                                moveLimitUI.SetActive(false);
                            }
                            else
                            {
                                firstDetla = false;
                            }
                        }
                    }
                    if (Input.touchCount <= 0)
                    {
                        firstDetla = false;
                        moveUItransform.position = moveUIoriginalPos;
                        observerRigid.velocity = Vector3.zero;
                        moveLimitUI.SetActive(false);
                    }
                }
            }
        }

		// Commander touch only reads touch 0 and is blocked while a transition runs.
		if (!DataBase.Soldier && !detailInitializing) {
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
                    if (DataBase.Commander || DataBase.CommanderZom) {
                        // A press that starts on UI is remembered so its release sends no order;
                        // if the element is not tagged GroupUI, camera dragging is also turned off
                        // for this press.
                        if (EventSystem.current.IsPointerOverGameObject(0)) {
                            if (EventSystem.current.currentSelectedGameObject && !EventSystem.current.currentSelectedGameObject.CompareTag("GroupUI")) {
                                cmdMoveEnable = false;
                            }
                            isPointerOverGo = true;
                            selectedUI = EventSystem.current.currentSelectedGameObject;
                        }
                        cmdFirstTouchPos = Input.GetTouch(0).position;
                    }
                }
			}
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
                    if (DataBase.Commander || DataBase.CommanderZom) {
                        // More than 10 pixels from the press point turns the press into a drag, so
                        // its release is not an order.
                        if (Vector2.Distance(Input.GetTouch(touchIndex).position, cmdFirstTouchPos) > 10f) {
                            isTouchMoved = true;
                        }
                        if (cmdMoveEnable) {
                            // In detail view a drag orbits: pitch about the camera's own axis, yaw
                            // about world up at twice the rate, and pitch between 60 and 330
                            // degrees is undone.
                            if (detailControling) {
                                if (firstTouchDetail) {
                                    touchPositionRotate = Input.GetTouch(touchIndex).position;
                                    firstTouchDetail = false;
                                }
                                currentPositionRotate = ((Input.GetTouch(touchIndex).position - touchPositionRotate));
                                cameraTransform.Rotate(-currentPositionRotate.y * Time.deltaTime * sightSpeed, 0f, 0f);
                                cameraTransform.Rotate(0f, currentPositionRotate.x * Time.deltaTime * 2f * sightSpeed, 0f, Space.World);
                                touchPositionRotate = Input.GetTouch(touchIndex).position;
                                if (cameraTransform.eulerAngles.x > 60f && cameraTransform.eulerAngles.x < 330f) {
                                    cameraTransform.Rotate(currentPositionRotate.y * Time.deltaTime * sightSpeed, 0f, 0f);
                                }
                            } else {
                                if (firstTouchDetail) {
                                    touchPosition = Input.GetTouch(touchIndex).position;
                                    firstTouchDetail = false;
                                }
                                // In the top-down view a drag pans 0.1 world units per pixel
                                // against the finger; dragging 50 pixels right moves the camera 5
                                // units toward -X. Each axis is undone on any frame that would
                                // leave cameraMoveRect.
                                currentPosition = ((Input.GetTouch(touchIndex).position - touchPosition));
                                cameraTransform.Translate(new Vector3(-currentPosition.x * 0.1f, 0f, -currentPosition.y * 0.1f), Space.World);
                                touchPosition = Input.GetTouch(touchIndex).position;
                                if (cameraTransform.position.x > cameraMoveRect.y || cameraTransform.position.x < cameraMoveRect.x) {
                                    cameraTransform.Translate(new Vector3(currentPosition.x * 0.1f, 0f, 0f), Space.World);
                                }
                                if (cameraTransform.position.z > cameraMoveRect.height || cameraTransform.position.z < cameraMoveRect.width) {
                                    cameraTransform.Translate(new Vector3(0f, 0f, currentPosition.y * 0.1f), Space.World);
                                }
                            }
                        }
                    }
                }
			}
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
                    if (DataBase.Commander || DataBase.CommanderZom) {
                        // In detail view a plain tap off the UI casts against layers 11 and 12 and
                        // orders the selected group to the hit point.
                        if (detailControling) {
                            if(!isTouchMoved && !isPointerOverGo){
                                ray = cameraComponent.ScreenPointToRay(Input.GetTouch(0).position);
                                if (Physics.Raycast(ray, out hit, 1000f, ((1 << 11) + (1 << 12))) && DataBase.groupData) {
                                    NetworkPlayerCtrl.networkCtrl.CallCmdMoveGroup(DataBase.groupData.gameObject.name, hit.point);
                                RadioSound.radioSound.Move();
                            }
                            }
                        } else {
                            // In the top-down view a tap or a deploy release casts against layer
                            // 11. When a deploy is dropped while cmdDepolyAble is true, the
                            // press-on-UI flag is cleared so the drop counts.
                            if (!isTouchMoved || cmdDeployStart) {
                                if (cmdDepolyAble && cmdDeployStart) {
                                    isPointerOverGo = false;
                                }
                                if (!isPointerOverGo) {
                                    ray = cameraComponent.ScreenPointToRay(Input.GetTouch(0).position);
                                    if (Physics.Raycast(ray, out hit, 1000f, (1 << 11))) {
                                        // Tapping a tunnel sends the group to the tunnel's target
                                        // point and clears the selection.
                                        if (hit.transform.parent.CompareTag("Tunnel")) {
                                            if (DataBase.groupData) {
                                                NetworkPlayerCtrl.networkCtrl.CallCmdMoveGroup(DataBase.groupData.gameObject.name, hit.transform.parent.GetComponent<TunnelControl>().targetPos.position);
                                            RadioSound.radioSound.Move();
                                            DataBase.groupData = null;
                                            }
                                        } else {
                                            // A deploy drop starts the cooldown on the build
                                            // button chosen in CommanderDeployStart.
                                            if (cmdDeployStart) {
                                                coolingScripts[cooldownButton].SetCD();
                                            }
                                            if (DataBase.groupData) {
                                                // A normal tap moves the group there, shows a fading
                                                // marker that tracks the world point on the canvas,
                                                // and clears the selection so the next tap needs a
                                                // new pick.
                                                if (!cmdDeployStart) {
                                            NetworkPlayerCtrl.networkCtrl.CallCmdMoveGroup(DataBase.groupData.gameObject.name, hit.point);
                                                RadioSound.radioSound.Move();
                                                GameObject _cmdFx = cmdFxUI.GetObject();
                                                _cmdFx.transform.SetParent(GameObject.Find("/Canvas/CmdFxUI").transform);
                                                _cmdFx.transform.position = Camera.main.WorldToScreenPoint(hit.point);
                                                _cmdFx.GetComponent<UIFade>().followPos = hit.point;
                                                _cmdFx.SetActive(true);
                                            DataBase.groupData = null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Every release resets the drag and deploy state for the next press.
                        firstTouchDetail = true;
                        isTouchMoved = false;
                        isPointerOverGo = false;
                        cmdMoveEnable = true;
                        cmdDeployStart = false;
                    }
                }
			}
		}
	}

	/// <summary>
	/// Runs each transition phase every frame; each first frame records its start values, so the
	/// lerps run from wherever the camera was.
	/// </summary>
	void DetailSwitch(){
		if (toDetailControl1) {
			if (toDetailInitial1) {
				// The follow target comes from the same source FollowUpdate uses: the group's
				// first member on the host, the simulated transform on a client.
				if (isServerCtrl) {
					playerTransform = DataBase.groupData.group [0].transform;
				} else {
					playerTransform = DataBase.groupData.unitSimTrans;
				}
				// The offset starts as the camera's current distance from the target, so following
				// begins with no jump. It then eases to (0, 2.3, 0) over one second; Mathf.Lerp
				// clamps t above 1.
				followOffsetX = cameraTransform.position.x - playerTransform.position.x;
				followOffsetY = cameraTransform.position.y - playerTransform.position.y;
				followOffsetZ = cameraTransform.position.z - playerTransform.position.z;
				offsetTempX = followOffsetX;
				offsetTempY = followOffsetY;
				offsetTempZ = followOffsetZ;
				cameraComponent.cullingMask = -4097;
				detailControl = true;
				lerpTime = Time.time;
				toDetailInitial1 = false;
			}
			followOffsetX = Mathf.Lerp (offsetTempX, 0f, Time.time - lerpTime);
			followOffsetY = Mathf.Lerp (offsetTempY, 2.3f, Time.time - lerpTime);
			followOffsetZ = Mathf.Lerp (offsetTempZ, 0f, Time.time - lerpTime);
		}

		if (toDetailControl2) {
			if (toDetailInitial2) {
				// Phase 2 fixes the offsets at their end values and tilts pitch to 30 degrees,
				// zeroing yaw and roll.
				followOffsetX = 0;
				followOffsetZ = 0;
				followOffsetY = 2.3f;
				cameraComponent.cullingMask = -4097;
				lerpTime = Time.time;
				rotateTempX = cameraTransform.eulerAngles.x;
				toDetailInitial2 = false;
			}
			cameraTransform.eulerAngles = new Vector3 (Mathf.Lerp (rotateTempX, 30f, Time.time - lerpTime), 0f, 0f);
		}

		if (toGlobalControl1) {
			if (toGlobalInitial1) {
				lerpTime = Time.time;
				rotateTempX = cameraTransform.eulerAngles.x;
				rotateTempY = cameraTransform.eulerAngles.y;
				rotateTempZ = cameraTransform.eulerAngles.z;
				toGlobalInitial1 = false;
			}
			// Rotates each Euler angle toward (60, 0, 0) over one second.
			cameraTransform.eulerAngles = new Vector3 (Mathf.Lerp (rotateTempX, 60f, Time.time - lerpTime), Mathf.Lerp (rotateTempY, 0f, Time.time - lerpTime), Mathf.Lerp (rotateTempZ, 0f, Time.time - lerpTime));

		}

		if (toGlobalControl2) {
			if (toGlobalInitial2) {
				lerpTime = Time.time;
				offsetTempX = cameraTransform.position.x;
				offsetTempY = cameraTransform.position.y;
				offsetTempZ = cameraTransform.position.z;

				// The return point is kept 1 unit inside cameraMoveRect. For example, with the
				// maximum X (rect.y) at 50 and the camera at X 60, it returns to X 49.
				if (cameraTransform.position.x > cameraMoveRect.y) {
					toGlobalX = cameraMoveRect.y - 1f;
				} else if (cameraTransform.position.x < cameraMoveRect.x) {
					toGlobalX = cameraMoveRect.x + 1f;
				} else {
					toGlobalX = cameraTransform.position.x;
				}
				if (cameraTransform.position.z > cameraMoveRect.height) {
					toGlobalZ = cameraMoveRect.height - 1f;
				} else if (cameraTransform.position.z < cameraMoveRect.width) {
					toGlobalZ = cameraMoveRect.width + 1f;
				} else {
					toGlobalZ = cameraTransform.position.z;
				}
				toGlobalInitial2 = false;
			}
			cameraTransform.position = new Vector3 (Mathf.Lerp (offsetTempX, toGlobalX, Time.time - lerpTime), Mathf.Lerp (offsetTempY, 15, Time.time - lerpTime), Mathf.Lerp (offsetTempZ, toGlobalZ, Time.time - lerpTime));
		}
	}

	/// <summary>
	/// Keyboard and mouse input for every role, in the same order as MobileControl.
	/// </summary>
	void PcControl(){
		if (soldierControlled) {
			hpDisplay.text = playerState.hp.ToString();
			if (playerCatched) {
				return;
			}

				pcMouseRotX = Input.GetAxis ("Mouse X");
				pcMouseRotY = Input.GetAxis ("Mouse Y");
				// Mouse pitch turns the camera and mouse yaw the body, with the same look band and
				// lookDirection mapping as the touch version.
				cameraTransform.Rotate (-pcMouseRotY * Time.deltaTime * sightSpeed, 0f, 0f);
				playerTransform.Rotate (0f, pcMouseRotX * Time.deltaTime * 1.5f * sightSpeed, 0f);
				if (cameraTransform.eulerAngles.x <= 45f) {
							animator.SetFloat ("lookDirection", -cameraTransform.eulerAngles.x / 45f);
				} else if (cameraTransform.eulerAngles.x >= 330f) {
							animator.SetFloat ("lookDirection", -(cameraTransform.eulerAngles.x - 360f) / 30f);
				}
				if (cameraTransform.eulerAngles.x > 45f && cameraTransform.eulerAngles.x < 330f) {
						cameraTransform.Rotate (pcMouseRotY * Time.deltaTime * sightSpeed, 0f, 0f);
				}

				// Axes beyond plus or minus 0.5 each add one unit step in local space. A diagonal
				// gives (1, 0, 1), which sits 45 degrees from forward and so falls in the forward
				// bucket.
				if (Input.GetAxis ("Vertical") <= -.5f) {
					pcMovePos += Vector3.back;
				} else if (Input.GetAxis ("Vertical") >= .5f) {
					pcMovePos += Vector3.forward;
				}
				if (Input.GetAxis ("Horizontal") <= -.5f) {
					pcMovePos += Vector3.left;
				} else if (Input.GetAxis ("Horizontal") >= .5f) {
					pcMovePos += Vector3.right;
				}
            pcMovePosNor = playerTransform.TransformDirection(pcMovePos.x, 0, pcMovePos.z);
				// No key held means no movement: all movement animation bools clear.
				if (pcMovePosNor == Vector3.zero) {
					animator.SetBool ("huWalkShake", false);
					animator.SetBool ("walk", false);
					animator.SetBool ("walkRight", false);
					animator.SetBool ("walkBack", false);
					animator.SetBool ("walkLeft", false);
					animator.SetBool ("run", false);

				} else {
					if (Vector3.Angle(playerTransform.forward, pcMovePosNor) > 45f && Vector3.Angle(playerTransform.forward, pcMovePosNor) < 135f) {
							var rightDir = Vector3.Cross(playerTransform.forward, pcMovePosNor);
							if (rightDir.y < 0) {
								if (animState != 2) {
									animator.SetBool ("walk", false);
									animator.SetBool ("walkRight", false);
									animator.SetBool ("walkBack", false);
									animator.SetBool ("run", false);
									animator.SetBool ("walkLeft", true);
									animState = 2;
								}
							} else {
								if (animState != 3) {
									animator.SetBool ("walk", false);
									animator.SetBool ("walkLeft", false);
									animator.SetBool ("walkBack", false);
									animator.SetBool ("run", false);
									animator.SetBool ("walkRight", true);
									animState = 3;
								}
							}
					} else if (Vector3.Angle(playerTransform.forward, pcMovePosNor) <= 45f) {
							if (animState != 1) {
								if (cameraCollider.aimming) {
									animator.SetBool ("walkLeft", false);
									animator.SetBool ("walkRight", false);
									animator.SetBool ("walkBack", false);
									animator.SetBool ("run", false);
									animator.SetBool ("walk", true);
									animState = 1;
								} else {
									animator.SetBool ("walkLeft", false);
									animator.SetBool ("walkRight", false);
									animator.SetBool ("walkBack", false);
									animator.SetBool ("run", true);
									animator.SetBool ("walk", false);
									animState = 1;
								}
							}
					} else if (Vector3.Angle(playerTransform.forward, pcMovePosNor) >= 135f) {
							if (animState != 4) {
								animator.SetBool ("walkLeft", false);
								animator.SetBool ("walkRight", false);
								animator.SetBool ("walk", false);
								animator.SetBool ("run", false);
								animator.SetBool ("walkBack", true);
								animState = 4;
							}
					}
					animator.SetBool ("huWalkShake", true);
					// As on touch, running moves along the body's forward and the other gaits
					// along the key direction.
					if (animator.GetBool ("run")) {
                        controller.Move(Vector3.Normalize(playerTransform.forward) * Time.deltaTime * playerState.speedCurrent);
					} else {
                        controller.Move(Vector3.Normalize(pcMovePosNor) * Time.deltaTime * playerState.speedCurrent);
					}
					pcMovePos = Vector3.zero;
                    pcMovePosNor = Vector3.zero;
					// animState resets each moving frame, so on PC the guards above set the
					// animator bools again every frame.
					animState = 0;
				}



				// Holding fire calls Fire every frame; releasing stops it.
				if (Input.GetAxis ("Fire1") == 1f) {
                    Fire();
				} else {
					StopFire ();
				}
				// Aim, the two items, switch and replace trigger once per press through their
				// latch flags; reload repeats while held.
				if (Input.GetAxis ("Aim") == 1f) {
					if (!aimPressing) {
						cameraCollider.Aim ();
						aimPressing = true;
					}
				} else {
					aimPressing = false;
				}
				if (Input.GetAxis ("Reload") == 1f) {
					Reload ();
				}
				if (Input.GetAxis ("Item01") == 1f) {
					if (!item01Pressing) {
						// Item01 is allowed by grenadeTemp and Item02 by inGrenade.
						if (DataBase.dataBaseScript.grenadeTemp > 0) {
							Item01 ();
						}
						item01Pressing = true;
					}
				} else {
					item01Pressing = false;
				}
				if (Input.GetAxis ("Item02") == 1f) {
					if (!item02Pressing) {
						if (DataBase.dataBaseScript.inGrenade > 0) {
							Item02 ();
						}
						item02Pressing = true;
					}
				} else {
					item02Pressing = false;
				}
				if (Input.GetAxis ("Switch") == 1f) {
					if(!switchPressing){
						PlayerSwitchWeapons ();
						switchPressing = true;
					}
				} else {
					switchPressing = false;
				}
				if (Input.GetAxis ("Replace") == 1f) {
					if (!replacePressing) {
						ReplaceWeapon ();
						replacePressing = true;
					}
				} else {
					replacePressing = false;
				}
            //delete
            if (Input.GetKeyDown(KeyCode.Z)) {
                // Kills the controlled unit; DeleteSelf does nothing unless this peer is the
                // server.
                DeleteSelf();
            }
        }

        if (zombieControlled)
        {
            pcMouseRotX = Input.GetAxis("Mouse X");
            pcMouseRotY = Input.GetAxis("Mouse Y");
            // Mouse look builds up in selfEulerAngle with pitch clamped to plus or minus 90, as in
            // the touch version.
            selfEulerAngle += new Vector3(-pcMouseRotY * Time.deltaTime * sightSpeed, pcMouseRotX * Time.deltaTime * 1.5f * sightSpeed, 0);
            if (selfEulerAngle.x > 90) {
                selfEulerAngle = new Vector3(90, selfEulerAngle.y, 0);
            }
            else if (selfEulerAngle.x < -90) {
                selfEulerAngle = new Vector3(-90, selfEulerAngle.y, 0);
            }
            cameraTransform.eulerAngles = selfEulerAngle;

            if (Input.GetAxis("Vertical") <= -.5f)
            {
                pcMovePos += Vector3.back;
            }
            else if (Input.GetAxis("Vertical") >= .5f)
            {
                pcMovePos += Vector3.forward;
            }
            if (Input.GetAxis("Horizontal") <= -.5f)
            {
                pcMovePos += Vector3.left;
            }
            else if (Input.GetAxis("Horizontal") >= .5f)
            {
                pcMovePos += Vector3.right;
            }

            // Without keys the last target stays, so the zombie keeps heading where it was last
            // sent.
            if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
            {

            }
            else {
                // Same throttled target search as the touch version, with a camera-relative
                // direction scaled to 20 units.
                pcMovePosNor = cameraTransform.TransformDirection(pcMovePos.x, 0, pcMovePos.z);
                pcMovePosNor = pcMovePosNor.normalized * 20f;
                if (!zombieMoveCd) {
                    if (Physics.Linecast(zombieTrans.position + Vector3.up * 2f, zombieTrans.position + Vector3.up * 2f + pcMovePosNor, out rayHitZb, 1 << 11))
                    {
                        zombieRayPos = rayHitZb.point;
                    }
                    else
                    {
                        zombieRayPos = zombieTrans.position + pcMovePosNor;
                    }
                    if (NavMesh.Raycast(zombieTrans.position, zombieRayPos, out navHitZb, NavMesh.AllAreas))
                    {
                        if (navHitZb.distance < 0.5f)
                        {
                            if (NavMesh.SamplePosition(zombieTrans.position + pcMovePosNor.normalized, out sampleHitZb, 1f, NavMesh.AllAreas))
                            {
                                zombieTargetPos = sampleHitZb.position;
                            }
                            else
                            {
                                zombieTargetPos = navHitZb.position;
                            }
                        }
                        else
                        {
                            zombieTargetPos = navHitZb.position;
                        }
                    }
                    else
                    {
                        zombieTargetPos = zombieRayPos;
                    }
                    zombieMoveCd = true;
                }
            }

            pcMovePos = Vector3.zero;

            // Holding fire sends an attack command every frame; aim sends a single spit per press.
            if (Input.GetAxis("Fire1") == 1f)
            {
                PlayerZombieAttackCommand();
            }
            if (Input.GetAxis("Aim") == 1f)
            {
                if (!aimPressing)
                {
                    PlayerZombieSpitCommand();
                    aimPressing = true;
                }
            }
            else
            {
                aimPressing = false;
            }

            //delete
            if (Input.GetKeyDown(KeyCode.Z))
            {
                DeleteSelf();
            }
        }

        if (DataBase.Soldier) {
			if (!soldierControlled && !zombieControlled) {
				if (observerTrans) {
					pcMouseRotX = Input.GetAxis ("Mouse X");
					pcMouseRotY = Input.GetAxis ("Mouse Y");
					selfEulerAngle += new Vector3 (-pcMouseRotY * Time.deltaTime * sightSpeed, pcMouseRotX * Time.deltaTime * 1.5f * sightSpeed, 0);
					if (selfEulerAngle.x > 90) {
						selfEulerAngle = new Vector3 (90, selfEulerAngle.y, 0);
					} else if (selfEulerAngle.x < -90) {
						selfEulerAngle = new Vector3 (-90, selfEulerAngle.y, 0);
					}
					cameraTransform.eulerAngles = selfEulerAngle;

					if (Input.GetAxis ("Vertical") <= -.5f) {
						pcMovePos += Vector3.back;
					} else if (Input.GetAxis ("Vertical") >= .5f) {
						pcMovePos += Vector3.forward;
					}
					if (Input.GetAxis ("Horizontal") <= -.5f) {
						pcMovePos += Vector3.left;
					} else if (Input.GetAxis ("Horizontal") >= .5f) {
						pcMovePos += Vector3.right;
					}
                // The observer flies at speed 20 along the camera-relative key direction,
                // including up or down with the camera pitch.
                pcMovePosNor = cameraTransform.TransformDirection (pcMovePos);
                           observerRigid.velocity = pcMovePosNor.normalized * 20f;
					pcMovePos = Vector3.zero;
				//spawn
					if (Input.GetKeyDown (KeyCode.C)) {
						SpawnUnit ();
					}
				//delete
					if (Input.GetKeyDown (KeyCode.X)) {
						DeleteUnit ();
					}
				}
			}
		}

		if (!DataBase.Soldier && !detailInitializing) {
			if (Input.GetAxis ("Fire1") == 1f) {
				// Only the first frame of a click checks the UI, as the press-began step does on
				// touch.
				if (!mouseHadPush && EventSystem.current.IsPointerOverGameObject()) {
                        if (EventSystem.current.currentSelectedGameObject && !EventSystem.current.currentSelectedGameObject.CompareTag("GroupUI")) {
                            cmdMoveEnable = false;
                        }
                        if (EventSystem.current.currentSelectedGameObject) {
                            isPointerOverGo = true;
                        }
						selectedUI = EventSystem.current.currentSelectedGameObject;
				}


				pcMouseRotX = Input.GetAxis ("Mouse X");
				pcMouseRotY = Input.GetAxis ("Mouse Y");
				if (cmdMoveEnable) {
					if (detailControling) {
						cameraTransform.Rotate (-pcMouseRotY * Time.deltaTime * sightSpeed, 0f, 0f);
						cameraTransform.Rotate (0f, pcMouseRotX * Time.deltaTime * 1.5f * sightSpeed, 0f, Space.World);
						if (cameraTransform.eulerAngles.x > 60f && cameraTransform.eulerAngles.x < 330f) {
							cameraTransform.Rotate (pcMouseRotY * Time.deltaTime * sightSpeed, 0f, 0f);
						}
					} else {
						// Panning is 2 world units per unit of mouse axis against the mouse,
						// undone per axis outside cameraMoveRect; detail view orbits instead.
						cameraTransform.Translate (new Vector3 (-pcMouseRotX * 2f, 0f, -pcMouseRotY * 2f), Space.World);
						if (cameraTransform.position.x > cameraMoveRect.y || cameraTransform.position.x < cameraMoveRect.x) {
							cameraTransform.Translate (new Vector3 (pcMouseRotX * 2f, 0f, 0f), Space.World);
						}
						if (cameraTransform.position.z > cameraMoveRect.height || cameraTransform.position.z < cameraMoveRect.width) {
							cameraTransform.Translate (new Vector3 (0f, 0f, pcMouseRotY * 2f), Space.World);
						}
					}
				}

				if (pcMouseRotX != 0 || pcMouseRotY != 0) {
					mouseMoved = true;
				}
				mouseHadPush = true;
			} else if (mouseHadPush) {

				if (detailControling) {
					if (!mouseMoved && !isPointerOverGo) {
						ray = cameraComponent.ScreenPointToRay (Input.mousePosition);
                        if (Physics.Raycast(ray, out hit, 1000f, ((1 << 11) + (1 << 12))) && DataBase.groupData) {
							NetworkPlayerCtrl.networkCtrl.CallCmdMoveGroup (DataBase.groupData.gameObject.name, hit.point);
                        RadioSound.radioSound.Move();
                    }
					}
				} else {
                    if (!mouseMoved || cmdDeployStart) {
						if (cmdDepolyAble && cmdDeployStart) {
							isPointerOverGo = false;
						}
						if (!isPointerOverGo) {
							ray = cameraComponent.ScreenPointToRay (Input.mousePosition);
							if (Physics.Raycast (ray, out hit, 1000f, (1 << 11))) {
								if (hit.transform.parent.tag == "Tunnel") {
									if (DataBase.groupData) {
										NetworkPlayerCtrl.networkCtrl.CallCmdMoveGroup (DataBase.groupData.gameObject.name, hit.transform.parent.GetComponent<TunnelControl> ().targetPos.position);
                                    RadioSound.radioSound.Move();
                                    DataBase.groupData = null;
                                }
								} else {
                                    if (DataBase.groupData) {
                                        if (!cmdDeployStart) {
										NetworkPlayerCtrl.networkCtrl.CallCmdMoveGroup (DataBase.groupData.gameObject.name, hit.point);
                                        RadioSound.radioSound.Move();
                                        GameObject _cmdFx = cmdFxUI.GetObject();
                                        _cmdFx.transform.SetParent(GameObject.Find("/Canvas/CmdFxUI").transform);
                                        _cmdFx.transform.position = Camera.main.WorldToScreenPoint(hit.point);
                                        _cmdFx.GetComponent<UIFade>().followPos = hit.point;
                                        _cmdFx.SetActive(true);
                                        DataBase.groupData = null;
                                        }
                                    }
                                }
							}
						}
					}
				}
				mouseMoved = false;
				mouseHadPush = false;
				isPointerOverGo = false;
				cmdMoveEnable = true;
                cmdDeployStart = false;
				pcMouseRotX = 0f;
				pcMouseRotY = 0f;
			}
			// The aim button clears the selected group.
			if (Input.GetAxis ("Aim") == 1f) {
				DataBase.groupData = null;
			}
		}

	}

    /// <summary>
    /// t = (now − kick time) × 5, so the red dot lerps home over 0.2 seconds and snaps exactly home
    /// after that. At 0.1 seconds t is 0.5.
    /// </summary>
    private void RedPointReturn() {
        if ((Time.time - redPointTimeOrigin) * 5f >= 1f) {
            redPointTrans.position = redPointOriginPos;
        }
        else {
            redPointTrans.position = Vector3.Lerp(redPointTrans.position, redPointOriginPos, (Time.time - redPointTimeOrigin) * 5f);
        }
    }

    private void CrossHairReturn() {
        // Eases the crosshair back by a fraction of 5 × deltaTime each frame, so it shrinks fast
        // at first and slows near rest.
        crossHairTrans.localScale = Vector3.Lerp(crossHairTrans.localScale, crossHairOriginScale, Time.deltaTime * 5f);
    }

    /// <summary>
    /// Starting at 1.2, the first frame shows the marker. The scale follows the factor while it is
    /// above 0.8, about 8 frames, and then holds. At 0.05 per frame the marker hides after 24
    /// frames and its colour resets.
    /// </summary>
    private void HitmarkerReturn() {
        if (hitmarkScaleFactor > 0f) {
            if (hitmarkScaleFactor == 1.2f) {
                hitmarkerUI.SetActive(true);
            }
            if (hitmarkScaleFactor > 0.8f) {
                hitmarkTrans.localScale = hitmarkOriginScale * hitmarkScaleFactor;
            }
            hitmarkImage.color = Color.Lerp(hitmarkImage.color, hitmarkDefaultColor, Time.deltaTime * 2f);
            hitmarkScaleFactor -= 0.05f;
            if (hitmarkScaleFactor <= 0f) {
                hitmarkScaleFactor = 0f;
                hitmarkImage.color = hitmarkDefaultColor;
                hitmarkerUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A headshot tints the marker white, and HitmarkerReturn fades it back to the default colour.
    /// </summary>
    public void ShowHitmarker(bool isHeadshot) {
        hitmarkScaleFactor = 1.2f;
        if (isHeadshot) {
            hitmarkImage.color = Color.white;
        }
    }

	/// <summary>
	/// Refused before the game starts, when the button is disabled, or while it is cooling down; a
	/// cooldown press shows a message and plays the cooldown sound. Otherwise the build type is
	/// remembered and one-hot marked, and deploy mode starts.
	/// </summary>
	public void CommanderDeployStart(int buildType){
        if (!DataTemp.dataTemp.hasStarted)
        {
            return;
        }
        if (!coolingScripts[buildType].GetComponent<Button>().enabled) {
            return;
        }
		if (coolingScripts [buildType].isInCD) {
            if (DataBase.dataBaseScript.language == 0)
            {
                attention.GetComponent<Text>().text = "Cooldown!";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                attention.GetComponent<Text>().text = "冷却中!";
            }
            attention.GetComponent<WordsAlpha>().Run();
			RadioSound.radioSound.PlayCD ();
			return;
		}
		cooldownButton = buildType;
		for (int i = 0; i < buildings.Length; i++) {
			buildings [i] = 0;
		}
		for (int i = 0; i < buildings.Length; i++) {
			if (i == buildType) {
				buildings [i] = 1;
				break;
			}
		}
		cmdDeployStart = true;
	}

	public void CommanderDeployEnter(){
        cmdDepolyAble = false;
	}

	/// <summary>
	/// Clears the block set by CommanderDeployEnter; off Windows it waits 0.01 seconds, and
	/// restarting the coroutine keeps only the latest wait.
	/// </summary>
	public void CommanderDeployExit(){
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            cmdDepolyAble = true;
        }
        else {
            StopCoroutine("CommanderDeployExitDelay");
            StartCoroutine("CommanderDeployExitDelay");
        }
	}

	void CommanderGunRefreshDelay(){
		gunSelect.CommanderGunRefresh ();
	}

    IEnumerator CommanderDeployExitDelay()
    {
        yield return new WaitForSeconds(0.01f);
        cmdDepolyAble = true;
    }

	void CommanderBuildCost(){
		for (int i = 0; i < buildings.Length; i++) {
			if (buildings [i] > 0) {

			}
		}
	}

    /// <summary>
    /// While a deploy can be dropped, the coordinate marker follows the mouse on Windows and touch
    /// 0 elsewhere.
    /// </summary>
    private void CommanderDeployUI() {
        if (cmdDeployStart && cmdDepolyAble) {
            coordinate.SetActive(true);
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
                coordinateTrans.position = Input.mousePosition;
            } else {
                coordinateTrans.position = Input.GetTouch(0).position;
            }
		} else {
			coordinate.SetActive (false);
		}
	}

	public void SetAimState(bool state){
		if (state) {
			animator.SetBool ("aimming", true);
		} else {
			animator.SetBool ("aimming", false);
		}
	}

	/// <summary>
	/// While caught the camera shakes: it eases toward a random local angle with integer parts from
	/// 0 to 4 and picks a new one once it gets within 0.1. This skips the speed and FOV updates.
	/// </summary>
	void RunEffect(){
		if(playerCatched){
            if (Vector3.Distance(mainCameraTrans.localEulerAngles, cameraShakeTargetV3) <= 0.1f)
            {
                cameraShakeTargetV3 = new Vector3(Random.Range(0, 5), Random.Range(0, 5), 0);
            }
			mainCameraTrans.localEulerAngles = Vector3.Lerp(mainCameraTrans.localEulerAngles, cameraShakeTargetV3, Time.deltaTime * 30f);
            return;
		}
		// Aiming keeps the default speed. Running raises speed to 6.5 and widens the FOV toward
		// 70, and otherwise both ease back to default and 60; the shake angle returns to zero.
		if (cameraCollider.aimming) {
			playerState.speedCurrent = playerState.speedDefault;
			mainCameraTrans.localEulerAngles = Vector3.Lerp(mainCameraTrans.localEulerAngles, Vector3.zero,Time.deltaTime * 15f);
		}else{
			if (animator && animator.GetBool ("run")) {
				if (player) {
					if (playerState) {
						playerState.speedCurrent = 6.5f;
					}
				}
				cameraComponent.fieldOfView = Mathf.Lerp (cameraComponent.fieldOfView, 70, Time.deltaTime * 5f);
			} else {
				if (player) {
					if (playerState) {
						playerState.speedCurrent = playerState.speedDefault;
					}
				}
				cameraComponent.fieldOfView = Mathf.Lerp (cameraComponent.fieldOfView, 60, Time.deltaTime * 5f);
			}
			mainCameraTrans.localEulerAngles = Vector3.Lerp(mainCameraTrans.localEulerAngles, Vector3.zero,Time.deltaTime * 15f);
		}
	}

	void InitializeObserver(){
		CreatObserver (originalSpawnPos.position);
	}

	/// <summary>
	/// Spawns the observer 2 units above the point, resets the camera rotation and look angles, and
	/// centres the main camera on its parent. ShowObserverUI then polls every 0.1 seconds.
	/// </summary>
	void CreatObserver(Vector3 targetPositon){
		InvokeRepeating ("ShowObserverUI", 0.1f, 0.1f);
		GameObject _currentObserver = Instantiate (observerObj, targetPositon + new Vector3 (0, 2, 0), Quaternion.identity);
		observerTrans = _currentObserver.transform;
		observerRigid = _currentObserver.GetComponent<Rigidbody> ();
		cameraTransform.rotation =  Quaternion.identity;
        selfEulerAngle = Vector3.zero;
        Camera.main.transform.localPosition = Vector3.zero;
		
	}

	/// <summary>
	/// Stops polling once all players are ready. Button 1 is always shown; the other buttons only
	/// for a host that may change rules.
	/// </summary>
	void ShowObserverUI(){
		if (DataTemp.dataTemp.allReady) {
			for (int i = 0; i < observerButtons.Length; i++) {
				if (NetworkPlayerCtrl.networkCtrl.isServer) {
					if (!DataBase.dataBaseScript.allowChangeRules && i != 1) {
						continue;
					}
				} else {
					if (i != 1) {
						continue;
					}
				}
				observerButtons [i].SetActive (true);
			}
			CancelInvoke ("ShowObserverUI");
		}
	}

	/// <summary>
	/// Opening and closing the menu keeps cursorMenus balanced, so input pauses while it is open.
	/// </summary>
	public void UnitSpawnMenuOnClick(){
        if (unitSpawnMenu.activeInHierarchy) {
            unitSpawnMenu.SetActive(false);
            DataBase.dataBaseScript.cursorMenus--;
        } else {
            unitSpawnMenu.SetActive(true);
            DataBase.dataBaseScript.cursorMenus++;
        }
    }

	/// <summary>
	/// Every spawn type casts from the screen centre and only places on objects tagged Ground; any
	/// other hit shows a warning. The spawn sound plays in every case.
	/// </summary>
	public void SpawnUnit(){
		if (UnitSpawnMenu.unitSpawnMenuScript.unitType == UnitSpawnMenu.UnitType.Soldier) {
			for (int i = 0; i < buildings.Length; i++) {
				buildings [i] = 0;
			}
			buildings [UnitSpawnMenu.unitSpawnMenuScript.weapon] = 1;
			ray = cameraComponent.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            if (Physics.Raycast(ray, out hit, 1000f, 1050880)) {
				if (hit.collider.CompareTag ("Ground")) {
					// Controller 3 means the player wants to take the unit. Button 2 is hidden and
					// the spot saved until the server answers through SpawnPlayerCtlUnit; other
					// controller values create a one-unit AI group.
					if(UnitSpawnMenu.unitSpawnMenuScript.controller != 3){
						NetworkPlayerCtrl.networkCtrl.CallCmdCreatGroup (hit.point, 1, buildings, UnitSpawnMenu.unitSpawnMenuScript.controller, UnitSpawnMenu.unitSpawnMenuScript.resistance,UnitSpawnMenu.unitSpawnMenuScript.huSpecificity,WeaponsManager.weaponsManagerScript.weapons[UnitSpawnMenu.unitSpawnMenuScript.weaponSec].name);
					}else{
						for (int i = 0; i < observerButtons.Length; i++){
							if(i == 2){
								observerButtons [i].SetActive (false);
							}
						}
						spawnPlayerCtlUnitPos = hit.point;
						NetworkPlayerCtrl.networkCtrl.CallCmdPlayerSpawnSoldierRequest();
					}
				} else {
                    if (DataBase.dataBaseScript.language == 0)
                    {
                        attention.GetComponent<Text>().text = "You can only spawn on the ground!";
                    }
                    else if (DataBase.dataBaseScript.language == 1)
                    {
                        attention.GetComponent<Text>().text = "只能在地面创建单位!";
                    }
						attention.GetComponent<WordsAlpha> ().Run ();
				}
            }
		}
        if (UnitSpawnMenu.unitSpawnMenuScript.unitType == UnitSpawnMenu.UnitType.Zombie) {
            ray = cameraComponent.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            if (Physics.Raycast(ray, out hit, 1000f, 1050624)) {
                if (hit.collider.CompareTag("Ground")) {
                    NetworkPlayerCtrl.networkCtrl.AICreatZbGroup(hit.point, 1, UnitSpawnMenu.unitSpawnMenuScript.zbHp, UnitSpawnMenu.unitSpawnMenuScript.zbDamage, UnitSpawnMenu.unitSpawnMenuScript.zbSpeed, UnitSpawnMenu.unitSpawnMenuScript.zbSpecificity, UnitSpawnMenu.unitSpawnMenuScript.zbReward, UnitSpawnMenu.unitSpawnMenuScript.zbStrength, UnitSpawnMenu.unitSpawnMenuScript.zbAggression, Quaternion.identity, NetworkPlayerCtrl.networkCtrl.netId);
                }
                else {
                    if (DataBase.dataBaseScript.language == 0)
                    {
                        attention.GetComponent<Text>().text = "You can only spawn on the ground!";
                    }
                    else if (DataBase.dataBaseScript.language == 1)
                    {
                        attention.GetComponent<Text>().text = "只能在地面创建单位!";
                    }
                    attention.GetComponent<WordsAlpha>().Run();
                }
            }
        }
        if (UnitSpawnMenu.unitSpawnMenuScript.unitType == UnitSpawnMenu.UnitType.Spawner) {
            ray = cameraComponent.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            if (Physics.Raycast(ray, out hit, 1000f, 1050624)) {
                if (hit.collider.CompareTag("Ground")) {
                    // Spawner and obstacle objects are spawned here with NetworkServer.Spawn
                    // rather than through a command.
                    GameObject _spawner = Instantiate(spawner, hit.point, Quaternion.identity);
                    NetworkServer.Spawn(_spawner);
                    _spawner.GetComponent<Spawner>().InitalizeSpawn(false);
                    _spawner.GetComponent<Spawner>().isActive = true;
                }
                else {
                    if (DataBase.dataBaseScript.language == 0)
                    {
                        attention.GetComponent<Text>().text = "You can only create on the ground!";
                    }
                    else if (DataBase.dataBaseScript.language == 1)
                    {
                        attention.GetComponent<Text>().text = "只能在地面创建!";
                    }
                    attention.GetComponent<WordsAlpha>().Run();
                }
            }
        }
        if (UnitSpawnMenu.unitSpawnMenuScript.unitType == UnitSpawnMenu.UnitType.Obstacle)
        {
            ray = cameraComponent.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            if (Physics.Raycast(ray, out hit, 1000f, 1050624))
            {
                if (hit.collider.CompareTag("Ground"))
                {
                    GameObject _obstacle = Instantiate(obstacleSync, hit.point, Quaternion.identity);
                    NetworkServer.Spawn(_obstacle);
                    // The obstacle faces the camera's yaw.
                    _obstacle.GetComponent<ObstacleSync>().SendObstacleInfo(UnitSpawnMenu.unitSpawnMenuScript.obstacleType, hit.point, Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0));
                }
                else
                {
                    if (DataBase.dataBaseScript.language == 0)
                    {
                        attention.GetComponent<Text>().text = "You can only create on the ground!";
                    }
                    else if (DataBase.dataBaseScript.language == 1)
                    {
                        attention.GetComponent<Text>().text = "只能在地面创建!";
                    }
                    attention.GetComponent<WordsAlpha>().Run();
                }
            }
        }
        SoundEffects.singleton.PlaySoundEffect("spawn");
    }

    /// <summary>
    /// A server refusal restores spawn button 2 and shows the no-more-units message. On approval
    /// the sniper flag comes from weapon indices 3, 6, 9 and 22 before SoldierControl.
    /// </summary>
    public void SpawnPlayerCtlUnit(bool allow){
        if (allow)
        {
            if (UnitSpawnMenu.unitSpawnMenuScript.weapon == 3 || UnitSpawnMenu.unitSpawnMenuScript.weapon == 6 || UnitSpawnMenu.unitSpawnMenuScript.weapon == 9 || UnitSpawnMenu.unitSpawnMenuScript.weapon == 22)
            {
                isSniper = true;
            }
            else
            {
                isSniper = false;
            }
            SoldierControl(spawnPlayerCtlUnitPos);
        }
		else{
			for (int i = 0; i < observerButtons.Length; i++){
				if(i == 2){
					observerButtons [i].SetActive (true);
				}
			}
			NoMoreUnitMsg (true);
		}
	}

	public void UnitsReachedMaxMsg(){
        attention.GetComponent<Text>().text = Languages.singleton.currentText[129];
		attention.GetComponent<WordsAlpha> ().Run ();
	}

	public void NoMoreUnitMsg(bool isHuman){
		if (isHuman) {
            attention.GetComponent<Text>().text = Languages.singleton.currentText[130];
            attention.GetComponent<WordsAlpha> ().Run ();
		} else {
			attention.GetComponent<Text>().text = Languages.singleton.currentText[131];
			attention.GetComponent<WordsAlpha> ().Run ();
		}

	}

	/// <summary>
	/// Host only, and only during a wave. A hit on layers 8, 9, 10, 15 or 19 kills zombies and
	/// soldiers with overwhelming damage and destroys spawners not flagged as system spawners.
	/// Otherwise obstacles on layer 11 are deactivated, and anything else shows a message.
	/// </summary>
	public void DeleteUnit() {
        if (!NetworkPlayerCtrl.networkCtrl.isServer) {
            return;
        }
        if (!WaveManager.waveManagerScript.waveStarted) {
            return;
        }
        ray = cameraComponent.ScreenPointToRay (new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, 0));
        if (Physics.Raycast (ray, out hit, 1000f, ((1 << 8) + (1 << 9) + (1 << 10) + (1 << 15) + (1 << 19)))) {
            EnemyState enemyTemp = hit.collider.GetComponent<EnemyState> ();
            PlayerState playerTemp = hit.collider.GetComponent<PlayerState> ();
            Spawner spawnerTemp = hit.collider.GetComponent<Spawner> ();
			if (enemyTemp) {
                enemyTemp.ZbUnderAttack (Vector3.zero, 0f, 0f, 1000000f);
			}
			if (playerTemp) {
				playerTemp.Damaged (1000000f);
			}
            if (spawnerTemp){
                if (!spawnerTemp.systemSpawner) {
                    NetworkServer.Destroy(hit.collider.gameObject);
                }
            }
        } else {
            if (Physics.Raycast(ray, out hit, 1000f, (1 << 11))) {
                if (hit.collider.CompareTag("Obstacle")) {
                    hit.collider.gameObject.SetActive(false);
                }
                else {
					attention.GetComponent<Text>().text = Languages.singleton.currentText[128];
					attention.GetComponent<WordsAlpha> ().Run ();
				}
            }
            else {
				attention.GetComponent<Text>().text = Languages.singleton.currentText[128];
				attention.GetComponent<WordsAlpha> ().Run ();
			}
        }
        SoundEffects.singleton.PlaySoundEffect("deSpawn");
    }

    /// <summary>
    /// Host only: kills whichever soldier or zombie this player controls.
    /// </summary>
    public void DeleteSelf() {
        if (!NetworkPlayerCtrl.networkCtrl.isServer) {
            return;
        }
        if (player) {
            player.GetComponent<PlayerState>().Damaged(1000000f);
        }
        if (zombieTrans) {
            zombieTrans.GetComponent<EnemyState>().ZbUnderAttack(Vector3.zero, 0f, 0f, 1000000f);
        }
    }

    void SetPlayerPosition() {
        if (DataTemp.dataTemp.allReady) {
            if (NetworkPlayerCtrl.networkCtrl) {
                NetworkPlayerCtrl.networkCtrl.CallCmdSetPlayerPosition(NetworkPlayerCtrl.networkCtrl.netID, cameraTransform.position);
            }
        }
    }

    /// <summary>
    /// Same cursorMenus balancing as UnitSpawnMenuOnClick.
    /// </summary>
    public void RulesMenuOnClick() {
        if (rulesMenu.activeInHierarchy) {
            rulesMenu.SetActive(false);
            DataBase.dataBaseScript.cursorMenus--;
        } else {
            rulesMenu.SetActive(true);
            DataBase.dataBaseScript.cursorMenus++;
        }
    }

    /// <summary>
    /// Closing through reset also resets the wave-complete UI on all clients if a wave is running.
    /// </summary>
    public void RulesMenuReset() {
        rulesMenu.SetActive(false);
        DataBase.dataBaseScript.cursorMenus--;
        if (WaveManager.waveManagerScript.waveStarted) {
            NetworkPlayerCtrl.networkCtrl.CallRpcSyncWaveCompleteUI(0);
        }
    }

	/// <summary>
	/// Freezing can always be turned off but only turned on during a wave; the overlay follows the
	/// flag.
	/// </summary>
	public void FreezeButtonOnClick(){
        if (DataTemp.dataTemp.freezing) {
            DataTemp.dataTemp.freezing = false;
            mucusedUI.SetActive(false);
        }
        else {
            if (WaveManager.waveManagerScript.waveStarted) {
                DataTemp.dataTemp.freezing = true;
                mucusedUI.SetActive(true);
            }
        }
        
	}

	public void ChangeUnitsAmountUI(int huAmount , int zbAmount){
        humanAmountUI.text = huAmount.ToString();
        zombieAmountUI.text = zbAmount.ToString();
	}

    /// <summary>
    /// Flips between gun 0 and gun 1. The host writes the UnitSync value and sends an RPC, and a
    /// client asks the server. The sniper flag follows the new gun, and an active scope is switched
    /// to match.
    /// </summary>
    public void PlayerSwitchWeapons() {
		if (player) {
			if (playerCatched) {
				return;
			}
			if (player.GetComponent<PlayerState> ().currentGun == 0) {
				if (isServerCtrl) {
					if (unitSyncScript) {
						unitSyncScript.currentGun = 1;
						unitSyncScript.CallRpcSyncCurrentSelectGun(1);
					}
				} else {
					NetworkPlayerCtrl.networkCtrl.CallCmdPlayerSwitchWeapon (1);
				}
				if (player.GetComponent<PlayerState> ().CheckSniper (1)) {
					isSniper = true;
				} else {
					isSniper = false;
				}
				if (cameraCollider.aimming) {
					cameraCollider.SniperAimSwitch (isSniper);
				}
			} else {
				if (isServerCtrl) {
					if (unitSyncScript) {
						unitSyncScript.currentGun = 0;
						unitSyncScript.CallRpcSyncCurrentSelectGun(0);
					}
				} else {
					NetworkPlayerCtrl.networkCtrl.CallCmdPlayerSwitchWeapon (0);
				}
				if (player.GetComponent<PlayerState> ().CheckSniper (0)) {
					isSniper = true;
				} else {
					isSniper = false;
				}
				if (cameraCollider.aimming) {
					cameraCollider.SniperAimSwitch (isSniper);
				}
			}
            SoundEffects.singleton.PlaySoundEffect("aim");
        }
	}
    /// <summary>
    /// Shows the replace prompt for 0.5 seconds; another call before then restarts the timer.
    /// </summary>
    public void ShowReplaceWeaponUI(string _replaceTarget) {
        replaceTarget = _replaceTarget;
        replaceWeaponUI.SetActive(true);
        CancelInvoke("DisableReplaceWeaponUI");
        Invoke("DisableReplaceWeaponUI", 0.5f);
    }

    private void DisableReplaceWeaponUI() {
        replaceWeaponUI.SetActive(false);
    }
    /// <summary>
    /// The 0.5 second cooldown starts before the player check, so presses are throttled even
    /// without a unit. A request matching either held weapon is ignored. On the host the RPC is
    /// only sent while the standard gun exists and is not being destroyed.
    /// </summary>
    public void ReplaceWeapon() {
		if (playerCatched) {
			return;
		}
        if (replaceCd) {
            return;
        }
        replaceCd = true;
        Invoke("ReplaceCD", 0.5f);
        if (player) {
			if (CheckSameWeapon) {
				return;
			}	
            if (isServerCtrl) {
                if (unitSyncScript && unitSyncScript.playerState.gunStandard && !unitSyncScript.playerState.gunStandard.GetDestroying) {
                    unitSyncScript.CallRpcReplaceWeapon(replaceTarget);
                }
            } else {
                NetworkPlayerCtrl.networkCtrl.CallCmdReplaceWeapon(replaceTarget);
            }
            if (CheckReplaceSniper()) {
                isSniper = true;
            } else {
                isSniper = false;
            }
            if (cameraCollider.aimming) {
                cameraCollider.SniperAimSwitch(isSniper);
            }
            SoundEffects.singleton.PlaySoundEffect("aim");
        }
    }

    private void ReplaceCD() {
        replaceCd = false;
    }

    /// <summary>
    /// True only for four hard-coded sniper weapon names; the next method holds the same list for
    /// any weapon name.
    /// </summary>
    private bool CheckReplaceSniper() {
        if (replaceTarget == "L115A3" || replaceTarget == "M107" || replaceTarget == "RailGun" || replaceTarget == "M14EBR") {
            return true;
        } else {
            return false;
        }
    }

    private bool CheckReplaceAISniper(string aiWeaponName) {
        if (aiWeaponName == "L115A3" || aiWeaponName == "M107" || aiWeaponName == "RailGun" || aiWeaponName == "M14EBR")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	/// <summary>
	/// True when the replace target is already the unit's primary or secondary weapon.
	/// </summary>
	bool CheckSameWeapon{
		get{
			if (replaceTarget == player.GetComponent<PlayerState> ().selectGunTemp) {
				return true;
			}
			if (replaceTarget == player.GetComponent<PlayerState> ().secondaryTemp) {
				return true;
			}
			return false;
		}
	}

    /// <summary>
    /// While caught the body is pinned to one of the enemy's points and turned to face the other
    /// every frame.
    /// </summary>
    private void CheckPlayerCatched() {
        if (player && playerState) {
            playerCatched = playerState.GetCatch;
        } else {
            playerCatched = false;
        }
        if (player && playerState) {
            if (playerCatched) {
                playerTransform.position = playerState.GetCatchingEnemyPos2;
                playerTransform.LookAt(playerState.GetCatchingEnemyPos1);
            }
        }
    }

	public void SetWeaponAllocated(bool isAllocated){
		weaponAllocated = isAllocated;
	}

    /// <summary>
    /// Places the observer 3 units above the given point.
    /// </summary>
    public void ResetObserverPosition(Vector3 _pos) {
        if (observerTrans) {
            observerTrans.position = new Vector3(_pos.x, _pos.y + 3f, _pos.z);
        }
    }

    public Transform GetControlledZombieTrans {
        get {
            return zombieTrans;
        }
    }

    /// <summary>
    /// Attack and spit pause local zombie move prediction for 1.5 and 2 seconds, restarted on each
    /// command.
    /// </summary>
    public void PlayerZombieAttackCommand() {
        NetworkPlayerCtrl.networkCtrl.CallCmdPlayerSetZombieAttack();
        clientPlayerMoveCD = true;
        CancelInvoke("ClientPlayerMoveCD");
        Invoke("ClientPlayerMoveCD", 1.5f);
    }

    public void PlayerZombieSpitCommand() {
        // A spit is only sent when the screen-centre ray hits something in layer mask 1050624
        // within 1000 units.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0)), out spitHit, 1000f, 1050624)) {
            NetworkPlayerCtrl.networkCtrl.CallCmdPlayerSetZombieSpit(spitHit.point);
            clientPlayerMoveCD = true;
            CancelInvoke("ClientPlayerMoveCD");
            Invoke("ClientPlayerMoveCD", 2f);
        }
    }

    private void ResetZombieMoveCD() {
        zombieMoveCd = false;
    }

    void ResetEscClickTime(){
		escClickTime = 0;
	}

    private void ClientPlayerMoveCD() {
        clientPlayerMoveCD = false;
    }

    public void FlashlightOnClick() {
        Light _flashlight = Camera.main.GetComponent<Light>();
        if (_flashlight) {
            _flashlight.enabled = !_flashlight.enabled;
        }
    }

    public void EnableNukeEffectUI(){
		nukeEffectUI.SetActive (true);
	}

    /// <summary>
    /// Places an obstacle 1 unit in front of the controlled soldier, facing the same way; being
    /// caught blocks it.
    /// </summary>
    public void MvpPlaceObstacle() {
        if (player) {
            if (playerCatched) {
                return;
            }
        }
        if (NetworkPlayerCtrl.networkCtrl) {
            if (soldierControlled) {
                if (playerTransform) {
                    NetworkPlayerCtrl.networkCtrl.CallCmdMvpPlaceObstacle(NetworkPlayerCtrl.networkCtrl.netId, playerTransform.TransformPoint(Vector3.forward), playerTransform.rotation);
                }
            }
        }
    }

    /// <summary>
    /// Runs every second: the obstacle button shows only to an MVP player controlling a soldier.
    /// </summary>
    private void CheckObstacleAccess() {
        if (NetworkPlayerCtrl.networkCtrl) {
            if (NetworkPlayerCtrl.networkCtrl.isMVP) {
                if (soldierControlled) {
                    if (playerTransform) {
                        mvpObstacleUI.SetActive(true);
                    }
                    else {
                        mvpObstacleUI.SetActive(false);
                    }
                }
                else {
                    mvpObstacleUI.SetActive(false);
                }
            }
            else {
                mvpObstacleUI.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Flips the saved auto-fire setting and relabels the button from language entries 19 plus 21
	/// or 22. Manual fire buttons return only while a soldier is controlled, and the setting is
	/// saved at once.
	/// </summary>
	public void AutoFireChange(Text _text){
		DataBase.dataBaseScript.autoFire = !DataBase.dataBaseScript.autoFire;
		if (DataBase.dataBaseScript.autoFire) {
			_text.text = Languages.singleton.currentText [19] + Languages.singleton.currentText [21];
			fire.SetActive (false);
			fire2.SetActive (false);
		} else {
			_text.text = Languages.singleton.currentText [19] + Languages.singleton.currentText [22];
			if (soldierControlled) {
				if (playerTransform) {
					fire.SetActive (true);
					fire2.SetActive (true);
				}
			}
		}
        DataBase.dataBaseScript.Save();
    }


}
