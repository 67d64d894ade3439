/*
 * Runs the life of thrown or fired objects such as grenades, plasma shots, flames, mines and
 * fireballs, and, on the server, applies their damage, stun, healing or pull. Boolean kind flags
 * choose the behaviour. Enabling the object schedules DestoryObject after lifeTime seconds and
 * arms grenadeSecure after 0.15 s. Collisions, triggers and timers then run the branch for each
 * set flag: it finds enemies or players with Physics.OverlapSphere on fixed layers, records each
 * hit through EnemyState and NetworkPlayerCtrl, and asks objectSync to replay the effect on
 * clients. Weapon figures come from SendWeaponInfo, and most paths end by clearing isServer and
 * deactivating the object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// DestoryObject tests the kind flags as one if/else chain (grenade, inGrenade, incendiary, then
/// the rest), so only the first set flag acts there, while OnCollisionEnter tests plasma,
/// darkSphere, m79Grenade, mine, medicGrenade and fireBall as separate blocks.
/// </summary>
public class ObjectDestory : MonoBehaviour {
	//	自毀方法
	public bool grenade = false, inGrenade = false, incendiary = false, plasma = false,
		darkSphere = false, flame = false, m79Grenade = false, mine = false, medicGrenade = false, blackHole = false, fireBall = false;
	/// <summary>
	/// Seconds from each enable until DestoryObject runs, unless a hit or early detonation disables
	/// the object first.
	/// </summary>
	public float lifeTime = 3f;
	[HideInInspector]
	public bool isServer = false;
	[HideInInspector]
	public UnityEngine.Networking.NetworkInstanceId unitNetID;
	[HideInInspector]
	public ObjectSync objectSync;

	[HideInInspector]
	public int darkSphereDamage = 1;

	/// <summary>
	/// Defaults until SendWeaponInfo overwrites them; knockback and stun start at 0, and the set
	/// values stay after the object is disabled and enabled again.
	/// </summary>
	private float weaponDamage = 1f, weaponKnockback, weaponStun;
	/// <summary>
	/// Grenade damage is fixed and also serves as the ragdoll force; incendiary damage is dealt per
	/// 0.2 s tick, about 100 ticks over its 20 s, so an enemy staying in range can take about
	/// 10000.
	/// </summary>
	private int grenadeDamage = 3000, incendiaryDamage = 100;
	private float grenadeStun = 4.533f, ingrenadeStun = 6;
	private GameObject obj;
	private Collider[] enemyGroup, soldierGroup;
	private EnemyState enemyState;
	private PlayerState playerState;
	/// <summary>
	/// When set and DataBase sound is on, the AudioSource plays on every enable.
	/// </summary>
	public bool startSound;

	/// <summary>
	/// Root objects of enemies this flame or plasma has already hit, so several ragdoll parts of
	/// one enemy count as one hit.
	/// </summary>
	List<GameObject> enterObjs;

	/// <summary>
	/// Set by Update's scan when a living enemy is near, and cleared again before the object is
	/// disabled.
	/// </summary>
	bool hasdetectEnemy;

	/// <summary>
	/// Looked up in Start from the kind flags; grenadeBurstPool can hold the medic or fireball
	/// burst, and plasmaWallBurstPool holds the dark sphere burst when darkSphere is set.
	/// </summary>
	ObjectPool plasmaSmokeBurstPool, plasmaWallBurstPool, grenadeBurstPool, dudSmokePool;

	Transform selfTrans;

	/// <summary>
	/// Runs once per component; Unity calls OnEnable before Start on the first activation, which
	/// works because OnEnable does not use these pools or enterObjs.
	/// </summary>
	void Start() {
		//	自毀：儲存物件
		enterObjs = new List<GameObject>();
		// GameObject.Find returns null for a missing path, so GetComponent would then throw; the
		// hierarchy under /ObjectPool must hold every pool named here.
		if(grenade || m79Grenade || mine) {
			grenadeBurstPool = GameObject.Find("/ObjectPool/GrenadeBurst").GetComponent<ObjectPool>();
			dudSmokePool = GameObject.Find("/ObjectPool/DudSmoke").GetComponent<ObjectPool>();
		}
		if(plasma) {
			plasmaSmokeBurstPool = GameObject.Find("/ObjectPool/PlasmaSmokeBurst").GetComponent<ObjectPool>();
			plasmaWallBurstPool = GameObject.Find("/ObjectPool/PlasmaWallBurst").GetComponent<ObjectPool>();
		}
		if(darkSphere) {
			plasmaWallBurstPool = GameObject.Find("/ObjectPool/DarkSphereWallBurst").GetComponent<ObjectPool>();
		}
		if(medicGrenade) {
			grenadeBurstPool = GameObject.Find("/ObjectPool/MedicBurst").GetComponent<ObjectPool>();
		}
		if(fireBall) {
			grenadeBurstPool = GameObject.Find("/ObjectPool/FireBallBurst").GetComponent<ObjectPool>();
			dudSmokePool = GameObject.Find("/ObjectPool/DudSmoke").GetComponent<ObjectPool>();
		}
		selfTrans = transform;
	}

	/// <summary>
	/// Each enable starts the timers again; OnDisable cancels them, so a re-enabled object gets a
	/// full lifeTime and a fresh arming delay.
	/// </summary>
	void OnEnable () {
		// 若物件被生產出來,或可以自毀的特效創立時自動進行自毀
		Invoke("DestoryObject", lifeTime);
		// For m79Grenade and fireBall, a collision before this 0.15 s fires takes the dud branch:
		// smoke and at most a direct hit, no blast.
		Invoke("GrenadeSecure", 0.15f);
		if(blackHole) {
			// The black hole pulls every 0.2 s, starting 0.2 s after enable, until OnDisable
			// cancels it.
			InvokeRepeating("BlackHoleGravity", 0.2f, 0.2f);
		}
		if(startSound && DataBase.dataBaseScript.sound) {
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Only the server checks for early detonation; while triggerExplode is true, grenade and
	/// inGrenade look each frame for a living enemy within 1 m.
	/// </summary>
	void Update() {
		if(!isServer) return;
		//	手榴彈碰撞地板引爆
		if(triggerExplode) {
			if(grenade || inGrenade) {
				// Colliders on layer 15 must carry a RagdollPart whose enemyState is set; one part
				// of an enemy with hp above 0 is enough to detonate.
				enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 1f, 1 << 15);
				for(int i = 0; i < enemyGroup.Length; i++) {
					if(enemyGroup[i].GetComponent<RagdollPart>().enemyState.hp > 0) {
						hasdetectEnemy = true;
						break;
					}
				}
				if(hasdetectEnemy) {
					if(isServer) {
						if(grenade) {
							obj = GameObject.Find("/ObjectPool/GrenadeBurst").GetComponent<ObjectPool>().GetObject();
							obj.SetActive(true);
							obj.transform.position = gameObject.transform.position;
							gameObject.GetComponent<Rigidbody>().isKinematic = true;
							// Blast radius 10 m on layer 9; every collider found there must carry
							// EnemyState.
							enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 10f, 1 << 9);
							for(int i = 0; i < enemyGroup.Length; i++) {
								enemyState = enemyGroup[i].GetComponent<EnemyState>();
								// Any enemy type other than Normal is reported as special in
								// RecordDamageMsg.
								if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
								else { isSpecialZ = true; }

								// Kill test: the enemy must be alive and this hit must bring hp to
								// 0 or below. With hp 2500, 2500 − 3000 = −500 gives the kill
								// branch; an enemy already at 0 takes the plain damage branch.
								if(enemyState.hp > 0 && (enemyState.hp - grenadeDamage <= 0)) {
									enemyState.WriteDamagerData(unitNetID, grenadeDamage);
									haveAssist = enemyState.CheckAssist;
									NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, grenadeDamage, grenadeStun, true, haveAssist, false, isSpecialZ);
								}
								else {
									enemyState.WriteDamagerData(unitNetID, grenadeDamage);
									NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, grenadeDamage, grenadeStun, false, haveAssist, false, isSpecialZ);
								}
								// Knockback 0.5 on this early detonation, against 4 when the same
								// grenade explodes at the end of its lifetime.
								enemyState.ZbUnderAttack(gameObject.transform.position, 0.5f, grenadeStun, grenadeDamage);
								// Ragdoll forces are applied locally only when graphicsLevel is
								// above 0.
								if(DataBase.dataBaseScript.graphicsLevel > 0) {
									RagdollPart[] ragdollPartGroup = enemyState.gameObject.GetComponent<RagdollController>().GetAllRagdollPart;
									foreach(RagdollPart part in ragdollPartGroup) {
										enemyState.AddForceToPart(part, gameObject.transform.position, grenadeDamage);
									}
								}
							}
							// Clients get the burst through the RPC; the server has already
							// spawned its own copy above.
							objectSync.CallRpcCreatEffect("GrenadeBurst", gameObject.transform.position, true, true);
						}
						else if(inGrenade) {
							// The inGrenade burst only stuns, with 0 knockback and 0 damage, so it
							// records no damage message.
							obj = GameObject.Find("/ObjectPool/InBurst").GetComponent<ObjectPool>().GetObject();
							obj.SetActive(true);
							obj.transform.position = gameObject.transform.position;
							gameObject.GetComponent<Rigidbody>().isKinematic = true;
							enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 10f, 1 << 9);
							for(int i = 0; i < enemyGroup.Length; i++)
								enemyGroup[i].GetComponent<EnemyState>().ZbUnderAttack(gameObject.transform.position, 0, ingrenadeStun, 0);
							objectSync.CallRpcCreatEffect("InBurst", gameObject.transform.position, true, false);
						}
					}
					else {
						if(grenade) {
							obj = GameObject.Find("/ObjectPool/GrenadeBurst").GetComponent<ObjectPool>().GetObject();
							obj.SetActive(true);
							obj.transform.position = gameObject.transform.position;
							gameObject.GetComponent<Rigidbody>().isKinematic = true;
						}
						else if(inGrenade) {
							obj = GameObject.Find("/ObjectPool/InBurst").GetComponent<ObjectPool>().GetObject();
							obj.SetActive(true);
							obj.transform.position = gameObject.transform.position;
							gameObject.GetComponent<Rigidbody>().isKinematic = true;
						}
					}
					// Clears the lifetime timer and the detection flag before the object goes
					// inactive.
					CancelInvoke("DestoryObject");
					isServer = false;
					hasdetectEnemy = false;
					gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Runs when lifeTime ends. On the server it deals the kind's damage; otherwise it only shows
	/// the local burst for grenade kinds and stops the body. The last block decides whether the
	/// object goes inactive.
	/// </summary>
	void DestoryObject() {
		if(isServer) {
			if(grenade) {
				// The grenade pool comes from Start; when it is missing the burst is skipped but
				// the damage still runs.
				if(grenadeBurstPool) {
					obj = grenadeBurstPool.GetObject();
					obj.SetActive(true);
					obj.transform.position = gameObject.transform.position;
				}
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
				enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 10f, 1 << 9);
				for(int i = 0; i < enemyGroup.Length; i++) {
					enemyState = enemyGroup[i].GetComponent<EnemyState>();
					if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
					else { isSpecialZ = true; }

					if(enemyState.hp > 0 && (enemyState.hp - grenadeDamage <= 0)) {
						enemyState.WriteDamagerData(unitNetID, grenadeDamage);
						haveAssist = enemyState.CheckAssist;
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, grenadeDamage, grenadeStun, true, haveAssist, false, isSpecialZ);
					}
					else {
						enemyState.WriteDamagerData(unitNetID, grenadeDamage);
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, grenadeDamage, grenadeStun, false, haveAssist, false, isSpecialZ);
					}
					enemyState.ZbUnderAttack(gameObject.transform.position, 4f, grenadeStun, grenadeDamage);
					// Here the ragdoll push goes through GrenadeForceSync rather than the local
					// AddForceToPart loop used in Update.
					enemyState.GrenadeForceSync(gameObject.transform.position);
				}
			}
			else if(inGrenade) {
				obj = GameObject.Find("/ObjectPool/InBurst").GetComponent<ObjectPool>().GetObject();
				obj.SetActive(true);
				obj.transform.position = gameObject.transform.position;
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
				enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 10f, 1 << 9);
				for(int i = 0; i < enemyGroup.Length; i++)
					enemyGroup[i].GetComponent<EnemyState>().ZbUnderAttack(gameObject.transform.position, 0, ingrenadeStun, 0);
			}
			else if(incendiary) {
				obj = GameObject.Find("/ObjectPool/IncendiaryEffect").GetComponent<ObjectPool>().GetObject();
				obj.SetActive(true);
				obj.transform.position = gameObject.transform.position;
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
				// Incendiary stays active: IncendiaryDamage ticks every 0.2 s from 0.2 s on, and
				// IncendiaryDestroy ends it after 20 s.
				InvokeRepeating("IncendiaryDamage", 0.2f, 0.2f);
				Invoke("IncendiaryDestroy", 20f);
			}
			else if(plasma || darkSphere || flame || m79Grenade || mine || medicGrenade || blackHole || fireBall) {
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
				enterObjs.Clear();
			}
		}
		else {
			if(grenade) {
				obj = GameObject.Find("/ObjectPool/GrenadeBurst").GetComponent<ObjectPool>().GetObject();
				obj.SetActive(true);
				obj.transform.position = gameObject.transform.position;
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
			else if(inGrenade) {
				obj = GameObject.Find("/ObjectPool/InBurst").GetComponent<ObjectPool>().GetObject();
				obj.SetActive(true);
				obj.transform.position = gameObject.transform.position;
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
			else if(incendiary) {
				obj = GameObject.Find("/ObjectPool/IncendiaryEffect").GetComponent<ObjectPool>().GetObject();
				obj.SetActive(true);
				obj.transform.position = gameObject.transform.position;
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
				// Off the server the fire effect still lasts 20 s but deals no damage.
				Invoke("IncendiaryDestroy", 20f);
			}
			else if(plasma || darkSphere || flame || m79Grenade || mine || medicGrenade || blackHole || fireBall) {
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
		}

		// Incendiary is left active for IncendiaryDestroy; a mine detonates through
		// MineForceDestroy, which only hides it when isServer is false; every other kind is
		// disabled now.
		if(!incendiary) {
			if(mine) MineForceDestroy();
			else {
				isServer = false;
				gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Each tick hits every layer 9 collider within 8 m for 100 damage with no stun, passes 2 to
	/// DownSpeed, and tells clients to light up the zombie when it has a sync script.
	/// </summary>
	void IncendiaryDamage() {
		enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 8f, 1 << 9);
		for(int i = 0; i < enemyGroup.Length; i++) {
			enemyState = enemyGroup[i].GetComponent<EnemyState>();
			if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
			else { isSpecialZ = true; }

			if(enemyState.hp > 0 && (enemyState.hp - incendiaryDamage <= 0)) {
				enemyState.WriteDamagerData(unitNetID, incendiaryDamage);
				haveAssist = enemyState.CheckAssist;
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, incendiaryDamage, 0f, true, haveAssist, false, isSpecialZ);
			}
			else {
				enemyState.WriteDamagerData(unitNetID, incendiaryDamage);
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, incendiaryDamage, 0f, false, haveAssist, false, isSpecialZ);
			}
			enemyState.ZbUnderAttack(gameObject.transform.position, 0, 0, incendiaryDamage);
			enemyState.DownSpeed(2);
			if(enemyState.unitSyncScript) {
				enemyState.unitSyncScript.CallRpcLightUpZombie(unitNetID);
			}
		}
	}
	/// <summary>
	/// Stops the damage ticks and deactivates; off the server there are no ticks to cancel.
	/// </summary>
	void IncendiaryDestroy() {
		CancelInvoke("IncendiaryDamage");
		isServer = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Flame is a trigger: it hits each enemy once per flight through its ragdoll parts, and a
	/// layer 11 or 20 collider makes it kinematic without disabling it, so lifeTime still ends it.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(isServer && flame) {
			if(other.gameObject.layer == 15) {
				// Linear search of the enemies already hit; a match returns before any damage.
				for(int i = 0; i < enterObjs.Count; i++)
					if(other.gameObject.GetComponent<RagdollPart>().enemyState.gameObject == enterObjs[i])
						return;
				enemyState = other.gameObject.GetComponent<RagdollPart>().enemyState;

				if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
				else { isSpecialZ = true; }

				if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					haveAssist = enemyState.CheckAssist;
					// The recorded stun is half the applied stun: weaponStun 2 is reported as 1,
					// while ZbUnderAttack gets the full 2.
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun * 0.5f, true, haveAssist, false, isSpecialZ);
				}
				else {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun * 0.5f, false, haveAssist, false, isSpecialZ);
				}
				enemyState.ZbUnderAttack(selfTrans.position, weaponKnockback, weaponStun, weaponDamage);
				enterObjs.Add(other.gameObject.GetComponent<RagdollPart>().enemyState.gameObject);

				if(enemyState.unitSyncScript) {
					enemyState.unitSyncScript.CallRpcLightUpZombie(unitNetID);
				}
			}
			else if(other.gameObject.layer == 11 || other.gameObject.layer == 20) {
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
		}
	}

	/// <summary>
	/// The kind blocks run in sequence; a block that disables the object also clears isServer, so
	/// no later block fires for the same collision.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		// Plasma passes through enemies, hitting each once. A layer 11 or 20 collider spawns a
		// wall burst and clears the hit list, so enemies already hit can be hit again after that.
		if(isServer && plasma) {
			if(other.gameObject.layer == 15) {
				for(int i = 0; i < enterObjs.Count; i++)
					if(other.gameObject.GetComponent<RagdollPart>().enemyState.gameObject == enterObjs[i])
						return;
				enemyState = other.gameObject.GetComponent<RagdollPart>().enemyState;

				if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
				else { isSpecialZ = true; }

				if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					haveAssist = enemyState.CheckAssist;
					// Recorded stun is weaponStun plus half the knockback: stun 1 with knockback 2
					// reports 2.
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, true, haveAssist, false, isSpecialZ);
				}
				else {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, false, haveAssist, false, isSpecialZ);
				}
				enemyState.ZbUnderAttack(selfTrans.position, weaponKnockback, weaponStun, weaponDamage);
				// The pooled effect is moved before SetActive, so it appears at the impact point
				// and not where it was last used.
				obj = plasmaSmokeBurstPool.GetObject();
				obj.transform.position = selfTrans.position;
				objectSync.CallRpcCreatEffect("PlasmaSmokeBurst", selfTrans.position, false, false);
				obj.SetActive(true);
				enterObjs.Add(other.gameObject.GetComponent<RagdollPart>().enemyState.gameObject);
			}
			else if(other.gameObject.layer == 11 || other.gameObject.layer == 20) {
				obj = plasmaWallBurstPool.GetObject();
				obj.transform.position = selfTrans.position;
				objectSync.CallRpcCreatEffect("PlasmaWallBurst", selfTrans.position, false, false);
				obj.SetActive(true);
				enterObjs.Clear();
			}
		}
		// Any collision ends the dark sphere. Each layer 8 player within 8 m is damaged only when
		// no collider on layers 11, 17 or 20 lies between the sphere and a point 1 unit above the
		// player.
		if(isServer && darkSphere) {
			soldierGroup = Physics.OverlapSphere(gameObject.transform.position, 8f, 1 << 8);
			for(int i = 0; i < soldierGroup.Length; i++) {
				if(!Physics.Linecast(transform.position, soldierGroup[i].transform.position + Vector3.up, (1 << 11) | (1 << 17) | (1 << 20))) {
					soldierGroup[i].GetComponent<PlayerState>().Damaged(darkSphereDamage);
				}
			}
			obj = plasmaWallBurstPool.GetObject();
			// The burst is placed one unit back along the flight direction; at zero velocity,
			// normalized yields a zero vector and it sits at the impact point.
			obj.transform.position = selfTrans.position - gameObject.GetComponent<Rigidbody>().velocity.normalized;
			objectSync.CallRpcCreatEffect("DarkSphereWallBurst", selfTrans.position - gameObject.GetComponent<Rigidbody>().velocity.normalized, true, false);
			obj.SetActive(true);
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			isServer = false;
			enterObjs.Clear();
			gameObject.SetActive(false);
		}
		// Once armed, the M79 round blasts every layer 9 enemy within 6 m. Before that it is a
		// dud: smoke, plus a fixed 4 s stun and weapon damage only when the collider it struck is
		// on layer 15.
		if(isServer && m79Grenade) {
			if(grenadeSecure) {
				if(grenadeBurstPool) {
					obj = grenadeBurstPool.GetObject();
					obj.SetActive(true);
					obj.transform.position = selfTrans.position;
					objectSync.CallRpcCreatEffect("GrenadeBurst", selfTrans.position, true, false);
				}
				enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 6f, 1 << 9);
				for(int i = 0; i < enemyGroup.Length; i++) {
					enemyState = enemyGroup[i].GetComponent<EnemyState>();
					if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
					else { isSpecialZ = true; }

					if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						haveAssist = enemyState.CheckAssist;
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, true, haveAssist, false, isSpecialZ);
					}
					else {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, false, haveAssist, false, isSpecialZ);
					}
					enemyState.ZbUnderAttack(gameObject.transform.position, weaponKnockback, weaponStun, weaponDamage);
					enemyState.GrenadeForceSync(selfTrans.position);
				}
			}
			else {
				if(dudSmokePool) {
					obj = dudSmokePool.GetObject();
					obj.SetActive(true);
					obj.transform.position = selfTrans.position;
					objectSync.CallRpcCreatEffect("DudSmoke", selfTrans.position, true, false);
				}
				if(other.gameObject.layer == 15) {
					enemyState = other.gameObject.GetComponent<RagdollPart>().enemyState;

					if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
					else { isSpecialZ = true; }

					if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						haveAssist = enemyState.CheckAssist;
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, 4f, true, haveAssist, false, isSpecialZ);
					}
					else {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, 4f, false, haveAssist, false, isSpecialZ);
					}
					enemyState.ZbUnderAttack(selfTrans.position, 0, 4f, weaponDamage);
				}
			}
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			isServer = false;
			gameObject.SetActive(false);
		}
		// A mine anchors on its first collision with anything not on layer 15, and only if it is
		// not already detecting, so later bumps do not restart the 3 s delay.
		if(isServer && mine && other.gameObject.layer != 15 && !IsInvoking("MineDetect")) {
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			ActiveMine();
		}
		// The medic burst heals players within 6 m and also damages enemies within 6 m with the
		// weapon figures.
		if(isServer && medicGrenade) {
			if(grenadeBurstPool) {
				obj = grenadeBurstPool.GetObject();
				obj.SetActive(true);
				obj.transform.position = selfTrans.position;
				objectSync.CallRpcCreatEffect("MedicBurst", selfTrans.position, true, false);
			}
			soldierGroup = Physics.OverlapSphere(gameObject.transform.position, 6f, 1 << 8);
			for(int i = 0; i < soldierGroup.Length; i++) {
				// Only players below 100 hp are healed, and each heal is recorded for this unit
				// with the value 2.
				if(soldierGroup[i].GetComponent<PlayerState>().hp < 100) {
					soldierGroup[i].GetComponent<PlayerState>().Heal();
					NetworkPlayerCtrl.networkCtrl.RecordHealData(unitNetID, 2);
				}
			}
			enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 6f, 1 << 9);
			for(int i = 0; i < enemyGroup.Length; i++) {
				enemyState = enemyGroup[i].GetComponent<EnemyState>();
				if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
				else { isSpecialZ = true; }

				if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					haveAssist = enemyState.CheckAssist;
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback, true, haveAssist, false, isSpecialZ);
				}
				else {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback, false, haveAssist, false, isSpecialZ);
				}
				enemyState.ZbUnderAttack(gameObject.transform.position, weaponKnockback, weaponStun, weaponDamage);
			}
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			isServer = false;
			gameObject.SetActive(false);
		}
		if(isServer && fireBall) {
			if(grenadeSecure) {
				if(grenadeBurstPool) {
					obj = grenadeBurstPool.GetObject();
					// GroundFire gets the weapon figures before the burst is activated, so it
					// starts with this unit's damage, stun and knockback.
					obj.GetComponent<GroundFire>().InitialData(unitNetID, weaponDamage, weaponStun, weaponKnockback);

					obj.transform.position = selfTrans.position;
					obj.SetActive(true);
					objectSync.CallRpcCreatEffect("FireBallBurst", selfTrans.position, true, false);
				}
				// The armed fireball hits every layer 9 enemy within 6 m and lights each one up on
				// clients; before arming it acts like the M79 dud.
				enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 6f, 1 << 9);
				for(int i = 0; i < enemyGroup.Length; i++) {
					enemyState = enemyGroup[i].GetComponent<EnemyState>();
					if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
					else { isSpecialZ = true; }

					if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						haveAssist = enemyState.CheckAssist;
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback, true, haveAssist, false, isSpecialZ);
					}
					else {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback, false, haveAssist, false, isSpecialZ);
					}
					enemyState.ZbUnderAttack(gameObject.transform.position, weaponKnockback, weaponStun, weaponDamage);
					if(enemyState.unitSyncScript) {
						enemyState.unitSyncScript.CallRpcLightUpZombie(unitNetID);
					}
				}
			}
			else {
				if(dudSmokePool) {
					obj = dudSmokePool.GetObject();
					obj.SetActive(true);
					obj.transform.position = selfTrans.position;
					objectSync.CallRpcCreatEffect("DudSmoke", selfTrans.position, true, false);
				}
				if(other.gameObject.layer == 15) {
					enemyState = other.gameObject.GetComponent<RagdollPart>().enemyState;

					if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
					else { isSpecialZ = true; }

					if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						haveAssist = enemyState.CheckAssist;
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, 4f, true, haveAssist, false, isSpecialZ);
					}
					else {
						enemyState.WriteDamagerData(unitNetID, weaponDamage);
						NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, 4f, false, haveAssist, false, isSpecialZ);
					}
					enemyState.ZbUnderAttack(selfTrans.position, 0, 4f, weaponDamage);
				}
			} 
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			isServer = false;
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Pushes every ragdoll part of each enemy within 10 m away from this position with force
	/// grenadeDamage; it does not check isServer.
	/// </summary>
	public void GrenadeAddForce() {
		enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 10f, 1 << 9);
		for(int i = 0; i < enemyGroup.Length; i++) {
			enemyState = enemyGroup[i].GetComponent<EnemyState>();
			RagdollPart[] ragdollPartGroup = enemyState.gameObject.GetComponent<RagdollController>().GetAllRagdollPart;
			foreach(RagdollPart part in ragdollPartGroup) {
				enemyState.AddForceToPart(part, gameObject.transform.position, grenadeDamage);
			}
		}
	}

	/// <summary>
	/// Sets the figures every weapon-based kind uses; call it before the object can hit anything,
	/// because hits read these fields at once.
	/// </summary>
	public void SendWeaponInfo(float _weaponDamage, float _weaponKnockback, float _weaponStun) {
		weaponDamage = _weaponDamage;
		weaponKnockback = _weaponKnockback;
		weaponStun = _weaponStun;
	}

	/// <summary>
	/// While true, Update scans for a nearby living enemy to set off grenade or inGrenade early.
	/// </summary>
	private bool triggerExplode = false;

	/// <summary>
	/// Scratch flags refreshed per enemy and passed to RecordDamageMsg; haveAssist is read from
	/// CheckAssist only on the kill branch.
	/// </summary>
	private bool isSpecialZ = false;
	private bool haveAssist = false;

	/// <summary>
	/// False from each disable until 0.15 s after the next enable; m79Grenade and fireBall read it
	/// to choose blast or dud.
	/// </summary>
	bool grenadeSecure;

	void GrenadeSecure() {
		grenadeSecure = true;
	}

	/// <summary>
	/// Registers the mine with DataTemp when one exists; detection starts after 3 s and then
	/// repeats every second.
	/// </summary>
	void ActiveMine() {
		if(DataTemp.dataTemp) DataTemp.dataTemp.AddMine(this);
		InvokeRepeating("MineDetect", 3f, 1f);
	}
	/// <summary>
	/// Any layer 9 collider within 6 m sets the mine off, and every enemy in that radius is hit;
	/// otherwise it waits for the next second.
	/// </summary>
	void MineDetect() {
		enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 6f, 1 << 9);
		if(enemyGroup.Length > 0) {
			if(grenadeBurstPool) {
				obj = grenadeBurstPool.GetObject();
				obj.SetActive(true);
				obj.transform.position = selfTrans.position;
				objectSync.CallRpcCreatEffect("GrenadeBurst", selfTrans.position, true, false);
			}
			for(int i = 0; i < enemyGroup.Length; i++) {
				enemyState = enemyGroup[i].GetComponent<EnemyState>();
				if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
				else { isSpecialZ = true; }

				if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					haveAssist = enemyState.CheckAssist;
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, true, haveAssist, false, isSpecialZ);
				}
				else {
					enemyState.WriteDamagerData(unitNetID, weaponDamage);
					NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, false, haveAssist, false, isSpecialZ);
				}
				enemyState.ZbUnderAttack(gameObject.transform.position, weaponKnockback, weaponStun, weaponDamage);
				enemyState.GrenadeForceSync(selfTrans.position);
			}
			// Unregisters before disabling so DataTemp no longer holds this mine.
			if(DataTemp.dataTemp) DataTemp.dataTemp.RemoveMine(this);
			isServer = false;
			gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Detonates the mine at once with the same 6 m blast as MineDetect; off the server it only
	/// hides the object.
	/// </summary>
	public void MineForceDestroy() {
		if(!isServer) {
			gameObject.SetActive(false);
			return;
		}
		if(grenadeBurstPool) {
			obj = grenadeBurstPool.GetObject();
			obj.SetActive(true);
			obj.transform.position = selfTrans.position;
			objectSync.CallRpcCreatEffect("GrenadeBurst", selfTrans.position, true, false);
		}
		enemyGroup = Physics.OverlapSphere(gameObject.transform.position, 6f, 1 << 9);
		for(int i = 0; i < enemyGroup.Length; i++) {
			enemyState = enemyGroup[i].GetComponent<EnemyState>();
			if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
			else { isSpecialZ = true; }

			if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
				enemyState.WriteDamagerData(unitNetID, weaponDamage);
				haveAssist = enemyState.CheckAssist;
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, true, haveAssist, false, isSpecialZ);
			}
			else {
				enemyState.WriteDamagerData(unitNetID, weaponDamage);
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun + weaponKnockback * 0.5f, false, haveAssist, false, isSpecialZ);
			}
			enemyState.ZbUnderAttack(gameObject.transform.position, weaponKnockback, weaponStun, weaponDamage);
			enemyState.GrenadeForceSync(selfTrans.position);
		}
		if(DataTemp.dataTemp) DataTemp.dataTemp.RemoveMine(this);
		isServer = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each 0.2 s pulse hits every layer 9 enemy within 4 m. The recorded stun is half stun plus
	/// half knockback: stun 2 with knockback 4 reports 3.
	/// </summary>
	void BlackHoleGravity() {
		if(!isServer) return;
		enemyGroup = Physics.OverlapSphere(selfTrans.position, 4f, 1 << 9);
		for(int i = 0; i < enemyGroup.Length; i++) {
			enemyState = enemyGroup[i].GetComponent<EnemyState>();
			if(enemyState.enemyType == EnemyState.EnemyType.Normal) { isSpecialZ = false; }
			else { isSpecialZ = true; }

			if(enemyState.hp > 0 && (enemyState.hp - weaponDamage <= 0)) {
				enemyState.WriteDamagerData(unitNetID, weaponDamage);
				haveAssist = enemyState.CheckAssist;
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun * 0.5f + weaponKnockback * 0.5f, true, haveAssist, false, isSpecialZ);
			}
			else {
				enemyState.WriteDamagerData(unitNetID, weaponDamage);
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg(unitNetID, enemyState.GetAssistPlayerID, enemyState.reward, weaponDamage, weaponStun * 0.5f + weaponKnockback * 0.5f, false, haveAssist, false, isSpecialZ);
			}
			// The attack origin is the enemy's position mirrored away from the hole: hole at
			// (0,0,0) and enemy at (3,0,0) give (6,0,0), beyond the enemy on the side away from
			// the hole.
			enemyState.ZbUnderAttack(enemyState.transform.position + (enemyState.transform.position - selfTrans.position), weaponKnockback, weaponStun, weaponDamage);
		}
	}

	/// <summary>
	/// Disarms the round and cancels the lifetime, arming, mine and black-hole timers so the next
	/// enable starts them again from zero.
	/// </summary>
	void OnDisable() {
		grenadeSecure = false;
		CancelInvoke("DestoryObject");
		CancelInvoke("GrenadeSecure");
		CancelInvoke("MineDetect");
		if(blackHole) {
			CancelInvoke("BlackHoleGravity");
		}
	}
}
