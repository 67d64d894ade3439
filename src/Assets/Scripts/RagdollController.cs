/*
 * Collects a character's child rigidbodies at Awake, attaches a RagdollPart to each hittable limb
 * that points back at the owner's state component, and records each child's local pose. SetRagdoll
 * then switches physics on or off for all child bodies, and InitializeJoint puts the recorded pose
 * back, so a body can be reset after it has ragdolled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RagdollController : MonoBehaviour {
	public enum UnitType {Soldier,Zombie}
	public UnitType unitType;
	private Rigidbody[] rigidBodys;
	private List<RagdollPart> ragdollPart;
	private List<Vector3> originalPos;
	private List<Quaternion> originalRot;
	private List<Transform> transforms;

	void Awake () {
		ragdollPart = new List<RagdollPart> ();
		originalPos = new List<Vector3> ();
		originalRot = new List<Quaternion> ();
		transforms = new List<Transform> ();
		rigidBodys = gameObject.GetComponentsInChildren<Rigidbody> ();
		foreach (Rigidbody rigid in rigidBodys) {
			// The root body is left out everywhere, so only limbs are tracked. Soldiers get parts
			// only on bodies in layer 22, while every zombie limb gets one; the pose is recorded
			// for all children either way.
			if (rigid.gameObject != gameObject) {
				if (unitType == UnitType.Soldier) {
					if (rigid.gameObject.layer == 22) {
						var ragdoll = rigid.gameObject.AddComponent<RagdollPart> ();
						ragdoll.playerState = GetComponent<PlayerState> ();
						ragdollPart.Add (ragdoll);
						rigid.isKinematic = true;
					}
				} else if (unitType == UnitType.Zombie) {
					var ragdoll = rigid.gameObject.AddComponent<RagdollPart> ();
					ragdoll.enemyState = GetComponent<EnemyState> ();
					ragdollPart.Add (ragdoll);
					rigid.isKinematic = true;
				}
				Transform trans = rigid.transform;
				originalPos.Add (trans.localPosition);
				originalRot.Add (trans.localRotation);
				transforms.Add (trans);
				if (SceneManager.GetActiveScene ().name == "Cache") {
					rigid.useGravity = false;
				}
			}
		}
	}
	
	public void SetRagdoll (bool isRagdoll) {
		if (isRagdoll) {
			foreach (Rigidbody rigid in rigidBodys) {
				if (rigid.gameObject != gameObject) {
					rigid.isKinematic = false;
				}
			}
		} else {
			foreach (Rigidbody rigid in rigidBodys) {
				if (rigid.gameObject != gameObject) {
					rigid.isKinematic = true;
				}
			}
		}
	}

	public Rigidbody[] GetAllRigid {
		get {
			return rigidBodys;
		}
	}

	public RagdollPart[] GetAllRagdollPart {
		get {
			return ragdollPart.ToArray ();
		}
	}

	/// <summary>
	/// Relies on transforms, originalPos and originalRot having been filled in the same order by
	/// Awake.
	/// </summary>
	public void InitializeJoint () {
		for (int _i = 0; _i < transforms.Count; _i++) {
			transforms [_i].localPosition = originalPos [_i];
			transforms [_i].localRotation = originalRot [_i];
		}
	}
}
