/*
 * Keeps static lobby state for four player slots (occupied flag, display name, connection id),
 * plus a current connection id and ready and loading flags, and resets all of it in Awake. The
 * fields are static, so every instance and every other script shares one copy. Each Awake clears
 * the whole lobby, including the LobbyManager player count.
 */
using UnityEngine;

public class ServerLobbyData : MonoBehaviour
{
	public static bool havePlayerServer1;
	public static bool havePlayerServer2;
	public static bool havePlayerServer3;
	public static bool havePlayerServer4;

	public static string playerNameServer1 = " Empty";
	public static string playerNameServer2 = " Empty";
	public static string playerNameServer3 = " Empty";
	public static string playerNameServer4 = " Empty";

	public static int connectionID1;
	public static int connectionID2;
	public static int connectionID3;
	public static int connectionID4;

	public static int connID;

	public static bool isServerReady;

	public static bool serverLoading;

	void Awake()
	{
		ServerLobbyData.havePlayerServer1 = false;
		ServerLobbyData.havePlayerServer2 = false;
		ServerLobbyData.havePlayerServer3 = false;
		ServerLobbyData.havePlayerServer4 = false;

		// Language 0 and 1 each get their own placeholder name; any other language value leaves
		// the four names as they already were.
		if(DataBase.dataBaseScript.language == 0)
		{
			ServerLobbyData.playerNameServer1 = " Empty";
			ServerLobbyData.playerNameServer2 = " Empty";
			ServerLobbyData.playerNameServer3 = " Empty";
			ServerLobbyData.playerNameServer4 = " Empty";
		}
		else if(DataBase.dataBaseScript.language == 1)
		{
			ServerLobbyData.playerNameServer1 = " 空位";
			ServerLobbyData.playerNameServer2 = " 空位";
			ServerLobbyData.playerNameServer3 = " 空位";
			ServerLobbyData.playerNameServer4 = " 空位";
		}

		ServerLobbyData.connectionID1 = 0;
		ServerLobbyData.connectionID2 = 0;
		ServerLobbyData.connectionID3 = 0;
		ServerLobbyData.connectionID4 = 0;

		ServerLobbyData.connID = 0;

     	ServerLobbyData.isServerReady = false;

     	ServerLobbyData.serverLoading = false;

     	// The LobbyManager singleton may not exist yet when this runs, so its count is reset only
     	// if it is present.
     	if(LobbyManager.s_Singleton)
     	{
     		LobbyManager.s_Singleton.playerAmount = 0;
     	}
	}
}
