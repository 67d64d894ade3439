/*
 * Extends Unity's lobby manager to count connected players. On disconnect it frees the matching
 * one of four ServerLobbyData slots and resets that slot's name to a language-specific
 * placeholder. s_Singleton is set by a coroutine 0.3 s after Start, and only if it is still empty,
 * so it stays null during that delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class LobbyManager : NetworkLobbyManager
{
    static public LobbyManager s_Singleton;

    NetworkClient netClient;

    [HideInInspector]
    public bool aiCommander;

    [HideInInspector]
    public bool isServer;
    [HideInInspector]
    public int playerAmount;

    void Start()
    {
        StartCoroutine(SingletonBug());
    }

    public override void OnLobbyServerConnect(NetworkConnection conn)
    {
        // Overwritten on every connect, so it holds only the most recent connection's id.
        ServerLobbyData.connID = conn.connectionId;

        playerAmount++;
    }

    public override void OnLobbyServerDisconnect(NetworkConnection conn)
    {
        // The connection id is matched against the four stored slot ids in order; a connection
        // found in none of them still decrements playerAmount below.
        if(conn.connectionId == ServerLobbyData.connectionID1)
        {
            ServerLobbyData.havePlayerServer1 = false;

            // Languages 0 and 1 each get their own placeholder, leading space included; any other
            // value leaves the old name in place.
            if(DataBase.dataBaseScript.language == 0)
            {
                ServerLobbyData.playerNameServer1 = " Empty";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                ServerLobbyData.playerNameServer1 = " 空位";
            }
        }
        else if (conn.connectionId == ServerLobbyData.connectionID2)
        {
            ServerLobbyData.havePlayerServer2 = false;

            if (DataBase.dataBaseScript.language == 0)
            {
                ServerLobbyData.playerNameServer2 = " Empty";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                ServerLobbyData.playerNameServer2 = " 空位";
            }
        }
        else if (conn.connectionId == ServerLobbyData.connectionID3)
        {
            ServerLobbyData.havePlayerServer3 = false;

            if (DataBase.dataBaseScript.language == 0)
            {
                ServerLobbyData.playerNameServer3 = " Empty";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                ServerLobbyData.playerNameServer3 = " 空位";
            }
        }
        else if (conn.connectionId == ServerLobbyData.connectionID4)
        {
            ServerLobbyData.havePlayerServer4 = false;

            if (DataBase.dataBaseScript.language == 0)
            {
                ServerLobbyData.playerNameServer4 = " Empty";
            }
            else if (DataBase.dataBaseScript.language == 1)
            {
                ServerLobbyData.playerNameServer4 = " 空位";
            }
        }

        // Runs whether or not a slot matched, mirroring the unconditional increment on connect.
        playerAmount--;
    }

    public override void OnLobbyClientDisconnect(NetworkConnection conn)
    {
    }

    IEnumerator SingletonBug()
    {
        yield return new WaitForSeconds(0.3f);
        // An instance already stored is kept, so only the first manager to finish waiting is
        // recorded.
        if (!s_Singleton)
            s_Singleton = this;
    }
}
