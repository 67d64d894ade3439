/*
 * Runs one networked squad of soldiers and the commander UI markers that follow it. On the server,
 * Start spawns buildAmount UnitSync network objects, each paired with a pooled soldier body and a
 * gun taken from the counts that BuildingMessage stored, so BuildAmount and BuildingMessage must
 * be called before Start. Each server frame, Update pushes targetPos to every living member, drops
 * dead ones, and writes sync vars that clients read to place and smooth the group, target and
 * captain markers. When no members remain, the server hides the UI on clients through an RPC and
 * destroys the object half a second later. On a timer chosen by controller, GroupAI moves
 * targetPos to a random waypoint or near a player's camera.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GroupData : NetworkBehaviour
{
	/// <summary>
	/// World position of the living member nearest targetPos, chosen on the server; commander
	/// clients smooth toward it to place the group marker.
	/// </summary>
	[SyncVar] private Vector3 uiPos;
	/// <summary>
	/// Copy of targetPos for clients, refreshed only when it drifts more than 0.5 units, which
	/// limits sync traffic.
	/// </summary>
	[SyncVar] private Vector3 tarUiPos;
	/// <summary>
	/// Position of the first remaining member; commander clients move unitSimTrans toward it.
	/// </summary>
	[SyncVar] private Vector3 detailUnitPos;
	[SyncVar] public int gCount;
	[SyncVar] public bool groupAI = true;
	/// <summary>
	/// Set to true by CaptainCheck and never cleared in this class.
	/// </summary>
	[SyncVar] private bool hasCaptain;
	[SyncVar] private Vector3 captainUIPos = Vector3.zero;
	/// <summary>
	/// Kept in the 0 to 100 range and divided by 100 to fill the captain HP bar.
	/// </summary>
	[SyncVar] private float captainHp = 100;

	public GameObject unitSync;
	public List<GameObject> group;
	public Transform unitSimTrans;

	[HideInInspector] public Vector3 targetPos;
	[HideInInspector] public NetworkInstanceId unitNetID;

	GameObject obj;
	GameObject groupUI;
	GameObject groupTargetUI;
	GameObject unitObj;

	bool willDestroy;

	/// <summary>
	/// Running minimum for the nearest-member scan in Update; it is reset to 1000000 after each
	/// scan, so the first living member checked in the next frame always becomes the starting
	/// candidate.
	/// </summary>
	private float distanceTemp = 1000000;

	private Transform uiTransform;
	private Transform targetuiTransform;

	private Vector3 uiPosTemp;
	private Vector3 captainUIPosLerp = Vector3.zero;
	private Vector3 targetUiPosTemp;
	private Vector3 targetPosTemp = Vector3.zero;
	private Vector3 randomTargetPos = Vector3.zero;

	/// <summary>
	/// Remaining number of units per weapon, indexed like WeaponsManager weapons; GiveGun takes one
	/// entry per spawned unit.
	/// </summary>
	int[] buildings;
	int buildAmount;

	Text groupAIText;
	Text groupCount;

	Image targetImage;
	Image groupImage;

	UnitSync unitSyncScript;

	ObjectPool objectPool;

	NetworkInstanceId selfID;

	RectTransform rectTrans;
    RectTransform tarRectTrans;

    string weaponName;

    bool hasCaptainUI;

	PlayerState captainPlayerState;

	Transform captainUITrans;
	Transform cameraTrans;
	Image captainHpImage;

	List<PlayerState> playerStateGroup;

	ObjectPool captainUIPool;

	/// <summary>
	/// Picks the AI mode used by TurnOnGroupAI and GroupAI; only values 0, 1 and 2 are handled.
	/// </summary>
	byte controller;
	float resistance;

	int randomAIPos;

	Ray targetPosRay;
	RaycastHit hit;

	byte specificity;

	string secondaryTemp;

	void Start()
	{
		captainUIPool = GameObject.Find ("/ObjectPool/CaptainUI").GetComponent<ObjectPool> ();

		cameraTrans = Camera.main.transform;

		// Scheduled on every peer, but CaptainCheck only acts on the server.
		InvokeRepeating ("CaptainCheck", 0.1f, 0.5f);

		// Soldier clients stop here, so groupUI stays null for them and SelectGroupCheck returns
		// at once.
		if (DataBase.Soldier && !isServer) 
		{
			return;
		}

		transform.SetParent (GameObject.Find ("/Player/Groups").transform);

		// Sync unit
		if (isServer) 
		{
			selfID = GetComponent<NetworkIdentity> ().netId;

			name = "Group " + selfID;

			RpcChangeName (selfID);

			if (DataBase.Commander) 
			{
				group = new List<GameObject> ();
				playerStateGroup = new List<PlayerState> ();

				objectPool = GameObject.Find ("/ObjectPool/Soldiers").GetComponent<ObjectPool> ();

				// Each pass spawns one UnitSync network object and one pooled soldier; GiveGun
				// must run before selectedGun is copied onto the soldier.
				for (int i = 0; i < buildAmount; i++) 
				{	
					unitObj = Instantiate (unitSync);
					NetworkServer.Spawn (unitObj);

					unitSyncScript = unitObj.GetComponent<UnitSync> ();

					unitSyncScript.unitNetID = unitNetID;
					unitSyncScript.RpcSetNetID (unitNetID);

					unitSyncScript.startPos = transform.position;
					unitSyncScript.RpcSetStartPos (transform.position);

					unitSyncScript.SendSpawnData (resistance);
					unitSyncScript.SendSpecificityInfo (specificity);
					unitSyncScript.secondaryGun = secondaryTemp;
					GiveGun ();

					obj = objectPool.GetObject ();

					obj.GetComponent<PlayerState> ().isServerCtrl = true;
					obj.GetComponent<PlayerState> ().selectGunTemp = unitSyncScript.selectedGun;
					obj.GetComponent<PlayerState> ().secondaryTemp = secondaryTemp;
					// The agent is off while the transform moves, so that when it is enabled again
					// it takes up the new spot instead of its old position.
					obj.GetComponent<NavMeshAgent> ().enabled = false;
					obj.transform.position = unitSyncScript.startPos;
					obj.GetComponent<NavMeshAgent> ().enabled = true;
					obj.SetActive (true);

					unitSyncScript.obj = obj;
					group.Add (obj);

					playerStateGroup.Add (obj.GetComponent<PlayerState> ());
				}

				// Members hold the spawn point until the AI or the commander sets a new target.
				targetPos = transform.position;

				groupUI = GameObject.Find ("/ObjectPool/GroupHu").GetComponent<ObjectPool> ().GetObject ();
				groupUI.SetActive (true);
				groupUI.transform.SetParent (GameObject.Find ("/Canvas/CommanderUI/GroupUI").transform);
				groupCount = groupUI.transform.Find ("Text").GetComponent<Text> ();
				groupUI.GetComponent<Button> ().onClick.AddListener (delegate{ groupControl(); });

				rectTrans = groupUI.GetComponent<RectTransform> ();
				groupImage = groupUI.GetComponent<Image> ();

				uiTransform = groupUI.transform;	

				groupTargetUI = GameObject.Find ("/ObjectPool/GroupTargetUI").GetComponent<ObjectPool> ().GetObject ();
				groupTargetUI.SetActive (true);
				groupTargetUI.transform.SetParent (GameObject.Find ("/Canvas/CommanderUI/GroupUI").transform);

				targetuiTransform = groupTargetUI.transform;	

				tarRectTrans = groupTargetUI.GetComponent<RectTransform> ();
				groupAIText = GameObject.Find ("/Canvas/CommanderUI/Group/AI/Text").GetComponent<Text> ();
				targetImage = groupTargetUI.GetComponent<Image> ();

				if (DataBase.groupHuTargetOff)
				{
					groupUI.GetComponent<Image> ().enabled = false;
					groupUI.GetComponent<Button> ().enabled = false;
					groupUI.transform.Find ("Text").gameObject.SetActive (false);
				}

				// Reads the first member's gun, so buildAmount must be at least one here.
				weaponName = group[0].GetComponent<PlayerState> ().selectGunTemp;
				RpcSendWeaponName (weaponName);		
			}
			else
			{
				group = new List<GameObject> ();
				playerStateGroup = new List<PlayerState> ();

				// Values 0 to 6 each pick a soldier pool by scene path; no other value is handled.
				switch (specificity)
				{
				case 0:
					objectPool = GameObject.Find ("/ObjectPool/Soldiers").GetComponent<ObjectPool> ();
					break;
				case 1:
					objectPool = GameObject.Find ("/ObjectPool/Military").GetComponent<ObjectPool> ();
					break;
				case 2:
					objectPool = GameObject.Find ("/ObjectPool/SWAT").GetComponent<ObjectPool> ();
					break;
				case 3:
					objectPool = GameObject.Find ("/ObjectPool/Mercenary").GetComponent<ObjectPool> ();
					break;
				case 4:
					objectPool = GameObject.Find ("/ObjectPool/North").GetComponent<ObjectPool> ();
					break;
				case 5:
					objectPool = GameObject.Find ("/ObjectPool/DeltaForce").GetComponent<ObjectPool> ();
					break;
				case 6:
					objectPool = GameObject.Find ("/ObjectPool/Elite").GetComponent<ObjectPool> ();
					break;
				}

				for (int i = 0; i < buildAmount; i++) 
				{	
					unitObj = Instantiate (unitSync);
					NetworkServer.Spawn (unitObj);

					unitSyncScript = unitObj.GetComponent<UnitSync> ();

					unitSyncScript.unitNetID = unitNetID;
					unitSyncScript.RpcSetNetID (unitNetID);

					unitSyncScript.startPos = transform.position;
					unitSyncScript.RpcSetStartPos (transform.position);

					unitSyncScript.SendSpawnData (resistance);
					unitSyncScript.SendSpecificityInfo (specificity);
					unitSyncScript.secondaryGun = secondaryTemp;
					unitSyncScript.RpcSetPerkFactor (5);
					GiveGun ();

					obj = objectPool.GetObject ();

					obj.GetComponent<PlayerState> ().isServerCtrl = true;
					obj.GetComponent<PlayerState> ().selectGunTemp = unitSyncScript.selectedGun;
					obj.GetComponent<PlayerState> ().secondaryTemp = secondaryTemp;
					obj.GetComponent<NavMeshAgent> ().enabled = false;
					obj.transform.position = unitSyncScript.startPos;
					obj.GetComponent<NavMeshAgent> ().enabled = true;
					obj.SetActive (true);

					unitSyncScript.obj = obj;
					group.Add (obj);

					playerStateGroup.Add (obj.GetComponent<PlayerState> ());
				}

				targetPos = transform.position;

				weaponName = group[0].GetComponent<PlayerState> ().selectGunTemp;
				RpcSendWeaponName (weaponName);		
			}

			// GroupAI timers therefore exist only on the server.
			TurnOnGroupAI ();
		} 
		else 
		{
			// A commander client builds the same markers as a commander host but spawns no units;
			// marker positions come from the sync vars.
			if (DataBase.Commander) 
			{
				groupUI = GameObject.Find ("/ObjectPool/GroupHu").GetComponent<ObjectPool> ().GetObject ();
				groupUI.SetActive (true);
				groupUI.transform.SetParent (GameObject.Find ("/Canvas/CommanderUI/GroupUI").transform);
				groupCount = groupUI.transform.Find ("Text").GetComponent<Text> ();
				groupUI.GetComponent<Button> ().onClick.AddListener (delegate{ groupControl(); });

				rectTrans = groupUI.GetComponent<RectTransform> ();
				groupImage = groupUI.GetComponent<Image> ();

				uiTransform = groupUI.transform;	

				groupTargetUI = GameObject.Find ("/ObjectPool/GroupTargetUI").GetComponent<ObjectPool> ().GetObject ();
				groupTargetUI.SetActive (true);
				groupTargetUI.transform.SetParent (GameObject.Find ("/Canvas/CommanderUI/GroupUI").transform);

				targetuiTransform = groupTargetUI.transform;	

				tarRectTrans = groupTargetUI.GetComponent<RectTransform> ();
				groupAIText = GameObject.Find ("/Canvas/CommanderUI/Group/AI/Text").GetComponent<Text> ();
				targetImage = groupTargetUI.GetComponent<Image> ();

				if (DataBase.groupHuTargetOff)
				{
					groupUI.GetComponent<Image> ().enabled = false;
					groupUI.GetComponent<Button> ().enabled = false;
					groupUI.transform.Find ("Text").gameObject.SetActive (false);
				}
			}


		}			
	}

	void Update()
	{
		if (isServer) 
		{
			// willDestroy makes sure the RPC and the destroy coroutine start only once, even
			// though Update keeps running during the 0.5 s wait.
			if (playerStateGroup.Count <= 0 && !willDestroy) 
			{
				RpcClientGroupDataDestroy ();
				StartCoroutine (GroupDestroyDelay ());
				gCount = 0;
				willDestroy = true;
				return;
			}

			if (DataBase.Commander) 
			{
				// Pushes targetPos into each member and anchors the marker on the living member
				// nearest the target; dead members are removed and i steps back so the shifted
				// element is not skipped. Example: [A,B,C] with B dead at i=1 becomes [A,C], i
				// goes back to 0, then 1 checks C.
				for (int i = 0; i < playerStateGroup.Count; i++) 
				{
					playerStateGroup [i].groupPos = targetPos;

					if (playerStateGroup [i].hp > 0) 
					{
						if (Vector3.Distance (playerStateGroup [i].selfTransform.position, targetPos) < distanceTemp) 
						{
							uiTransform.position = Camera.main.WorldToScreenPoint (playerStateGroup [i].selfTransform.position);

							distanceTemp = Vector3.Distance (playerStateGroup [i].selfTransform.position, targetPos);
						}
					} 
					else 
					{
						playerStateGroup.Remove (playerStateGroup [i]);
						i--;
					}
				}


				// In language 1 the two listed weapons get localized labels; because weaponName is
				// overwritten, each swap happens only once, and other names are kept.
				switch(weaponName)
				{
				case "Plasma Rifle":
					
					if (DataBase.dataBaseScript.language == 1) 
					{
						weaponName = "等离子步枪";
					}

					break;
				case "RailGun":
					
					if (DataBase.dataBaseScript.language == 1) 
					{
						weaponName = "电磁轨道炮";
					}

					break;

				}

				if (playerStateGroup.Count > 0) 
				{
					// Shows the first remaining member's hp as a percent after the weapon name.
					groupCount.text = weaponName + " " + playerStateGroup [0].hp + "%";
				}

				// Both markers are in screen space, so the target marker hides when it is within
				// 100 pixels of the group marker; this check uses the target's screen position
				// from the previous frame, because that position is set just below.
				if (Vector3.Distance (targetuiTransform.position, uiTransform.position) < 100 || DataBase.groupHuTargetOff) 
				{
					targetImage.enabled = false;
				} 
				else 
				{
					targetImage.enabled = true;
				}

				targetuiTransform.position = Camera.main.WorldToScreenPoint (targetPos);

				distanceTemp = 1000000;
			}

			else
			{
				// A host that is not a commander runs the same scan but stores a world position
				// for the uiPos sync var instead of moving a marker.
				for (int i = 0; i < playerStateGroup.Count; i++) 
				{
					playerStateGroup [i].groupPos = targetPos;

					if (playerStateGroup [i].hp > 0) 
					{
						if (Vector3.Distance (playerStateGroup [i].selfTransform.position, targetPos) < distanceTemp) 
						{
							uiPosTemp = playerStateGroup [i].selfTransform.position;

							distanceTemp = Vector3.Distance (playerStateGroup [i].selfTransform.position, targetPos);
						}
					} 
					else 
					{
						playerStateGroup.Remove (playerStateGroup [i]);
						i--;
					}
				}

				if (Vector3.Distance (uiPos, uiPosTemp) > 0.1f) 
				{
					uiPos = uiPosTemp;
				}

				if (Vector3.Distance (targetPos, tarUiPos) > 0.5f) 
				{
					tarUiPos = targetPos;
				}

				if (playerStateGroup.Count != gCount)
				{
					gCount = playerStateGroup.Count;
				}

				distanceTemp = 1000000;
			}

			if (playerStateGroup.Count > 0) 
			{
				if (Vector3.Distance (playerStateGroup [0].selfTransform.position, detailUnitPos) > 0.5f) 
				{
					detailUnitPos = playerStateGroup [0].selfTransform.position;
				}
			}

		}
		else 
		{
			if (DataBase.Commander) 
			{
				// Jumps of more than 3 units snap; smaller gaps lerp at rate 5, for example 10% of
				// the gap per frame at a deltaTime of 0.02.
				if (Vector3.Distance (uiPosTemp, uiPos) > 3)
				{
					uiPosTemp = uiPos;
				}
				else
				{
					uiPosTemp = Vector3.Lerp (uiPosTemp, uiPos, Time.deltaTime * 5);
				}

				uiTransform.position = Camera.main.WorldToScreenPoint (uiPosTemp);


				targetuiTransform.position = Camera.main.WorldToScreenPoint (tarUiPos);

				switch(weaponName)
				{
				case "Plasma Rifle":

					if (DataBase.dataBaseScript.language == 1) 
					{
						weaponName = "等离子步枪";
					}

					break;
				case "RailGun":

					if (DataBase.dataBaseScript.language == 1) 
					{
						weaponName = "电磁轨道炮";
					}

					break;

				}

				// Clients show only the weapon name, since member hp is not synced by this class.
				groupCount.text = weaponName;

				unitSimTrans.position = Vector3.Lerp (unitSimTrans.position, detailUnitPos, Time.deltaTime * 15);

				if (Vector3.Distance (targetuiTransform.position, uiTransform.position) < 100 || DataBase.groupHuTargetOff) 
				{
					targetImage.enabled = false;
				} 
				else 
				{
					targetImage.enabled = true;
				}
			}
		}

		SelectGroupCheck ();

		TargetUiAnim ();

		CaptainUI ();
	}

	/// <summary>
	/// Click handler of the group marker; it plays the radio report and selects the group after a
	/// short delay.
	/// </summary>
	public void groupControl()
	{
		RadioSound.radioSound.Report ();
		StartCoroutine (ControlDelay ());
	}

	IEnumerator ControlDelay()
	{
		yield return new WaitForSeconds (0.01f);

		// Makes this the selected group, which SelectGroupCheck then highlights; the shared AI
		// label is set for language 0 or 1 only, and other languages leave it unchanged.
		DataBase.groupData = this;

		if (groupAI) 
		{
			if (DataBase.dataBaseScript.language == 0) 
			{
				groupAIText.GetComponent<Text> ().text = "AI:    <color=#00ff00ff>On</color>";
			}
			else if (DataBase.dataBaseScript.language == 1)
			{
				groupAIText.GetComponent<Text> ().text = "AI:    <color=#00ff00ff>开</color>";
			}
		} 
		else 
		{
			if (DataBase.dataBaseScript.language == 0) 
			{
				groupAIText.GetComponent<Text> ().text = "AI:    <color=#ff0000ff>Off</color>";
			}
			else if (DataBase.dataBaseScript.language == 1)
			{
				groupAIText.GetComponent<Text> ().text = "AI:    <color=#ff0000ff>关</color>";
			}
		}
	}

	/// <summary>
	/// Copies one count per known weapon, so build needs at least that many entries and extra
	/// entries are ignored; GiveGun's decrements then change only this copy.
	/// </summary>
	public void BuildingMessage(int[] build, byte _controller, float _resistance, byte _specificity, string _secondaryTemp)
	{
		buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];

		for (int i = 0; i < buildings.Length; i++) 
		{
			buildings [i] = build [i];
		}

		controller = _controller;
		resistance = _resistance;
		specificity = _specificity;
		secondaryTemp = _secondaryTemp;
	}

	public void BuildAmount(int bdAmount)
	{
		buildAmount = bdAmount;
	}

	/// <summary>
	/// Gives the first weapon that still has a count and uses one of it. Example: buildings [0,2,1]
	/// gives weapon 1, weapon 1, then weapon 2; with all counts at zero, selectedGun is left
	/// unchanged.
	/// </summary>
	void GiveGun()
	{
		for (int i = 0; i < buildings.Length; i++) 
		{
			if (buildings [i] > 0) 
			{
				unitSyncScript.selectedGun = WeaponsManager.weaponsManagerScript.weapons [i].name;
				buildings [i] --;
				break;
			}
		}
	}

	[ClientRpc]
	public void RpcSetNetID(NetworkInstanceId netID)
	{
		unitNetID = netID;
	}

	[ClientRpc]
	void RpcChangeName(NetworkInstanceId selfId)
	{
		name = "Group " + selfId;
	}

	/// <summary>
	/// Hides and unhooks the pooled markers on every peer that is not a Soldier, including a host.
	/// </summary>
	[ClientRpc]
	void RpcClientGroupDataDestroy()
	{
		if (!DataBase.Soldier) 
		{
			groupUI.GetComponent<Button> ().onClick.RemoveAllListeners ();
			groupUI.SetActive (false);
			groupTargetUI.SetActive (false);	
		}
	}

	IEnumerator GroupDestroyDelay()
	{
		yield return new WaitForSeconds (0.5f);

		NetworkServer.Destroy (gameObject);
	}

	// The captain's pooled UI goes back to its pool with the group.
	void OnDestroy()
	{
		if (hasCaptainUI && captainUITrans) 
		{
			captainUITrans.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The marker is orange while this group is DataBase.groupData and white otherwise; its size
	/// eases toward 80 by 80 in both cases.
	/// </summary>
	void SelectGroupCheck()
	{
		if (!groupUI) 
		{
			return;
		}

		// if I selected this group
		if (DataBase.groupData == this) 
		{
			rectTrans.sizeDelta = Vector2.Lerp (rectTrans.sizeDelta, new Vector2 (80, 80), Time.deltaTime * 15);

			groupImage.color = new Color (1, 0.41f, 0.09f, 1);
		} 
		else 
		{
			rectTrans.sizeDelta = Vector2.Lerp (rectTrans.sizeDelta, new Vector2 (80, 80), Time.deltaTime * 15);

			groupImage.color = new Color (1, 1, 1, 1);
		}
	}

	/// <summary>
	/// When the target changes, the target marker pops to 60 by 60 and then shrinks toward 30 by
	/// 30; the server compares targetPos and clients compare the synced tarUiPos.
	/// </summary>
	void TargetUiAnim()
	{
		if (isServer) 
		{
			if (DataBase.Commander)
			{
				if (targetPos != targetUiPosTemp) 
				{
					tarRectTrans.sizeDelta = new Vector2 (60, 60);
					targetUiPosTemp = targetPos;
				}
				tarRectTrans.sizeDelta = Vector2.Lerp (tarRectTrans.sizeDelta, new Vector2 (30, 30), Time.deltaTime * 15);
			}
		} 
		else 
		{
			if (DataBase.Commander)
			{
				if (tarUiPos != targetUiPosTemp) 
				{
					tarRectTrans.sizeDelta = new Vector2 (60, 60);
					targetUiPosTemp = tarUiPos;
				}
				tarRectTrans.sizeDelta = Vector2.Lerp (tarRectTrans.sizeDelta, new Vector2 (30, 30), Time.deltaTime * 15);
			}
		}
	}

	[ClientRpc]
	void RpcSendWeaponName(string weapon)
	{
		// The host already set weaponName itself in Start.
		if (!isServer) 
		{
			weaponName = weapon;
		}
	}

	void CaptainCheck()
	{
		if (isServer) 
		{
			// Only the first group entry is checked, and the flag only ever turns on.
			if(group.Count > 0 && group [0].GetComponent<PlayerState> ().isCaptain && !hasCaptain)
			{
				hasCaptain = true;
			}
		}
	}

	/// <summary>
	/// The captain marker is taken from its pool the first frame hasCaptain is seen. The server
	/// reads the captain's position and hp directly and writes them to sync vars; clients smooth
	/// the position the same way as the group marker.
	/// </summary>
	void CaptainUI()
	{
		if (hasCaptain) 
		{
			if (isServer) 
			{
				if (!hasCaptainUI) 
				{
					captainPlayerState = group [0].GetComponent<PlayerState> ();

					captainUITrans = captainUIPool.GetObject ().transform;

					captainUITrans.SetParent (GameObject.Find ("/Canvas/CaptainUI").transform);

					captainHpImage = captainUITrans.Find ("HP").GetComponent<Image> ();

					hasCaptainUI = true;
				}

				captainUITrans.position = Camera.main.WorldToScreenPoint (captainPlayerState.shootRayOrigin.position);

				if (captainUIPos != captainPlayerState.shootRayOrigin.position) 
				{
					captainUIPos = captainPlayerState.shootRayOrigin.position;
				}

				if (captainHp != captainPlayerState.hp) 
				{
					captainHp = captainPlayerState.hp;

					// For example, hp 50 gives a fill of 0.5.
					captainHpImage.fillAmount = captainHp / 100;
				}
			} 
			else 
			{
				if (!hasCaptainUI) 
				{
					captainUITrans = captainUIPool.GetObject ().transform;

					captainUITrans.SetParent (GameObject.Find ("/Canvas/CaptainUI").transform);

					captainHpImage = captainUITrans.Find ("HP").GetComponent<Image> ();

					hasCaptainUI = true;
				}

				if (Vector3.Distance (captainUIPosLerp, captainUIPos) > 3)
				{
					captainUIPosLerp = captainUIPos;
				}
				else
				{
					captainUIPosLerp = Vector3.Lerp (captainUIPosLerp, captainUIPos, Time.deltaTime * 5);
				}

				captainUITrans.position = Camera.main.WorldToScreenPoint (captainUIPosLerp);
				captainHpImage.fillAmount = captainHp / 100;
			}				

			// A negative dot product means the captain is behind the camera, where the screen
			// projection cannot be used, so the marker is hidden; it is also hidden once the game
			// has ended.
			if (Vector3.Dot (cameraTrans.TransformDirection (Vector3.forward), captainUIPos - cameraTrans.position) < 0) 
			{
				captainUITrans.gameObject.SetActive (false);
			} 
			else 
			{
				if (!GameEnd.endScript.isEnded) 
				{
					captainUITrans.gameObject.SetActive (true);
				}
				else
				{
					captainUITrans.gameObject.SetActive (false);
				}
			}
		}

	}

	/// <summary>
	/// The first call comes after 1 s, then every 30 s for mode 0, 1 s for mode 1 and 15 s for mode
	/// 2; other values start no timer.
	/// </summary>
	void TurnOnGroupAI()
	{
		switch (controller) 
		{
		case 0:
			InvokeRepeating ("GroupAI", 1, 30);
			break;
		case 1:
			InvokeRepeating ("GroupAI", 1, 1);
			break;
		case 2:
			InvokeRepeating ("GroupAI", 1, 15);
			break;
		}

	}

	/// <summary>
	/// Only a lone survivor has its own AI switched: on in modes 0 and 2, off in mode 1, where the
	/// target then follows the player camera. Mode 2 also sends the group to a random waypoint; the
	/// integer Random.Range excludes its upper bound, so any index it returns is valid for a
	/// non-empty array.
	/// </summary>
	void GroupAI()
	{
		switch(controller)
		{
		case 0:

			if (playerStateGroup.Count == 1) 
			{
				playerStateGroup [0].groupAIEnabled = true;
			}

			break;
		case 1:

			if (playerStateGroup.Count == 1) 
			{
				playerStateGroup [0].groupAIEnabled = false;

				if (playerStateGroup [0].GetCloselyContact) 
				{
					FollowStateMove (true);
				}
				else
				{
					FollowStateMove (false);
				}
			}

			break;
		case 2:

			if (playerStateGroup.Count == 1) 
			{
				playerStateGroup [0].groupAIEnabled = true;
			}

			randomAIPos = Random.Range (0, AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length);

			targetPos = AISystem.aiSystemSript.aiWayPoint.wayPointTrans [randomAIPos].position;

			break;
		}
	}

	void FollowStateMove(bool forceMove)
	{
		// A new point is picked only when the camera for unitNetID has moved more than 5 units
		// since the last pick, or when the move is forced.
		if (Vector3.Distance (targetPosTemp, DataTemp.dataTemp.GetPlayerCameraPos (unitNetID)) > 5 || forceMove) 
		{
			// Integer Random.Range gives offsets from -10 to 9 on x and z. For example, a camera
			// at (0,5,0) with offsets -3 and 7 gives (-3,5,7).
			randomTargetPos = new Vector3 (DataTemp.dataTemp.GetPlayerCameraPos (unitNetID).x + Random.Range (-10, 10), DataTemp.dataTemp.GetPlayerCameraPos (unitNetID).y, DataTemp.dataTemp.GetPlayerCameraPos (unitNetID).z + Random.Range (-10, 10));

			// If something blocks the line from the camera, the point is pulled back to 0.1 units
			// off the surface that was hit.
			if (Physics.Linecast (DataTemp.dataTemp.GetPlayerCameraPos (unitNetID), randomTargetPos, out hit, 1050624)) 
			{
				randomTargetPos = hit.point + hit.normal * 0.1f;
			}

			targetPosRay = new Ray (randomTargetPos, -Vector3.up);

			// Drops the point onto the ground below, searching up to 1000 units; if nothing is
			// hit, targetPos keeps its old value.
			if (Physics.Raycast (targetPosRay, out hit, 1000, 1050624)) 
			{
				targetPos = hit.point;
			}

			targetPosTemp = DataTemp.dataTemp.GetPlayerCameraPos (unitNetID);
		}
	}

	public void CallRpcSetNetID(NetworkInstanceId netID)
	{
		SendRPCInternal(() => RpcSetNetID(netID));
	}

	/// <summary>
	/// The setter goes through SetSyncVar with bit 16u, so a change is marked for syncing.
	/// </summary>
	public bool NetworkgroupAI
	{
		get { return groupAI; }
		set { SetSyncVar(value, ref groupAI, 16u); }
	}
}
