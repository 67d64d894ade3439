using UnityEngine;

public class HeadCollider : MonoBehaviour
{
    public EnemyState enemyState;

    // Guns scales knock-back and stun and credits three times the damage: the head takes it.
    public void Damage(Vector3 knockBackDir, float knockBack, float lagTime, float damage)
    {
        bool wasAlive = enemyState.hp > 0;

        enemyState.ZbUnderAttack(knockBackDir, knockBack, lagTime, damage * 3);

        if (wasAlive && enemyState.hp <= 0 && enemyState.isServerCtrl && enemyState.unitSyncScript)
        {
            enemyState.unitSyncScript.CallRpcZbHeadShotMsg();
        }
    }
}
