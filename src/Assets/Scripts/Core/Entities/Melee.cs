/*
 * Performs a melee swing. The local player always hears it, and on the server it hits each living
 * enemy on layer 9 that is within meleeRange and in front of the player, using fixed damage,
 * knock-back and stun. Initial must run first, because StartMelee reads the player state, network
 * id and server flag that Initial stores. For each enemy hit, it writes the damager record,
 * reports damage, kill and assist to NetworkPlayerCtrl, and then applies the hit through
 * ZbUnderAttack. The fields from meleeGroup to haveAssist are scratch values, overwritten for each
 * enemy in the loop.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Melee : MonoBehaviour
{
    // Reach of PlayerState.MeleeDetect, which starts the swing.
    float meleeRange = 1.8f;

    // A rifle butt: damage like a Spikeweed hit, a short stun. The knock-back 3.133f is the
    // non-bullet knock-back of EnemyState.ZbUnderAttack (not reduced by strength, none for strength >= 10).
    float meleeDamage = 100f;
    float meleeKnockBack = 3.133f;
    float meleeStun = 1f;

    bool isServerCtrl;
    NetworkInstanceId unitNetID;
    PlayerState playerState;
    Collider[] meleeGroup;
    EnemyState enemyState;
    Vector3 enemyDir;
    bool isSpecialZ;
    bool isKill;
    bool haveAssist;

    public void Initial(bool _isServerCtrl, NetworkInstanceId _unitNetID, PlayerState _playerState)
    {
        isServerCtrl = _isServerCtrl;
        unitNetID = _unitNetID;
        playerState = _playerState;
    }

    public void StartMelee()
    {
        // Only the player controlled on this machine hears the swing, not the copies of other
        // players.
        if (playerState.gameObject == PlayerControl.player)
        {
            SoundEffects.singleton.PlaySoundEffect("melee");
        }

        // Clients stop after the sound, so only the server decides which enemies are hit and
        // reports damage.
        if (!isServerCtrl)
        {
            return;
        }

        meleeGroup = Physics.OverlapSphere(playerState.transform.position, meleeRange, 1 << 9);

        for (int i = 0; i < meleeGroup.Length; i++)
        {
            enemyState = meleeGroup[i].GetComponent<EnemyState>();
            if (!enemyState || enemyState.hp <= 0)
            {
                continue;
            }

            enemyDir = enemyState.transform.position - playerState.transform.position;
            enemyDir.y = 0;
            // An enemy at 90 degrees or more from the facing direction (beside or behind) is
            // missed. The y of the direction was zeroed, so a height difference does not widen the
            // angle.
            if (Vector3.Angle(playerState.transform.forward, enemyDir) >= 90)
            {
                continue;
            }

            isSpecialZ = enemyState.enemyType != EnemyState.EnemyType.Normal;

            // This reads hp before ZbUnderAttack below, so an enemy with 100 hp or less counts as
            // killed by this swing.
            isKill = enemyState.hp - meleeDamage <= 0;
            enemyState.WriteDamagerData(unitNetID, meleeDamage);
            haveAssist = isKill && enemyState.CheckAssist;

            // The stun credited here is 3.133 * 0.5 + 1 = 2.5665.
            NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, meleeDamage,
                meleeKnockBack * 0.5f + meleeStun, isKill, haveAssist, false, isSpecialZ);

            enemyState.ZbUnderAttack(playerState.transform.position, meleeKnockBack, meleeStun, meleeDamage);
        }
    }
}
