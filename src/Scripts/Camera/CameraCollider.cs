/*
 * Keeps a third-person camera from clipping through geometry, switches aim zoom and overlays,
 * pauses aiming during reloads, and fires automatically on mobile. Each frame, Update runs the
 * collision probe, which linecasts from the target to the camera at three side offsets and snaps
 * the camera to any hit. When nothing blocks it, the probe eases the camera back toward a
 * remembered origin. The reload check watches the player Animator's huReload flag, drops aim while
 * it is set and re-aims afterwards through Aim, with aimStateTmp as the shared memory of the
 * desired aim state. AutoFire runs on a repeating timer started in Start.
 */
using UnityEngine;

public class CameraCollider : MonoBehaviour
{
    public Transform cameraTransform;
    public Transform targetTransform;
    public GameObject sniperAimUI;
    /// <summary>
    /// Whether zoomed aim is active; Aim, AimInital, SniperAimSwitch and AimReloadCheck all read or
    /// set it.
    /// </summary>
    [HideInInspector]
    public bool aimming;
    [HideInInspector]
    public float defaultSightSpeed = 10;
    float cameraDistance = 1f;
    Vector3 zoomDirection;
    RaycastHit hit;
    RaycastHit hit2;
    int i;
    bool hitted;
    /// <summary>
    /// Desired aim state kept across a reload: saved when the reload starts, flipped by Aim presses
    /// during it, and used to re-aim when it ends.
    /// </summary>
    bool aimStateTmp;
    /// <summary>
    /// True while the reload flag was seen set, so the start and the end of a reload can be told
    /// apart.
    /// </summary>
    bool reloading;
    Ray ray;
    PlayerControl playerControl;
    float autoFireCheckDistance;
    /// <summary>
    /// Empty object under the camera's parent marking the camera's unobstructed position; the
    /// camera eases back to it when no probe hits.
    /// </summary>
    Transform originTrans;
    Animator playerAnimator;

    void Start()
    {
        // AutoFire runs on its own timer, first after 0.1 s and then every 0.08 s, independent of
        // frame rate.
        InvokeRepeating("AutoFire", 0.1f, 0.08f);
        playerControl = GameObject.Find("/Player").GetComponent<PlayerControl>();
        // Created before anything moves the camera, so it records the starting position; parenting
        // it to the rig keeps that spot following the player.
        originTrans = new GameObject("OriginTransObj").transform;
        originTrans.position = cameraTransform.position;
        originTrans.SetParent(cameraTransform.parent.transform);
        cameraDistance = Vector3.Distance(targetTransform.position, cameraTransform.position);
    }

    void Update()
    {
        // Collision correction runs before the reload check in each frame.
        CameraColliderF();
        AimReloadCheck();
    }

    void CameraColliderF()
    {
        if (!DataBase.Soldier)
        {
            return;
        }

        if (!PlayerControl.soldierControlled && !PlayerControl.zombieControlled)
        {
            return;
        }

        hitted = false;
        // Three probes: right 0.4, then left 0.8 (net left 0.4), then right 0.4 and back 0.4 (net
        // straight back). The forward 0.4 after the last probe makes the offsets sum to zero, so
        // the target returns to its start and the camera does too unless a hit moved it.
        for (i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                cameraTransform.position = cameraTransform.position + cameraTransform.TransformDirection(0.4f, 0f, 0f);
                targetTransform.position = targetTransform.position + targetTransform.TransformDirection(0.4f, 0f, 0f);
            }
            else if (i == 1)
            {
                cameraTransform.position = cameraTransform.position + cameraTransform.TransformDirection(-0.8f, 0f, 0f);
                targetTransform.position = targetTransform.position + targetTransform.TransformDirection(-0.8f, 0f, 0f);

            }
            else
            {
                cameraTransform.position = cameraTransform.position + cameraTransform.TransformDirection(0.4f, 0f, -0.4f);
                targetTransform.position = targetTransform.position + targetTransform.TransformDirection(0.4f, 0f, -0.4f);
            }

            // Linecast from target to camera against layer mask 2048; a hit pulls the camera onto
            // the hit point, between the target and the obstacle.
            if (Physics.Linecast(targetTransform.position, cameraTransform.position, out hit, 2048))
            {
                hitted = true;
                cameraTransform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);
            }
            else
            {
                // With no hit, the camera is nudged 0.001 away from the target and tested again. A
                // hit there means a surface sits right behind the camera, so it counts as blocked
                // and the ease-back below is skipped. The nudge is undone in both branches.
                zoomDirection = targetTransform.position - cameraTransform.position;
                zoomDirection = zoomDirection.normalized;
                cameraTransform.position = cameraTransform.position - (zoomDirection * 0.001f);

                if (Physics.Linecast(targetTransform.position, cameraTransform.position, out hit, 2048))
                {
                    cameraTransform.position = cameraTransform.position + (zoomDirection * 0.001f);
                    hitted = true;
                }
                else
                {
                    cameraTransform.position = cameraTransform.position + (zoomDirection * 0.001f);
                }
            }

