/*
 * Runs LAN discovery as a client. The first broadcast that parses as three integers joins that
 * host: it stops listening, stores the map, mode, difficulty and address in DataBase, updates the
 * start menu's loading screen, and loads the map's scene.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class NetDiscovery : NetworkDiscovery
{
    public static NetDiscovery singleton;

    void Awake()
    {
        singleton = this;
    }

    // A host broadcasts "map;mode;difficulty" (NetworkPlayerCtrl.StartAsServerDelay).
    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        // Only a client listening for games acts on broadcasts.
        if (!isClient)
        {
            return;
        }

        string[] info = data.Split(';');
        int map;
        int mode;
        int difficulty;
        // Malformed data is ignored and listening continues; for example, "2;1" has only two
        // parts.
        if (info.Length != 3 || !int.TryParse(info[0], out map) || !int.TryParse(info[1], out mode) || !int.TryParse(info[2], out difficulty))
        {
            return;
        }

        // Listening stops at the first valid host, so later broadcasts cannot start a second load.
        StopBroadcast();

        StartMenu startMenu = StartMenu.startMenuScript;
        // A host was found, so the pending search-failed call is cancelled.
        startMenu.CancelInvoke("SearchFailed");

        DataBase.dataBaseScript.gameMap = map;
        DataBase.dataBaseScript.gameMode = mode;
        DataBase.dataBaseScript.gameDifficulty = difficulty;
        // Only mode 4 lets rules be changed.
        DataBase.dataBaseScript.allowChangeRules = mode == 4;
        DataBase.dataBaseScript.networkInfo.onlineScene = startMenu.GetMapName(map);
        DataBase.dataBaseScript.networkInfo.isServer = false;
        DataBase.dataBaseScript.networkInfo.address = fromAddress;

        startMenu.LoadingChangeMap(map);
        startMenu.LoadingChangeMode(mode);
        startMenu.LoadingChangeDifficulty(difficulty);
        startMenu.LoadingApplyModeAndDifficulty();
        startMenu.ShowLoadingUI();

        SceneManager.LoadScene(DataBase.dataBaseScript.networkInfo.onlineScene);
    }
}
