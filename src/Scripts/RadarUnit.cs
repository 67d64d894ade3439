/*
 * Places one radar marker for a tracked player or enemy and refreshes it every two seconds. Inital
 * must be called first: it caches the transforms, the Image and the target's state component, then
 * schedules UnitDeadCheck. Each check either switches the marker off for good or calls
 * RadarUnitSync. The sync projects the flat XZ offset from the camera onto the radar's local XY
 * plane, scaled by distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadarUnit : MonoBehaviour
{
    [HideInInspector]
    public bool isHuman;
    [HideInInspector]
    public PlayerState playerState;
    [HideInInspector]
    public EnemyState enemyState;
    [HideInInspector]
    public Transform targetTrans;
    [HideInInspector]
    public Transform cameraTrans;
    Transform selfTrans;
    Vector3 radarUnitDir;
    Image unitImage;

    public void Inital(GameObject obj, bool isHumanObj, Transform cameraTransform)
    {
        selfTrans = transform;
        targetTrans = obj.transform;
        cameraTrans = cameraTransform;
        isHuman = isHumanObj;
        unitImage = GetComponent<Image>();
        if (isHuman)
        {
            playerState = obj.GetComponent<PlayerState>();
        }
        else
        {
            enemyState = obj.GetComponent<EnemyState>();
        }
        // The first check runs after 2 seconds and then every 2 seconds, so the marker's position
        // and visibility only change at that rate.
        InvokeRepeating("UnitDeadCheck", 2f, 2f);
    }

    void UnitDeadCheck()
    {
        if (isHuman)
        {
            // The marker for the locally controlled player is switched off permanently, because
            // that player is already at the centre of the radar.
            if (playerState && PlayerControl.player == playerState.gameObject)
            {
                CancelInvoke("UnitDeadCheck");
                gameObject.SetActive(false);
                return;
            }
            else if (playerState)
            {
                if (playerState.isDead == true)
                {
                    CancelInvoke("UnitDeadCheck");
                    gameObject.SetActive(false);
                }
                else
                {
                    RadarUnitSync();
                }
            }
            else
            {
                CancelInvoke("UnitDeadCheck");
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (enemyState)
            {
                if (enemyState.isDead)
                {
                    CancelInvoke("UnitDeadCheck");
                    gameObject.SetActive(false);
                }
                else
                {
                    RadarUnitSync();
                }
            }
            else
            {
                CancelInvoke("UnitDeadCheck");
                gameObject.SetActive(false);
            }
        }
    }

    void RadarUnitSync()
    {
        // Y is zeroed on both points, so height differences between the target and the camera
        // never move the marker.
        radarUnitDir = new Vector3(targetTrans.position.x, 0, targetTrans.position.z) - new Vector3(cameraTrans.position.x, 0, cameraTrans.position.z);
        // The distance is truncated to an int, so 59.9 counts as 59 and is still inside the
        // 60-unit range.
        int dis = (int)Vector3.Distance(new Vector3(targetTrans.position.x, 0, targetTrans.position.z), new Vector3(cameraTrans.position.x, 0, cameraTrans.position.z));
        radarUnitDir.Normalize();
        if (DataBase.Soldier)
        {
            if (dis < 60)
            {
                unitImage.enabled = true;
                // In Soldier mode the 60-unit range maps to a 45-unit radar radius. For example, a
                // target 30 units away lands 45*30/60 = 22.5 units from the centre. Out-of-range
                // targets are only hidden, and their last position is kept.
                Vector3 radarUnitDirMod = radarUnitDir * 45 * dis / 60f;
                selfTrans.localPosition = new Vector2(radarUnitDirMod.x, radarUnitDirMod.z);
            }
            else
            {
                unitImage.enabled = false;
            }
        }
        else {
            if (dis < 150)
            {
                unitImage.enabled = true;
                // Otherwise the 150-unit range maps to a 90-unit radius, so a target 75 units away
                // sits 45 units from the centre.
                Vector3 radarUnitDirMod = radarUnitDir * 90 * dis / 150f;
                selfTrans.localPosition = new Vector2(radarUnitDirMod.x, radarUnitDirMod.z);
            }
            else
            {
                unitImage.enabled = false;
            }
        }
    }
}
