/*
 * Runs one pooled enemy unit on a NavMeshAgent. On the server it picks a destination each frame,
 * searches for and attacks nearby players on a repeating one-second Attack call, and takes damage,
 * knockback, stun and slow through ZbUnderAttack; on a client it only mirrors death and moves a
 * player-controlled unit locally. ReInvoke starts a spawn cycle with a 1.2 second invincible
 * window before InitalFinished starts Attack, and death through ZbUnderAttack or ClientDead ends
 * in the Recycle coroutine, which restores fields and deactivates the object. Flags such as
 * backing, laging, attacking and spitting are set by coroutines and Invoke callbacks and read by
 * Update and AnimatorControl, which maps them to animator booleans. Per-player damage totals in
 * damagerData feed the kill and assist reports sent through NetworkPlayerCtrl.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class EnemyState : MonoBehaviour {

	/// <summary>
	/// Start, ReInvoke and Recycle overwrite this with hpDefault, so the inspector value only lasts
	/// until the first of those runs.
	/// </summary>
	public float							hp = 3000;
	public float							damage = 20;
	public Transform						raycast;
	public HeadCollider						headCollider;
	/// <summary>
	/// Base agent speed, restored by SpeedReturn, Recycle and the death path; ReInvoke raises it to
	/// at least 4 for every type except Normal.
	/// </summary>
	[HideInInspector]public float			speedDefault = 1;
	/// <summary>
	/// Full health restored on spawn and recycle; CheckAssist uses half of it as the assist
	/// threshold, e.g. 25 for the default 50.
	/// </summary>
	[HideInInspector]public float			hpDefault = 50;
	/// <summary>
	/// Destination used when there is no target, and also while attackBase is set even if a target
	/// exists.
	/// </summary>
	public Vector3							groupPos;
	public GameObject						mucus;
	public GameObject						model;
	public Material							ice;
	public Material							normal;
	public GameObject						objectSync;
	public GameObject						catchingEffect;
	public GameObject						fireEffect;
	/// <summary>
	/// Indexed by specificity minus one in SetSpecificityEffect; Recycle hides every entry.
	/// </summary>
	public GameObject[]						specificityObj;
	/// <summary>
	/// Only index 0 (intact body) and index 1 (headless body) are ever switched.
	/// </summary>
	public GameObject[]						bodyPart;
	/// <summary>
	/// Passed unchanged into every RecordDamageMsg report for this unit.
	/// </summary>
	[HideInInspector]public int				reward = 50;
	public EnemyType						enemyType;
	public GameObject						stunEffect;
	public List<DamagerData>				damagerData;

	/// <summary>
	/// When false, Update does nothing but mirror death on this side and run the effect checks.
	/// </summary>
	[HideInInspector]public bool			isServerCtrl=false;
	[HideInInspector]public UnitSync		unitSyncScript;
	/// <summary>
	/// Keeps ClientDead from running more than once per death.
	/// </summary>
	[HideInInspector]public bool			haveInvokeDead;
	[HideInInspector]public bool			isIced=false;
	[HideInInspector]public Animator		animator;
	[HideInInspector]public bool			attackBase=false;
	[HideInInspector]public bool			isDead=false;
	[HideInInspector]public Transform		targetObject;
	/// <summary>
	/// While true, Attack skips the target search; StopChase clears it 5 seconds after a target is
	/// picked so the nearest player is searched for again.
	/// </summary>
	[HideInInspector]public bool			chaseEnemy=false;

	/// <summary>
	/// 0 hides all specificity objects; n from 1 to specificityObj.Length shows entry n-1.
	/// </summary>
	byte								specificity;
	/// <summary>
	/// Scales knockback and stun by (40 - strength clamped to 0..40)/40 and sets the length of the
	/// strengthTemp window.
	/// </summary>
	int									strength;
	/// <summary>
	/// Seconds left in a window, counted down by Update, during which further stuns become slows
	/// and 3.133f knockbacks are dropped.
	/// </summary>
	float								strengthTemp;
	/// <summary>
	/// Written as a side effect of CheckAssist and read back through GetAssistPlayerID.
	/// </summary>
	NetworkInstanceId					networkID;
	NetworkInstanceId					controllerId;
	NetworkInstanceId					lightUpId;

	Transform 				self;
	NavMeshAgent			nav;
	Rigidbody 				rigid;
	RaycastHit 				hit;
	ObjectPool				bloodSprayPool;
	PlayerState				targetState;
	PlayerState				groupState;
	GameObject				mucusObj;
	Transform				bloodSprayTrans;
	RagdollController		ragdollController;
	RagdollPart[]			ragdollPart;
	/// <summary>
	/// True during the knockback phase of Lag, while Update slides the transform toward
	/// knockBackDir2.
	/// </summary>
	bool 					backing;
	bool					attacking;
	/// <summary>
	/// Stops OffmeshlinkComplete from being restarted on every frame spent on the same link.
	/// </summary>
	bool					isDroping;
	/// <summary>
	/// Set when Lag ends with the unit alive; Update then waits for ground within 4 units before
	/// re-warping the agent.
	/// </summary>
	bool					reFindPath;
	bool					isInvincible;
	bool					spitCD;
	int						nearestIndex;
	/// <summary>
	/// Length of the knockback phase in seconds; Lag waits this long and Update counts it down to
	/// zero.
	/// </summary>
	float					knockBack2;
	/// <summary>
	/// Stun length in seconds; ZbUnderAttack only ever raises it and Update counts it down.
	/// </summary>
	float 					lagTime2 = 0.5f;
	/// <summary>
	/// 1000000 is the "no target found" sentinel; Attack resets it after each search so the next
	/// search starts clean.
	/// </summary>
	float					distanceTemp = 1000000;
	float					playerAtkDistanceTemp = 1000000;
	float					moveSpeedAnim;
	bool					laging;
	bool					spitting;
	Vector3					knockBackDir2;
	Vector3					knockBackOrigin;
	Vector3					dropPosition;
	/// <summary>
	/// Last destination handed to the agent, so nav.destination is only reassigned when it changes;
	/// setting it to Vector3.zero forces a reassignment on the next frame.
	/// </summary>
	Vector3					destinationTemp = Vector3.zero;
	/// <summary>
	/// Vector3.zero means the controlling player has given no move order and the unit holds its
	/// position.
	/// </summary>
	Vector3					playerCtlTargetPos = Vector3.zero;
	Vector3					spitTargetPos = Vector3.zero;
	Collider[] 				enemyGroup;
	Collider[] 				zbGroup;
	Collider[] 				corrodedSmokeGroup;
	Vector3 				clientDestinationTmp = Vector3.zero;
	float					downSpeedTime;
	/// <summary>
	/// Part of the requested knockback distance that a wall prevented; used to lengthen the stun.
	/// </summary>
	float					remainKnockbackDistance;
	/// <summary>
	/// Speed restored when an attack or stun ends; DownSpeed sets it to 4 while slowed and
	/// SpeedReturn sets it back to speedDefault.
	/// </summary>
	float					returnedSpeed;
	bool					isSpecialZ;
	bool					haveAssist;
	RaycastHit				knockBackHit;
	NavMeshHit				navHit;
	bool					controlledByPlayer;
	bool					catchingTemp;
	/// <summary>
	/// Locks the player-issued attack for 1.5 seconds, during which PlayerSetTargetPos and further
	/// attack commands are ignored.
	/// </summary>
	bool					playerAttacking;
	GameObject				playerObject;

	//Client Player Control
	bool					clientPlayerCtrl;
	/// <summary>
	/// Agent used only on a client that moves a player-controlled unit; the server-side logic uses
	/// nav instead.
	/// </summary>
	NavMeshAgent			clientNav;
	GameObject				fireObj;

	void Start(){
		// Caches components and resets health, speed and the animator blend value before any frame
		// runs.
		animator = GetComponent<Animator>();
		animator.speed = 1.0f;
		nav = GetComponent<NavMeshAgent> ();
		rigid = GetComponent<Rigidbody> ();
		self = gameObject.transform;
		moveSpeedAnim = 0.0f;
		animator.SetFloat("moveSpeed", moveSpeedAnim);
		hp = hpDefault;
		nav.speed = speedDefault;
		// The blood spray pool is looked up by hierarchy path; if that object is missing,
		// GetComponent on the null result throws and the rest of Start is skipped.
		bloodSprayPool = GameObject.Find ("/ObjectPool/BloodSpray").GetComponent<ObjectPool> ();
		if (fireEffect) {
			fireObj = Instantiate (fireEffect);
			fireObj.transform.SetParent (transform);
			// Crawlers get a lower, forward fire position; other types get it 1.5 units up.
			if (enemyType == EnemyType.Crawler) {
				fireObj.transform.localPosition = new Vector3 (0, 0.55f, 0.2f);
				fireObj.transform.localRotation = Quaternion.identity;
			} else {
				fireObj.transform.localPosition = new Vector3 (0, 1.5f, 0);
			}
			fireObj.SetActive (false);
		}
		
		//Reset Damager List.
		damagerData = new List<DamagerData> ();
	}

	void Update () {

		// Both effect checks run before the server test so the catch and stun effects also show on
		// clients.
		CatchingCheck ();
		StunCheck ();
		if (!isServerCtrl) {
			//MP client processing, make sure client can see the correct state.
			if ((!unitSyncScript && !haveInvokeDead) || (hp <= 0 && !haveInvokeDead)) {
				ClientDead ();
				haveInvokeDead = true;
			}
			return;
		}
		if (nav.enabled) {
			if (backing) {	//Player attack position.
				// Lerp factor Time.deltaTime*3 moves the unit about 5% of the remaining gap per
				// frame at 60 fps, giving an easing slide toward the knockback point.
				self.position = Vector3.Lerp (self.position, knockBackDir2, Time.deltaTime*3);
			} else if (!WaveManager.waveManagerScript.waveStarted || (DataTemp.dataTemp.freezing && !controlledByPlayer)) {	//Stop moving at non-atack stage.
				// With no wave running, or while frozen and not player-controlled, the agent is
				// aimed at its own position so it stands still.
				if (destinationTemp != self.position) {
					nav.destination = self.position;
					destinationTemp = self.position;
				}
			} else if (targetObject) {	//Chase target when found.
				if (attackBase) {
					if (destinationTemp != groupPos) {
						nav.stoppingDistance = 1.5f;
						nav.destination = groupPos;
						destinationTemp = groupPos;
						// Remembering the target position lets a unit taken over by a player keep
						// walking to where its last target was.
						playerCtlTargetPos = targetObject.position;
					}
				} else {
					if (destinationTemp != targetObject.position) {
						nav.stoppingDistance = 1.5f;
						nav.destination = targetObject.position;
						destinationTemp = targetObject.position;
						playerCtlTargetPos = targetObject.position;
					}
				}
			} else if (controlledByPlayer) {
				// A zero order holds the unit in place with stopping distance 0, so it does not
				// drift.
				if (playerCtlTargetPos != Vector3.zero) {
					if (destinationTemp != playerCtlTargetPos) {
						nav.stoppingDistance = 0.0f;
						nav.destination = playerCtlTargetPos;
						destinationTemp = playerCtlTargetPos;
					}
				} else {
					if (destinationTemp != self.position) {
						nav.stoppingDistance = 0.0f;
						nav.destination = self.position;
						destinationTemp = self.position;
					}
				}
			} else {	//Or move to shoot base position.
				if (destinationTemp != groupPos) {
					// Stopping distance 2 at groupPos, versus 1.5 when closing on a target and 0
					// for player orders.
					nav.stoppingDistance = 2;
					nav.destination = groupPos;
					destinationTemp = groupPos;
				}
			}
			//Complete OffMeshLink
			if (nav.isOnOffMeshLink) {
				// Eases 5% per frame toward the link end; OffmeshlinkComplete then forces the link
				// to finish after 0.6 seconds.
				self.position = Vector3.Lerp (self.position, nav.currentOffMeshLinkData.endPos, 0.05f);
				if (!isDroping) {
					StopCoroutine ("OffmeshlinkComplete");
					StartCoroutine ("OffmeshlinkComplete");
					isDroping = true;
				}
			}

			//Re-calculate path when landed somewhere.
			if (reFindPath) {
				// Casts down up to 1000 units against layers 11 and 20; ground within 4 units of
				// the raycast point counts as landed.
				if (Physics.Raycast (raycast.position, -self.up, out hit, 1000, (1 << 11) | (1 << 20))) {
					if (Vector3.Distance (raycast.position, hit.point) < 4) {
						// Restores kinematic mode after the physics-driven knockback and warps the
						// agent to where the body ended up; zeroing destinationTemp makes the next
						// frame reissue a destination.
						rigid.isKinematic = true;
						dropPosition = self.position;
						nav.updatePosition = true;
						nav.Warp (dropPosition);
						nav.isStopped = false;
						destinationTemp = Vector3.zero;
						reFindPath = false;
						// A player-controlled unit forgets its old target and holds at the landing
						// spot.
						if (controlledByPlayer) {
							playerCtlTargetPos = self.position;
							targetObject = null;
						}
					}
				}
			}
		}

		//Parameter countdown.
		if (knockBack2 > 0) {
			// Each timer below decreases by frame time and is clamped at zero, so Lag and the
			// strength window read expired timers as 0.
			knockBack2 -= Time.deltaTime;
		} else {
			knockBack2 = 0.0f;
		}
		if (lagTime2 > 0) {
			lagTime2 -= Time.deltaTime;
		} else {
			lagTime2 = 0.0f;
		}
		if (strengthTemp > 0) {
			strengthTemp -= Time.deltaTime;
		} else {
			strengthTemp = 0.0f;
		}
		if(downSpeedTime > 0){
			downSpeedTime -= Time.deltaTime;
		}else{
			downSpeedTime = 0.0f;
		}
		AnimatorControl ();
	}

	//Stored the total damage each player causes.
	public void WriteDamagerData(NetworkInstanceId _networkID, float _damage){
		// Linear search by network id, so each player has at most one entry and repeated hits add
		// to its total.
		for (int i = 0; i < damagerData.Count; i++) {	//Stacking damage if the same player.
			if (damagerData [i].networkID == _networkID) {
				damagerData [i].totalDamage += _damage;
				return;
			}
		}
		//Add damager not in the list.
		DamagerData data = new DamagerData ();
		data.Initalize ();
		data.networkID = _networkID;
		data.totalDamage += _damage;
		damagerData.Add (data);
	}

	//Return if there are more than half of the total health issued by one player. Return true if yes.
	public bool CheckAssist {
		// Returns the first player whose total reaches half of hpDefault and stores that id for
		// GetAssistPlayerID, so it must be read before GetAssistPlayerID.
		get {
			for (int i = 0; i < damagerData.Count; i++) {
				if (damagerData [i].totalDamage >= hpDefault * 0.5f) {
					networkID = damagerData [i].networkID;
					return true;
				}
			}
			return false;
		}
	}

	//Return assist player's NetworkID.
	public NetworkInstanceId GetAssistPlayerID{
		get{ 
			return networkID;
		}
	}

	/// <summary>
	/// Applies damage plus optional knockback and stun. It scales both by strength, converts
	/// knockback to stun for Crawlers, clips knockback at walls, restarts Lag, and on lethal damage
	/// switches to the ragdoll and schedules Recycle.
	/// </summary>
	public void ZbUnderAttack (Vector3 knockBackDir, float knockBack, float lagTime, float damage)
	{
		if (hp <= 0) {	//Cannot attack the already dead.
			return;
		}
		// Damage of exactly 1000000, as sent by SystemExecute and RemoveUnit, gets through both
		// the invincible window and the no-wave check.
		if ((isInvincible && damage != 1000000) || (!WaveManager.waveManagerScript.waveStarted && damage != 1000000)) {
			return;
		}

		// A knockback of exactly 3.133f is ignored, together with its stun, once strength is at
		// least 10.
		if (knockBack == 3.133f && strength >= 10) {
			knockBack = 0.0f;
			lagTime = 0.0f;
		}

		//'Strength' is a debuff that applies when attacking with normal bullets. Zombies are not affected by the debuff when they are attacked by special objects.
		if (knockBack != 3.133f && knockBack > 0) {
			//Zombie will be affected by attacks from normal bullets.
			knockBack *= (40 - Mathf.Clamp (strength, 0, 40)) / 40.0f;
		}
		// Like the knockback scaling above, stuns other than 4.533f are multiplied by (40 -
		// strength clamped to 0..40)/40; strength 10 gives 0.75, so a 2 s stun becomes 1.5 s.
		// Strength 40 zeroes the stun and instead opens the strengthTemp window.
		if (lagTime != 4.533f && lagTime > 0) {
			lagTime *= (40 - Mathf.Clamp (strength, 0, 40)) / 40.0f;
			if (lagTime <= 0) {
				strengthTemp = strength;
			}
		}

		//This type of enemy don't knock back.
		if (enemyType == EnemyType.Crawler) {
			// Crawlers are never pushed; a quarter of the knockback becomes stun if that is
			// longer, e.g. knockback 4 with stun 0.5 gives stun 1 and knockback 0.
			if ((knockBack * 0.25f) > lagTime) {
				lagTime = knockBack * 0.25f;
			}
			knockBack = 0.0f;
		}

		remainKnockbackDistance = 0;
		//Knock back parameter setup.
		if (knockBack > 0) {
			// A 3.133f knockback is dropped while the strength window is open.
			if (strengthTemp > 0 && knockBack == 3.133f) {
				knockBack = 0.0f;
			} else {
				// Pushes directly away from the source's horizontal position by knockBack units;
				// e.g. self at (0,0,0), source at (0,y,-2) and knockBack 5 gives (0,0,5).
				knockBackDir2 = new Vector3 (knockBackDir.x, self.position.y, knockBackDir.z);
				knockBackOrigin = knockBackDir2;
				knockBackDir2 = self.position + (self.position - knockBackDir2).normalized * knockBack;
				// A line one unit above the ground against layers 11 and 20 stops the push 0.5
				// units off any wall it hits.
				if (Physics.Linecast (self.position + Vector3.up, knockBackDir2 + Vector3.up, out knockBackHit, (1 << 11) | (1 << 20))) {
					knockBackDir2 = knockBackHit.point + knockBackHit.normal * 0.5f;
				}
				// E.g. 5 units requested but only 2 reachable leaves 3 remaining.
				remainKnockbackDistance = knockBack - Vector3.Distance (self.position, knockBackDir2);
			}
		}

		//Stun parameter setup.
		if (lagTime > 0) {
			// While the strength window is open, ordinary stuns turn into a slow of the same
			// length; otherwise a stun opens a window of strength seconds.
			if (strengthTemp > 0 && lagTime != 4.533f) {
				DownSpeed (lagTime);
				lagTime = 0.0f;
			} else {
				strengthTemp = strength;
			}
		}

		//Prevent stun time is too short.
		if (remainKnockbackDistance > 1 && lagTime < remainKnockbackDistance * 0.2f) {
			// With more than 1 unit blocked, the stun lasts at least 0.2 s per blocked unit, e.g.
			// 3 units give 0.6 s.
			lagTime = remainKnockbackDistance * 0.2f;
		}

		//Knock back duration dependent on knock back remain distance.
		if (knockBack > 0) {
			// Duration is 0.025 s per unit actually travelled with a 0.5 s minimum, so only pushes
			// longer than 20 units exceed 0.5 s.
			knockBack2 = (knockBack-remainKnockbackDistance) * 0.025f;
			if (knockBack2 < 0.5f) {
				knockBack2 = 0.5f;
			}
		}

		//Stun time settings.
		if (lagTime2 < lagTime) {
			// A new hit can lengthen the current stun but never shorten it.
			lagTime2 = lagTime;
		}

		//Setup stun and knock back state according to the parameters.
		if (lagTime != 0 || knockBack != 0) {
			// Lag is started by name so it can be stopped by name and restarted fresh; it runs up
			// to its first wait before hp is reduced below.
			StopCoroutine ("Lag");
			StartCoroutine ("Lag");
		}
		hp -= damage;
		// Death path: all animator states are cleared except zbDeath, the agent and collider are
		// disabled so no further hits or movement occur, and the unit leaves zombiePool.
		if (hp <= 0) {
			//Set animator parameter to death.
			animator.SetBool ("zbRun", false);
			animator.SetBool ("zbAttack", false);
			animator.SetBool ("zbKnockback", false);
			animator.SetBool ("zbAttacked", false);
			animator.SetBool ("zbSpit", false);
			animator.SetBool ("zbCatch", false);
			animator.SetBool ("zbDeath", true);
			animator.SetFloat ("moveSpeed", moveSpeedAnim);

			//Reset nav and rigid parameter.
			rigid.isKinematic = true;
			reFindPath = false;
			// The off-mesh link is completed before the agent is disabled, so a unit killed
			// mid-jump does not keep link state.
			nav.CompleteOffMeshLink ();
			nav.updatePosition = true;
			nav.speed = speedDefault;
			nav.isStopped = false;
			nav.enabled = false;
			GetComponent<CapsuleCollider> ().enabled = false;
			attacking = false;
			backing = false;
			laging = false;
			isDead = true;
			animator.speed = 1.0f;
			animator.enabled = false;

			//Start ragdoll. Dedicated server don't start client processing ragdoll.
			if (DataBase.dataBaseScript.gameServer) {
				// A dedicated server parks the body at the origin instead of running the ragdoll.
				transform.position = Vector3.zero;
			} else {
				GetComponent<RagdollController> ().SetRagdoll (true);
			}
			isIced = false;
			DataTemp.dataTemp.zombiePool.Remove (this);
			DisablePlayerControl ();
			CancelInvoke ("Attack");
			// The body stays for 3 s at the lowest graphics level and 5 s otherwise before Recycle
			// resets it.
			if (DataBase.dataBaseScript.graphicsLevel <= 0) {
				StartCoroutine (Recycle (3));
			} else {
				StartCoroutine (Recycle (5));
			}
			if (!WaveManager.waveManagerScript.waveStarted) {
				transform.position = Vector3.zero;
			}
			// Stops any burn so Burning does not tick on the corpse.
			PutOut ();
		}
	}

	//Stun & knock back function.
	IEnumerator Lag(){
		// Runs two waits in sequence: the knockback phase of knockBack2 seconds, then whatever is
		// left of lagTime2, which Update has been counting down during the first wait. E.g.
		// knockBack2 0.5 and lagTime2 1.0 end the stun about 1.0 s after the hit.
		if (nav.enabled) {
			reFindPath = false;
			laging = true;
			if (knockBack2 > 0) {
				// The rigidbody leaves kinematic mode and the agent stops driving the transform,
				// so Update's lerp moves the body.
				rigid.isKinematic = false;
				backing = true;
				nav.updatePosition = false;
				self.LookAt (knockBackOrigin);
			}
			// Speed 0 comes from the attack hold in Attack; it is restored here so the unit can
			// move once the stun ends.
			if (nav.speed == 0) {
				if (returnedSpeed != 0) {
					nav.speed = returnedSpeed;
				} else {
					nav.speed = speedDefault;
				}
			}
			nav.isStopped = true;
			yield return new WaitForSeconds (knockBack2);
			backing = false;
			yield return new WaitForSeconds (lagTime2);
			laging = false;
			isIced = false;
			// Only a living unit requests a re-path; a unit killed during the stun keeps
			// reFindPath false.
			if (hp > 0) {
				reFindPath = true;
			}
		}
	}

	//Recycling this enemy after 'recycleTime' and recall ZombieSapwn() method.
	IEnumerator Recycle (int recycleTime) {
		// Stops the stuck-unit check; ReInvoke starts it again.
		CancelInvoke ("SystemExecute");
		for (int j = 0; j < specificityObj.Length; j++) {
			specificityObj [j].SetActive (false);
		}
		// Fields are reset after the corpse delay, while the object is still active; health and
		// body parts follow half a second later, then the object is deactivated.
		yield return new WaitForSeconds (recycleTime);
		GetComponent<CapsuleCollider> ().enabled = true;
		GetComponent<RagdollController> ().SetRagdoll (false);
		animator.enabled = true;
		animator.SetBool("zbDeath", false);
		animator.SetFloat("moveSpeed", moveSpeedAnim);
		animator.speed = 1.0f;
		nav.speed = speedDefault;
		isIced = false;
		attackBase = false;
		chaseEnemy = false;
		isDead = false;
		self.position = Vector3.zero;
		targetObject = null;
		destinationTemp = Vector3.zero;
		// Stays invincible until a later ReInvoke reaches InitalFinished.
		isInvincible = true;
		// Totals are zeroed but entries kept, so the list grows only when new players hit this
		// unit.
		for (int i = 0; i < damagerData.Count; i++) {
			damagerData [i].Initalize ();
		}
		yield return new WaitForSeconds (0.5f);
		ResetBodyPart ();
		hp = hpDefault;
		GetComponent<RagdollController> ().InitializeJoint ();
		gameObject.SetActive (false);
	}

	//NPC Attack control.
	void Attack () {
		// Runs once per second from InitalFinished and does nothing while no wave is running or
		// while frozen without player control.
		if (!WaveManager.waveManagerScript.waveStarted || (DataTemp.dataTemp.freezing && !controlledByPlayer)) {
			return;
		}

		//Except boss. Zombie search for target.
		if (!chaseEnemy && !attacking && !controlledByPlayer) {
			// Looks 50 units around for colliders on layer 8, each expected to have a PlayerState;
			// it skips ones on a roof and ones behind layer 11, and keeps the nearest.
			enemyGroup = Physics.OverlapSphere (raycast.position, 50f, (1 << 8));
			for (int i = 0; i < enemyGroup.Length; i++) {
				groupState = enemyGroup [i].GetComponent<PlayerState> ();
				if (groupState.roof == false) {
					if (!Physics.Linecast (raycast.position, groupState.shootRayOrigin.position, 1 << 11)) {
						if (Vector3.Distance (raycast.position, groupState.shootRayOrigin.position) < distanceTemp) {
							distanceTemp = Vector3.Distance (raycast.position, groupState.shootRayOrigin.position);
							nearestIndex = i;
						}
					}
				}
			}
			if (distanceTemp == 1000000) {	//Nothing to attack.
				attacking = false;
			} else {	//Chase closest target.
				targetObject = enemyGroup [nearestIndex].transform;
				targetState = enemyGroup [nearestIndex].GetComponent<PlayerState> ();
				chaseEnemy = true;
				// StopChase clears chaseEnemy after 5 seconds, letting a later call pick a nearer
				// target.
				StartCoroutine ("StopChase");
			}
		}
		distanceTemp = 1000000;
		//Stop chase an alive player.
		if (targetObject) {
			// A dead target is dropped and speed restored so the unit resumes its default route.
			if (targetState.hp <= 0) {
				StopCoroutine ("StopChase");
				chaseEnemy = false;
				targetObject = null;
				attacking = false;
				nav.speed = speedDefault;
			}
		}
		if (targetObject) {
			// Within 2 units with a clear line, the unit starts attacking and stops by setting
			// speed to 0.
			if (Vector3.Distance (targetObject.position, self.position) <= 2) {
				if (hp > 0 && !attacking && !laging && !spitting) {
					if (!Physics.Linecast (raycast.position, targetObject.position, 1 << 11)) {
						attacking = true;
						nav.speed = 0.0f;
					}
				}
			} else {
				// Once the target moves past 2 units the hold is released with returnedSpeed,
				// which is 4 if a slow is active.
				if (hp > 0 && attacking) {
					attacking = false;
					if (returnedSpeed != 0) {
						nav.speed = returnedSpeed;
					} else {
						nav.speed = speedDefault;
					}
				}
			}
		}

		//Attack a target.
		if (attacking && targetState.hp > 0) {
			// Each one-second tick while attacking schedules one hit 0.5 s later in DamageDelay; a
			// Nightmare also asks the target to enter the caught state.
			StartCoroutine ("DamageDelay");
			if (enemyType == EnemyType.Nightmare) {
				if (targetObject) {
					if (!laging && !backing) {
						targetObject.GetComponent<PlayerState> ().SetCatch (this);
					}
				}
			}
		}

		//Mucus enemy attack control. (Spit)
		if (enemyType == EnemyType.Mucus) {
			// An AI Mucus unit with a visible target stops, spits 0.7 s later, and waits 5 s
			// before it can spit again; it aims 2 units above the target.
			if (!spitCD && targetObject) {
				if (!controlledByPlayer) {
					if (!Physics.Linecast (raycast.position, targetObject.position, 1 << 11)) {
						if (!attacking && !laging && !backing) {
							self.LookAt (targetObject.position);
							spitTargetPos = targetObject.position + Vector3.up*2.0f;
							nav.isStopped = true;
							spitting = true;
							spitCD = true;
							Invoke ("FinishSpit", 0.7f);
							Invoke ("SpitCD", 5);
						}
					}
				}
			}
		}

		//Corroded enemy skill.
		if (enemyType == EnemyType.Corroded) {
			// A Corroded unit damages every layer 8 player within 3 units with a clear line, once
			// per tick.
			corrodedSmokeGroup = Physics.OverlapSphere (raycast.position, 3.0f, (1 << 8));
			for(int i=0;i<corrodedSmokeGroup.Length;i++){
				if (!Physics.Linecast (raycast.position, corrodedSmokeGroup [i].transform.position + Vector3.up, (1 << 11) | (1 << 20))) {
					//Apply corroded debuff.
					corrodedSmokeGroup [i].GetComponent<PlayerState> ().Damaged (damage);
					// North characters hit back with damage*perkFactor*40, stun perkFactor and
					// knockback perkFactor*3.2; e.g. damage 20 and perkFactor 1 give 800 damage, 1
					// s stun and 3.2 units. The record is written before the hit so its kill test
					// sees hp before the damage.
					if (corrodedSmokeGroup [i].GetComponent<PlayerState> ().characterType == PlayerState.CharacterType.North) {
						PlayerState state = corrodedSmokeGroup [i].GetComponent<PlayerState> ();
						RecordNorthData (state.unitNetID, damage * state.perkFactor * 40.0f, state.perkFactor, state.perkFactor * 3.2f);
						ZbUnderAttack (state.shootRayOrigin.position, state.perkFactor * 3.2f, state.perkFactor, damage * state.perkFactor * 40.0f);
					}
				}
			}
		}
	}

	//Player Attack control.
	public void PlayerSpit(Vector3 _spitTargetPos){
		// Same spit sequence as the AI branch of Attack, but aimed at a player-chosen point with
		// no line-of-sight test.
		if (enemyType == EnemyType.Mucus) {
			if (!spitCD) {
				if (!attacking && !laging && !backing) {
					self.LookAt (_spitTargetPos);
					spitTargetPos = _spitTargetPos;
					nav.isStopped = true;
					spitting = true;
					spitCD = true;
					Invoke ("FinishSpit", 0.7f);
					Invoke ("SpitCD", 5);
				}
			}
		}
	}

	//Spawn mucus object.
	void FinishSpit(){
		// spitting always clears and StopSpit is always scheduled; the projectile is only spawned
		// if the unit is alive and not attacking, stunned or knocked back.
		spitting = false;
		Invoke ("StopSpit", 1.5f);
		if (hp > 0 && !attacking && !laging && !backing) {
			// Spawns a networked object, tells clients its type and origin, aims it at
			// spitTargetPos and gives it the unit's damage truncated to an integer.
			GameObject newGameObject = Instantiate (objectSync);
			ObjectSync obSync = newGameObject.GetComponent<ObjectSync> ();
			NetworkServer.Spawn (obSync.gameObject);
			obSync.CallRpcReciveServerType (ObjectSync.ObjectType.DarkSphere, raycast.position);
			obSync.forceDir = spitTargetPos - raycast.position;
			obSync.SendDarkSphereDamage ((int)damage);
		}
	}

	//Stop Spitting function.
	void StopSpit() {
		// Movement resumes only when no stun or knockback holds the agent, since those manage
		// isStopped themselves.
		if (hp > 0 && !laging && !backing) {
			nav.isStopped = false;
		}
	}

	//Spit interval.
	void SpitCD(){
		spitCD = false;
	}
		
	//Offmesh link complete.
	IEnumerator OffmeshlinkComplete(){
		// Completes the link 0.6 s after entry; the nav.enabled check covers units that died on
		// the link.
		yield return new WaitForSeconds (0.6f);
		if (nav.enabled) {
			nav.CompleteOffMeshLink ();
		}
		isDroping = false;
	}

	//Reset this enemy attribute.
	public void ReInvoke () {
		// Spawn reset: raises speed for special types, opens a 1.2 s invincible window, restores
		// health and speed, starts the stuck check every 3 s and joins zombiePool.
		if (speedDefault < 4 && enemyType != EnemyType.Normal) {
			speedDefault = 4;
		}
		isInvincible = true;
		Invoke ("InitalFinished", 1.2f);
		animator = GetComponent<Animator>();
		moveSpeedAnim = 0.0f;
		animator.SetFloat("moveSpeed", moveSpeedAnim);
		hp = hpDefault;
		GetComponent<NavMeshAgent>().speed = speedDefault;
		InvokeRepeating ("SystemExecute", 1.0f, 3.0f);
		DataTemp.dataTemp.zombiePool.Add (this);
	}

	/// <summary>
	/// Ends the spawn invincibility and starts Attack almost at once, repeating every second.
	/// </summary>
	void InitalFinished() {
		isInvincible = false;
		InvokeRepeating ("Attack", 0.001f, 1);
	}

	/// <summary>
	/// Undoes the event subscription added in OnEnable and stops Attack while the unit is inactive.
	/// </summary>
	void OnDisable () {
		DataTemp.existUnits -= RemoveUnit;
		CancelInvoke("Attack");
	}

	//If zombie freeze state is false, start thawing until the process is complete.
	public void Ice () {
		// Freezing is refused during the invincible window; Lag and Recycle also clear it.
		if (!isIced && !isInvincible) {
			isIced = true;
		}
	}

	//Stop thawing.
	public void Thaw() {
		if (isIced) {
			isIced = false;
		}
	}

	//Attacked anim countdown.
	IEnumerator AttackedAnimStop () {
		yield return new WaitForSeconds(0.3f);
		animator.SetBool("zbAttacked", false);
	}

	//Death process for this enemy.
	void ClientDead () {
		// Client-side counterpart of the death path: it hands back local control if the local
		// player was controlling this unit, starts the ragdoll and schedules Recycle, but leaves
		// the agent and zombiePool alone.
		hp = 0;
		// The two nested ifs without braces both guard the single call below.
		if (PlayerControl.zombieControlled)
		if (PlayerControl.singleton.GetControlledZombieTrans.gameObject == this.gameObject) 
			PlayerControl.singleton.ZombieDeadExitControl ();
		animator.SetBool("zbRun", false);
		animator.SetBool("zbAttack", false);
		animator.SetBool("zbAttacked", false);
		animator.SetBool ("zbKnockback", false);
		animator.SetBool ("zbSpit", false);
		animator.SetBool ("zbCatch", false);
		animator.SetBool("zbDeath", true);
		animator.SetFloat("moveSpeed", moveSpeedAnim);
		animator.speed = 1.0f;
		animator.enabled = false;
		GetComponent<RagdollController> ().SetRagdoll (true);
		nav.speed = speedDefault;
		GetComponent<CapsuleCollider> ().enabled = false;
		rigid.isKinematic = true;
		reFindPath = false;
		attacking = false;
		isDead = true;
		CancelInvoke ("Attack");
		if (DataBase.dataBaseScript.graphicsLevel <= 0) {
			StartCoroutine (Recycle (3));
		} else {
			StartCoroutine (Recycle (5));
		}
		if (!WaveManager.waveManagerScript.waveStarted) {
			transform.position = Vector3.zero;
		}
		PutOut ();
	}

	//Stop chase target.
	IEnumerator StopChase(){
		// Ends the chase lock set in Attack after 5 seconds.
		yield return new WaitForSeconds (5);
		chaseEnemy = false;
	}

	//Add speed by damage occurd.
	public void AddSpeed() {
		// A short burst to speed 9 for 1.1 s, which AnimatorControl maps to the fastest run; it is
		// ignored while knocked back, stunned or attacking.
		if (hp > 0 && !backing && !laging && !attacking) {
			CancelInvoke ("SpeedReturn");
			nav.speed = 9;
			Invoke ("SpeedReturn", 1.1f);
		}
	}

	//Reduse speed.
	public void DownSpeed(float _time){
		// Only a slow longer than the one running replaces it. Units faster than 4 are capped at
		// 4, e.g. speedDefault 6 and a 2 s slow give speed 4 until SpeedReturn restores 6; slower
		// units keep their speed but the timer still runs.
		if (hp > 0) {
			if (_time > downSpeedTime) {
				downSpeedTime = _time;
				CancelInvoke ("SpeedReturn");
				if (speedDefault > 4) {
					if (nav.speed > 4) {
						nav.speed = 4;
					}
					returnedSpeed = 4;
				}
				Invoke ("SpeedReturn", downSpeedTime);
			}
		}
	}

	void SpeedReturn(){
		// Ends both a slow and an AddSpeed burst by returning to speedDefault.
		nav.speed = speedDefault;
		returnedSpeed = speedDefault;
	}

	//AddForce to zombie part when it's death, cause ragdoll add more real.
	public void AddForceToPart(RagdollPart ragdoll, Vector3 knockBackDir, float damage){
		// The force waits in a coroutine because the ragdoll may not be active yet when the hit
		// arrives.
		StartCoroutine (AddForceDelay (ragdoll, knockBackDir, damage));
	}

	public void ForceSync (RagdollPart ragdoll, Vector3 knockBackDir, float damage){
		// Acts only on a dead unit; with a sync script the part name is sent by RPC, otherwise the
		// force is applied locally.
		if (unitSyncScript && hp <= 0) {	//Unit ragdoll reference.
			unitSyncScript.CallRpcServerSyncForce (ragdoll.gameObject.name, knockBackDir);
		} else if(!unitSyncScript && hp <= 0) {	//Mucus enemy ragdoll reference.
			AddForceToPart (ragdoll, knockBackDir, damage);
		}
	}

	//For custom
	public void GetRagdollPart (string ragDollName, Vector3 knockBackDir){
		// Finds the first ragdoll part with the given name and pushes it with a fixed force of
		// 100.
		ragdollController = GetComponent<RagdollController> ();
		ragdollPart = ragdollController.GetAllRagdollPart;
		for (int i = 0; i < ragdollPart.Length; i++) {
			if (ragdollPart [i].gameObject.name == ragDollName) {
				AddForceToPart (ragdollPart [i], knockBackDir, 100);
				break;
			}
		}
	}

	public void GrenadeForceSync(Vector3 knockBackDir){
		// Acts only on a dead unit with a sync script; the force is sent to clients by RPC.
		if (unitSyncScript && hp <= 0) {	//Unit ragdoll reference.
			unitSyncScript.CallRpcServerSyncGrenadeForce (knockBackDir);
		}
	}

	public void AddGrenadeForce(Vector3 knockBackDir){
		// Every ragdoll part gets the same direction with a fixed force of 100.
		RagdollPart[] ragdollPart = gameObject.GetComponent<RagdollController> ().GetAllRagdollPart;
		foreach (RagdollPart part in ragdollPart) {
			AddForceToPart(part, knockBackDir, 100f);
		}
	}

	//Wait for ragdoll start completed.
	IEnumerator AddForceDelay (RagdollPart ragdoll, Vector3 knockBackDir, float damage){
		// Checks up to 10 times at 0.1 s steps, about 1 second, for the unit to be dead, then
		// applies the force once; if it stays alive the force is dropped.
		for (int i = 0; i < 10; i++) {
			if (hp <= 0) {
				if (ragdoll) {
					ragdoll.AddForceToPart (knockBackDir, damage);
				}
				break;
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	//Attack delay.
	IEnumerator DamageDelay () {
		// The hit lands 0.5 s after the tick and only if the unit is still alive and not stunned
		// or knocked back.
		yield return new WaitForSeconds(0.5f);
		if (!laging && !backing && hp > 0) {
			if (targetObject) {
				PlayerState state = targetObject.GetComponent<PlayerState> ();
				if (enemyType == EnemyType.Nightmare) {
					state.Damaged (damage);
					self.LookAt (targetObject);
					if (state.characterType == PlayerState.CharacterType.North) {
						RecordNorthData (state.unitNetID, damage * state.perkFactor * 40.0f, state.perkFactor, state.perkFactor * 3.2f);
						ZbUnderAttack (state.shootRayOrigin.position, state.perkFactor * 3.2f, state.perkFactor, damage * state.perkFactor * 40.0f);
					}
				} else {
					// Non-Nightmare attacks need a clear line against layer 17 to a point one unit
					// above the target; Nightmare hits skip this test.
					if (!Physics.Linecast (raycast.position, targetObject.position + Vector3.up, 1 << 17)) {
						state.Damaged (damage);
						self.LookAt (targetObject);
						if (state.characterType == PlayerState.CharacterType.North) {
							RecordNorthData (state.unitNetID, damage * state.perkFactor * 40.0f, state.perkFactor, state.perkFactor * 3.2f);
							ZbUnderAttack (state.shootRayOrigin.position, state.perkFactor * 3.2f, state.perkFactor, damage * state.perkFactor * 40.0f);
						}
					}
				}
			}
		}
	}

	//Setup animator status.
	void AnimatorControl() {
		// Sets exactly one state boolean in priority order: knockback, stun, idle outside a wave
		// or while frozen, attack or catch, spit, run above 0.1 speed, otherwise idle. It returns
		// early when the game has ended or the unit is dead.
		if (!animator) {
			return;
		}
		if (nav) {
			if (nav.isOnOffMeshLink) {
				animator.SetBool ("zbRun", false);
			}
		}
		if (GameEnd.endScript.isEnded) {
			// After the game ends the agent is disabled and all states are cleared, so units stop
			// where they are.
			nav.enabled = false;
			animator.SetBool("zbRun", false);
			animator.SetBool("zbAttack", false);
			animator.SetBool ("zbKnockback", false);
			animator.SetBool ("zbAttacked", false);
			animator.SetBool ("zbSpit", false);
			animator.SetBool ("zbCatch", false);
			return;
		}
		if (hp <= 0) {
			return;
		}
		if (backing) {
			animator.SetBool("zbRun", false);
			animator.SetBool("zbAttack", false);
			animator.SetBool("zbAttacked", false);
			animator.SetBool ("zbKnockback", true);
			animator.SetBool ("zbSpit", false);
			animator.SetBool ("zbCatch", false);
		} else if (laging) {
			animator.SetBool("zbRun", false);
			animator.SetBool("zbAttack", false);
			animator.SetBool("zbAttacked", true);
			animator.SetBool ("zbKnockback", false);
			animator.SetBool ("zbSpit", false);
			animator.SetBool ("zbCatch", false);
		} else if (!WaveManager.waveManagerScript.waveStarted || (DataTemp.dataTemp.freezing && !controlledByPlayer)) {
			animator.SetBool("zbRun", false);
			animator.SetBool("zbAttack", false);
			animator.SetBool("zbAttacked", false);
			animator.SetBool ("zbKnockback", false);
			animator.SetBool ("zbSpit", false);
			animator.SetBool ("zbCatch", false);
		} else if (attacking) {
			if (enemyType == EnemyType.Nightmare) {
				animator.SetBool ("zbRun", false);
				animator.SetBool ("zbAttack", false);
				animator.SetBool ("zbAttacked", false);
				animator.SetBool ("zbKnockback", false);
				animator.SetBool ("zbSpit", false);
				animator.SetBool ("zbCatch", true);
			} else {
				animator.SetBool ("zbRun", false);
				animator.SetBool ("zbAttack", true);
				animator.SetBool ("zbAttacked", false);
				animator.SetBool ("zbKnockback", false);
				animator.SetBool ("zbSpit", false);
				animator.SetBool ("zbCatch", false);
			}
		} else if(spitting){
			animator.SetBool ("zbRun", false);
			animator.SetBool ("zbAttack", false);
			animator.SetBool ("zbAttacked", false);
			animator.SetBool ("zbKnockback", false);
			animator.SetBool ("zbSpit", true);
			animator.SetBool ("zbCatch", false);
		} else if (nav.velocity.magnitude > 0.1f) {
			animator.SetBool ("zbAttack", false);
			animator.SetBool ("zbAttacked", false);
			animator.SetBool ("zbKnockback", false);
			animator.SetBool ("zbSpit", false);
			animator.SetBool ("zbCatch", false);
			animator.SetBool ("zbRun", true);
		} else {
			animator.SetBool ("zbAttack", false);
			animator.SetBool ("zbAttacked", false);
			animator.SetBool ("zbKnockback", false);
			animator.SetBool ("zbSpit", false);
			animator.SetBool ("zbCatch", false);
			animator.SetBool ("zbRun", false);
		}

		if (nav) {
			// Maps agent speed to the blend value: below 4 gives 0, 4 up to 9 gives 1, and 9 or
			// more gives 2, or 3 for a Nightmare; e.g. AddSpeed's 9 gives 2.
			if (nav.speed < 4.0f) {
				animator.SetFloat ("moveSpeed", 0.0f);
			} else if (nav.speed >= 4.0f && nav.speed < 9.0f) {
				animator.SetFloat ("moveSpeed", 1.0f);
			} else {
				if (enemyType == EnemyType.Nightmare) {
					animator.SetFloat ("moveSpeed", 3.0f);
				} else {
					animator.SetFloat ("moveSpeed", 2.0f);
				}
			}
		}
	}

	void OnEnable () {
		// Animates fully for 0.5 s after activation, then switches to CullUpdateTransforms in
		// ResetCullingMode.
		Animator anim = GetComponent<Animator> ();
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		CancelInvoke ("ResetCullingMode");
		Invoke ("ResetCullingMode", 0.5f);
		// Subscribes RemoveUnit so DataTemp can kill every active unit at once; OnDisable removes
		// it.
		DataTemp.existUnits += RemoveUnit;
	}

	void ResetCullingMode(){
		Animator anim = GetComponent<Animator> ();
		anim.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
	}

	//Executed by system to kill stealth Zombie when this Zombie is stuck by navmesh.
	void SystemExecute() {
		// Kills a unit whose raycast point is outside the -100 to 100 height band or whose agent
		// is off the navmesh; if both hold, the second kill is ignored because hp is already zero.
		if (raycast.position.y <= -100 || raycast.position.y >= 100) {
			ZbUnderAttack (Vector3.zero, 0, 0, 1000000);
			Debug.Log ("A zombie has been executed by system!");
		}
		if (nav && !nav.isOnNavMesh) {
			ZbUnderAttack (Vector3.zero, 0, 0, 1000000);
			Debug.Log ("A zombie has been executed by system!");
		}
	}

	//Store specificity data received after spawn.
	public void ReciveSpecificityInfo(byte _specificity) {
		// Stored only; SetSpecificityEffect applies it later.
		specificity = _specificity;
	}

	//Show the specificity object that matches the stored specificity.
	public void SetSpecificityEffect(){
		// The loop only finds i equal to specificity; values above specificityObj.Length activate
		// nothing, and other entries are left as they are.
		if (specificity == 0) {
			for (int i = 0; i < specificityObj.Length; i++) {
				specificityObj [i].SetActive (false);
			}
		} else {
			for (int i = 0; i < specificityObj.Length + 1; i++) {
				if (i == specificity) {
					specificityObj [i-1].SetActive (true);
					break;
				}
			}
		}
	}

	//Store 'strength' after spawn
	public void ReciveZbSpawnData(int _strength){
		strength = _strength;
	}

	//Kill this zombie after zombie removed after this game round end.
	void RemoveUnit(){
		// Uses the 1000000 damage value so the kill goes through even during invincibility or
		// outside a wave.
		ZbUnderAttack (Vector3.zero, 0, 0, 1000000);
	}

	//Revert this enemies's body type.
	public void ResetBodyPart(){
		// Restores the intact body at index 0 and hides the headless one at index 1.
		for (int i = 0; i < bodyPart.Length; i++) {
			if (i == 0) {
				bodyPart [i].SetActive (true);
			} else if (i == 1) {
				bodyPart [i].SetActive (false);
			}
		}
	}

	//Swap to the headless body part and spray blood.
	public void DisableHeadPart(){
		// Does nothing unless bloody is enabled; the blood spray is added only above the lowest
		// graphics level.
		if (!DataBase.dataBaseScript.bloody) {
			return;
		}
		for (int i = 0; i < bodyPart.Length; i++) {
			if (i == 0) {
				bodyPart [i].SetActive (false);
			} else if (i == 1) {
				bodyPart [i].SetActive (true);
			}
		}
		//Active body part to be pool.
		if (bodyPart.Length > 0 && DataBase.dataBaseScript.graphicsLevel > 0) {
			// A pooled spray is parented to the head collider, centred on it and turned -90
			// degrees around the up axis.
			bloodSprayTrans = bloodSprayPool.GetObject ().transform;
			bloodSprayTrans.SetParent (headCollider.transform);
			bloodSprayTrans.localPosition = Vector3.zero;
			bloodSprayTrans.localEulerAngles = -Vector3.up * 90;
			bloodSprayTrans.gameObject.SetActive (true);
		}
	}

	//Catch interrupt status.
	public bool GetInvincible {
		get{
			return isInvincible;
		}
	}

	//Return this stealth zombie is catching or not. Return true if catching.
	public bool GetCatchState{
		// Uses the same conditions under which AnimatorControl shows the attack or catch state.
		get{
			if (attacking && !laging && !backing && hp > 0) {
				if (WaveManager.waveManagerScript.waveStarted && !(DataTemp.dataTemp.freezing && !controlledByPlayer)) {
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
	}

	//Turn the catching effect on and off.
	void CatchingCheck () {
		// Switches the effect only when zbCatch changes, using catchingTemp as the last seen
		// value.
		if (animator) {
			if (catchingTemp != animator.GetBool ("zbCatch")) {
				if (animator.GetBool ("zbCatch")) {
					catchingEffect.SetActive (true);
				} else {
					catchingEffect.SetActive (false);
				}
				catchingTemp = animator.GetBool ("zbCatch");
			}
		}
	}

	//Stun effect.
	void StunCheck(){
		// Follows zbAttacked every frame, so the effect is shown exactly while the stun state is
		// set.
		if (animator) {
			if (animator.GetBool ("zbAttacked")) {
				stunEffect.SetActive (true);
			} else {
				stunEffect.SetActive (false);
			}
		}
	}

	//Ensure player still connect before player disconnect.
	void ConnectionCheck(){
		// Runs every second while player-controlled; a destroyed player object compares as null in
		// Unity and ends control.
		if (!playerObject) {
			DisablePlayerControl ();
		}
	}

	//Enable player control.
	public void EnablePlayerControl (NetworkInstanceId _controllerId, GameObject _playerObject) {
		// Starts with a zero order, so Update holds the unit in place until the player sets a
		// target.
		controllerId = _controllerId;
		controlledByPlayer = true;
		playerCtlTargetPos = Vector3.zero;
		playerObject = _playerObject;
		InvokeRepeating ("ConnectionCheck", 1f, 1f);
	}

	//Disable player control.
	public void DisablePlayerControl () {
		controlledByPlayer = false;
		if (PlayerControl.zombieControlled)
			if (PlayerControl.singleton.GetControlledZombieTrans.gameObject == this.gameObject)
				PlayerControl.singleton.ZombieDeadExitControl ();
		CancelInvoke ("ConnectionCheck");
	}

	//Return that this is player control or not.
	public bool IsPlayerControlled {
		get {
			return controlledByPlayer;
		}
	}

	//Return this player control zombie's controller id.
	public NetworkInstanceId GetControllerId {
		get {
			return controllerId;
		}
	}

	//Set the destination of zombie movement.
	public void PlayerSetTargetPos (Vector3 _playerCtlTargetPos) {
		// Ignored during the 1.5 s attack lock; otherwise it clears the target so Update follows
		// the player order, and undoes an attack hold.
		if (!playerAttacking) {
			playerCtlTargetPos = _playerCtlTargetPos;
			targetObject = null;
			attacking = false;
			if (nav.speed == 0) {
				nav.speed = speedDefault;
			}
		}
	}

	//Search for attack target and setup parameters.
	public void PlayerAttackCommand () {

		// Uses the same 50 unit search as Attack with its own sentinel; if no player is visible it
		// falls back to the first soldier in soldierPool, and either way it locks the order for
		// 1.5 seconds.
		if (hp <= 0) {
			return;
		}

		if (playerAttacking) {
			return;
		}

		enemyGroup = Physics.OverlapSphere (raycast.position, 50f, (1 << 8));
		for (int i = 0; i < enemyGroup.Length; i++) {
			groupState = enemyGroup [i].GetComponent<PlayerState> ();
			if (groupState.roof == false) {
				if (!Physics.Linecast (raycast.position, groupState.shootRayOrigin.position, 1 << 11)) {
					if (Vector3.Distance (raycast.position, groupState.shootRayOrigin.position) < playerAtkDistanceTemp) {
						playerAtkDistanceTemp = Vector3.Distance (raycast.position, groupState.shootRayOrigin.position);
						nearestIndex = i;
					}
				}
			}
		}

		if (playerAtkDistanceTemp == 1000000) {	//Nothing to attack.
			attacking = false;
			if (DataTemp.dataTemp.soldierPool.Count > 0) {
				attacking = false;
				if (nav.speed == 0) {
					nav.speed = speedDefault;
				}
				targetObject = DataTemp.dataTemp.soldierPool [0].transform;
				targetState = DataTemp.dataTemp.soldierPool [0].GetComponent<PlayerState> ();
				playerAttacking = true;
				CancelInvoke ("StopPlayerAttack");
				Invoke ("StopPlayerAttack", 1.5f);
			}
		} else {
			attacking = false;
			if (nav.speed == 0) {
				nav.speed = speedDefault;
			}
			targetObject = enemyGroup [nearestIndex].transform;
			targetState = enemyGroup [nearestIndex].GetComponent<PlayerState> ();
			playerAttacking = true;
			CancelInvoke ("StopPlayerAttack");
			Invoke ("StopPlayerAttack", 1.5f);
		}
		// Reset so the next command searches from the sentinel again.
		playerAtkDistanceTemp = 1000000;
	}

	//Break player control attack order then re-search order.
	void StopPlayerAttack(){
		playerAttacking = false;
	}

	//Enable NavMeshAgent to make NavMeshAgent.SetDestination work on client side when network player control this zombie.
	public void EnableClientPlayerControl () {
		// Client only; the server drives the unit through nav in Update.
		if (!NetworkPlayerCtrl.networkCtrl.isServer) {
			clientNav = this.GetComponent<NavMeshAgent> ();
			clientNav.enabled = true;
			clientPlayerCtrl = true;
		}
	}

	//Client use this to disable NavMeshAgent when not under player ctrl.
	public void DisableClientPlayerControl () {
		if (!NetworkPlayerCtrl.networkCtrl.isServer) {
			this.GetComponent<NavMeshAgent> ().enabled = false;
			clientPlayerCtrl = false;
		}
	}

	public bool IsClientPlayerControl{
		get{
			return clientPlayerCtrl;
		}
	}

	//For client usage, disable client move when some incidents happened.
	public bool IsClientAllowMove {
		// Movement is blocked while the stun or knockback state is set, or when there is no
		// animator.
		get {
			if (animator) {
				if (!animator.GetBool ("zbAttacked") && !animator.GetBool ("zbKnockback")) {
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
	}

	//Player move for client
	public void ClientPlayerMove (Vector3 _clientTargetPos) {
		// Repeated targets are filtered by clientDestinationTmp, which is updated even when the
		// move is blocked, so the same target is ignored until ClientResetPlayerMoveTemp clears
		// it. A zero target means stop at the current position.
		if (!NetworkPlayerCtrl.networkCtrl.isServer) {
			if (clientDestinationTmp != _clientTargetPos) {
				clientDestinationTmp = _clientTargetPos;
				if (clientPlayerCtrl && clientNav && clientNav.enabled && animator) {
					if (!animator.GetBool ("zbAttacked") && !animator.GetBool ("zbKnockback")) {
						if (_clientTargetPos == Vector3.zero) {
							clientNav.SetDestination (this.transform.position);
						} else {
							clientNav.SetDestination (_clientTargetPos);
						}
					}
				}
			}
		}
	}

	//For client usage, to allow client to send repeat destination to server after sys force sync.
	public void ClientResetPlayerMoveTemp () {
		// Zero matches no real target, so the next ClientPlayerMove is sent again.
		clientDestinationTmp = Vector3.zero;
	}

	//Stop client client move after player fire.
	public void ClientPlayerStopMove () {
		if (!NetworkPlayerCtrl.networkCtrl.isServer) {
			if (clientPlayerCtrl && clientNav && clientNav.enabled && animator) {
				clientNav.SetDestination (this.transform.position);
			}
		}
	}

	public Transform GetTargetTransform {
		get {
			return targetObject;
		}
	}

	//Client force pos with author.
	public void ClientPlayerForceSyncToServerPosition (Vector3 _forceSyncPos) {
		// Warp moves the agent straight to the given position without pathing.
		if (clientNav && clientNav.enabled) {
			clientNav.Warp (_forceSyncPos);
		}
	}

	//Shared nav speed.
	public float ZombieNavSpeed {
		// The getter reads the server agent and gives 0 when it is disabled; the setter only
		// writes the client agent.
		get {
			if (nav && nav.enabled) {
				return nav.speed;
			} else {
				return 0;
			}
		}
		set {
			if (clientNav && clientNav.enabled) {
				clientNav.speed = value;
			}
		}
	}

	//For shared pos.
	public float SetNavStoppingDistance{
		// Writes only the client agent; the server sets its own stopping distances in Update.
		set {
			if (clientNav && clientNav.enabled) {
				clientNav.stoppingDistance = value;
			}
		}
	}

	//For burning.
	public void LightUp(NetworkInstanceId _lightUpId){
		// Each call restarts a 20 s burn with a tick every second and credits lightUpId with the
		// damage; a dead unit only has the id updated.
		lightUpId = _lightUpId;
		if (hp > 0) {
			CancelInvoke ("PutOut");
			CancelInvoke ("Burning");
			InvokeRepeating ("Burning", 1.0f, 1.0f);	//Burning damage every 1 second.
			Invoke ("PutOut", 20);	//Burn for 20 seconds.
			if (fireObj) {
				fireObj.SetActive (true);
			}
		}
	}

	//Damage by burning.
	private void Burning(){
		// Server only; each tick reports 300 damage for lightUpId, and when 300 would kill, e.g.
		// at hp 250, the report is a kill with a fresh assist check.
		if (NetworkPlayerCtrl.networkCtrl.isServer && gameObject.activeInHierarchy) {
			if (enemyType == EnemyState.EnemyType.Normal) {
				isSpecialZ = false;
			} else {
				isSpecialZ = true;
			}
			if (hp > 0 && hp - 300f <= 0) {
				WriteDamagerData(lightUpId, 300f);
				haveAssist = CheckAssist;
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg (lightUpId, GetAssistPlayerID, reward, 300.0f, 0.0f, true, haveAssist, false, isSpecialZ);
			} else {
				WriteDamagerData(lightUpId, 300f);
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg (lightUpId, GetAssistPlayerID, reward, 300.0f, 0.0f, false, haveAssist, false, isSpecialZ);
			}
			ZbUnderAttack (Vector3.zero, 0, 0, 300.0f);
		}
	}

	//Putout it.
	private void PutOut () {
		// Stops the ticks and hides the fire; it runs on death and 20 s after LightUp.
		CancelInvoke ("Burning");
		if (fireObj) {
			fireObj.SetActive (false);
		}
	}

	//Setup north record data.
	private void RecordNorthData (NetworkInstanceId _netId, float _damage, float _stun, float _knockback) {
		// Server only, same pattern as Burning; the report carries stun plus knockback as one
		// value.
		if (NetworkPlayerCtrl.networkCtrl.isServer) {
			if (enemyType == EnemyType.Normal) {
				isSpecialZ = false;
			} else {
				isSpecialZ = true;
			}
			if (hp > 0 && (hp - _damage) <= 0) {
				WriteDamagerData(_netId, _damage);
				haveAssist = CheckAssist;
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg (_netId, GetAssistPlayerID, reward, _damage, _knockback + _stun, true, haveAssist, false, isSpecialZ);
			} else {
				WriteDamagerData(_netId, _damage);
				NetworkPlayerCtrl.networkCtrl.RecordDamageMsg (_netId, GetAssistPlayerID, reward, _damage, _knockback + _stun, false, haveAssist, false, isSpecialZ);
			}
		}
	}

	//Enemy's type.
	public enum EnemyType{
		/// <summary>
		/// Crawler turns knockback into stun, Nightmare catches, Mucus spits, Corroded damages
		/// nearby players, and only Normal counts as non-special in reports and keeps its speed in
		/// ReInvoke.
		/// </summary>
		Normal,		//Z1.
		Stealth,	//Z2.
		Mucus,		//Z3.
		Nightmare,	//Z4.
		Corroded,	//Z5.
		Crawler		//Z6.
	}

	/// <summary>
	/// One entry per player that damaged this unit; Initalize zeroes the total but keeps the id.
	/// </summary>
	public class DamagerData {
		public NetworkInstanceId	networkID;	//PlayerCtrl netID.
		public float				totalDamage;	//total damagr of player.

		public DamagerData() {

		}

		//Initalize
		public void Initalize() {
			totalDamage = 0;
		}
	}
}
