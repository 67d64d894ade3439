/*
 * Keeps a four-slot lobby in sync between each networked player and a shared server-side table in
 * ServerLobbyData. At start the local player asks the server for the first free slot through
 * CmdInital, and later slot clicks go through LobbyPlayerChangeState to CmdHavePlayerSync. Each
 * request sets waitingServer and is answered by a ClientRpc that sets serverRespond; Update
 * consumes that reply and calls StateInital or StateChange. Those methods send the player's name
 * for the new slot, blank the old one and set the role flags in DataBase. Every 0.5 seconds
 * CmdGetServerLobbyData copies the server table into SyncVars, and Update copies them into the
 * slot UI each frame; on the host, ServerReadyCheck polls for readiness and then starts the game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Slot numbers 0 to 3 map to the numbered fields here and in ServerLobbyData (slot 0 to the fields
/// ending in 1, and so on), so every per-slot switch handles only four cases.
/// </summary>
public class LobbyPlayer : NetworkLobbyPlayer
{
    /// <summary>
    /// Lobby setup runs only when a root object named StartMenu exists; otherwise isLobbyScene
    /// stays false and Update does nothing.
    /// </summary>
    void Start()
    {
        // Keeps this object alive across scene loads, which is why Update and ServerLobbyDataSync
        // must notice when startMenu is gone.
        DontDestroyOnLoad(gameObject);

        if (GameObject.Find("/StartMenu") != null)
        {
            isLobbyScene = true;

            startMenu = GameObject.Find("/StartMenu").GetComponent<StartMenu>();

            // Everything below applies to the local player only; the other players' copies on this
            // machine only receive RPCs and SyncVars.
            if (isLocalPlayer)
            {

                if (!isServer)
                {
                    //是客户端则直接准备
                    SendReadyToBeginMessage();

                    LobbyManager.s_Singleton.isServer = false;
                }
                else
                {
                    //是服务器端则进行检查
                    InvokeRepeating("ServerReadyCheck", 0.01f, 0.1f);

                    LobbyManager.s_Singleton.isServer = true;
                }

                // Requests an immediate copy of the slot table instead of waiting for the first
                // 0.5 second poll.
                CmdGetServerLobbyData();

                // Both arrays have four entries, so the loop below throws if StartMenu has more
                // than four slot objects; each slot needs a PlayerUIState and a child named Text.
                playerUIState = new PlayerUIState[4];
                playerUIName = new Text[4];
                for (int i = 0; i < startMenu.player.Length; i++)
                {
                    playerUIState[i] = startMenu.player[i].GetComponent<PlayerUIState>();
                    playerUIName[i] = startMenu.player[i].transform.Find("Text").GetComponent<Text>();
                }

                // The slot claim is sent 0.3 seconds later; until its reply arrives, waitingServer
                // stays true and clicks are ignored.
                StartCoroutine(InitalDelay());

                InvokeRepeating("ServerLobbyDataSync", 0.1f, 0.5f);
            }
        }

    }

    /// <summary>
    /// Each frame, for the local player in the lobby, this pushes the synced slot data to the UI
    /// and then consumes at most one server reply.
    /// </summary>
    void Update()
    {
        // Unity reports a destroyed StartMenu as null, so this turns off the lobby work once the
        // menu object is gone.
        if (startMenu == null)
        {
            isLobbyScene = false;
        }

        if (isLobbyScene == true && isLocalPlayer == true)
        {
            for (int i = 0; i < startMenu.player.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            playerUIState[i].havePlayer = havePlayerSync1;
                            playerUIName[i].text = playerNameSync1;
                            break;
                        }
                    case 1:
                        {
                            playerUIState[i].havePlayer = havePlayerSync2;
                            playerUIName[i].text = playerNameSync2;
                            break;
                        }
                    case 2:
                        {
                            playerUIState[i].havePlayer = havePlayerSync3;
                            playerUIName[i].text = playerNameSync3;
                            break;
                        }
                    case 3:
                        {
                            playerUIState[i].havePlayer = havePlayerSync4;
                            playerUIName[i].text = playerNameSync4;
                            break;
                        }
                }
            }

            // A reply only counts while a request is outstanding; both flags are cleared
            // afterwards so the same reply is not handled twice.
            if (waitingServer == true && serverRespond == true)
            {
                // The first reply is always the CmdInital answer, because waitingServer starts
                // true and blocks clicks until then; it applies the slot the server chose.
                if (initalizing == true)
                {
                    StateInital(initalState);

                    initalizing = false;
                }
                else if (serverPermit == true)
                {
                    // Applied only when the server granted the slot; a refusal falls through,
                    // clears the flags, drops clickState and leaves the player in the previous
                    // slot.
                    StateChange(clickState, stateMark, lastStateMark);
                }

                waitingServer = false;

                serverRespond = false;
            }
        }
    }

    /// <summary>
    /// Called every 0.5 seconds from Start; it stops fetching once the lobby menu is gone, though
    /// the repeat itself keeps running.
    /// </summary>
    private void ServerLobbyDataSync()
    {
        if (startMenu == null)
        {
            isLobbyScene = false;
        }

        if (isLobbyScene == true)
        {
            CmdGetServerLobbyData();
        }
    }

    /// <summary>
    /// Handles a click on a slot object. The slot is found by matching names against
    /// startMenu.player, and an unmatched name falls back to index 0. Example: a player in slot 2
    /// clicks slot 0, giving curID 0, lstID 2 and CmdHavePlayerSync(0, 2, true).
    /// </summary>
    public void LobbyPlayerChangeState(GameObject state)
    {
        // Only one request may be pending. This also blocks clicks until the initial claim is
        // answered, which is what makes lastState non-null below.
        if (waitingServer == true)
        {
            return;
        }

        if (isLocalPlayer)
        {
            int curID = 0;
            int lstID = 0;

            for (int i = 0; i < startMenu.player.Length; i++)
            {
                if (state.name == startMenu.player[i].name)
                {
                    curID = i;
                }
            }

            for (int j = 0; j < startMenu.player.Length; j++)
            {
                if (lastState.name == startMenu.player[j].name)
                {
                    lstID = j;
                }
            }

            // Clicking the slot already held sends nothing.
            if (state.name != lastState.name)
            {
                // These values are kept for StateChange, which runs from Update once
                // RpcChangeServerCallback has answered.
                waitingServer = true;

                clickState = state;

                stateMark = curID;

                lastStateMark = lstID;

                CmdHavePlayerSync(curID, lstID, true);
            }
        }
    }

    /// <summary>
    /// Applies the slot claimed at start. It sends this player's name for slot i and sets the
    /// DataBase role flags from the slot's PlayerUIState. A commander slot gives Commander when
    /// human is set and CommanderZom otherwise; any other slot gives Soldier.
    /// </summary>
    private void StateInital(int i)
    {
        if (startMenu.player[i].GetComponent<PlayerUIState>().commander == true)
        {
            // Both language branches send the same text; with a language value other than 0 or 1,
            // no name is sent, but the role flags are still set.
            if (DataBase.dataBaseScript.language == 0)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }

            if (startMenu.player[i].GetComponent<PlayerUIState>().human == true)
            {
                DataBase.Commander = true;
                DataBase.CommanderZom = false;
                DataBase.Soldier = false;
            }
            else
            {
                DataBase.Commander = false;
                DataBase.CommanderZom = true;
                DataBase.Soldier = false;
            }
        }
        else
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }

            DataBase.Commander = false;
            DataBase.CommanderZom = false;
            DataBase.Soldier = true;
        }

        // Recording the slot here lets later clicks compute lstID and lets StateChange free it.
        lastState = startMenu.player[i];
    }

    /// <summary>
    /// Applies a granted move from slot j to slot i. It names slot i and sets the role flags as
    /// StateInital does, then writes the localized empty label to slot j and asks the server to
    /// mark slot j free.
    /// </summary>
    private void StateChange(GameObject state, int i, int j)
    {
        if (state.GetComponent<PlayerUIState>().commander == true)
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }

            if (state.GetComponent<PlayerUIState>().human == true)
            {
                DataBase.Commander = true;
                DataBase.CommanderZom = false;
                DataBase.Soldier = false;
            }
            else
            {
                DataBase.Commander = false;
                DataBase.CommanderZom = true;
                DataBase.Soldier = false;
            }
        }
        else
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                CmdContextSync(i, " " + DataBase.playerName);
            }

            DataBase.Commander = false;
            DataBase.CommanderZom = false;
            DataBase.Soldier = true;
        }

        // Both branches do the same for the old slot. The server already marked slot i occupied in
        // CmdHavePlayerSync, so both slots count as taken until these commands arrive.
        if (lastState.GetComponent<PlayerUIState>().commander == true)
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                CmdContextSync(j, " Empty");
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                CmdContextSync(j, " 空位");
            }

            // The second argument is unused when hPlayer is false, so 0 is passed.
            CmdHavePlayerSync(j, 0, false);
        }
        else
        {
            if (DataBase.dataBaseScript.language == 0)
            {
                CmdContextSync(j, " Empty");
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                CmdContextSync(j, " 空位");
            }

            CmdHavePlayerSync(j, 0, false);
        }

        lastState = state;
    }

    /// <summary>
    /// Waits 0.3 seconds before asking the server for a slot.
    /// </summary>
    IEnumerator InitalDelay()
    {
        yield return new WaitForSeconds(0.3f);

        CmdInital();
    }

    #region Networl State
    /// <summary>
    /// Per-slot occupancy and names, written on the server by CmdGetServerLobbyData and replicated
    /// to every client's copy of this object; Update reads them for the local player's UI.
    /// </summary>
    [SyncVar]
    public bool havePlayerSync1 = false;
    [SyncVar]
    public bool havePlayerSync2 = false;
    [SyncVar]
    public bool havePlayerSync3 = false;
    [SyncVar]
    public bool havePlayerSync4 = false;

    [SyncVar]
    public string playerNameSync1 = " Empty";
    [SyncVar]
    public string playerNameSync2 = " Empty";
    [SyncVar]
    public string playerNameSync3 = " Empty";
    [SyncVar]
    public string playerNameSync4 = " Empty";

    /// <summary>
    /// Slot object the local player currently holds; it is null until StateInital runs.
    /// </summary>
    GameObject lastState;

    /// <summary>
    /// Starts true so that clicks are ignored until the initial slot claim is answered; it is set
    /// again for every change request.
    /// </summary>
    bool waitingServer = true;

    /// <summary>
    /// Tells Update that the next reply belongs to CmdInital rather than to a slot change.
    /// </summary>
    bool initalizing = true;

    /// <summary>
    /// Runs on the server and gives this player the lowest-numbered free slot, moving the pending
    /// ServerLobbyData.connID into that slot's connection id and resetting connID to 0. Example:
    /// with slot 0 taken and slot 1 free, it claims slot 1 and sends RpcInitalServerCallback(1). If
    /// all four slots are taken nothing is sent, so the client's waitingServer never clears.
    /// </summary>
    [Command]
    private void CmdInital()
    {
        //cmdServer
        bool connected = false;

        for (int i = 0; i < startMenu.player.Length; i++)
        {
            switch (i)
            {
                case 0:
                    {
                        if (ServerLobbyData.havePlayerServer1 == false)
                        {
                            ServerLobbyData.havePlayerServer1 = true;

                            ServerLobbyData.connectionID1 = ServerLobbyData.connID;

                            ServerLobbyData.connID = 0;

                            RpcInitalServerCallback(i);

                            connected = true;
                        }

                        break;
                    }
                case 1:
                    {
                        if (ServerLobbyData.havePlayerServer2 == false)
                        {
                            ServerLobbyData.havePlayerServer2 = true;

                            ServerLobbyData.connectionID2 = ServerLobbyData.connID;

                            ServerLobbyData.connID = 0;

                            RpcInitalServerCallback(i);

                            connected = true;
                        }

                        break;
                    }
                case 2:
                    {
                        if (ServerLobbyData.havePlayerServer3 == false)
                        {
                            ServerLobbyData.havePlayerServer3 = true;

                            ServerLobbyData.connectionID3 = ServerLobbyData.connID;

                            ServerLobbyData.connID = 0;

                            RpcInitalServerCallback(i);

                            connected = true;
                        }
                        break;
                    }
                case 3:
                    {
                        if (ServerLobbyData.havePlayerServer4 == false)
                        {
                            ServerLobbyData.havePlayerServer4 = true;

                            ServerLobbyData.connectionID4 = ServerLobbyData.connID;

                            ServerLobbyData.connID = 0;

                            RpcInitalServerCallback(i);

                            connected = true;
                        }

                        break;
                    }
            }

            // Stops after the first claim, so a player never takes two slots.
            if (connected == true)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Slot index from RpcInitalServerCallback, read by Update for StateInital.
    /// </summary>
    int initalState = 0;

    /// <summary>
    /// Pending change saved by LobbyPlayerChangeState: the target slot object, its index and the
    /// index being left.
    /// </summary>
    GameObject clickState;

    int stateMark;

    int lastStateMark;

    /// <summary>
    /// Server-side value that carries a connection id from the old slot to the new one within
    /// CmdHavePlayerSync.
    /// </summary>
    int lastStateID;

    /// <summary>
    /// Set by either ClientRpc; Update acts on it only while waitingServer is true.
    /// </summary>
    bool serverRespond = false;

    bool serverPermit = false;

    /// <summary>
    /// Runs on every client's copy of this player, but only the local player's Update uses the
    /// values.
    /// </summary>
    [ClientRpc]
    private void RpcInitalServerCallback(int initalValue)
    {
        initalState = initalValue;

        serverRespond = true;
    }

    /// <summary>
    /// Runs on the server. With hPlayer true it moves this player to slot a from slot b: if slot a
    /// is free, it takes slot b's connection id, marks a occupied and replies true; otherwise it
    /// replies false and changes nothing. With hPlayer false it only marks slot a free.
    /// </summary>
    [Command]
    private void CmdHavePlayerSync(int a, int b, bool hPlayer)
    {
        //cmdServer
        if (ServerLobbyData.serverLoading == true)
        {
            // While the server is loading, the request is dropped with no reply, which leaves the
            // client's waitingServer set.
            return;
        }

        if (hPlayer == true)
        {
            // Snapshot of occupancy taken before any change; the first loop checks it, while the
            // second reads the live fields.
            bool[] havePlayerServer = { ServerLobbyData.havePlayerServer1, ServerLobbyData.havePlayerServer2, ServerLobbyData.havePlayerServer3, ServerLobbyData.havePlayerServer4 };

            for (int i = 0; i < startMenu.player.Length; i++)
            {
                // Only the old slot b is touched, and only when target slot a was free; its
                // connection id moves into lastStateID and is cleared.
                if (i == b && !havePlayerServer[a])
                {
                    switch (i)
                    {
                        case 0:
                            {
                                lastStateID = ServerLobbyData.connectionID1;

                                ServerLobbyData.connectionID1 = 0;

                                break;
                            }
                        case 1:
                            {
                                lastStateID = ServerLobbyData.connectionID2;

                                ServerLobbyData.connectionID2 = 0;

                                break;
                            }
                        case 2:
                            {
                                lastStateID = ServerLobbyData.connectionID3;

                                ServerLobbyData.connectionID3 = 0;

                                break;
                            }
                        case 3:
                            {
                                lastStateID = ServerLobbyData.connectionID4;

                                ServerLobbyData.connectionID4 = 0;

                                break;
                            }
                    }
                }
            }

            // Claims slot a when it is free. Example: a 0 and b 2 with slot 0 free sets
            // havePlayerServer1 true, moves the old connectionID3 into connectionID1 and replies
            // true.
            for (int i = 0; i < startMenu.player.Length; i++)
            {
                if (i == a)
                {
                    switch (i)
                    {
                        case 0:
                            {
                                if (ServerLobbyData.havePlayerServer1 == true)
                                {
                                    //serverState is occupied
                                    RpcChangeServerCallback(false);
                                }
                                else
                                {
                                    ServerLobbyData.havePlayerServer1 = hPlayer;

                                    ServerLobbyData.connectionID1 = lastStateID;

                                    RpcChangeServerCallback(true);
                                }

                                break;
                            }
                        case 1:
                            {
                                if (ServerLobbyData.havePlayerServer2 == true)
                                {
                                    //serverState is occupied
                                    RpcChangeServerCallback(false);
                                }
                                else
                                {
                                    ServerLobbyData.havePlayerServer2 = hPlayer;

                                    ServerLobbyData.connectionID2 = lastStateID;

                                    RpcChangeServerCallback(true);
                                }

                                break;
                            }
                        case 2:
                            {
                                if (ServerLobbyData.havePlayerServer3 == true)
                                {
                                    //serverState is occupied
                                    RpcChangeServerCallback(false);
                                }
                                else
                                {
                                    ServerLobbyData.havePlayerServer3 = hPlayer;

                                    ServerLobbyData.connectionID3 = lastStateID;

                                    RpcChangeServerCallback(true);
                                }

                                break;
                            }
                        case 3:
                            {
                                if (ServerLobbyData.havePlayerServer4 == true)
                                {
                                    //serverState is occupied
                                    RpcChangeServerCallback(false);
                                }
                                else
                                {
                                    ServerLobbyData.havePlayerServer4 = hPlayer;

                                    ServerLobbyData.connectionID4 = lastStateID;

                                    RpcChangeServerCallback(true);
                                }
                                break;
                            }
                    }
                }
            }
        }
        else
        {
            // Release path used by StateChange; only occupancy is cleared, and the slot's
            // connection id and name stay as they are.
            for (int i = 0; i < startMenu.player.Length; i++)
            {
                if (i == a)
                {
                    switch (i)
                    {
                        case 0:
                            {
                                ServerLobbyData.havePlayerServer1 = hPlayer;

                                break;
                            }
                        case 1:
                            {
                                ServerLobbyData.havePlayerServer2 = hPlayer;

                                break;
                            }
                        case 2:
                            {
                                ServerLobbyData.havePlayerServer3 = hPlayer;

                                break;
                            }
                        case 3:
                            {
                                ServerLobbyData.havePlayerServer4 = hPlayer;

                                break;
                            }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the answer for the pending change; Update runs StateChange only when serverPer is
    /// true.
    /// </summary>
    [ClientRpc]
    private void RpcChangeServerCallback(bool serverPer)
    {
        serverPermit = serverPer;

        serverRespond = true;
    }

    /// <summary>
    /// Runs on the server and stores pName as slot b's name; an index outside 0 to 3 changes
    /// nothing. Clients see the name after the next CmdGetServerLobbyData poll.
    /// </summary>
    [Command]
    private void CmdContextSync(int b, string pName)
    {
        //cmdServer
        for (int i = 0; i < startMenu.player.Length; i++)
        {
            if (i == b)
            {
                switch (i)
                {
                    case 0:
                        {

                            ServerLobbyData.playerNameServer1 = pName;

                            break;
                        }
                    case 1:
                        {

                            ServerLobbyData.playerNameServer2 = pName;

                            break;
                        }
                    case 2:
                        {

                            ServerLobbyData.playerNameServer3 = pName;

                            break;
                        }
                    case 3:
                        {

                            ServerLobbyData.playerNameServer4 = pName;

                            break;
                        }
                }
            }
        }

    }

    /// <summary>
    /// Runs on the server and copies the shared slot table into this object's SyncVars, which then
    /// replicate to clients.
    /// </summary>
    [Command]
    private void CmdGetServerLobbyData()
    {
        //cmd
        havePlayerSync1 = ServerLobbyData.havePlayerServer1;
        havePlayerSync2 = ServerLobbyData.havePlayerServer2;
        havePlayerSync3 = ServerLobbyData.havePlayerServer3;
        havePlayerSync4 = ServerLobbyData.havePlayerServer4;

        playerNameSync1 = ServerLobbyData.playerNameServer1;
        playerNameSync2 = ServerLobbyData.playerNameServer2;
        playerNameSync3 = ServerLobbyData.playerNameServer3;
        playerNameSync4 = ServerLobbyData.playerNameServer4;
    }

    /// <summary>
    /// Shows the loading UI on every client through the static StartMenu.startMenuScript.
    /// </summary>
    [ClientRpc]
    private void RpcShowLoading()
    {
        StartMenu.startMenuScript.ShowLoadingUI();
    }

    /// <summary>
    /// Polled every 0.1 seconds on the host's local player, as started in Start.
    /// </summary>
    private void ServerReadyCheck() //服务器端执行的玩家准备检查
    {
        if (ServerLobbyData.isServerReady == true)
        {
            RpcShowLoading();   //调用

            Invoke("ServerStartDelay", 1);   //延迟进行游戏开始，给予客户端以展示等待时间

            // Stopping the repeat makes the loading RPC and the delayed start happen only once.
            CancelInvoke("ServerReadyCheck");
        }
    }

    /// <summary>
    /// Clients send their ready message in Start, while the host's is held back until here.
    /// </summary>
    private void ServerStartDelay()
    {
        // An empty slot 0 sets aiCommander true; an occupied slot 0 clears it.
        if (ServerLobbyData.havePlayerServer1 == true)
        {
            LobbyManager.s_Singleton.aiCommander = false;
        }
        else
        {
            LobbyManager.s_Singleton.aiCommander = true;
        }

        SendReadyToBeginMessage();  //转到GameScene
    }
    #endregion Networl State

    #region UI State
    /// <summary>
    /// True only after Start found the StartMenu object; cleared once startMenu becomes null.
    /// </summary>
    bool isLobbyScene;

    /// <summary>
    /// Scene object found in Start; all slot lookups index its player array.
    /// </summary>
    StartMenu startMenu;

    /// <summary>
    /// UI components for the four slots, filled in Start for the local player only.
    /// </summary>
    PlayerUIState[] playerUIState;

    Text[] playerUIName;
    #endregion UI State
}