            if (i == 2)
            {
                cameraTransform.position = cameraTransform.position + cameraTransform.TransformDirection(0f, 0f, 0.4f);
                targetTransform.position = targetTransform.position + targetTransform.TransformDirection(0f, 0f, 0.4f);
            }
        }

        // The camera eases toward its origin only when all three probes were clear; with
        // Time.deltaTime * 5 at 60 fps, each frame covers about 8% of the remaining gap.
        if (!hitted)
        {
            zoomDirection = targetTransform.position - cameraTransform.position;
            zoomDirection = zoomDirection.normalized;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originTrans.position, Time.deltaTime * 5f);
        }
    }

    public void Aim()
    {
        // Each call flips aimStateTmp before the reload test, so a press during a reload only
        // changes the state restored when the reload ends, with no zoom change.
        if (PlayerControl.player)
        {
            if (aimStateTmp)
            {
                aimStateTmp = false;
            }
            else
            {
                aimStateTmp = true;
            }
            if (PlayerControl.player.GetComponent<Animator>().GetBool("huReload"))
            {
                return;
            }
        }

        if (!aimming)
        {
            // Sniper aim shows the scope overlay at FOV 15; other guns show the crosshair at FOV
            // 50. Both paths stop firing as the aim state changes.
            if (PlayerControl.isSniper)
            {
                sniperAimUI.SetActive(true);
                Camera.main.fieldOfView = 15;
                aimming = true;
                playerControl.StopFire();
                PlayerControl.sightSpeed = defaultSightSpeed * 0.2f;
            }
            else
            {
                playerControl.crossHair.SetActive(true);
                Camera.main.fieldOfView = 50;
                aimming = true;
                playerControl.StopFire();
                PlayerControl.sightSpeed = defaultSightSpeed * 0.8f;
            }

            // The aim sound plays only when entering aim.
            SoundEffects.singleton.PlaySoundEffect("aim");
            playerControl.SetAimState(true);
        }
        else
        {
            // Leaving aim restores FOV 60 and full look speed.
            if (PlayerControl.isSniper)
            {
                sniperAimUI.SetActive(false);
                Camera.main.fieldOfView = 60;
                aimming = false;
                playerControl.StopFire();
                PlayerControl.sightSpeed = defaultSightSpeed;
            }
            else
            {
                playerControl.crossHair.SetActive(false);
                Camera.main.fieldOfView = 60;
                aimming = false;
                playerControl.StopFire();
                PlayerControl.sightSpeed = defaultSightSpeed;
            }
            playerControl.SetAimState(false);
        }
    }

    /// <summary>
    /// Forces aim off without sound and does nothing if not aiming; for a sniper both overlays are
    /// hidden. Called on every frame of a reload.
    /// </summary>
    public void AimInital()
    {
        if (aimming)
        {
            if (PlayerControl.isSniper)
            {
                sniperAimUI.SetActive(false);
                playerControl.crossHair.SetActive(false);
                Camera.main.fieldOfView = 60;
                aimming = false;
                playerControl.StopFire();
                PlayerControl.sightSpeed = defaultSightSpeed;
            }
            else
            {
                playerControl.crossHair.SetActive(false);
                Camera.main.fieldOfView = 60;
                aimming = false;
                playerControl.StopFire();
                PlayerControl.sightSpeed = defaultSightSpeed;
            }
            playerControl.SetAimState(false);
        }
    }

    /// <summary>
    /// Swaps overlay and zoom between scope and crosshair while staying aimed; it sets aimming true
    /// in both branches but neither calls SetAimState nor plays the aim sound.
    /// </summary>
    public void SniperAimSwitch(bool sniper)
    {
        if (sniper)
        {
            playerControl.crossHair.SetActive(false);
            sniperAimUI.SetActive(true);
            Camera.main.fieldOfView = 15;
            aimming = true;
            playerControl.StopFire();
            PlayerControl.sightSpeed = defaultSightSpeed * 0.2f;
        }
        else
        {
            sniperAimUI.SetActive(false);
            playerControl.crossHair.SetActive(true);
            Camera.main.fieldOfView = 50;
            aimming = true;
            playerControl.StopFire();
            PlayerControl.sightSpeed = defaultSightSpeed * 0.8f;
        }
        

    }

    void AimReloadCheck()
    {
        if (PlayerControl.player)
        {

            // The Animator is cached lazily on the first frame a player exists and cleared when
            // the player is gone, so a new player's Animator is fetched again.
            if (playerAnimator)
            {
                if (playerAnimator.GetBool("huReload"))
                {
                    // Rising edge of the reload flag: remember whether the player was aiming.
                    if (!reloading)
                    {
                        aimStateTmp = aimming;
                    }

                    reloading = true;
                    // Called on every reload frame; after the first, it finds aimming false and
                    // does nothing.
                    AimInital();
                }
                else if (reloading)
                {
                    // Falling edge: re-aim through Aim if aim was wanted, which flips aimStateTmp
                    // once more.
                    reloading = false;
                    if (aimStateTmp)
                    {
                        Aim();
                    }
                }
            }
            else
            {
                playerAnimator = PlayerControl.player.GetComponent<Animator>();
            }
        }
        else
        {
            playerAnimator = null;
        }
    }

    void AutoFire()
    {
        // At game end the fired flag is cleared on every tick, before the platform test.
        if (GameEnd.endScript.isEnded)
        {
            PlayerControl.fired = false;
            return;
        }

        // Auto-fire only runs on Android and iOS builds.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {            
            return;
        }

        if (DataBase.dataBaseScript.autoFire && PlayerControl.soldierControlled && PlayerControl.player)
        {
            PlayerState playerState = PlayerControl.player.GetComponent<PlayerState>();
            // Melee weapons never auto-fire; they only get StopFire.
            if (!playerState.CheckMeleeWeapon(playerState.currentGun))
            {
                // Ray through the screen centre, reaching 100 units while aimed and only 1 unit
                // from the hip.
                ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
                if (aimming)
                {
                    autoFireCheckDistance = 100f;
                }
                else
                {
                    autoFireCheckDistance = 1f;
                }

                if (Physics.Raycast(ray, out hit2, autoFireCheckDistance, 35840))
                {
                    // Hits on layer 11 stop fire; any other hit is expected to carry a
                    // RagdollPart, and fire continues only while its enemy's hp is above zero.
                    if (hit2.collider.gameObject.layer != 11 && hit2.collider.GetComponent<RagdollPart>().enemyState.hp > 0)
                    {
                        playerControl.FireSec();
                    }
                    else
                    {
                        playerControl.StopFire();
                    }
                }
                else
                {
                    playerControl.StopFire();
                }
            }
            else
            {
                playerControl.StopFire();
            }
        }
    }

}
