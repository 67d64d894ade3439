/*
 * Gives a limb a short push: AddForceToPart aims away from the given point, and for the next 0.1
 * seconds each physics step adds a force of 200 along that direction.
 */
using UnityEngine;

public class RagdollPart : MonoBehaviour {
	public EnemyState enemyState;
	public PlayerState playerState;
	private float forceTime;
	private Vector3 forceDir;
	private Rigidbody rigid;
	private Transform selfTrans;

	void Start () {
		rigid = GetComponent<Rigidbody> ();
		selfTrans = transform;
	}

	void FixedUpdate () {
		if (forceTime > Time.time) {
			forceDir = forceDir.normalized;
			rigid.AddForce (forceDir * 200);
		}
	}

	public void AddForceToPart (Vector3 direction, float damage) {
		forceDir = selfTrans.position - direction;
		forceTime = Time.time + 0.1f;
	}
}
