/*
 * Chains a lightning hit from the spawn point through up to waveAmount enemies. Each step searches
 * a 6-unit sphere with layer mask 512 around the current point for the nearest collider that has
 * not been hit yet. On the server, it then spawns a networked line to that enemy, moves the point
 * above it, reports damage and kill data for the attacking unit, and applies damage and stun. All
 * of this happens in Start, so Initialize and HittedTarget must be set before then. The object
 * destroys itself after one second.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class Chainwave : MonoBehaviour
{
    public GameObject lightningEffect;

    int waveAmount = 1;
    float waveDamage = 1;
    float waveStun;
    /// <summary>
    /// This is a sentinel value meaning that no candidate has been found. It is reset at the end of
    /// every step so the next search starts fresh.
    /// </summary>
    float distanceTmp = 1000000;

    List<GameObject> ignoredTargets;
    GameObject hittedTarget;
    Collider[] targetsGroup;
    Vector3 effectPoint;
    GameObject targetObj;
    EnemyState targetEnemyState;

    NetworkInstanceId unitNetID;
    bool haveAssist;//判断是否有助攻
    bool isSpecialZ;//判断是否为特殊僵尸

    void Start()
    {
        Invoke("DestroyObject", 1.0f);

        ignoredTargets = new List<GameObject>();
        effectPoint = transform.position;

        // The enemy already struck is excluded up front, so the first jump goes to a different
        // target.
        if (hittedTarget)
        {
            ignoredTargets.Add(hittedTarget);
        }

        for (int i = 0; i < waveAmount; i++)
        {
            targetsGroup = Physics.OverlapSphere(effectPoint, 6.0f, 512);
            if (targetsGroup.Length > 0)
            {
                for (int s = 0; s < targetsGroup.Length; s++)
                {
                    // This is a nearest-neighbour scan: any collider not yet hit replaces
                    // targetObj whenever it is closer than the best distance so far.
                    if (!ignoredTargets.Contains(targetsGroup[s].gameObject))
                    {
                        if (Vector3.Distance(effectPoint, targetsGroup[s].transform.position) < distanceTmp)
                        {
                            targetObj = targetsGroup[s].gameObject;
                            distanceTmp = Vector3.Distance(effectPoint, targetObj.transform.position);
                        }
                    }
                }
            }
            else
            {
                break;
            }

            // If the distance is still the sentinel, every collider in range was already hit, so
            // the chain ends early.
            if (distanceTmp == 1000000)
            {
                break;
            }

            if (NetworkPlayerCtrl.networkCtrl.isServer)
            {
                RailGunLine lightningLine = Instantiate(lightningEffect).GetComponent<RailGunLine>();
                NetworkServer.Spawn(lightningLine.gameObject);
                lightningLine.NetworkstartPos = effectPoint;

                // The next search is centred 2 units above this target, and the same point is the
                // end of the drawn line.
                effectPoint = targetObj.transform.position + Vector3.up * 2;
                lightningLine.NetworkendPos = effectPoint;

                //记录数据=====================

                targetEnemyState = targetObj.GetComponent<EnemyState>();

                //判断是否为特殊僵尸====
                if (targetEnemyState.enemyType == EnemyState.EnemyType.Normal)
                {
                    isSpecialZ = false;
                }
                else
                {
                    isSpecialZ = true;
                }

                // A hit is reported as a kill only when the enemy is alive and this damage brings
                // hp to zero or below. For example, hp 3 with waveDamage 3 is a kill, but hp 0 is
                // not. haveAssist is refreshed only in the kill branch, and the other branch sends
                // whatever value the field already holds.
                if (targetEnemyState.hp > 0 && (targetEnemyState.hp - waveDamage) <= 0)
                {
                    targetEnemyState.WriteDamagerData(unitNetID, waveDamage);

                    haveAssist = targetEnemyState.CheckAssist;
                    NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, targetEnemyState.GetAssistPlayerID, targetEnemyState.reward, waveDamage, waveStun, true, haveAssist, false, isSpecialZ);//发送战斗数据
                }
                else
                {
                    targetEnemyState.WriteDamagerData(unitNetID, waveDamage);

                    NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, targetEnemyState.GetAssistPlayerID, targetEnemyState.reward, waveDamage, waveStun, false, haveAssist, false, isSpecialZ);//发送战斗数据
                }

                targetEnemyState.ZbUnderAttack(Vector3.zero, 0, waveStun, waveDamage);

                // Marking the target stops later steps of this chain from selecting it again.
                ignoredTargets.Add(targetObj);
            }

            distanceTmp = 1000000;
        }
    }

    /// <summary>
    /// Sets the values that Start reads. If this is not called before Start, the chain uses one
    /// jump, 1 damage and no stun.
    /// </summary>
    public void Initialize(int _amount, float _damage, float _stun, NetworkInstanceId _unitNetID)
    {
        waveAmount = _amount;
        waveDamage = _damage;
        waveStun = _stun;
        unitNetID = _unitNetID;
    }

    public GameObject HittedTarget
    { 
        set { hittedTarget = value; }
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
