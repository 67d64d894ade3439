/*
 * Drives a two-axis sentry turret that is shared over the network through an ObstacleSync. After
 * Initialize, only the server scans for targets every 0.2 seconds. It picks the nearest visible
 * enemy, sets yaw and pitch targets, and starts or stops the primary and secondary fire timers;
 * when nothing is seen it sweeps in 15-degree steps. Each primary shot is resolved by a server
 * raycast, and an RPC sends the hit point, normal and type so that clients play FireVisual. Both
 * sides ease the bearings toward the synced rotations.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SentryGun : MonoBehaviour {
	public Transform eye;
	public Transform bearing1;
	public Transform bearing2;
	public ObjectSync.ObjectType objectSyncType = ObjectSync.ObjectType.Plasma;
	public Transform fireEffect;
	public Transform specialFireEffect;
	public GameObject objectSync;
	public Transform gatling;
	public GunsFireingSound fireSound;
	private ObstacleSync obstacleSync;
	private Collider[] enemyGroup;
	private EnemyState groupState;
	private EnemyState targetEnemy;
	private EnemyState hitEnemy;
	/// <summary>
	/// Sentinel meaning no target; EnemyDetect compares against it and resets it after each scan.
	/// </summary>
	private float distanceTemp = 1000000f;
	private Quaternion targetRotation;
	private Quaternion bearing1TargetRot;
	private Quaternion bearing2TargetRot;
	private float searchingAngle;
	private ObjectPool fireEffectPool;
	private ObjectPool specialFireEffectPool;
	private GameObject fireEffectObj;
	private GameObject specialFireEffectObj;
	private float gatlingRotateSpeed;
	private Vector3 shotPosition;
	private RaycastHit hit;
	private ObjectPool tracerPool;
	private GameObject tracerObj;
	private Transform tracerTrans;
	private float tracerLifeTime;
	private int stunRandom;
	private float knockBackTemp;
	private HeadCollider hitHeadCollider;
	private ObjectPool bloodSplash;
	private GameObject bloodObj;
	private ObjectPool burstEffect;
	private ObjectPool bulletHole;
	private GameObject burstObj;
	private Vector3 hitPoint;
	private Vector3 hitNormal;
	private byte hitType;

	void Start () {
		if (fireEffect) {
			if (DataBase.dataBaseScript.graphicsLevel > 1) {
				fireEffectPool = GameObject.Find ("/ObjectPool/GunFire").GetComponent<ObjectPool> ();
			} else {
				fireEffectPool = GameObject.Find ("/ObjectPool/GunFireLow").GetComponent<ObjectPool> ();
			}
		}
		if (specialFireEffect) {
			specialFireEffectPool = GameObject.Find ("/ObjectPool/" + specialFireEffect.name).GetComponent<ObjectPool> ();
		}
		tracerPool = GameObject.Find ("/ObjectPool/TracerRed").GetComponent<ObjectPool> ();
		if (DataBase.dataBaseScript.bloody) {
			bloodSplash = GameObject.Find ("/ObjectPool/BloodSplash").GetComponent<ObjectPool> ();
		} else {
			bloodSplash = GameObject.Find ("/ObjectPool/BloodSplashHX").GetComponent<ObjectPool> ();
		}
		bulletHole = GameObject.Find ("/ObjectPool/BulletHole").GetComponent<ObjectPool> ();
		burstEffect = GameObject.Find ("/ObjectPool/BurstEffect").GetComponent<ObjectPool> ();
	}

	/// <summary>
	/// Does nothing until Initialize supplies the ObstacleSync. Easing at 5 × deltaTime moves each
	/// bearing about a twelfth of the remaining angle per frame at 60 frames per second.
	/// </summary>
	void Update () {
		if (!obstacleSync) {
			return;
		}
		// The server publishes its targets, and clients take them over instead of running their
		// own detection.
		if (obstacleSync.isServer) {
			if (obstacleSync.sentry1Rot != bearing1TargetRot) {
				obstacleSync.Networksentry1Rot = bearing1TargetRot;
			}
			if (obstacleSync.sentry2Rot != bearing2TargetRot) {
				obstacleSync.Networksentry2Rot = bearing2TargetRot;
			}
		} else {
			bearing1TargetRot = obstacleSync.sentry1Rot;
			bearing2TargetRot = obstacleSync.sentry2Rot;
		}
		bearing1.rotation = Quaternion.Lerp (bearing1.rotation, bearing1TargetRot, Time.deltaTime * 5f);
		bearing2.localRotation = Quaternion.Lerp (bearing2.localRotation, bearing2TargetRot, Time.deltaTime * 5f);
		// Each visual shot sets the spin speed to 100, and it drops by one per frame, so the
		// barrels turn 10 degrees on the first frame and slow to a stop over 100 frames.
		if (gatling && gatlingRotateSpeed > 0f) {
			gatling.Rotate (Vector3.forward * gatlingRotateSpeed * 0.1f, Space.Self);
			gatlingRotateSpeed--;
			if (gatlingRotateSpeed <= 0f) {
				gatlingRotateSpeed = 0f;
			}
		}
	}

	/// <summary>
	/// Stops the detection loop; only another Initialize call starts it again.
	/// </summary>
	void OnDisable () {
		CancelInvoke ("EnemyDetect");
		StopFire ();
	}

	public void Initialize (ObstacleSync _obstacleSync) {
		obstacleSync = _obstacleSync;
		bearing1TargetRot = Quaternion.identity;
		bearing2TargetRot = Quaternion.identity;
		searchingAngle = 0f;
		if (obstacleSync.isServer) {
			InvokeRepeating ("EnemyDetect", 1f, 0.2f);
		}
	}

	private void EnemyDetect () {
		if (!WaveManager.waveManagerScript.waveStarted || DataTemp.dataTemp.freezing) {
			StopFire ();
			return;
		}
		// Layer 9 holds the candidates. The linecast rejects those whose raycast point is blocked
		// by layers 11 or 20, and of the rest the closest one wins.
		enemyGroup = Physics.OverlapSphere (eye.position, 45, 1 << 9);
		for (int _i = 0; _i < enemyGroup.Length; _i++) {
			groupState = enemyGroup [_i].GetComponent<EnemyState> ();
			if (!Physics.Linecast (eye.position, groupState.raycast.position, 1 << 11 | 1 << 20) && Vector3.Distance (eye.position, groupState.raycast.position) < distanceTemp) {
				distanceTemp = Vector3.Distance (eye.position, groupState.raycast.position);
				targetEnemy = groupState;
			}
		}
		// With no visible enemy, the turret sweeps yaw by 15 degrees per scan, a full turn every
		// 24 scans or 4.8 seconds, with pitch levelled.
		if (distanceTemp == 1000000f) {
			StopFire ();
			searchingAngle += 15f;
			if (searchingAngle >= 360f) {
				searchingAngle = 0f;
			}
			bearing1TargetRot = Quaternion.Euler (0f, searchingAngle, 0f);
			bearing2TargetRot = Quaternion.identity;
		} else {
			targetRotation = Quaternion.LookRotation (targetEnemy.raycast.position - eye.position);
			bearing1TargetRot = Quaternion.Euler (0f, targetRotation.eulerAngles.y, 0f);
			bearing2TargetRot = Quaternion.Euler (targetRotation.eulerAngles.x, 0f, 0f);
			searchingAngle = bearing1TargetRot.eulerAngles.y;
			// Fire starts only once both bearings are within 15 degrees of their targets, so the
			// turret holds fire while it is still turning.
			if (Quaternion.Angle (bearing1.rotation, bearing1TargetRot) <= 15f && Quaternion.Angle (bearing2.localRotation, bearing2TargetRot) <= 15f) {
				OpenFire ();
			} else {
				StopFire ();
			}
		}
		distanceTemp = 1000000f;
	}

	private void Fire () {
		if (!fireEffect) {
			return;
		}
		hitPoint = Vector3.zero;
		hitNormal = Vector3.zero;
		hitType = 0;
		// The aim point is jittered by up to 0.35 sideways and from 0.9 below to 0.35 above the
		// target's raycast point, so shots spread and tend to land low.
		shotPosition = targetEnemy.raycast.position;
		shotPosition.x += Random.Range (-0.35f, 0.35f);
		shotPosition.y += Random.Range (-0.9f, 0.35f);
		shotPosition.z += Random.Range (-0.35f, 0.35f);
		if (Physics.Raycast (eye.position, (shotPosition - eye.position), out hit, 1000f, 1 << 10 | 1 << 11 | 1 << 15 | 1 << 20)) {
			hitPoint = hit.point;
			hitNormal = hit.normal;
			if (hit.collider.CompareTag ("Enemy")) {
				// Range with int arguments excludes the upper bound and returns 1 to 100. Values
				// up to 12 add knockback, a 12 percent chance: 4 on body hits and 12 on head hits.
				stunRandom = Random.Range (1, 100 + 1);
				if (stunRandom <= 12) {
					knockBackTemp = 4f;
				} else {
					knockBackTemp = 0f;
				}
				hitEnemy = hit.collider.GetComponent<RagdollPart> ().enemyState;
				hitEnemy.ZbUnderAttack (eye.position, knockBackTemp, 1.5f, 80f);
				hitEnemy.ForceSync (hit.collider.GetComponent<RagdollPart> (), eye.position, 80f);
				hitType = 1;
			}
			// The two tag checks are independent. hitType 1 marks an enemy hit, 2 a world surface
			// and 0 anything else.
			if (hit.collider.CompareTag ("HeadCollider")) {
				stunRandom = Random.Range (1, 100 + 1);
				if (stunRandom <= 12) {
					knockBackTemp = 12f;
				} else {
					knockBackTemp = 0f;
				}
				hitHeadCollider = hit.collider.GetComponent<HeadCollider> ();
				hitHeadCollider.Damage (eye.position, knockBackTemp, 3f, 80f);
				hitHeadCollider.enemyState.ForceSync (hit.collider.GetComponent<RagdollPart> (), eye.position, 80f);
				hitType = 1;
			}
			if (hit.collider.CompareTag ("Environment") || hit.collider.CompareTag ("Ground")) {
				hitType = 2;
			}
			// Clients hear of a shot only when the ray hit something within 1000 units; a miss
			// produces no visuals.
			obstacleSync.CallRpcVisualizeFire (hitPoint, hitNormal, hitType);
		}
	}

	private void FireSecondary () {
		if (!specialFireEffect) {
			return;
		}
		if (!objectSync) {
			return;
		}
		// Spawns the projectile on all clients, then sets its start point and a direction toward
		// the target's root. The RPC tells clients to show the muzzle effect.
		ObjectSync objSync = Instantiate (objectSync).GetComponent<ObjectSync> ();
		NetworkServer.Spawn (objSync.gameObject);
		objSync.CallRpcReciveServerType (objectSyncType, specialFireEffect.position);
		objSync.startPos = specialFireEffect.position;
		objSync.forceDir = targetEnemy.transform.position - specialFireEffect.position;
		objSync.SendWeaponInfo (1000, 6, 3);
		obstacleSync.CallRpcVisualizeFireSecondary ();
	}

	public void FireVisual (Vector3 _hitPos, Vector3 _hitNor, byte _hitType) {
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (fireEffect) {
			fireEffectObj = fireEffectPool.GetObject ();
			fireEffectObj.transform.position = fireEffect.position;
			fireEffectObj.SetActive (true);
		} else {
			return;
		}
		if (gatling) {
			gatlingRotateSpeed = 100f;
		}
		if (DataBase.dataBaseScript.sound) {
			fireSound.FireSound ();
		}
		tracerObj = tracerPool.GetObject ();
		if (tracerObj) {
			tracerTrans = tracerObj.transform;
			tracerTrans.position = fireEffect.position;
			tracerTrans.LookAt (_hitPos);
			// Tracer life assumes travel at 100 units per second: a hit 30 units away gives 0.3
			// seconds, and hits closer than 10 units get no tracer.
			tracerLifeTime = Vector3.Distance (tracerTrans.position, _hitPos) / 100f;
			if (tracerLifeTime > 0.1f) {
				tracerTrans.GetComponent<ObjectDestory> ().lifeTime = tracerLifeTime;
				tracerTrans.gameObject.SetActive (true);
			}
		}
		if (_hitType == 1) {
			bloodObj = bloodSplash.GetObject ();
			if (bloodObj) {
				bloodObj.transform.position = _hitPos;
				bloodObj.transform.rotation = Quaternion.FromToRotation (Vector3.forward, _hitNor);
				bloodObj.SetActive (true);
			}
		}
		if (_hitType == 2) {
			burstObj = burstEffect.GetObject ();
			if (burstObj) {
				burstObj.transform.position = _hitPos;
				burstObj.transform.rotation = Quaternion.FromToRotation (Vector3.forward, _hitNor);
				burstObj.SetActive (true);
			}
			burstObj = bulletHole.GetObject ();
			if (burstObj) {
				// The hole decal sits 0.01 along the normal, so it lies just above the surface.
				burstObj.transform.position = _hitPos + _hitNor * 0.01f;
				burstObj.transform.rotation = Quaternion.FromToRotation (Vector3.forward, _hitNor);
				burstObj.SetActive (true);
			}
		}
	}

	public void FireSecondaryVisual () {
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (specialFireEffect) {
			specialFireEffectObj = specialFireEffectPool.GetObject ();
			if (specialFireEffectObj) {
				specialFireEffectObj.transform.position = specialFireEffect.position;
				specialFireEffectObj.transform.rotation = specialFireEffect.rotation;
				specialFireEffectObj.SetActive (true);
			}
		} else {
			return;
		}
	}

	/// <summary>
	/// The IsInvoking guards stop repeated scans from stacking timers: primary shots every 0.08
	/// seconds (12.5 per second) and a secondary shot every 2 seconds.
	/// </summary>
	private void OpenFire () {
		if (!IsInvoking ("Fire")) {
			InvokeRepeating ("Fire", 0.08f, 0.08f);
		}
		if (!IsInvoking ("FireSecondary")) {
			InvokeRepeating ("FireSecondary", 2f, 2f);
		}
	}

	private void StopFire () {
		CancelInvoke ("Fire");
		CancelInvoke ("FireSecondary");
	}
}
