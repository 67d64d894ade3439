/*
 * Runs one player's network connection in a wave-based match of soldiers and zombies. Client input
 * reaches the server through Command methods, the server checks it against match state, and
 * results go back to clients through ClientRpc methods. Unit pools, reserve counts and the pending
 * AI replacement live in singletons such as DataTemp.dataTemp, AISystem, RulesMenu and
 * WaveManager, so every player object on the server reads and changes the same data. The static
 * networkCtrl points at the local player's instance; it holds the per-match tables, and RPC
 * handlers use it to act only on the client a message names. Start runs on every copy, then
 * OnStartLocalPlayer runs on the owning side and schedules the ready handshake and the repeating
 * server syncs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// The server and every client each hold one instance per connected player. Per-instance fields
/// such as unitSyncScript, unitPos, the cooldown flags and the speed-check counters therefore apply
/// to a single connection, while the pools in DataTemp are shared by all connections.
/// </summary>
public class NetworkPlayerCtrl : NetworkBehaviour
{
    /// <summary>
    /// Set only in OnStartLocalPlayer, so each process points it at its own local player object and
    /// it stays null until then. RPC handlers compare incoming IDs against its netId, and the
    /// server keeps its player tables and loaded list on it.
    /// </summary>
    public static NetworkPlayerCtrl networkCtrl;

    //-----------------------------SERVER READY

    [HideInInspector]
    public bool isServerReady = false;

    /// <summary>
    /// Called from OnStartLocalPlayer on the host. It sends the ready RPC once a second, starting
    /// after 0.1 s, so clients that finish loading later still receive it on a following tick.
    /// </summary>
    public void ServerReady()
    {
        InvokeRepeating("ServerSendReadyRpc", 0.1f, 1);
    }
    /// <summary>
    /// Polled every 0.5 s by the owning side. Once ready, it hides the wait screen and sets
    /// allReady, which AllReadyCheck waits for. It then asks the server to create this player's ID
    /// and stats entries and, on the host, starts LAN discovery. Cancelling SendLoadedMsg and this
    /// method ends both polling loops, so the creation commands go out only once per join.
    /// </summary>
    void ServerReadyDetect()
    {
        if (isServerReady)
        {
            GameObject.Find("/Player/Canvas/WaitServer").SetActive(false);
            DataTemp.dataTemp.allReady = true;
            CallCmdCreatPlayerID();
            CallCmdCreatPlayerStats(DataBase.playerName);
            
            // NetDiscovery.singleton is tested because the discovery component may be absent. Only
            // the hosting instance advertises the match.
            if (NetDiscovery.singleton && isServer)
            {
                StartCoroutine(StartAsServerDelay());
            }
            
            CancelInvoke("SendLoadedMsg");
            CancelInvoke("ServerReadyDetect");
        }
    }
    /// <summary>
    /// Packs map, mode and difficulty into one semicolon-separated string for discovery to
    /// broadcast; map 2, mode 0 and difficulty 1 give "2;0;1". StartAsServer waits 0.1 s after
    /// Initialize.
    /// </summary>
    IEnumerator StartAsServerDelay()
    {
        NetDiscovery.singleton.broadcastData = DataBase.dataBaseScript.gameMap + ";" + DataBase.dataBaseScript.gameMode + ";" + DataBase.dataBaseScript.gameDifficulty;
        NetDiscovery.singleton.Initialize();

        yield return new WaitForSeconds(0.1f);

        NetDiscovery.singleton.StartAsServer();
    }
    void ServerSendReadyRpc()
    {
        CallRpcServerAlready();
    }
    [ClientRpc]
    void RpcServerAlready()
    {
        // Writes to networkCtrl rather than this. Whichever player object receives the RPC, the
        // flag lands on the local player that ServerReadyDetect polls.
        networkCtrl.isServerReady = true;
    }
    //-----------------------------SPAWN UNITS
    public NetworkInstanceId netID;
    /// <summary>
    /// Prefab that CmdStartTpsPlayer instantiates and spawns as the player's own unit.
    /// </summary>
    public GameObject unitSync;

    /// <summary>
    /// Latest position and rotation sent by the owning client. Update eases the server's copy of
    /// the unit toward them every frame.
    /// </summary>
    private Vector3 unitPos = Vector3.zero;
    private Quaternion unitRot = Quaternion.identity;
    
    /// <summary>
    /// Speed-check window. A start position of Vector3.zero means no window is open, and the next
    /// position report opens one there.
    /// </summary>
    private Vector3 speedCheckStartPos = Vector3.zero;
    private Vector3 speedCheckLastPos = Vector3.zero;
    /// <summary>
    /// Horizontal distance added up since the current window opened.
    /// </summary>
    private float speedCheckDistance;
    /// <summary>
    /// Once true, CmdClientPlayerSyncPos skips the speed check for this connection for the rest of
    /// its life.
    /// </summary>
    private bool isInBlackList;

    /// <summary>
    /// The unit last spawned by CmdStartTpsPlayer. The fire, melee, reload and weapon-switch
    /// commands act through unitSyncScript and are ignored while it is null.
    /// </summary>
    private GameObject unitObj;
    private UnitSync unitSyncScript;
    
    /// <summary>
    /// Spawns the player's own soldier on the server and sets it up. The unit is spawned first; its
    /// owner ID and start position are then pushed both to the server copy and, through RPCs, to
    /// clients. Resistance, specificity and perk factor go to the unit and are then checked by
    /// WeightHackCheck together with the two gun names.
    /// </summary>
    [Command]
    public void CmdStartTpsPlayer(string selectedGun, string secondaryGun, Vector3 spawnPos, string playerName, float _resistance, byte _specificity, int _perkFactor)
    {
        // Uses <=, so a spawn still succeeds when the pools together already hold exactly
        // maxUnitsAmount units. If the cap is exceeded, nothing is spawned and the client gets no
        // reply.
        if (DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count <= RulesMenu.singleton.maxUnitsAmount)
        {
            unitObj = Instantiate(unitSync);
            NetworkServer.Spawn(unitObj);
            
            unitSyncScript = unitObj.GetComponent<UnitSync>();
            unitSyncScript.NetworkselectedGun = selectedGun;
            unitSyncScript.NetworksecondaryGun = secondaryGun;
            unitSyncScript.startPos = spawnPos;
            unitSyncScript.CallRpcSetStartPos(spawnPos);
            unitSyncScript.NetworkisPlayerObj = true;
            // The owner ID is this player object's netId, not the new unit's, so commands from
            // this connection can find the unit.
            unitSyncScript.unitNetID = GetComponent<NetworkIdentity>().netId;
            unitSyncScript.CallRpcSetNetID(GetComponent<NetworkIdentity>().netId);
            unitSyncScript.NetworkplayerName = playerName;
            
            unitSyncScript.SendSpawnData(_resistance);
            unitSyncScript.SendSpecificityInfo(_specificity);
            unitSyncScript.CallRpcSetPerkFactor(_perkFactor);
            
            // Sets the reported position to the spawn point and closes the speed window, so the
            // jump to the spawn is not counted as movement.
            unitPos = spawnPos;
            speedCheckStartPos = Vector3.zero;
            
            //replacingController
            if (DataTemp.dataTemp.replacingController != null)
            {
                // A pending AI replacement is the soldier the player is taking over. It is killed
                // with overwhelming damage, moved to the origin and cleared, so the player's new
                // unit takes its place without using up the human reserve.
                DataTemp.dataTemp.replacingController.Damaged(1000000);
                DataTemp.dataTemp.replacingController.gameObject.transform.position = Vector3.zero;
                DataTemp.dataTemp.replacingController = null;
            }
            else
            {
                // With no replacement pending, the spawn uses one unit from the human reserve.
                AISystem.aiSystemSript.aiMain.SetHumanTotalAmount = AISystem.aiSystemSript.aiMain.GetHumanTotalAmount - 1;
            }
            
            if (DataTemp.dataTemp != null)
            {
                DataTemp.dataTemp.SetAlive(netId, true);
            }
            
            // Runs after the spawn, so a loadout over the weight limit still spawns but blacklists
            // the connection.
            WeightHackCheck(selectedGun, secondaryGun, _resistance, _perkFactor);
        }
    }
    //replace
    private int replaceErrorTime = 0;
    /// <summary>
    /// True for 10 s after a replacement is granted; requests from this connection are dropped
    /// meanwhile.
    /// </summary>
    private bool replaceRequestCD = false;
    /// <summary>
    /// Last pending controller seen by ReplaceError, used to tell whether the same replacement has
    /// stayed pending across ticks.
    /// </summary>
    private PlayerState replaceCtrTmp;
    /// <summary>
    /// Counts consecutive ReplaceError ticks during which the same replacement was still pending.
    /// </summary>
    private int replaceTimeOut = 0;
    /// <summary>
    /// Lets a player take over an AI soldier during a wave. Requests are dropped outside a wave,
    /// while blacklisted, during the cooldown, or while another replacement is pending. The first
    /// AI soldier in the pool is chosen, its state is sent to the requesting client, and it is
    /// recorded as replacingController. CmdStartTpsPlayer later uses that record, or ReplaceError
    /// clears it after a timeout.
    /// </summary>
    [Command]
    public void CmdPlayerReplaceAIRequest(NetworkInstanceId networkID)
    {
        if (!WaveManager.waveManagerScript.waveStarted)
        {
            return;
        }
        
        if (DataTemp.dataTemp.BlackListCheck(netId))
        {
            return;
        }
        


        if (replaceRequestCD)
        {
            return;
        }
        
        // && binds tighter than ||, so the request goes ahead only when no replacement is pending
        // and either free spawning is off or this is not the local player's own object on this
        // process.
        if (DataTemp.dataTemp.replacingController == null && !RulesMenu.singleton.freeSpawnUnit || DataTemp.dataTemp.replacingController == null && networkCtrl != this)
        {
            // A player who already controls a live soldier or a zombie may not take over another
            // unit.
            for (int i = 0; i < DataTemp.dataTemp.soldierPool.Count; i++)
            {
                if (!DataTemp.dataTemp.soldierPool[i].GetAIControlled)
                {
                    if (DataTemp.dataTemp.soldierPool[i].unitNetID == netId)
                    {
                        return;
                    }
                }
            }
            for (int i = 0; i < DataTemp.dataTemp.zombiePool.Count; i++)
            {
                if (DataTemp.dataTemp.zombiePool[i].IsPlayerControlled && DataTemp.dataTemp.zombiePool[i].GetControllerId == netId)
                {
                    return;
                }
            }
            
            // Stops at the first AI-controlled soldier. If none exists, nothing is sent and no
            // cooldown starts.
            for (int i = 0; i < DataTemp.dataTemp.soldierPool.Count; i++)
            {
                if (DataTemp.dataTemp.soldierPool[i].GetAIControlled)
                {
                    CallRpcServerReplaceAICallback(netId, DataTemp.dataTemp.soldierPool[i].transform.position, DataTemp.dataTemp.soldierPool[i].GetResistance, DataTemp.dataTemp.soldierPool[i].GetSpecificity, DataTemp.dataTemp.soldierPool[i].selectGunTemp, DataTemp.dataTemp.soldierPool[i].secondaryTemp);
                    DataTemp.dataTemp.replacingController = DataTemp.dataTemp.soldierPool[i];
                    
                    // The cooldown starts only when a replacement is actually granted.
                    replaceRequestCD = true;
                    Invoke("ResetReplaceRequestCD", 10);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Sent to every client; only the client whose local netId matches builds the replacement unit
    /// from the soldier's position, resistance, specificity and weapons.
    /// </summary>
    [ClientRpc]
    void RpcServerReplaceAICallback(NetworkInstanceId networkID, Vector3 startPos, float resistance, byte specificity, string primaryW, string secondaryW)
    {
        if (networkCtrl.netId == networkID)
        {
            PlayerControl.singleton.ReplaceAIUnit(startPos, resistance, specificity, primaryW, secondaryW);
        }
    }
    /// <summary>
    /// Called once a second on a game-server instance. It clears a replacement that stays pending
    /// too long, and it ends the application if a wave runs with no player-controlled soldier for
    /// about two minutes. Both counters reset whenever no wave is running.
    /// </summary>
    void ReplaceError()
    {
        if (DataBase.dataBaseScript.gameServer)
        {
            if (WaveManager.waveManagerScript.waveStarted)
            {
                if (DataTemp.dataTemp.replacingController != null)
                {
                    if (DataTemp.dataTemp.replacingController == replaceCtrTmp)
                    {
                        // The tick that first sees a new pending controller only records it. The
                        // next five ticks count up, and at 5 the replacement is dropped so other
                        // players can request one, about six seconds after it first appeared.
                        replaceTimeOut++;
                        if (replaceTimeOut >= 5)
                        {
                            DataTemp.dataTemp.replacingController = null;
                            replaceTimeOut = 0;
                        }
                    }
                    else
                    {
                        replaceCtrTmp = DataTemp.dataTemp.replacingController;
                        replaceTimeOut = 0;
                    }
                }
                else
                {
                    replaceTimeOut = 0;
                }
                
                //replace error
                for (int i = 0; i < DataTemp.dataTemp.soldierPool.Count; i++)
                {
                    // Any soldier that is not AI-controlled counts as a player being present,
                    // which resets the counter and skips the quit check for this tick.
                    if (!DataTemp.dataTemp.soldierPool[i].GetAIControlled)
                    {
                        replaceErrorTime = 0;
                        return;
                    }
                }
                
                // This also counts up when the soldier pool is empty. After 120 one-second ticks
                // in a row with no player soldier, the application quits.
                replaceErrorTime++;
                if (replaceErrorTime >= 120)
                {
                    Application.Quit();
                }
            }
            else
            {
                replaceErrorTime = 0;
                replaceTimeOut = 0;
            }
        }
    }
    /// <summary>
    /// Scheduled 10 s after a granted replacement.
    /// </summary>
    void ResetReplaceRequestCD()
    {
        replaceRequestCD = false;
    }
    /// <summary>
    /// In infection mode only, hands control of the first zombie not already driven by a player to
    /// this connection. It is refused outside a wave, while blacklisted, or when the player already
    /// controls a soldier or a zombie. The server flags the zombie locally and tells clients
    /// through the zombie's own RPC.
    /// </summary>
    [Command]
    public void CmdPlayerReplaceZombieRequest(NetworkInstanceId networkID)
    {
        if (!RulesMenu.singleton.infection)
        {
            return;
        }

        if (!WaveManager.waveManagerScript.waveStarted)
        {
            return;
        }
        
        if (DataTemp.dataTemp.BlackListCheck(netId))
        {
            return;
        }

        for (int i = 0; i < DataTemp.dataTemp.soldierPool.Count; i++)
        {
            if (!DataTemp.dataTemp.soldierPool[i].GetAIControlled)
            {
                if (DataTemp.dataTemp.soldierPool[i].unitNetID == netId)
                {
                    return;
                }
            }
        }
        
        for (int i = 0; i < DataTemp.dataTemp.zombiePool.Count; i++)
        {
            if (DataTemp.dataTemp.zombiePool[i].IsPlayerControlled && DataTemp.dataTemp.zombiePool[i].GetControllerId == netId)
            {
                return;
            }
        }
        
        for (int i = 0; i < DataTemp.dataTemp.zombiePool.Count; i++)
        {
            if (!DataTemp.dataTemp.zombiePool[i].IsPlayerControlled)
            {
                DataTemp.dataTemp.zombiePool[i].EnablePlayerControl(netId, gameObject);
                DataTemp.dataTemp.zombiePool[i].unitSyncScript.CallRpcStartPlayerControl(netId);
                return;
            }
        }
    }
    /// <summary>
    /// The zombie commands do not stop at the first match, so they act on every zombie whose
    /// controller is this connection's netId.
    /// </summary>
    [Command]
    public void CmdPlayerSetZombieTargetPos(Vector3 _playerCtlTargetPos)
    {
        for (int i = 0; i < DataTemp.dataTemp.zombiePool.Count; i++)
        {
            if (DataTemp.dataTemp.zombiePool[i].IsPlayerControlled && DataTemp.dataTemp.zombiePool[i].GetControllerId == this.netId)
            {
                DataTemp.dataTemp.zombiePool[i].PlayerSetTargetPos(_playerCtlTargetPos);
            }
        }
    }
    [Command]
    public void CmdPlayerSetZombieAttack()
    {
        for (int i = 0; i < DataTemp.dataTemp.zombiePool.Count; i++)
        {
            if (DataTemp.dataTemp.zombiePool[i].IsPlayerControlled && DataTemp.dataTemp.zombiePool[i].GetControllerId == this.netId)
            {
                DataTemp.dataTemp.zombiePool[i].PlayerAttackCommand();
            }
        }
    }
    [Command]
    public void CmdPlayerSetZombieSpit(Vector3 _spitTargetPos)
    {
        for (int i = 0; i < DataTemp.dataTemp.zombiePool.Count; i++)
        {
            if (DataTemp.dataTemp.zombiePool[i].IsPlayerControlled && DataTemp.dataTemp.zombiePool[i].GetControllerId == this.netId)
            {
                DataTemp.dataTemp.zombiePool[i].PlayerSpit(_spitTargetPos);
            }
        }
    }
    //----------------------CONTROL
    [Command]
    public void CmdClientPlayerFire(Vector3 cameraPos1, Vector3 cameraPos2, float shakeValue, byte roundType, NetworkInstanceId clientHitNetId, Vector3 clientHitLocalPoint)
    {
        // Copies the client's camera positions, shake, round type and reported hit onto the server
        // gun, then fires it there. clientPFire marks the shot as coming from a player's input.
        if (unitSyncScript)
        {
            unitSyncScript.playerState.gunScript.cameraSimPos1 = cameraPos1;
            unitSyncScript.playerState.gunScript.cameraSimPos2 = cameraPos2;
            unitSyncScript.playerState.gunScript.clientShakeValue = shakeValue;
            unitSyncScript.playerState.gunScript.clientPFire = true;
            unitSyncScript.playerState.gunScript.roundType = roundType;
            unitSyncScript.playerState.gunScript.clientHitNetIdOnServer = clientHitNetId;
            unitSyncScript.playerState.gunScript.hitLocalPoint = clientHitLocalPoint;
            unitSyncScript.playerState.gunScript.Fire();
        }
    }
    [Command]
    public void CmdClientPlayerMelee()
    {
        // Melee and reload are ignored until CmdStartTpsPlayer has spawned a unit for this
        // connection.
        if (unitSyncScript)
        {
            unitSyncScript.playerState.StartMelee();
        }
    }
    [Command]
    public void CmdClientPlayerReload()
    {
        if (unitSyncScript)
        {
            unitSyncScript.playerState.gunScript.ClientPlayerReloadCheck();
        }
    }
    //---------------------BUILDINGS
    private GameObject group;
    /// <summary>
    /// Group most recently spawned by CmdCreatGroup; it is only used during that call.
    /// </summary>
    private GroupData groupData;
    /// <summary>
    /// spawnGroup is used for player-commanded groups and spawnAIGroup for server-driven AI and
    /// zombie groups.
    /// </summary>
    public GameObject spawnGroup;
    public GameObject spawnAIGroup;
    private AIGroup aiGroup;

    /// <summary>
    /// One flag per weapon, sized in Start to the weapon list. AllReadyCheck sets the entry for the
    /// commander's chosen weapon to 1.
    /// </summary>
    private int[] buildings;

    /// <summary>
    /// Parent transform of spawned groups, looked up in Start. CmdMoveGroup and
    /// CmdClientChangeGroupAI find groups under it by child name.
    /// </summary>
    private Transform serverGroups;

    private PlayerControl playerControl;

    /// <summary>
    /// Makes AllReadyCheck's weapon mapping happen once per instance.
    /// </summary>
    private bool hasCmd = false;
    /// <summary>
    /// Repeats every 0.5 s from Start, but does work only on the local player of a hosting
    /// commander once allReady is set. It maps the selected weapon's name to a fixed index; for
    /// example "M870" marks buildings[3]. Any other name leaves the array unchanged. Indices up to
    /// 9 are written, so the weapon list must have at least ten entries.
    /// </summary>
    void AllReadyCheck()
    {
        if (networkCtrl && isLocalPlayer)
        {
            if (networkCtrl.isServer && DataTemp.dataTemp.allReady && DataBase.Commander && !hasCmd)
            {
                string weaponName = WeaponsManager.weaponsManagerScript.weapons[UnitSpawnMenu.unitSpawnMenuScript.weapon].name;
                
                switch (weaponName)
                {
                    case "UMP45":
                        buildings[0] = 1;
                        break;
                    case "Scar":
                        buildings[1] = 1;
                        break;
                    case "L115A3":
                        buildings[2] = 1;
                        break;
                    case "M870":
                        buildings[3] = 1;
                        break;
                    case "AK12":
                        buildings[4] = 1;
                        break;
                    case "SPAS12":
                        buildings[5] = 1;
                        break;
                    case "M249":
                        buildings[6] = 1;
                        break;
                    case "M82A1":
                        buildings[7] = 1;
                        break;
                    case "Plasma Rifle":
                        buildings[8] = 1;
                        break;
                    case "RailGun":
                        buildings[9] = 1;
                        break;
                }
                
                hasCmd = true;
            }
        }
    }
    /// <summary>
    /// Spawns a commander-built group where the player asked. Each call uses one unit from the
    /// human reserve, whatever buildAmount is. When the reserve is used up, the player is told
    /// there are no more humans; otherwise, a refusal means the unit cap was reached. The buildings
    /// parameter hides the field of the same name.
    /// </summary>
    [Command]
    public void CmdCreatGroup(Vector3 targetPos, int buildAmount, int[] buildings, byte controller, float resistance, byte specificity, string secondaryTemp)
    {
        if (AISystem.aiSystemSript.aiMain.GetHumanTotalAmount > 0 && DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count < RulesMenu.singleton.maxUnitsAmount)
        {
            group = Instantiate(spawnGroup, targetPos, Quaternion.identity);
            NetworkServer.Spawn(group);

            groupData = group.GetComponent<GroupData>();
            groupData.BuildingMessage(buildings, controller, resistance, specificity, secondaryTemp);
            groupData.BuildAmount(buildAmount);
            groupData.unitNetID = this.GetComponent<NetworkIdentity>().netId;
            // Like the player unit, the group is tagged with the commanding player's netId, not
            // its own.
            groupData.CallRpcSetNetID(this.GetComponent<NetworkIdentity>().netId);
            
            AISystem.aiSystemSript.aiMain.SetHumanTotalAmount = AISystem.aiSystemSript.aiMain.GetHumanTotalAmount - 1;
        }
        else if (AISystem.aiSystemSript.aiMain.GetHumanTotalAmount <= 0)
        {
            CallRpcNoMoreUnitMsg(this.netId, true);
        }
        else
        {
            CallRpcUnitsReachedMaxMsg(this.netId);
        }
    }
    [Command]
    public void CmdMoveGroup(string groupName, Vector3 groupTargetPos)
    {
        // groupName must be the name of a child under /Player/Groups. Transform.Find returns null
        // for any other name, and the GetComponent call then fails.
        serverGroups.Find(groupName).GetComponent<GroupData>().targetPos = groupTargetPos;
    }
    /// <summary>
    /// Switches group AI for every member and the group's synced flag together, so members and
    /// group always agree.
    /// </summary>
    [Command]
    public void CmdClientChangeGroupAI(string groupName, bool isOn)
    {
        GroupData groupInfo = serverGroups.Find(groupName).GetComponent<GroupData>();

        if (isOn)
        {
            for (int i = 0; i < groupInfo.group.Count; i++)
            {
                groupInfo.group[i].GetComponent<PlayerState>().groupAIEnabled = true;
            }
            
            groupInfo.NetworkgroupAI = true;
        }
        else
        {
            for (int i = 0; i < groupInfo.group.Count; i++)
            {
                groupInfo.group[i].GetComponent<PlayerState>().groupAIEnabled = false;
            }
            
            groupInfo.NetworkgroupAI = false;
        }
    }
    /// <summary>
    /// Called on the server by AI logic and spawns a soldier group without using the human reserve
    /// or sending any refusal. Unlike CmdCreatGroup, it uses &lt; against the unit cap.
    /// </summary>
    public void AICreatGroup(Vector3 targetPos, int buildAmount, int[] buildings, float resistance, byte specificity, string secondaryTemp, byte aiBehaviour)
    {
        if (DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count < RulesMenu.singleton.maxUnitsAmount)
        {
            group = Instantiate(spawnAIGroup, targetPos, Quaternion.identity);
            NetworkServer.Spawn(group);

            aiGroup = group.GetComponent<AIGroup>();
            aiGroup.BuildingMessage(buildings, resistance, specificity, secondaryTemp, aiBehaviour);
            aiGroup.BuildAmount(buildAmount);
            aiGroup.isSoldier = true;
        }
    }
    /// <summary>
    /// Spawns one AI zombie group and uses one unit from the zombie reserve. When refused, it
    /// reports either an empty zombie reserve or the unit cap to the client owning this object.
    /// </summary>
    public void AICreatZbGroup(Vector3 targetPos, int buildAmount, int zombieHP, int zombieDamage, int zombieSpeed, byte specificity, int reward, int strength, int aggression, Quaternion startRotation, NetworkInstanceId playerNetId)
    {
        if (AISystem.aiSystemSript.aiMain.GetZombieTotalAmount > 0 && DataTemp.dataTemp.soldierPool.Count + DataTemp.dataTemp.zombiePool.Count < RulesMenu.singleton.maxUnitsAmount)
        {
            group = Instantiate(spawnAIGroup, targetPos, Quaternion.identity);
            NetworkServer.Spawn(group);

            aiGroup = group.GetComponent<AIGroup>();
            aiGroup.BuildAmount(buildAmount);
            aiGroup.isSoldier = false;
            
            aiGroup.SendZbSpawnData(0, zombieHP, zombieDamage, zombieSpeed, specificity, reward, strength, aggression, startRotation, playerNetId);

            AISystem.aiSystemSript.aiMain.SetZombieTotalAmount = AISystem.aiSystemSript.aiMain.GetZombieTotalAmount - 1;
        }
        else if (AISystem.aiSystemSript.aiMain.GetZombieTotalAmount <= 0)
        {
            CallRpcNoMoreUnitMsg(this.netId, false);
        }
        else
        {
            CallRpcUnitsReachedMaxMsg(this.netId);
        }
    }
    //-----------------------PLAYER
    [Command]
    public void CmdClientPlayerSyncPos(Vector3 pos)
    {
        // The reported position is kept even for blacklisted players, so Update still moves their
        // unit.
        unitPos = pos;
        
        if (!isInBlackList)
        {
            //speedHackCheck
            if (unitSyncScript && unitSyncScript.isPlayerObj && unitSyncScript.playerState && unitSyncScript.playerState.hp > 0)
            {
                // The first report after a window closes opens a new one: it records the position
                // and the time.
                if (speedCheckStartPos == Vector3.zero)
                {
                    speedCheckStartPos = pos;
                    speedCheckLastPos = pos;
                    speedCheckDistance = 0;

                    speedCheckLastTime = Time.time;
                }
                // Only x and z count, so height changes from jumping or falling do not add
                // distance.
                speedCheckDistance += Vector3.Distance(new Vector3(speedCheckLastPos.x, 0, speedCheckLastPos.z), new Vector3(pos.x, 0, pos.z));
                speedCheckLastPos = pos;
                
                // With a 40-unit threshold checked against time since the window opened: 40 units
                // covered in 3 s blacklists the connection, while 40 units in 8 s just closes the
                // window and starts a new one.
                if (speedCheckDistance >= 40)
                {
                    if (Time.time - speedCheckLastTime < 5)
                    {
                        DataTemp.dataTemp.AddToBlackList(netId);
                        speedCheckStartPos = Vector3.zero;
                        
                        isInBlackList = true;
                    }
                    else
                    {
                        speedCheckStartPos = Vector3.zero;
                    }
                }
            }
            else
            {
                // A dead or missing player unit closes the window, so respawn jumps are not
                // measured.
                speedCheckStartPos = Vector3.zero;
            }
        }
    }
    [Command]
    public void CmdClientPlayerSyncRot(Quaternion rot)
    {
        // Rotation is not checked; Update blends toward it each frame.
        unitRot = rot;
    }
    
    /// <summary>
    /// Animator state reported by the owning client. The commands below only store the values;
    /// Update copies them to the server unit's animator every frame.
    /// </summary>
    private float animLookDir = 0;
    private bool animWalk = false;
    private bool animWalkLeft = false;
    private bool animWalkRight = false;
    private bool animWalkBack = false;
    private bool animRun = false;
    private bool animAimming = false;
    private bool animMelee = false;
    
    //------------------------------Ani
    [Command]
    public void CmdClientPlayerSyncLD(float dir)
    {
        animLookDir = dir;
    }

    [Command]
    public void CmdClientPlayerSyncW(bool w)
    {
        animWalk = w;
    }

    [Command]
    public void CmdClientPlayerSyncWL(bool wL)
    {
        animWalkLeft = wL;
    }

    [Command]
    public void CmdClientPlayerSyncWR(bool wR)
    {
        animWalkRight = wR;
    }

    [Command]
    public void CmdClientPlayerSyncWB(bool wB)
    {
        animWalkBack = wB;
    }

    [Command]
    public void CmdClientPlayerSyncRun(bool rU)
    {
        animRun = rU;
    }

    [Command]
    public void CmdClientPlayerSyncAim(bool aim)
    {
        animAimming = aim;
    }

    [Command]
    public void CmdClientPlayerSyncMelee(bool mE)
    {
        animMelee = mE;
    }

    //----------------------------SyncTime
    [Command]
    public void CmdSendServerTime()
    {
        // Scheduled once a second on the host through OnStartLocalPlayer and pushes the countdown
        // to all clients.
        CallRpcServerTimeCallBack(CountDown.time, CountDown.totalTime);
    }
    [ClientRpc]
    void RpcServerTimeCallBack(int time, int totalTime)
    {
        // The host owns the countdown, so only remote clients copy the values.
        if (!isServer)
        {
            CountDown.time = time;
            CountDown.totalTime = totalTime;
        }
    }
    //----------------Grenade
    private int grenadeCdTime = 0;
    /// <summary>
    /// Spawns one networked grenade if this connection's cooldown is at zero, otherwise the request
    /// is dropped. "Frag" gives a Grenade; any other type string gives an Incendiary. The throw and
    /// camera data are assigned after Spawn and after the type RPC.
    /// </summary>
    [Command]
    public void CmdClientThrowGrenade(Vector3 startPos, Vector3 startRot, Vector3 cameraPos, Quaternion cameraRot, string grenadeType, NetworkInstanceId unitNetID)
    {
        if (grenadeCdTime == 0)
        {
            if (grenadeType == "Frag")
            {
                ObjectSync startGrenade = Instantiate(grenadeSync).GetComponent<ObjectSync>();
                NetworkServer.Spawn(startGrenade.gameObject);
                
                startGrenade.CallRpcReciveServerType(ObjectSync.ObjectType.Grenade, startPos);
                startGrenade.startPos = startPos;
                startGrenade.startRot = startRot;
                startGrenade.cameraPos = cameraPos;
                startGrenade.cameraRot = cameraRot;
                startGrenade.unitNetID = unitNetID;
            }
            else
            {
                ObjectSync startGrenade = Instantiate(grenadeSync).GetComponent<ObjectSync>();
                NetworkServer.Spawn(startGrenade.gameObject);
                
                startGrenade.CallRpcReciveServerType(ObjectSync.ObjectType.Incendiary, startPos);
                startGrenade.startPos = startPos;
                startGrenade.startRot = startRot;
                startGrenade.cameraPos = cameraPos;
                startGrenade.cameraRot = cameraRot;
                startGrenade.unitNetID = unitNetID;
            }

            // StartGrenadeCD lowers this by one each second, so the next throw is accepted about
            // 115 s later.
            grenadeCdTime = 115;
            
            // Cancelling first stops a second repeating timer from stacking on one left over from
            // an earlier throw.
            CancelInvoke("StartGrenadeCD");
            InvokeRepeating("StartGrenadeCD", 1, 1);
        }
    }
    /// <summary>
    /// Prefab spawned for each thrown grenade; its ObjectSync is told which grenade type it
    /// carries.
    /// </summary>
    public GameObject grenadeSync;
    //---------------------Record
    [Command]
    public void CmdSendPlayerInfoToServer(bool isCommander, string playerName, int deadTimes, int income)
    {
        // Fills the first free of the four slots held on networkCtrl. If all four are taken,
        // nothing is stored, but the current tables are still broadcast.
        for (int i = 0; i < networkCtrl.serverHavePlayer.Length; i++)
        {
            if (!networkCtrl.serverHavePlayer[i])
            {
                if (i == 0)
                {
                    networkCtrl.serverHavePlayer[i] = true;
                    networkCtrl.serverPlayerName[i] = playerName;
                    networkCtrl.serverDeadTimes[i] = deadTimes;
                    networkCtrl.serverIncome[i] = income;
                    break;
                }
                else
                {
                    networkCtrl.serverHavePlayer[i] = true;
                    networkCtrl.serverPlayerName[i] = playerName;
                    networkCtrl.serverDeadTimes[i] = deadTimes;
                    networkCtrl.serverIncome[i] = income;
                    break;
                }
            }
        }
        
        // Sends the whole table after every report, so the end screen on each client shows
        // everyone reported so far.
        CallRpcServerPlayerInfoCallBack(networkCtrl.serverPlayerName, networkCtrl.serverDeadTimes, networkCtrl.serverIncome);
    }
    //-----------------------------DAMAGE
    public void RecordDamageMsg(NetworkInstanceId damageNetID, NetworkInstanceId assistID, int reward, float damage, float stunTime, bool isKill, bool haveAssist, bool isHeadShoot, bool isSpecialZ)
    {
        // Damage and heal stats are recorded only while a wave is running.
        if (!WaveManager.waveManagerScript.waveStarted)
        {
            return;
        }
        
        // Stats are found by networkID; damage dealt by an ID with no entry is ignored.
        for (int i = 0; i < DataTemp.dataTemp.playerStats.Count; i++)
        {
            if (DataTemp.dataTemp.playerStats[i].networkID == damageNetID)
            {
                DataTemp.dataTemp.playerStats[i].damage += damage;
                DataTemp.dataTemp.playerStats[i].stun += stunTime;
                
                if (isHeadShoot)
                {
                    DataTemp.dataTemp.playerStats[i].headShot++;
                }

                if (isKill)
                {
                    DataTemp.dataTemp.playerStats[i].money += reward;
                    DataTemp.dataTemp.playerStats[i].kill++;
                    if (isSpecialZ)
                    {
                        DataTemp.dataTemp.playerStats[i].specialZombie++;
                    }

                    // The assister must differ from the killer and gets half the reward,
                    // truncated: a reward of 15 gives the killer 15 and the assister 7.
                    if (haveAssist && damageNetID != assistID)
                    {
                        for (int j = 0; j < DataTemp.dataTemp.playerStats.Count; j++)
                        {
                            if (DataTemp.dataTemp.playerStats[j].networkID == assistID)
                            {
                                DataTemp.dataTemp.playerStats[j].assist++;
                                DataTemp.dataTemp.playerStats[j].money += (int)(reward * 0.5f);
                            
                                break;
                            }
                        }
                    }
                }
                
                break;
            }
        }
    }
    //----------------Heal Record
    public void RecordHealData(NetworkInstanceId _networkID, int _heal)
    {
        // Adds healing to the healer's entry, found by network ID; unknown IDs are ignored.
        if (!WaveManager.waveManagerScript.waveStarted)
        {
            return;
        }
        
        for (int i = 0; i < DataTemp.dataTemp.playerStats.Count; i++)
        {
            if (DataTemp.dataTemp.playerStats[i].networkID == _networkID)
            {
                DataTemp.dataTemp.playerStats[i].heal += _heal;
                
                break;
            }
        }
    }
    //-------------Stats
    void SyncPlayerStats()
    {
        // Runs once a second on the host and sends a fresh snapshot of player stats to all
        // clients.
        List<DataTemp.PlayerStats> tmpList = new List<DataTemp.PlayerStats>();

        for (int i = 0; i < DataTemp.dataTemp.playerStats.Count; i++)
        {
            if (DataBase.dataBaseScript.gameServer)
            {
                // On a game-server instance the first entry is left out, so clients never see it.
                if (i != 0)
                {
                    tmpList.Add(DataTemp.dataTemp.playerStats[i]);
                }
            }
            else
            {
                tmpList.Add(DataTemp.dataTemp.playerStats[i]);
            }
        }
        
        // The host keeps the same filtered array it sends.
        DataTemp.dataTemp.playerStatsArray = tmpList.ToArray();
        
        CallRpcSyncPlayerStats(DataTemp.dataTemp.playerStatsArray);
    }
    /// <summary>
    /// Stores the snapshot and shows the local player's money in the score label taken from its own
    /// entry.
    /// </summary>
    [ClientRpc]
    void RpcSyncPlayerStats(DataTemp.PlayerStats[] _playerStatsArray)
    {
        DataTemp.dataTemp.playerStatsArray = _playerStatsArray;
        
        for(int i = 0;i < DataTemp.dataTemp.playerStatsArray.Length; i++)
        {
            if(DataTemp.dataTemp.playerStatsArray[i].networkID == networkCtrl.netId)
            {
                DataBase.dataBaseScript.moneyTemp = DataTemp.dataTemp.playerStatsArray[i].money;
                networkCtrl.scoreText.text = DataBase.dataBaseScript.moneyTemp.ToString();
            }
        }
    }
    //-----------GAME END
    [ClientRpc]
    public void RpcServerSendEndMsg(bool isVictory)
    {
        // isEnded makes the end sequence run once even if the RPC arrives repeatedly.
        if (!GameEnd.endScript.isEnded)
        {
            GameEnd.endScript.isEnded = true;        //cut loop
            GameEnd.endScript.isVictory = isVictory;
            GameEnd.endScript.SendPlayerInfo();
        }
    }
    /// <summary>
    /// Handles the table broadcast by CmdSendPlayerInfoToServer.
    /// </summary>
    [ClientRpc]
    void RpcServerPlayerInfoCallBack(string[] playerName, int[] deadTimes, int[] income)
    {
        GameEnd.endScript.ShowPlayersInfo(playerName, deadTimes, income);
    }
    //RPC------------------
    [ClientRpc]
    public void RpcSyncAISoldierAmount(int amount)
    {
        DataTemp.dataTemp.currentAISoldierAmount = amount;
    }
    [ClientRpc]
    public void RpcSyncWaveStartUI(int wave)
    {
        WaveManager.waveManagerScript.WaveStart(wave);
    }
    [ClientRpc]
    public void RpcSyncWaveCompleteUI(int value)
    {
        WaveManager.waveManagerScript.WaveComplete(value);
    }

    // Use this for initialization
    [HideInInspector]
    public Text scoreText;
    /// <summary>
    /// Runs on every copy of the player object. On the server it schedules the version check after
    /// 10 s and the MVP sync every second. Every copy creates the four-slot player tables and the
    /// loaded list, but the server commands write only to networkCtrl's copies.
    /// </summary>
    void Start()
    {
        if (isServer)
        {
            Invoke("CheckPlayerVerification", 10);
            InvokeRepeating("ServerSyncMvpTag", 1, 1);
        }

        // Looked up by absolute path, so the scene must contain /Player/Groups before any player
        // object starts.
        serverGroups = GameObject.Find("/Player/Groups").transform;
        
        serverHavePlayer = new bool[4];
        serverPlayerName = new string[4];
        serverDeadTimes = new int[4];
        serverIncome = new int[4];
        for (int i = 0; i < serverHavePlayer.Length; i++)
        {
            serverHavePlayer[i] = false;
        }
        
        loadedPlayersID = new List<NetworkInstanceId>();

        // Sized to the weapon count; AllReadyCheck writes into it by index.
        buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];
        
        if (isServer)
        {
            // Each player object on the server adds itself to DataTemp's controller list.
            DataTemp.dataTemp.netCtl.Add(this);
        }
        
        // Scheduled on every copy; AllReadyCheck itself returns early except on the local player.
        InvokeRepeating("AllReadyCheck", 0.1f, 0.5f);
    }
    /// <summary>
    /// Runs only for the object owned by this process. It sets networkCtrl and finds PlayerControl.
    /// On the host it also starts AI and every repeating server-wide sync; on a client it only
    /// marks PlayerControl as non-server. Both sides then send their version, ask for the current
    /// wave, and start the ready and loaded polling.
    /// </summary>
    public override void OnStartLocalPlayer()
    {
        if (isLocalPlayer)
        {
            // Must come first: most handlers and the steps below read networkCtrl.
            networkCtrl = this;
            netID = GetComponent<NetworkIdentity>().netId;

            playerControl = GameObject.Find("/Player").GetComponent<PlayerControl>();

            if (isServer)
            {
                playerControl.isServerCtrl = true;

                // Only the host sends the ready signal; clients wait for it in ServerReadyDetect.
                ServerReady();
                AISystem.aiSystemSript.aiMain.Inital();
                
                // Calling the Command on the host runs it directly on the server, so the countdown
                // is pushed to clients once a second.
                InvokeRepeating("CmdSendServerTime", 0.01f, 1);
                InvokeRepeating("ChangeUnitAmount", 0.1f, 1);
                
                InvokeRepeating("SyncPlayerStats", 1, 1);

                InvokeRepeating("SyncObstaclesStates", 1, 1);
                InvokeRepeating("SyncEvacuationObstaclesStates", 1, 1);
                InvokeRepeating("ReplaceError", 1, 1);
                
            }
            else
            {
                playerControl.isServerCtrl = false;
            }
            
            // Sent right away so the server has the client's version before
            // CheckPlayerVerification runs 10 s after Start.
            InitPlayerVerification();
            
            CallCmdGetCurrentWaveCount();
            
            // Both loops stop in ServerReadyDetect once the server's ready signal arrives.
            InvokeRepeating("ServerReadyDetect", 0.1f, 0.5f);
            InvokeRepeating("SendLoadedMsg", 0.1f, 0.5f);

            GameObject.Find("/Player/CountDown").GetComponent<CountDown>().Inital(isServer);

            // Soldier and commander players have their score label at different paths in the
            // scene.
            if (DataBase.Soldier)
            {
                scoreText = GameObject.Find("/Player/Canvas/SoldierUI/Score/Text").GetComponent<Text>();
            }
            else
            {
                scoreText = GameObject.Find("/Canvas/CommanderUI/Score/Text").GetComponent<Text>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only the server moves player-owned units from the reported data; the units' own sync
        // then carries the result to clients.
        if (isServer)
        {
            if (unitSyncScript)
            {
                if (unitSyncScript.isPlayerObj)
                {
                    if (unitSyncScript.obj && unitSyncScript.objTrans)
                    {
                        // Small gaps are smoothed, and gaps of 5 units or more snap at once, so a
                        // respawn or teleport is not seen as a slide.
                        if (Vector3.Distance(unitSyncScript.objTrans.position, unitPos) < 5)
                        {
                            // The factor Time.deltaTime * 10 closes about 17% of the gap per frame
                            // at 60 fps.
                            unitSyncScript.objTrans.position = Vector3.Lerp(unitSyncScript.objTrans.position, unitPos, Time.deltaTime * 10);
                        }
                        else
                        {
                            unitSyncScript.objTrans.position = unitPos;
                        }
                        // lookDirection is blended the same way; the boolean animator states are
                        // copied as reported.
                        unitSyncScript.objTrans.rotation = Quaternion.Lerp(unitSyncScript.objTrans.rotation, unitRot, Time.deltaTime * 10);

                        //anim
                        unitSyncScript.animator.SetFloat("lookDirection", Mathf.Lerp(unitSyncScript.animator.GetFloat("lookDirection"), animLookDir, Time.deltaTime * 10));
                        unitSyncScript.animator.SetBool("walk", animWalk);
                        unitSyncScript.animator.SetBool("walkLeft", animWalkLeft);
                        unitSyncScript.animator.SetBool("walkRight", animWalkRight);
                        unitSyncScript.animator.SetBool("walkBack", animWalkBack);
                        unitSyncScript.animator.SetBool("run", animRun);
                        unitSyncScript.animator.SetBool("aimming", animAimming);
                        unitSyncScript.animator.SetBool("melee", animMelee);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ticks once a second after a throw. The repeating call keeps running at zero until the next
    /// throw restarts it.
    /// </summary>
    void StartGrenadeCD()
    {
        if (grenadeCdTime > 0)
        {
            grenadeCdTime--;
        }
        else
        {
            grenadeCdTime = 0;
        }
    }

    //-----------------
    private void InitPlayerVerification()
    {
        // The client sends its own build version. The server keeps it in playerVerification for
        // the later check.
        playerVerification.version = DataBase.dataBaseScript.version;
        CallCmdSendPlayerVerificationToServer(playerVerification);
    }
    /// <summary>
    /// Runs on the server 10 s after Start for each player object. If no version arrived, the field
    /// keeps its default, which is compared like any other value.
    /// </summary>
    private void CheckPlayerVerification()
    {
        NetworkIdentity netIdentity = GetComponent<NetworkIdentity>();
        if (playerVerification.version != DataBase.dataBaseScript.version)
        {
            // Disconnects this player's client connection when its version differs from the
            // server's.
            netIdentity.connectionToClient.Disconnect();
        }
    }
    /// <summary>
    /// The server's copy of what the client reported, replaced by
    /// CmdSendPlayerVerificationToServer.
    /// </summary>
    private PlayerVerification playerVerification = new PlayerVerification();
    [Command]
    void CmdSendPlayerVerificationToServer(PlayerVerification _playerVerification)
    {
        playerVerification = _playerVerification;
    }

    /// <summary>
    /// Serializable so it can be sent as a Command argument.
    /// </summary>
    [Serializable]
    public class PlayerVerification
    {
        public string version = "1.0.0";
    }
    //chat
    [Command]
    public void CmdPlayerSendChatMessage(string _playerName, string _msg)
    {
        // Allows two messages per connection; each accepted message restarts a 10 s timer, and
        // only when it runs out does the count reset. A third message sent within 10 s of the
        // second is dropped.
        if (playerChatMsgAmount < 2)
        {
            CallRpcServerSyncChatMessage(_playerName, _msg);
            playerChatMsgAmount++;
            // Cancel before Invoke keeps a single pending reset, measured from the latest accepted
            // message.
            CancelInvoke("ResetPlayerChatMsgAmount");
            Invoke("ResetPlayerChatMsgAmount", 10);
        }
    }
    /// <summary>
    /// Shown on every client, including the sender's.
    /// </summary>
    [ClientRpc]
    public void RpcServerSyncChatMessage(string _playerName, string _msg)
    {
        ChatManager.singleton.ShowMessage(_playerName, _msg);
    }
    void ResetPlayerChatMsgAmount()
    {
        playerChatMsgAmount = 0;
    }
    /// <summary>
    /// Messages accepted in the current chat window; ResetPlayerChatMsgAmount clears it.
    /// </summary>
    private int playerChatMsgAmount = 0;
    
    /// <summary>
    /// Parallel four-slot tables indexed the same way; CmdSendPlayerInfoToServer fills slot i of
    /// each together, and serverHavePlayer marks taken slots.
    /// </summary>
    [HideInInspector]
    public int[] serverIncome;
    [HideInInspector]
    public int[] serverDeadTimes;
    
    [HideInInspector]
    public string[] serverPlayerName;
    [HideInInspector]
    public bool[] serverHavePlayer;
    
    [HideInInspector]
    public int loadedPlayerAmount;
    /// <summary>
    /// IDs of clients that have reported loading, kept on networkCtrl on the server and free of
    /// duplicates.
    /// </summary>
    private List<NetworkInstanceId> loadedPlayersID;
    /// <summary>
    /// Adds the ID to the server's list unless it is already there. For an empty list the ID is
    /// added first, then found by the loop, so it is not added twice.
    /// </summary>
    [Command]
    public void CmdSendLoadedMsg(NetworkInstanceId netID)
    {
        bool isInliner = false;
        if (networkCtrl.loadedPlayersID.Count == 0)
        {
            networkCtrl.loadedPlayersID.Add(netID);
        }
        
        for (int i = 0; i < networkCtrl.loadedPlayersID.Count; i++)
        {
            if (netID == networkCtrl.loadedPlayersID[i])
            {
                isInliner = true;
                break;
            }
        }

        if (!isInliner)
        {
            networkCtrl.loadedPlayersID.Add(netID);
        }
    }
    /// <summary>
    /// Sent every 0.5 s until the server is ready; repeats are absorbed by the duplicate check.
    /// </summary>
    private void SendLoadedMsg()
    {
        CallCmdSendLoadedMsg(networkCtrl.netId);
    }
    #region PLAYER DATA
    [Command]
    private void CmdCreatPlayerID()
    {
        // The ID comes from the object the Command runs on, not from client data.
        DataTemp.dataTemp.CreatPlayerID(netId);
    }

    [Command]
    private void CmdCreatPlayerStats(string _playerName)
    {
        DataTemp.dataTemp.CreatPlayerStats(netId, _playerName);
    }
    //---------
    [Command]
    public void CmdSetPlayerPosition(NetworkInstanceId playerID, Vector3 playerPos)
    {
        // Stores a camera position under whatever player ID the client supplies.
        DataTemp.dataTemp.SetPlayerCameraPos(playerID, playerPos);
    }
    #endregion
    /// <summary>
    /// Applies the rules on every receiver, the host included.
    /// </summary>
    [ClientRpc]
    public void RpcSyncRulesData(bool _infection, byte _timeover, bool _showHp, int _weightGrow)
    {
        RulesMenu.singleton.infection = _infection;
        RulesMenu.singleton.timeover = _timeover;
        RulesMenu.singleton.showHp = _showHp;
        RulesMenu.singleton.weightGrow = _weightGrow;
    }
    #region SYNC UNITS
    /// <summary>
    /// Sends totals of units on the field plus those still in reserve. For example, 6 soldiers out
    /// and 14 in reserve show as 20.
    /// </summary>
    void ChangeUnitAmount()
    {
        CallRpcSyncUnitsAmount(DataTemp.dataTemp.soldierPool.Count + AISystem.aiSystemSript.aiMain.GetHumanTotalAmount, DataTemp.dataTemp.zombiePool.Count + AISystem.aiSystemSript.aiMain.GetZombieTotalAmount);
    }
    [ClientRpc]
    void RpcSyncUnitsAmount(int huAmount, int zbAmount)
    {
        PlayerControl.singleton.ChangeUnitsAmountUI(huAmount, zbAmount);
    }
    #endregion
    
    #region SpawnRequest
    /// <summary>
    /// Allows a soldier spawn only when the human reserve is not empty and no AI replacement is
    /// pending. The answer goes to all clients, and only the requester acts on it.
    /// </summary>
    [Command]
    public void CmdPlayerSpawnSoldierRequest()
    {
        if (AISystem.aiSystemSript.aiMain.GetHumanTotalAmount > 0)
        {
            if (DataTemp.dataTemp.replacingController != null)
            {
                CallRpcPlayerSpawnSoldierRequestCallback(false, netId);
            }
            else
            {
                CallRpcPlayerSpawnSoldierRequestCallback(true, netId);
            }
        }
        else
        {
            CallRpcPlayerSpawnSoldierRequestCallback(false, netId);
        }
    }
    [ClientRpc]
    public void RpcPlayerSpawnSoldierRequestCallback(bool allow, NetworkInstanceId instanceId)
    {
        // Every client gets the answer; only the one whose local netId matches spawns, passing
        // whether the request was allowed.
        if (instanceId == networkCtrl.netId)
        {
            if (allow)
            {
                PlayerControl.singleton.SpawnPlayerCtlUnit(true);
            }
            else
            {
                PlayerControl.singleton.SpawnPlayerCtlUnit(false);
            }
        }
    }
    [ClientRpc]
    public void RpcUnitsReachedMaxMsg(NetworkInstanceId instanceId)
    {
        // Like the other targeted messages, only the client that made the request shows it.
        if (instanceId == networkCtrl.netId)
        {
            PlayerControl.singleton.UnitsReachedMaxMsg();
        }
    }
    [ClientRpc]
    public void RpcNoMoreUnitMsg(NetworkInstanceId instanceId, bool isHuman)
    {
        if (instanceId == networkCtrl.netId)
        {
            PlayerControl.singleton.NoMoreUnitMsg(isHuman);
        }
    }
    #endregion
    
    [Command]
    public void CmdPlayerSwitchWeapon(byte weaponType)
    {
        // Stores the selection on the server unit and sends it to clients.
        if (unitSyncScript)
        {
            unitSyncScript.currentGun = weaponType;
            unitSyncScript.CallRpcSyncCurrentSelectGun(weaponType);
        }
    }
    [Command]
    public void CmdReplaceWeapon(string _replaceTarget)
    {
        // Refused while the current standard gun is being destroyed, so a swap cannot overlap one
        // still in progress.
        if (unitSyncScript && unitSyncScript.playerState.gunStandard)
        {
            if (!unitSyncScript.playerState.gunStandard.GetDestroying)
            {
                unitSyncScript.CallRpcReplaceWeapon(_replaceTarget);
            }
        }
    }
    //---------------
    [ClientRpc]
    public void RpcCreatInfectionEffect(Vector3 pos)
    {
        // Takes pooled objects by path; both pools must exist in the scene on every client.
        GameObject transRed = GameObject.Find("/ObjectPool/TranslatingRed").GetComponent<ObjectPool>().GetObject();
        transRed.transform.position = pos;
        transRed.SetActive(true);
            
        GameObject hudead = GameObject.Find("/ObjectPool/HuDeadSound").GetComponent<ObjectPool>().GetObject();
        hudead.transform.position = pos;
        hudead.SetActive(true);
    }
    //--------------
    [ClientRpc]
    public void RpcSyncObstaclesStates(bool isActive)
    {
        // The host owns the obstacle state, so it ignores its own broadcast.
        if (isServer)
        {
            return;
        }

        // Toggles only on change, so the once-a-second broadcast does not re-run activation on
        // clients already in sync.
        if (ObstaclesManager.singleton.GetActive != isActive)
        {
            if (isActive)
            {
                ObstaclesManager.singleton.ActiveObstacles();
            }
            else
            {
                ObstaclesManager.singleton.InactiveObstacles();
            }
        }
    }
    /// <summary>
    /// Broadcast each second from the host, and only when an obstacle manager exists in the scene.
    /// </summary>
    void SyncObstaclesStates()
    {
        if (ObstaclesManager.singleton)
        {
            CallRpcSyncObstaclesStates(ObstaclesManager.singleton.GetActive);
        }
    }
    //---------------------
    [ClientRpc]
    public void RpcSyncEvacuationObstaclesStates(bool isActive)
    {
        // Same pattern as obstacles: the host skips and clients toggle only when their state
        // differs.
        if (isServer)
        {
            return;
        }

        if (EvacuationManager.singleton.GetActive != isActive)
        {
            if (isActive)
            {
                EvacuationManager.singleton.ActiveObstacles();
            }
            else
            {
                EvacuationManager.singleton.InactiveObstacles();
            }
        }
    }
    void SyncEvacuationObstaclesStates()
    {
        if (EvacuationManager.singleton)
        {
            CallRpcSyncEvacuationObstaclesStates(EvacuationManager.singleton.GetActive);
        }
    }
    /// <summary>
    /// Counters for CmdSpeedHackCheck: messages in the current window and the time the window
    /// started.
    /// </summary>
    private int speedHackMsgAmount = 0;
    private float speedHackLastTime = 0f;
    /// <summary>
    /// Time the current position-based speed window opened, set only when the window opens.
    /// </summary>
    private float speedCheckLastTime;
    /// <summary>
    /// Counts speed reports from the client. The first 25 reports fill a window; the 26th closes
    /// it, and the connection is blacklisted if that came within 20 s of the window's start. A new
    /// window then starts at that moment. For example, 26 reports within 15 s blacklist the player,
    /// while 26 within 30 s do not.
    /// </summary>
    [Command]
    public void CmdSpeedHackCheck(NetworkInstanceId _netID)
    {
        if (speedHackMsgAmount < 25)
        {
            if (speedHackLastTime == 0f)
            {
                speedHackLastTime = Time.realtimeSinceStartup;
            }
            speedHackMsgAmount++;
        }
        else
        {
            if (Time.realtimeSinceStartup - speedHackLastTime <= 20)
            {
                DataTemp.dataTemp.AddToBlackList(netId);
            }
            speedHackMsgAmount = 0;
            speedHackLastTime = Time.realtimeSinceStartup;
        }
    }
    #region RECORD BOARD
    [ClientRpc]
    public void RpcSyncRecordBoardInfo(bool _allowChangeRules, int _gameMode, int _gameDifficulty, int _gameMap, int _wavesVictory)
    {
        // The host already holds these settings, so only remote clients copy them.
        if (!isServer)
        {
            DataBase.dataBaseScript.allowChangeRules = _allowChangeRules;
            DataBase.dataBaseScript.gameMode = _gameMode;
            DataBase.dataBaseScript.gameDifficulty = _gameDifficulty;
            DataBase.dataBaseScript.gameMap = _gameMap;
            WaveManager.waveManagerScript.wavesVictory = _wavesVictory;
        }
    }
    #endregion
    #region RESPWAN
    [Command]
    private void CmdGetCurrentWaveCount()
    {
        // Replies after a 2 s delay instead of at once.
        StartCoroutine(SetCurrentWaveDeley());
    }

    [ClientRpc]
    private void RpcSendCurrentWaveCount(NetworkInstanceId clientID, int _waveCurrent)
    {
        // The wave count goes only to the client that asked.
        if (networkCtrl.netId == clientID)
        {
            WaveManager.waveManagerScript.wavesCurrent = _waveCurrent;
        }
    }
    
    private System.Collections.IEnumerator SetCurrentWaveDeley()
    {
        yield return new WaitForSeconds(2);
        // netId here is the requesting player's object, so the reply is tagged for that client.
        CallRpcSendCurrentWaveCount(netId, WaveManager.waveManagerScript.wavesCurrent);
    }
    #endregion

    [ClientRpc]
    public void RpcServerSendGameOverMsg()
    {
        // Sets the flag on the local player whichever player object receives the RPC.
        networkCtrl.GameOverMsg = true;
    }

    private bool gameOverMsg = false;

    public bool GameOverMsg
    {
        get { return gameOverMsg; }
        set { gameOverMsg = value; }
    }
    
    [ClientRpc]
    public void RpcEnableNukeEffectUI()
    {
        // Both singletons are checked because either may be absent on a receiver.
        if (PlayerControl.singleton)
        {
            PlayerControl.singleton.EnableNukeEffectUI();
        }
        if (SoundEffects.singleton)
        {
            SoundEffects.singleton.PlaySoundEffect("nuke");
        }
    }
    [Command]
    public void CmdGetSoldierPosition(NetworkInstanceId _netID)
    {
        // Answers with the first soldier's position; with no soldiers there is no reply.
        if (DataTemp.dataTemp.soldierPool.Count > 0)
        {
            CallRpcSendSoldierPosition(_netID, DataTemp.dataTemp.soldierPool[0].transform.position);
        }
    }
    [ClientRpc]
    private void RpcSendSoldierPosition(NetworkInstanceId _netID, Vector3 _pos)
    {
        // Only the client that asked moves its observer view.
        if (networkCtrl && _netID == networkCtrl.netId)
        {
            PlayerControl.singleton.ResetObserverPosition(_pos);
        }
    }
    [Command]
    public void CmdMvpPlaceObstacle(NetworkInstanceId _netID, Vector3 _pos, Quaternion _rot)
    {
        // Only the current MVP may place an obstacle, and each connection then waits 55 s before
        // the next.
        if (!obstacleCD && isMVP)
        {
            GameObject obstacle = Instantiate(obstacleSync, _pos, _rot);
            NetworkServer.Spawn(obstacle);
            obstacle.GetComponent<ObstacleSync>().SendObstacleInfo(-1, _pos, _rot);
            
            obstacleCD = true;
            Invoke("MvpObstacleCD", 55);
            
            if (DataTemp.dataTemp)
            {
                // Called after every obstacle placement.
                DataTemp.dataTemp.PauseBugPosCheck();
            }
        }
    }
    public GameObject obstacleSync;
    private bool obstacleCD = false;
    private void MvpObstacleCD()
    {
        obstacleCD = false;
    }
    //MVP
    [HideInInspector]
    public bool isMVP = false;
    /// <summary>
    /// The server copies the MVP from DataTemp once a second; clients get it through RpcSyncMvpTag.
    /// </summary>
    [HideInInspector]
    public NetworkInstanceId mvpID;
    /// <summary>
    /// Runs every second on the server for each player object, setting isMVP when DataTemp's MVP is
    /// this object, and pushing both values to clients.
    /// </summary>
    private void ServerSyncMvpTag()
    {
        if (DataTemp.dataTemp)
        {
            if (DataTemp.dataTemp.mvpNetID == this.netId)
            {
                isMVP = true;
            }
            else
            {
                isMVP = false;
            }
            
            mvpID = DataTemp.dataTemp.mvpNetID;
            CallRpcSyncMvpTag(isMVP, mvpID);
        }
    }
    [ClientRpc]
    void RpcSyncMvpTag(bool _isMVP, NetworkInstanceId _mvpID)
    {
        // The server already set these values, so only clients take them from the RPC.
        if (!isServer)
        {
            isMVP = _isMVP;
            mvpID = _mvpID;
        }
    }
    //----------------WEIGHT
    void WeightHackCheck(string primaryName, string secondaryName, float resistance, int perkFactor)
    {
        // Adds the weight of each named gun found in the weapon list. If both names are the same
        // weapon, the two tests match on the same entry and it counts twice.
        int weight = 0;
        for (int i = 0; i < WeaponsManager.weaponsManagerScript.weapons.Length; i++)
        {
            if (WeaponsManager.weaponsManagerScript.weapons[i].name == primaryName)
            {
                Guns gun = WeaponsManager.weaponsManagerScript.weapons[i].GetComponent<Guns>();
                weight += gun.weight;
            }
            if (WeaponsManager.weaponsManagerScript.weapons[i].name == secondaryName)
            {
                Guns gun = WeaponsManager.weaponsManagerScript.weapons[i].GetComponent<Guns>();
                weight += gun.weight;
            }
        }
        // The limit starts at 10 and grows by weightGrow each wave. Guns weighing 3 and 2,
        // resistance 0.4 (rounded to 4) and perk factor 1 total 10; at wave 2 with weightGrow 1
        // the limit is 12, so the loadout passes.
        if (weight + Mathf.RoundToInt(resistance * 10f) + perkFactor > 10 + WaveManager.waveManagerScript.wavesCurrent * RulesMenu.singleton.weightGrow)
        {
            DataTemp.dataTemp.AddToBlackList(netId);
        }
    }
    

    /// <summary>
    /// Public entry points that other scripts call; each one forwards its arguments unchanged to
    /// the matching Command.
    /// </summary>
    public void CallCmdClientChangeGroupAI(string groupName, bool isOn)
    {
        CmdClientChangeGroupAI(groupName, isOn);
    }

    public void CallCmdClientPlayerFire(Vector3 cameraPos1, Vector3 cameraPos2, float shakeValue, byte roundType, NetworkInstanceId clientHitNetId, Vector3 clientHitLocalPoint)
    {
        CmdClientPlayerFire(cameraPos1, cameraPos2, shakeValue, roundType, clientHitNetId, clientHitLocalPoint);
    }

    public void CallCmdClientPlayerMelee()
    {
        CmdClientPlayerMelee();
    }

    public void CallCmdClientPlayerReload()
    {
        CmdClientPlayerReload();
    }

    public void CallCmdClientPlayerSyncAim(bool aim)
    {
        CmdClientPlayerSyncAim(aim);
    }

    public void CallCmdClientPlayerSyncLD(float dir)
    {
        CmdClientPlayerSyncLD(dir);
    }

    public void CallCmdClientPlayerSyncMelee(bool mE)
    {
        CmdClientPlayerSyncMelee(mE);
    }

    public void CallCmdClientPlayerSyncPos(Vector3 pos)
    {
        CmdClientPlayerSyncPos(pos);
    }

    public void CallCmdClientPlayerSyncRot(Quaternion rot)
    {
        CmdClientPlayerSyncRot(rot);
    }

    public void CallCmdClientPlayerSyncRun(bool rU)
    {
        CmdClientPlayerSyncRun(rU);
    }

    public void CallCmdClientPlayerSyncW(bool w)
    {
        CmdClientPlayerSyncW(w);
    }

    public void CallCmdClientPlayerSyncWB(bool wB)
    {
        CmdClientPlayerSyncWB(wB);
    }

    public void CallCmdClientPlayerSyncWL(bool wL)
    {
        CmdClientPlayerSyncWL(wL);
    }

    public void CallCmdClientPlayerSyncWR(bool wR)
    {
        CmdClientPlayerSyncWR(wR);
    }

    public void CallCmdClientThrowGrenade(Vector3 startPos, Vector3 startRot, Vector3 cameraPos, Quaternion cameraRot, string grenadeType, NetworkInstanceId unitNetID)
    {
        CmdClientThrowGrenade(startPos, startRot, cameraPos, cameraRot, grenadeType, unitNetID);
    }

    public void CallCmdCreatGroup(Vector3 targetPos, int buildAmount, int[] buildings, byte controller, float resistance, byte specificity, string secondaryTemp)
    {
        CmdCreatGroup(targetPos, buildAmount, buildings, controller, resistance, specificity, secondaryTemp);
    }

    public void CallCmdCreatPlayerID()
    {
        CmdCreatPlayerID();
    }

    public void CallCmdCreatPlayerStats(string _playerName)
    {
        CmdCreatPlayerStats(_playerName);
    }

    public void CallCmdGetCurrentWaveCount()
    {
        CmdGetCurrentWaveCount();
    }

    public void CallCmdGetSoldierPosition(NetworkInstanceId _netID)
    {
        CmdGetSoldierPosition(_netID);
    }

    public void CallCmdMoveGroup(string groupName, Vector3 groupTargetPos)
    {
        CmdMoveGroup(groupName, groupTargetPos);
    }

    public void CallCmdMvpPlaceObstacle(NetworkInstanceId _netID, Vector3 _pos, Quaternion _rot)
    {
        CmdMvpPlaceObstacle(_netID, _pos, _rot);
    }

    public void CallCmdPlayerReplaceAIRequest(NetworkInstanceId networkID)
    {
        CmdPlayerReplaceAIRequest(networkID);
    }

    public void CallCmdPlayerReplaceZombieRequest(NetworkInstanceId networkID)
    {
        CmdPlayerReplaceZombieRequest(networkID);
    }

    public void CallCmdPlayerSendChatMessage(string _playerName, string _msg)
    {
        CmdPlayerSendChatMessage(_playerName, _msg);
    }

    public void CallCmdPlayerSetZombieAttack()
    {
        CmdPlayerSetZombieAttack();
    }

    public void CallCmdPlayerSetZombieSpit(Vector3 _spitTargetPos)
    {
        CmdPlayerSetZombieSpit(_spitTargetPos);
    }

    public void CallCmdPlayerSetZombieTargetPos(Vector3 _playerCtlTargetPos)
    {
        CmdPlayerSetZombieTargetPos(_playerCtlTargetPos);
    }

    public void CallCmdPlayerSpawnSoldierRequest()
    {
        CmdPlayerSpawnSoldierRequest();
    }

    public void CallCmdPlayerSwitchWeapon(byte weaponType)
    {
        CmdPlayerSwitchWeapon(weaponType);
    }

    public void CallCmdReplaceWeapon(string _replaceTarget)
    {
        CmdReplaceWeapon(_replaceTarget);
    }

    public void CallCmdSendLoadedMsg(NetworkInstanceId netID)
    {
        CmdSendLoadedMsg(netID);
    }

    public void CallCmdSendPlayerVerificationToServer(PlayerVerification _playerVerification)
    {
        CmdSendPlayerVerificationToServer(_playerVerification);
    }

    public void CallCmdSetPlayerPosition(NetworkInstanceId playerID, Vector3 playerPos)
    {
        CmdSetPlayerPosition(playerID, playerPos);
    }

    public void CallCmdSpeedHackCheck(NetworkInstanceId _netID)
    {
        CmdSpeedHackCheck(_netID);
    }

    public void CallCmdStartTpsPlayer(string selectedGun, string secondaryGun, Vector3 spawnPos, string playerName, float _resistance, byte _specificity, int _perkFactor)
    {
        CmdStartTpsPlayer(selectedGun, secondaryGun, spawnPos, playerName, _resistance, _specificity, _perkFactor);
    }

    /// <summary>
    /// Each CallRpc method hands a closure over its arguments to SendRPCInternal to invoke the
    /// matching ClientRpc handler.
    /// </summary>
    public void CallRpcCreatInfectionEffect(Vector3 pos)
    {
        SendRPCInternal(() => RpcCreatInfectionEffect(pos));
    }

    public void CallRpcNoMoreUnitMsg(NetworkInstanceId instanceId, bool isHuman)
    {
        SendRPCInternal(() => RpcNoMoreUnitMsg(instanceId, isHuman));
    }

    public void CallRpcPlayerSpawnSoldierRequestCallback(bool allow, NetworkInstanceId instanceId)
    {
        SendRPCInternal(() => RpcPlayerSpawnSoldierRequestCallback(allow, instanceId));
    }

    public void CallRpcSendCurrentWaveCount(NetworkInstanceId clientID, int _waveCurrent)
    {
        SendRPCInternal(() => RpcSendCurrentWaveCount(clientID, _waveCurrent));
    }

    public void CallRpcSendSoldierPosition(NetworkInstanceId _netID, Vector3 _pos)
    {
        SendRPCInternal(() => RpcSendSoldierPosition(_netID, _pos));
    }

    public void CallRpcServerAlready()
    {
        SendRPCInternal(() => RpcServerAlready());
    }

    public void CallRpcServerPlayerInfoCallBack(string[] playerName, int[] deadTimes, int[] income)
    {
        // The three arrays are written in order and read back in the same order; the handler
        // receives the values as read from the written bytes, not the arrays passed in.
        NetworkWriter writer = new NetworkWriter();
        Unity.GeneratedNetworkCode._WriteArrayString_None(writer, playerName);
        Unity.GeneratedNetworkCode._WriteArrayInt32_None(writer, deadTimes);
        Unity.GeneratedNetworkCode._WriteArrayInt32_None(writer, income);
        NetworkReader reader = new NetworkReader(writer.ToArray());
        SendRPCInternal(() => RpcServerPlayerInfoCallBack(Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader)));
    }

    public void CallRpcServerReplaceAICallback(NetworkInstanceId networkID, Vector3 startPos, float resistance, byte specificity, string primaryW, string secondaryW)
    {
        SendRPCInternal(() => RpcServerReplaceAICallback(networkID, startPos, resistance, specificity, primaryW, secondaryW));
    }

    public void CallRpcServerSendGameOverMsg()
    {
        SendRPCInternal(() => RpcServerSendGameOverMsg());
    }

    public void CallRpcServerSyncChatMessage(string _playerName, string _msg)
    {
        SendRPCInternal(() => RpcServerSyncChatMessage(_playerName, _msg));
    }

    public void CallRpcServerTimeCallBack(int time, int totalTime)
    {
        SendRPCInternal(() => RpcServerTimeCallBack(time, totalTime));
    }

    public void CallRpcSyncAISoldierAmount(int amount)
    {
        SendRPCInternal(() => RpcSyncAISoldierAmount(amount));
    }

    public void CallRpcSyncEvacuationObstaclesStates(bool isActive)
    {
        SendRPCInternal(() => RpcSyncEvacuationObstaclesStates(isActive));
    }

    public void CallRpcSyncMvpTag(bool _isMVP, NetworkInstanceId _mvpID)
    {
        SendRPCInternal(() => RpcSyncMvpTag(_isMVP, _mvpID));
    }

    public void CallRpcSyncObstaclesStates(bool isActive)
    {
        SendRPCInternal(() => RpcSyncObstaclesStates(isActive));
    }

    public void CallRpcSyncPlayerStats(DataTemp.PlayerStats[] _playerStatsArray)
    {
        NetworkWriter writer = new NetworkWriter();
        // The stats array goes through the same write-then-read step before the handler receives
        // it.
        Unity.GeneratedNetworkCode._WriteArrayPlayerStats_None(writer, _playerStatsArray);
        SendRPCInternal(() => RpcSyncPlayerStats(Unity.GeneratedNetworkCode._ReadArrayPlayerStats_None(new NetworkReader(writer.ToArray()))));
    }

    public void CallRpcSyncRecordBoardInfo(bool _allowChangeRules, int _gameMode, int _gameDifficulty, int _gameMap, int _wavesVictory)
    {
        SendRPCInternal(() => RpcSyncRecordBoardInfo(_allowChangeRules, _gameMode, _gameDifficulty, _gameMap, _wavesVictory));
    }

    public void CallRpcSyncRulesData(bool _infection, byte _timeover, bool _showHp, int _weightGrow)
    {
        SendRPCInternal(() => RpcSyncRulesData(_infection, _timeover, _showHp, _weightGrow));
    }

    public void CallRpcSyncUnitsAmount(int huAmount, int zbAmount)
    {
        SendRPCInternal(() => RpcSyncUnitsAmount(huAmount, zbAmount));
    }

    public void CallRpcSyncWaveCompleteUI(int value)
    {
        SendRPCInternal(() => RpcSyncWaveCompleteUI(value));
    }

    public void CallRpcSyncWaveStartUI(int wave)
    {
        SendRPCInternal(() => RpcSyncWaveStartUI(wave));
    }

    public void CallRpcUnitsReachedMaxMsg(NetworkInstanceId instanceId)
    {
        SendRPCInternal(() => RpcUnitsReachedMaxMsg(instanceId));
    }
}
