/*
 * Keeps a pooled projectile or thrown object in step between server and clients, with one
 * networked instance of this behaviour per launched object. The server calls
 * CallRpcReciveServerType to send the type and start position, and RecivedCheck polls until they
 * arrive before taking a matching object from its scene pool. On the server that object gets
 * physics and a launch force, and Update streams its transform through two SyncVars. Clients only
 * place their copy and smooth it toward the synced values each frame. When the pooled object is
 * switched off, the server destroys this network object a second later, and CallRpcCreatEffect
 * lets the server spawn effects on clients and retire their copy.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Each launch needs its own instance, because the fields below hold the state of the one pooled
/// object it drives.
/// </summary>
public class ObjectSync : NetworkBehaviour 
{
	public enum ObjectType
	{
		Grenade,
		InGrenade,
		Plasma,
		DarkSphere,
		Incendiary,
		Flame,
		M79Grenade,
		Rocket,
		Mine,
		MedicGrenade,
		BlackHole,
		FireBall
	}

	void Start()
	{
		// Polls every 0.1 seconds from 0.1 seconds after Start, because the type and position
		// arrive later through RpcReciveServerType; RecivedCheck cancels this repeat once it has
		// built the object.
		InvokeRepeating("RecivedCheck", 0.1f, 0.1f);
	}

	/// <summary>
	/// The server writes these in Update and clients read them to move their copy; they start at
	/// the origin and identity until the first change is pushed.
	/// </summary>
	[SyncVar] private Vector3 posSync = Vector3.zero;
	[SyncVar] private Quaternion rotSync = Quaternion.identity;
	/// <summary>
	/// obj is the pooled object this instance drives, and it stays null until RecivedCheck runs;
	/// effect holds the most recent object spawned by RpcCreatEffect.
	/// </summary>
	private GameObject obj, effect;
	Transform objectTrans;

	[HideInInspector] public Vector3 startPos = Vector3.zero;
	/// <summary>
	/// Applied as Euler angles to an identity rotation, so a reused pooled object does not keep its
	/// previous rotation.
	/// </summary>
	[HideInInspector] public Vector3 startRot;
	/// <summary>
	/// Only its direction is used, since it is normalized before the force is applied; a zero
	/// vector stays zero and gives no launch force.
	/// </summary>
	[HideInInspector] public Vector3 forceDir = Vector3.zero;
	[HideInInspector] public Vector3 cameraPos;
	[HideInInspector] public Quaternion cameraRot;
	/// <summary>
	/// Moved to cameraPos and cameraRot so the grenade-style throws can read the thrower's facing
	/// and pitch from it.
	/// </summary>
	public Transform cameraSim;
	public ObjectType objectType;
	[HideInInspector] public NetworkInstanceId unitNetID;
	/// <summary>
	/// These are passed into ObjectDestory at the moment the object is built, so
	/// SendDarkSphereDamage and SendWeaponInfo must run before RecivedCheck fires to take effect.
	/// </summary>
	int darkSphereDamage = 1;
	float weaponDamage = 1f;
	float weaponKnockback, weaponStun;

	/// <summary>
	/// haveRecivedType is set by the RPC; haveInital marks obj as built; delayDestroy stops all
	/// further syncing once obj has gone inactive.
	/// </summary>
	bool haveRecivedType, haveInital, delayDestroy;

	void Update()
	{
		// obj and objectTrans are null until RecivedCheck has run, so nothing may touch them
		// before this flag is set.
		if(!haveInital)
			return;

		if(delayDestroy)
			return;

		if(isServer)
		{
			if(obj.activeInHierarchy)
			{
				// Writes the SyncVars only on a change above 0.1 units or 1 degree, so small
				// jitter does not mark them dirty every frame.
				if(Vector3.Distance(objectTrans.position, posSync) > 0.1f)
					posSync = objectTrans.position;
				if(Quaternion.Angle(objectTrans.rotation, rotSync) > 1f)
					rotSync = objectTrans.rotation;
			}
			else
			{
				// The flag makes this branch run once, so only one DelayDestroy call is ever
				// scheduled for this instance.
				delayDestroy = true;
				Invoke("DelayDestroy", 1f);
			}
		}
		else
		{
			if(obj.activeInHierarchy)
			{
				// Interpolation factor is deltaTime times 10; at 60 fps that is about 0.17, so
				// each frame closes about a sixth of the gap. A gap of 30 units or more snaps the
				// object into place, which also covers the first sync after spawning at startPos.
				if(Vector3.Distance(objectTrans.position, posSync) < 30f)
					objectTrans.position = Vector3.Lerp(objectTrans.position, posSync, Time.deltaTime * 10f);
				else
					objectTrans.position = posSync;
				objectTrans.rotation = Quaternion.Lerp(objectTrans.rotation, rotSync, Time.deltaTime * 10f);
			}
			else
			{
				// The client copy only stops following here; destroying the network object is left
				// to the server's DelayDestroy.
				delayDestroy = true;
			}
		}
	}

	void RecivedCheck()
	{
		// The server path also waits for this flag, so the server must call
		// CallRpcReciveServerType before its object is built.
		if(haveRecivedType)
		{
			if(isServer)
			{
				if(objectType == ObjectType.Grenade)
				{
					// Every type takes an object from a pool found by scene path, and each of the
					// twelve enum values has a branch on both server and client, so obj is always
					// set once this block runs.
					obj = GameObject.Find("/ObjectPool/Grenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.transform.rotation = Quaternion.identity;
					obj.transform.Rotate(startRot);
					// Only the server copy is made non-kinematic and given force, so physics runs
					// there and clients follow the SyncVars.
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					// Links the pooled object back to this behaviour so it can reach this network
					// object, for example to call CallRpcCreatEffect.
					obj.GetComponent<ObjectDestory>().objectSync = this;

					cameraSim.position = cameraPos;
					cameraSim.rotation = cameraRot;

					// eulerAngles.x lies between 0 and 360, and in that range 0 to 60 means level
					// or tilted downward. Force is 800 minus 10 per degree: 0 gives 800, 30 gives
					// 500, 60 gives 200. Any other value, such as 350 when aiming above the
					// horizon, gives a full 800 forward plus 100 upward.
					if(cameraSim.eulerAngles.x >= 0f && cameraSim.eulerAngles.x <= 60f)
					{
						obj.GetComponent<Rigidbody>().AddForce(cameraSim.TransformDirection(Vector3.forward) * (800f - cameraSim.eulerAngles.x * 10f));
					}
					else
					{
						obj.GetComponent<Rigidbody>().AddForce(cameraSim.TransformDirection(Vector3.forward) * 800f);
						obj.GetComponent<Rigidbody>().AddForce(Vector3.up * 100f);
					}
				}
				else if(objectType == ObjectType.InGrenade)
				{
					obj = GameObject.Find("/ObjectPool/lnGrenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.transform.rotation = Quaternion.identity;
					// Same launch as the Grenade branch, using the lnGrenade pool.
					obj.transform.Rotate(startRot);
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;

					cameraSim.position = cameraPos;
					cameraSim.rotation = cameraRot;

					if(cameraSim.eulerAngles.x >= 0f && cameraSim.eulerAngles.x <= 60f)
					{
						obj.GetComponent<Rigidbody>().AddForce(cameraSim.TransformDirection(Vector3.forward) * (800f - cameraSim.eulerAngles.x * 10f));
					}
					else
					{
						obj.GetComponent<Rigidbody>().AddForce(cameraSim.TransformDirection(Vector3.forward) * 800f);
						obj.GetComponent<Rigidbody>().AddForce(Vector3.up * 100f);
					}
				}
				else if(objectType == ObjectType.Incendiary)
				{
					obj = GameObject.Find("/ObjectPool/IncendiaryGrenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.transform.rotation = Quaternion.identity;
					// Same launch as the Grenade branch, using the IncendiaryGrenade pool.
					obj.transform.Rotate(startRot);
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;

					cameraSim.position = cameraPos;
					cameraSim.rotation = cameraRot;

					if(cameraSim.eulerAngles.x >= 0f && cameraSim.eulerAngles.x <= 60f)
					{
						obj.GetComponent<Rigidbody>().AddForce(cameraSim.TransformDirection(Vector3.forward) * (800f - cameraSim.eulerAngles.x * 10f));
					}
					else
					{
						obj.GetComponent<Rigidbody>().AddForce(cameraSim.TransformDirection(Vector3.forward) * 800f);
						obj.GetComponent<Rigidbody>().AddForce(Vector3.up * 100f);
					}
				}
				else if(objectType == ObjectType.Plasma)
				{
					obj = GameObject.Find("/ObjectPool/Plasma").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					// The remaining types launch along forceDir, not the camera, with a fixed
					// magnitude per type: 1500 here, 800 for DarkSphere, 500 for Flame, 2500 for
					// Rocket, 400 for BlackHole and 2000 for the rest.
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 1500f);
				}
				else if(objectType == ObjectType.DarkSphere)
				{
					obj = GameObject.Find("/ObjectPool/DarkSphere").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					// DarkSphere gets a separate integer damage value instead of SendWeaponInfo,
					// and its unitNetID is not assigned here.
					obj.GetComponent<ObjectDestory>().darkSphereDamage = this.darkSphereDamage;

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 800f);
				}
				else if(objectType == ObjectType.Flame)
				{
					obj = GameObject.Find("/ObjectPool/Flame").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 500f);
				}
				else if(objectType == ObjectType.M79Grenade)
				{
					obj = GameObject.Find("/ObjectPool/M79Grenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 2000f);
				}
				else if(objectType == ObjectType.Rocket)
				{
					obj = GameObject.Find("/ObjectPool/Rocket").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 2500f);
				}
				else if(objectType == ObjectType.Mine)
				{
					obj = GameObject.Find("/ObjectPool/ProximityMine").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 2000f);
				}
				else if(objectType == ObjectType.MedicGrenade)
				{
					obj = GameObject.Find("/ObjectPool/MedicGrenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 2000f);
				}
				else if(objectType == ObjectType.BlackHole)
				{
					obj = GameObject.Find("/ObjectPool/BlackHoleBall").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 400f);
				}
				else if(objectType == ObjectType.FireBall)
				{
					obj = GameObject.Find("/ObjectPool/FireBall").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<Rigidbody>().isKinematic = false;
					obj.GetComponent<ObjectDestory>().isServer = true;
					obj.GetComponent<ObjectDestory>().unitNetID = unitNetID;
					obj.GetComponent<ObjectDestory>().objectSync = this;
					obj.GetComponent<ObjectDestory>().SendWeaponInfo(weaponDamage, weaponKnockback, weaponStun);

					forceDir = forceDir.normalized;
					obj.GetComponent<Rigidbody>().AddForce(forceDir * 2000f);
				}
			}
			else
			{
				// Client copies get no rotation, force or weapon values; they are placed at
				// startPos and then moved only by the SyncVars in Update.
				if(objectType == ObjectType.Grenade)
				{
					obj = GameObject.Find("/ObjectPool/Grenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.InGrenade)
				{
					obj = GameObject.Find("/ObjectPool/lnGrenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.Incendiary)
				{
					obj = GameObject.Find("/ObjectPool/IncendiaryGrenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.Plasma)
				{
					obj = GameObject.Find("/ObjectPool/Plasma").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.DarkSphere)
				{
					obj = GameObject.Find("/ObjectPool/DarkSphere").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.Flame)
				{
					obj = GameObject.Find("/ObjectPool/Flame").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.M79Grenade)
				{
					obj = GameObject.Find("/ObjectPool/M79Grenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.Rocket)
				{
					obj = GameObject.Find("/ObjectPool/Rocket").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.Mine)
				{
					obj = GameObject.Find("/ObjectPool/ProximityMine").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.MedicGrenade)
				{
					obj = GameObject.Find("/ObjectPool/MedicGrenade").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.BlackHole)
				{
					obj = GameObject.Find("/ObjectPool/BlackHoleBall").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
				else if(objectType == ObjectType.FireBall)
				{
					obj = GameObject.Find("/ObjectPool/FireBall").GetComponent<ObjectPool>().GetObject();
					obj.SetActive(true);
					objectTrans = obj.transform;
					obj.transform.position = startPos;
					obj.GetComponent<ObjectDestory>().objectSync = this;
				}
			}

			// Setting this last lets Update begin syncing only after obj and objectTrans exist.
			haveInital = true;
			// Stops the polling so the object is built exactly once.
			CancelInvoke("RecivedCheck");
		}
	}

	[ClientRpc]
	public void RpcCreatEffect(string effectName, Vector3 pos, bool willDestroy, bool hasForce)
	{
		// On a host the server copy is also a client, and returning here keeps the server's own
		// object and effects untouched.
		if(isServer)
			return;
			
		// The effect comes from the pool named effectName under ObjectPool, so that path must
		// exist in every client's scene.
		effect = GameObject.Find("/ObjectPool/" + effectName).GetComponent<ObjectPool>().GetObject();
		effect.transform.position = pos;
		effect.SetActive(true);
		if(hasForce)
		{
			
		}
		// The obj check skips clients that have not built their copy yet. Clearing isServer before
		// deactivating obj leaves ObjectDestory on this copy marked as client-only, and the
		// inactive obj then makes Update set delayDestroy.
		if(willDestroy && obj)
		{
			obj.GetComponent<ObjectDestory>().isServer = false;
			obj.SetActive(false);
		}
	}

	[ClientRpc]
	public void RpcReciveServerType(ObjectType grenadTp, Vector3 position)
	{
		// Runs on every client, and RecivedCheck picks up these values on its next poll.
		objectType = grenadTp;
		startPos = position;
		haveRecivedType = true;
	}

	void DelayDestroy()
	{
		// Called by the one-second Invoke from Update, so the network object outlives its
		// deactivated pooled object by about a second.
		NetworkServer.Destroy(gameObject);
	}

	public void SendDarkSphereDamage(int damage)
	{
		// Read only by the DarkSphere branch of the server setup in RecivedCheck.
		this.darkSphereDamage = damage;
	}

	public void SendWeaponInfo(float damage, float knockBack, float stun)
	{
		// Stored until RecivedCheck passes them on to ObjectDestory; types not routed through
		// SendWeaponInfo there ignore them.
		this.weaponDamage = damage;
		this.weaponKnockback = knockBack;
		this.weaponStun = stun;
	}

	public void CallRpcCreatEffect(string effectName, Vector3 pos, bool willDestroy, bool hasForce)
	{
		// Wraps the ClientRpc call in a lambda passed to SendRPCInternal, so the server can fire
		// it through this method.
		SendRPCInternal(() => RpcCreatEffect(effectName, pos, willDestroy, hasForce));
	}

	public void CallRpcReciveServerType(ObjectType grenadTp, Vector3 position)
	{
		// The server uses this to start setup on clients; it passes the type and start position
		// that RecivedCheck waits for.
		SendRPCInternal(() => RpcReciveServerType(grenadTp, position));
	}
}
