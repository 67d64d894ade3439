/*
 * Spawns a squad of networked AI units on the server, either soldiers or zombies, and steers them
 * all through one shared target position. Each unit pairs a network-spawned UnitSync object with a
 * body taken from an object pool. BuildingMessage, BuildAmount and SendZbSpawnData must run before
 * Start, because Start reads the weapon counts, unit count, specificity and zombie stats they
 * store. After spawning, Start schedules Patrol with HuDeployPosDetect, or FollowPlayer, plus
 * GroupMove every second; GroupMove pushes targetPos to members and drops dead ones, and Update
 * destroys the squad once it is empty. On every peer, CaptainUI places a health bar over the first
 * zombie member, fed to clients through SyncVars and RpcSendZombieType.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AIGroup : NetworkBehaviour
{
	/// <summary>
	/// Instantiated and network-spawned once per soldier; its UnitSync carries that unit's start
	/// position, weapon and perk data.
	/// </summary>
	public GameObject unitSync;
	/// <summary>
	/// Zombie counterpart of unitSync, spawned once per zombie member.
	/// </summary>
	public GameObject zombieSync;
	/// <summary>
	/// Server-side list of live member bodies; index 0 is the captain whose health drives the bar.
	/// </summary>
	public List<GameObject> group;							
	/// <summary>
	/// Clients keep the default true until RpcSendZombieType arrives, so CaptainUI stays hidden
	/// there until then.
	/// </summary>
	[HideInInspector]public bool isSoldier = true;
	[HideInInspector]public Vector3 targetPos;
	[HideInInspector]public Vector3 basePos;
	
	private GameObject obj;
	private GameObject unitObj;
	/// <summary>
	/// Remaining count per weapon index, consumed one unit at a time by GiveGun.
	/// </summary>
	private int[] buildings;
	private int buildAmount;
	private UnitSync unitSyncScript;
	private ObjectPool objectPool;
	private Collider[] baseTrigger;
	private bool attacking;
	
	//Captain Hp
	private Transform captainUITrans;
	private Image captainHpImage;
	/// <summary>
	/// World position of the captain's raycast transform, written by the server; clients smooth
	/// toward it in captainUIPosLerp.
	/// </summary>
	[SyncVar]private Vector3 captainUIPos = Vector3.zero;
	[SyncVar]private float captainHp = 100f;
	/// <summary>
	/// Set from the captain's hp when the bar is first created on the server, and used as the fill
	/// divisor.
	/// </summary>
	[SyncVar]private float hpDefault = 100f;
	private EnemyState captainEnemyState;
	private Transform cameraTrans;
	private ObjectPool zombieNorHPPool;
	private bool hasRecivedZbTp;
	private Vector3 captainUIPosLerp = Vector3.zero;
	private Transform mainCameraTrans;
	private CanvasGroup canvasGroup;
	private bool hasUI;
	private EnemyState enemyState;
	private byte zombieType;
	/// <summary>
	/// Defaults that SendZbSpawnData overwrites; Start scales hp and damage by difficulty.
	/// </summary>
	private int zombieHP = 50;
	private int zombieDamage = 1;
	private int zombieSpeed = 1;
	private Quaternion startRotation = Quaternion.identity;
	private byte specificity;
	private int reward = 50;
	private int strength;
	private int aggression;
	private float resistance;

	/// <summary>
	/// Camera and pool lookups run on every peer because CaptainUI needs them; spawning is
	/// server-only.
	/// </summary>
	void Start ()
	{
		cameraTrans = Camera.main.transform;
		zombieNorHPPool = GameObject.Find("/ObjectPool/ZombieNorHP").GetComponent<ObjectPool>();
		mainCameraTrans = Camera.main.transform;
		
		if(!isServer)
			return;
			
		if(isSoldier)
		{
			AISystem.aiSystemSript.aiMain.huGroupAmount ++;
			group = new List<GameObject>();
			// Values 0 through 6 each select a soldier body pool.
			if(specificity == 0)
				objectPool = GameObject.Find("/ObjectPool/Soldiers").GetComponent<ObjectPool>();
			else if(specificity == 1)
				objectPool = GameObject.Find("/ObjectPool/Military").GetComponent<ObjectPool>();
			else if(specificity == 2)
				objectPool = GameObject.Find("/ObjectPool/SWAT").GetComponent<ObjectPool>();
			else if(specificity == 3)
				objectPool = GameObject.Find("/ObjectPool/Mercenary").GetComponent<ObjectPool>();
			else if(specificity == 4)
				objectPool = GameObject.Find("/ObjectPool/North").GetComponent<ObjectPool>();
			else if(specificity == 5)
				objectPool = GameObject.Find("/ObjectPool/DeltaForce").GetComponent<ObjectPool>();
			else if(specificity == 6)
				objectPool = GameObject.Find("/ObjectPool/Elite").GetComponent<ObjectPool>();
			
			// Per unit: spawn the sync object, send start position and spawn data, then GiveGun
			// sets selectedGun before the body copies it.
			for(int i = 0; i < buildAmount; i++)
			{
				unitObj = Instantiate(unitSync);
				NetworkServer.Spawn(unitObj);
				unitSyncScript = unitObj.GetComponent<UnitSync>();
				unitSyncScript.startPos = transform.position;
				unitSyncScript.CallRpcSetStartPos(transform.position);
				unitSyncScript.SendSpawnData(resistance);
				
				unitSyncScript.SendSpecificityInfo(specificity);
				unitSyncScript.NetworksecondaryGun = secondaryTemp;
				unitSyncScript.CallRpcSetPerkFactor(5);
				//每一个都要武器
				GiveGun();
				//生成玩家模型
				obj = objectPool.GetObject();
				obj.GetComponent<PlayerState>().isServerCtrl = true;
				obj.GetComponent<PlayerState>().selectGunTemp = unitSyncScript.selectedGun;	// 选择的武器
				obj.GetComponent<PlayerState>().secondaryTemp = secondaryTemp;	// 副武器
				// The agent is switched off while the body is moved so it is placed directly, then
				// re-enabled on the new spot.
				obj.GetComponent<NavMeshAgent>().enabled = false;
				obj.transform.position = unitSyncScript.startPos;
				obj.GetComponent<NavMeshAgent>().enabled = true;
				//激活玩家
				obj.SetActive(true);
				//注册物体引用
				unitSyncScript.obj = obj;
				//把玩家加入编组列表
				group.Add(obj);
			}
			targetPos = transform.position;
			// One deployment slot is chosen for the squad's lifetime; Patrol and HuDeployPosDetect
			// both use it.
			huDeployPosIndex = Random.Range(0, AISystem.aiSystemSript.aiMain.huDeployPos.Length);
			InvokeRepeating("SendZombieType", 1f, 1);
		}
		else
		{
			AISystem.aiSystemSript.aiMain.zbGroupAmount ++;
			group = new List<GameObject>();
			for(int i = 0; i < buildAmount; i++)
			{
				unitObj = Instantiate(zombieSync);
				NetworkServer.Spawn(unitObj);
				unitSyncScript = unitObj.GetComponent<UnitSync>();
				unitSyncScript.startPos = transform.position;
				unitSyncScript.CallRpcSetStartPos(transform.position);
				unitSyncScript.SendSpecificityInfo(specificity);
				
				// Strength grows with difficulty times waves won, e.g. strength 100, difficulty 1,
				// 2 waves won gives 100 * 3 = 300.
				int zbStrength = (int)(strength * (1 + RulesMenu.singleton.difficulty * WaveManager.waveManagerScript.wavesVictory));
				unitSyncScript.SendZbSpawnData(reward, zbStrength, startRotation);
				InvokeRepeating("SendZombieType", 1f, 1);
				if(specificity == 0)
				{
					// Integer Random.Range excludes the upper bound, so this yields 0, 1 or 2, one
					// per normal variant.
					int _i = Random.Range(0, 3);
					if(_i == 0)
					{
						objectPool = GameObject.Find("/ObjectPool/ZombieAA_V1").GetComponent<ObjectPool>();
						unitSyncScript.NetworkmutantType = "Normal1";
					}
					else if(_i == 1)
					{
						objectPool = GameObject.Find("/ObjectPool/ZombieAA_V2").GetComponent<ObjectPool>();
						unitSyncScript.NetworkmutantType = "Normal2";
					}
					else if(_i == 2)
					{
						objectPool = GameObject.Find("/ObjectPool/ZombieAA_V3").GetComponent<ObjectPool>();
						unitSyncScript.NetworkmutantType = "Normal3";
					}
				}
				else if(specificity == 1)
				{
					objectPool = GameObject.Find("/ObjectPool/Zombie_Stealth").GetComponent<ObjectPool>();
					unitSyncScript.NetworkmutantType = "Stealth";
				}
				else if(specificity == 2)
				{
					objectPool = GameObject.Find("/ObjectPool/Mutant_Dark").GetComponent<ObjectPool>();
					unitSyncScript.NetworkmutantType = "Dark";
				}
				else if(specificity == 3)
				{
					objectPool = GameObject.Find("/ObjectPool/Mutant_Nightmare").GetComponent<ObjectPool>();
					unitSyncScript.NetworkmutantType = "Nightmare";
				}
				else if(specificity == 4)
				{
					objectPool = GameObject.Find("/ObjectPool/Mutant_Corroded").GetComponent<ObjectPool>();
					unitSyncScript.NetworkmutantType = "Corroded";
				}
				else
				{
					objectPool = GameObject.Find("/ObjectPool/Mutant_Crawler").GetComponent<ObjectPool>();
					unitSyncScript.NetworkmutantType = "Crawler";
				}

				obj = objectPool.GetObject();
				
				obj.GetComponent<NavMeshAgent>().enabled = false;
				obj.transform.position = unitSyncScript.startPos;
				
				enemyState = obj.GetComponent<EnemyState>();
				// Same scaling factor as strength: zombieHP 50 with factor 3 gives 150 default hp.
				enemyState.hpDefault = zombieHP * (1 + RulesMenu.singleton.difficulty * WaveManager.waveManagerScript.wavesVictory);
				enemyState.damage = zombieDamage * (1 + RulesMenu.singleton.difficulty * WaveManager.waveManagerScript.wavesVictory);
				enemyState.speedDefault = zombieSpeed;
				
				//激活生成的Ai
				obj.SetActive(true);
				unitSyncScript.obj = obj;
				//成员加入编组
				group.Add(obj);
				
				// With aggression 3 and a controller found for playerNetId, this zombie is handed
				// to that player on server and clients.
				if(aggression == 3 && DataTemp.dataTemp.GetNetworkPlayerCtrl(playerNetId))
				{
					enemyState.EnablePlayerControl(playerNetId, DataTemp.dataTemp.GetNetworkPlayerCtrl(playerNetId).gameObject);
					unitSyncScript.CallRpcStartPlayerControl(playerNetId);
				}
			}
			targetPos = transform.position;
		}
		// Applies to both squad types; FollowPlayer returns at once for zombies, and other
		// aiBehaviour values get only GroupMove.
		if(aiBehaviour == 0)
		{
			InvokeRepeating("Patrol", 0.1f, 15f);
			InvokeRepeating("HuDeployPosDetect", 0.1f, 1f);
		}
		else if(aiBehaviour == 1)
		{
			InvokeRepeating("FollowPlayer", 0.1f, 1f);
		}
		InvokeRepeating("GroupMove", 0.1f, 1f);
	}

	byte aiBehaviour;

	/// <summary>
	/// The health bar runs on every peer when the rules enable it; only the server removes empty
	/// squads and keeps the shared squad counters in step.
	/// </summary>
	void Update ()
	{
		if(RulesMenu.singleton.showHp)
			CaptainUI();
		
		if(!isServer)
			return;
			
		if(group.Count <= 0)
		{
			if(isSoldier)
				AISystem.aiSystemSript.aiMain.huGroupAmount --;
			else
				AISystem.aiSystemSript.aiMain.zbGroupAmount --;
			
			NetworkServer.Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// The i-- after Remove re-checks the slot that the next member shifted into, so no member is
	/// skipped.
	/// </summary>
	void GroupMove ()
	{
		if(isSoldier)
		{
			for(int i = 0; i < group.Count; i++)
			{
				group[i].GetComponent<PlayerState>().groupPos = targetPos;
				if(group[i].GetComponent<PlayerState>().hp <= 0)
				{
					group.Remove(group[i]);
					i--;
				}
			}
		}
		else
		{
			for(int i = 0; i < group.Count; i++)
			{
				group[i].GetComponent<EnemyState>().groupPos = targetPos;
				if(group[i].GetComponent<EnemyState>().hp <= 0)
				{
					group.Remove(group[i]);
					i--;
				}
			}
		}
	}
	// 接受 Ai 编队 所需信息
	public void BuildingMessage (int[] build, float _resistance, byte _specificity, string _secondaryTemp, byte _aiBehaviour)
	{
		buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];
		for(int i = 0; i < buildings.Length; i++)
		{
			buildings[i] = build[i];
		}
		resistance = _resistance;
		specificity = _specificity;
		secondaryTemp = _secondaryTemp;
		aiBehaviour = _aiBehaviour;
	}
	
	public void BuildAmount (int bdAmount)
	{
		buildAmount = bdAmount;
	}
	
	/// <summary>
	/// Gives the unit the first weapon with stock left, e.g. counts {0,2,1} arm units with weapon
	/// 1, weapon 1, then weapon 2; once all counts reach zero, no gun is set.
	/// </summary>
	void GiveGun ()
	{
		for(int i = 0; i < buildings.Length; i++)
		{
			if(buildings[i] > 0)
			{
				unitSyncScript.NetworkselectedGun = WeaponsManager.weaponsManagerScript.weapons[i].name;
				buildings[i] --;
				break;
			}
		}
	}

	/// <summary>
	/// Runs every 15 s. Soldiers take their deployment slot unless a human attack is on. Zombies
	/// with aggression 0 roam random waypoints; with 1 they start Attack in one case out of four
	/// (Range 0..3 gives 3), or always while zbAttack is set; higher values always attack.
	/// </summary>
	void Patrol ()
	{
		if(isSoldier)
		{
			if(!AISystem.aiSystemSript.aiMain.huAttack)
			{
				targetPos = AISystem.aiSystemSript.aiMain.huDeployPos[huDeployPosIndex];
			}
		}
		else
		{
			if(aggression == 0)
			{
				int _i = Random.Range(0, AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length);
				targetPos = AISystem.aiSystemSript.aiWayPoint.wayPointTrans[_i].position;
			}
			else if(aggression == 1)
			{
				if(!AISystem.aiSystemSript.aiMain.zbAttack)
				{
					int _i = Random.Range(0, 4);
					if(_i == 3)
					{
						// Cancelling first keeps a single repeating Attack schedule instead of
						// stacking them.
						CancelInvoke("Attack");
						InvokeRepeating("Attack", 0.1f, 1);
					}
					else
					{
						int __i = Random.Range(0, AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length);
						targetPos = AISystem.aiSystemSript.aiWayPoint.wayPointTrans[__i].position;
					}
				}
				else
				{
					CancelInvoke("Attack");
					InvokeRepeating("Attack", 0.1f, 1);
				}
			}
			else
			{
				CancelInvoke("Attack");
				InvokeRepeating("Attack", 0.1f, 1);
			}
		}
	}

	/// <summary>
	/// Heads for the shared attack position while a target exists; otherwise picks a random
	/// waypoint and stops itself until Patrol restarts it.
	/// </summary>
	void Attack ()
	{
		if(isSoldier)
			return;

		if(AISystem.aiSystemSript.aiMain.haveTarget)
		{
			targetPos = AISystem.aiSystemSript.aiMain.zbAttackPos;
		}
		else
		{
			int _i = Random.Range(0, AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length);
			targetPos = AISystem.aiSystemSript.aiWayPoint.wayPointTrans[_i].position;
			CancelInvoke("Attack");
		}
	}

	int huDeployPosIndex;

	/// <summary>
	/// Every second, calls Patrol again if the target has left the deployment slot, e.g. after a
	/// human attack ends.
	/// </summary>
	void HuDeployPosDetect ()
	{
		if(isSoldier && targetPos != AISystem.aiSystemSript.aiMain.huDeployPos[huDeployPosIndex])
			Patrol();
	}

	/// <summary>
	/// Only a one-member soldier squad follows a player; that member's own group AI is switched
	/// off, and close contact forces a new spot.
	/// </summary>
	void FollowPlayer ()
	{
		if(!isSoldier)
			return;
		if(DataTemp.dataTemp.playerPos.Count > 0 && group.Count == 1)
		{
			group[0].GetComponent<PlayerState>().groupAIEnabled = false;
			if(group[0].GetComponent<PlayerState>().GetCloselyContact)
				FollowStateMove(true);
			else
				FollowStateMove(false);
			
		}
	}

	string secondaryTemp;
	Vector3 targetPosTemp = Vector3.zero;
	Vector3 randomTargetPos = Vector3.zero;
	Ray targetPosRay;
	RaycastHit hit;
	
	/// <summary>
	/// On the game server with two or more players, index 1 is followed, else index 0. A new spot
	/// is picked only after that player moves over 5 units from the last pick, or when forced;
	/// offsets are -10..9 on x and z.
	/// </summary>
	void FollowStateMove (bool forceMove)
	{
		int _i = 0;
		if(DataBase.dataBaseScript.gameServer)
		{
			if(DataTemp.dataTemp.playerPos.Count > 1)
				_i = 1;
			else
				_i = 0;
		}
		if(Vector3.Distance(targetPosTemp, DataTemp.dataTemp.playerPos[_i]) > 5f || forceMove)
		{
			randomTargetPos = new Vector3(DataTemp.dataTemp.playerPos[_i].x + Random.Range(-10, 10), DataTemp.dataTemp.playerPos[_i].y, DataTemp.dataTemp.playerPos[_i].z + Random.Range(-10, 10));
			
			// A wall between player and spot pulls the spot back to the hit, 0.1 out along the
			// surface normal.
			if(Physics.Linecast(DataTemp.dataTemp.playerPos[_i], randomTargetPos, out hit, 1050624))
			{
				randomTargetPos = hit.point + hit.normal * 0.1f;
			}
			targetPosRay = new Ray(randomTargetPos, Vector3.down);
			// Drops the spot onto the ground below it.
			if(Physics.Raycast(targetPosRay, out hit, 1000f, 1050624))
			{
				randomTargetPos = hit.point;
			}
			
			// NavMesh.Raycast returns true when the path is blocked; the squad then aims for the
			// blocking point instead.
			if(NavMesh.Raycast(DataTemp.dataTemp.playerPos[_i], randomTargetPos, out navMeshHit, NavMesh.AllAreas))
			{
				targetPos = navMeshHit.position;
			}
			else
			{
				targetPos = randomTargetPos;
			}
			
			targetPosTemp = DataTemp.dataTemp.playerPos[_i];
		}
	}

	/// <summary>
	/// The server builds the bar from group[0] and publishes position and hp through SyncVars;
	/// clients snap to a position more than 3 units away, else ease toward it at 5 times deltaTime.
	/// </summary>
	void CaptainUI ()
	{
		if(isSoldier)
			return;
		if(!hasRecivedZbTp)
			return;
		if(isServer && group.Count <= 0)
			return;
			
		if(!hasUI)
		{
			if(isServer)
			{
				captainEnemyState = group[0].GetComponent<EnemyState>();
				hpDefault = captainEnemyState.hp;
			}
			
			captainUITrans = zombieNorHPPool.GetObject().transform;
			captainUITrans.SetParent(GameObject.Find("Player/Canvas/CaptainUI").transform);
			captainUITrans.GetComponent<ZbHpUIDisplay>().aiGroupScript = this;
			captainHpImage = captainUITrans.Find("HP").GetComponent<Image>();
			captainHpImage.fillAmount = 1;
			canvasGroup = captainUITrans.GetComponent<CanvasGroup>();
			captainUITrans.gameObject.SetActive(true);
			zombiePlayerName = captainUITrans.Find("Name").GetComponent<Text>();
			hasUI = true;
		}
		
		if(isServer)
		{
			captainUITrans.position = Camera.main.WorldToScreenPoint(captainEnemyState.raycast.position);
			if(captainUIPos != captainEnemyState.raycast.position)
				captainUIPos = captainEnemyState.raycast.position;
			if(captainHp != captainEnemyState.hp)
			{
				captainHp = captainEnemyState.hp;
				captainHpImage.fillAmount = captainHp / hpDefault;
			}
			
			// The controller's name is sent only when control changes, so the RPC is not repeated
			// every frame.
			if(captainEnemyState && captainEnemyState.hp > 0  && controlledByPlayerZbTmp != captainEnemyState.IsPlayerControlled)
			{
				controlledByPlayerZbTmp = captainEnemyState.IsPlayerControlled;
				if(controlledByPlayerZbTmp)
				{
					for(int i = 0; i < DataTemp.dataTemp.playerStats.Count; i ++)
					{
						if(DataTemp.dataTemp.playerStats[i].networkID == captainEnemyState.GetControllerId)
							RpcSendControllerInfo(DataTemp.dataTemp.playerStats[i].name);
					}
				}
				else
					RpcSendControllerInfo(string.Empty);
			}
				
		}
		else
		{
			if(Vector3.Distance(captainUIPosLerp, captainUIPos) > 3f)
				captainUIPosLerp = captainUIPos;
			else
				captainUIPosLerp = Vector3.Lerp(captainUIPosLerp, captainUIPos, Time.deltaTime * 5f);
			
			captainUITrans.position = Camera.main.WorldToScreenPoint(captainUIPosLerp);
			captainHpImage.fillAmount = captainHp / hpDefault;
		}
		
		// Hidden when dead or behind the camera (negative dot product); commanders always see it;
		// others lose it when the line to the camera is blocked on the masked layer.
		if(captainHp <= 0)
			canvasGroup.alpha = 0;
		//Ai头上血条判定 
		else if(Vector3.Dot(cameraTrans.TransformDirection(Vector3.forward), (captainUIPos - cameraTrans.position)) < 0)
			canvasGroup.alpha = 0;
		else if(DataBase.Commander)
			canvasGroup.alpha = 1;	
		else if(Physics.Linecast(captainUIPos, mainCameraTrans.position, 2048))
			canvasGroup.alpha = 0;
		else
			canvasGroup.alpha = 1;
	}
	
	/// <summary>
	/// Repeats every second so clients that join late still learn the squad type.
	/// </summary>
	void SendZombieType ()
	{
		RpcSendZombieType(isSoldier);
	}
	
	[ClientRpc]
	void RpcSendZombieType (bool soldier)
	{
		isSoldier = soldier;
		hasRecivedZbTp = true;
	}
	
	Text zombiePlayerName;
	bool controlledByPlayerZbTmp;
    // 僵尸的名称显示
	[ClientRpc]
	void RpcSendControllerInfo (string _name)
	{
		StartCoroutine(SetZombieName(_name));
	}
	
	/// <summary>
	/// Polls every 0.1 s until this peer's CaptainUI has created the name label, since the RPC can
	/// arrive first.
	/// </summary>
	IEnumerator SetZombieName (string _name)
	{
		while(!zombiePlayerName)
			yield return new WaitForSeconds(0.1f);
		
		zombiePlayerName.text = _name;
	}
	
	/// <summary>
	/// Must be called before Start runs on the server, which reads every value stored here.
	/// </summary>
	public void SendZbSpawnData (byte _zombieType, int _zombieHP, int _zombieDamage, int _zombieSpeed, byte _specificity, int _reward, int _strength, int _aggression, Quaternion _startRotation, NetworkInstanceId _playerNetId)
	{
		zombieType = _zombieType;
		zombieHP = _zombieHP;
		zombieDamage = _zombieDamage;
		zombieSpeed = _zombieSpeed;
		specificity = _specificity;
		reward = _reward;
		strength = _strength;
		aggression = _aggression;
		startRotation = _startRotation;
		playerNetId = _playerNetId;
	}
	
	NetworkInstanceId playerNetId;
	NavMeshHit navMeshHit;
}
