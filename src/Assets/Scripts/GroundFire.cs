/*
 * Deals repeated area damage from a fire spot. On enable it drops the fire object onto the ground
 * below it, and on the server it runs Fire every 0.2 seconds until disabled. Each tick damages
 * every collider on the mask within 2.5 units, reports the hit to the network controller and
 * lights the enemy up for the attacker. InitialData sets the attacker and damage values that Fire
 * uses.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GroundFire : MonoBehaviour {

    public Transform fireObject;

    private NetworkInstanceId playerNetId;
    private RaycastHit hit;
    private float damage;
    private float stun;
    private float knockback;
    private bool isSpecialZ;
    private bool haveAssist;

    private Collider[] enemyGroup;
    private EnemyState enemyState;

    public void InitialData(NetworkInstanceId _netId, float _damage, float _stun, float _knockback)
    {
        playerNetId = _netId;
        damage = _damage;
        stun = _stun;
        knockback = _knockback;
    }

    void Fire()
    {
        enemyGroup = Physics.OverlapSphere(fireObject.position, 2.5F, 1 << 9);

        for (int _i = 0; _i < enemyGroup.Length; _i++)
        {
            enemyState = enemyGroup[_i].GetComponent<EnemyState>();

            if(enemyState.enemyType == EnemyState.EnemyType.Normal)
            {
                isSpecialZ = false;
            }
            else
            {
                isSpecialZ = true;
            }

            // A hit counts as a kill only when it takes a living enemy to zero or below, for
            // example hp 10 with damage 12.
            if (enemyState.hp > 0 && enemyState.hp - damage <= 0)
            {
                //击杀敌人
                enemyState.WriteDamagerData(playerNetId, damage);
                haveAssist = enemyState.CheckAssist;

                // The force value is half the stun plus the knockback, so stun 2 and knockback 3
                // give 4.
                NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(playerNetId, enemyState.GetAssistPlayerID, enemyState.reward, damage, stun * 0.5f + knockback, true, haveAssist, false, isSpecialZ);
            }
            else
            {
                enemyState.WriteDamagerData(playerNetId, damage);
                NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(playerNetId, enemyState.GetAssistPlayerID, enemyState.reward, damage, stun * 0.5f + knockback, false, haveAssist, false, isSpecialZ);
            }

            enemyState.ZbUnderAttack(gameObject.transform.position, knockback, stun, damage);

            if (enemyState.unitSyncScript)
            {
                enemyState.unitSyncScript.RpcLightUpZombie(playerNetId);
            }
        }
    }

    void OnEnable()
    {
        if(NetworkPlayerCtrl.networkCtrl)
        {
            // Casts up to 100 units straight down against the given layer mask; on a miss the fire
            // object stays where it is.
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 100, 2048 + 1048576))
            {
                fireObject.position = hit.point;
            }
        }

        if (NetworkPlayerCtrl.networkCtrl && NetworkPlayerCtrl.networkCtrl.isServer)
        {
            InvokeRepeating("Fire", 0.2F, 0.2F);
        }        
    }

    void OnDisable()
    {
        // Cancelling here stops the damage ticks while the object is disabled.
        if (NetworkPlayerCtrl.networkCtrl && NetworkPlayerCtrl.networkCtrl.isServer)
        {
            CancelInvoke("Fire");
        }
    }
}
