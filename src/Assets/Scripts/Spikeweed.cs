/*
 * Each time a collider on layer 9 that carries an EnemyState enters this trigger, that enemy takes
 * a fixed 4.533 damage. All other colliders are ignored.
 */
using UnityEngine;

public class Spikeweed : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == 9)  //僵尸Hitbox层
                {
                        EnemyState enemyState = other.gameObject.GetComponent<EnemyState>();
                        if (enemyState)   //Hitbox附加EnemyState组件
                        {
                                float damage = 4.533f;
                                enemyState.ZbUnderAttack(Vector3.zero, 0, damage, 100);
                        }
                }
        }
}
