/*
 * A scene-wide store, reached through the static dataTemp that Awake sets. It holds the soldier
 * and zombie pools, three index-parallel lists with each player's id, camera position and
 * statistics, the live network controllers, a blacklist, the placed mines and the gun stands.
 * PlayerIndex creates player entries on demand, so CreatPlayerID and CreatPlayerStats may be
 * called in either order. At a round's end, ResetPlayerStats picks the MVP and moves round values
 * onto the stacks, while RemoveAllUnits and DestroyAllGunStandard clear the field.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class DataTemp : MonoBehaviour
{
    //字段顺序与 GeneratedNetworkCode 的读写顺序一致
    public class PlayerStats
    {
        public NetworkInstanceId networkID;
        public string name;
        //this round
        public int money;
        public int kill;
        public int assist;
        public float damage;
        public float stun;
        public int headShot;
        public int specialZombie;
        public int heal;
        //previous rounds
        public int moneyStack;
        public int killStack;
        public int assistStack;
        public float damageStack;
        public float stunStack;
        public int headShotStack;
        public int specialZombieStack;
        public int healStack;

        /// <summary>
        /// Set through SetAlive; a new entry starts false.
        /// </summary>
        public bool isAlive;
    }

    public delegate void ExistUnits();
    /// <summary>
    /// RemoveAllUnits raises this so each subscribed unit can remove itself; with no subscribers it
    /// is null.
    /// </summary>
    public static event ExistUnits existUnits;

    public static DataTemp dataTemp;

    public List<PlayerState> soldierPool = new List<PlayerState>();
    public List<EnemyState> zombiePool = new List<EnemyState>();

    //playerID, playerPos and playerStats are index-parallel (Spawner reads them with one index)
    public List<NetworkInstanceId> playerID = new List<NetworkInstanceId>();
    public List<Vector3> playerPos = new List<Vector3>();
    public List<PlayerStats> playerStats = new List<PlayerStats>();
    public PlayerStats[] playerStatsArray = new PlayerStats[0];

    public List<NetworkPlayerCtrl> netCtl = new List<NetworkPlayerCtrl>();
    public List<GunStandard> gunStandard = new List<GunStandard>();

    public bool allReady;
    public bool hasStarted;
    public bool freezing;
    public int currentAISoldierAmount;
    public float currentCDTime;
    public PlayerState replacingController;
    public Spawner spawnerSingleton;
    public NetworkInstanceId mvpNetID;
    public bool mvpPlacedObstacle;

    /// <summary>
    /// Grows only and never holds an id twice, since AddToBlackList checks first.
    /// </summary>
    List<NetworkInstanceId> blackList = new List<NetworkInstanceId>();
    /// <summary>
    /// Mines registered by AddMine, disabled all at once by RemoveAllUnits.
    /// </summary>
    List<ObjectDestory> mines = new List<ObjectDestory>();

    void Awake()
    {
        dataTemp = this;

        //地图开始时帮助界面是打开的，HelpUI 关闭它时 cursorMenus--
        if (DataBase.dataBaseScript)
        {
            DataBase.dataBaseScript.cursorMenus = 1;
        }
    }

    //-----------------------------PLAYERS
    public void CreatPlayerID(NetworkInstanceId netId)
    {
        // Called only for its side effect of creating the entry; calling it again for a known id
        // adds nothing.
        PlayerIndex(netId);
    }

    public void CreatPlayerStats(NetworkInstanceId netId, string playerName)
    {
        // If the id is unknown, the entry is created with an empty name first, then the name is
        // set.
        playerStats[PlayerIndex(netId)].name = playerName;
    }

    //A player gets its playerID, playerPos and playerStats entries together, so the three lists stay parallel.
    int PlayerIndex(NetworkInstanceId netId)
    {
        int index = FindPlayer(netId);
        if (index >= 0)
        {
            return index;
        }

        PlayerStats _stats = new PlayerStats();
        _stats.networkID = netId;
        _stats.name = string.Empty;

        playerID.Add(netId);
        playerPos.Add(Vector3.zero);
        playerStats.Add(_stats);

        // The new entry was appended to all three lists, so its index is the last one.
        return playerID.Count - 1;
    }

    //The player's index in the three parallel lists, -1 when it has none.
    int FindPlayer(NetworkInstanceId netId)
    {
        for (int i = 0; i < playerID.Count; i++)
        {
            if (playerID[i] == netId)
            {
                return i;
            }
        }
        return -1;
    }

    public void SetPlayerCameraPos(NetworkInstanceId playerNetID, Vector3 pos)
    {
        int index = FindPlayer(playerNetID);
        if (index >= 0)
        {
            // An unknown id is ignored, so no entry is created here.
            playerPos[index] = pos;
        }
    }

    public Vector3 GetPlayerCameraPos(NetworkInstanceId playerNetID)
    {
        int index = FindPlayer(playerNetID);
        // An unknown id reads as the origin.
        return index >= 0 ? playerPos[index] : Vector3.zero;
    }

    public void SetAlive(NetworkInstanceId netId, bool alive)
    {
        // This searches playerStats rather than playerID, which gives the same index because the
        // lists are parallel; an unknown id changes nothing.
        for (int i = 0; i < playerStats.Count; i++)
        {
            if (playerStats[i].networkID == netId)
            {
                playerStats[i].isAlive = alive;
                return;
            }
        }
    }

    //A player's NetworkPlayerCtrl is destroyed on the server when its connection closes.
    public NetworkPlayerCtrl GetNetworkPlayerCtrl(NetworkInstanceId netId)
    {
        for (int i = 0; i < netCtl.Count; i++)
        {
            // A destroyed controller stays in the list but tests false, so it is skipped and the
            // player counts as disconnected.
            if (netCtl[i] && netCtl[i].netId == netId)
            {
                return netCtl[i];
            }
        }
        return null;
    }

    public bool CheckConnection(NetworkInstanceId netId)
    {
        return GetNetworkPlayerCtrl(netId) != null;
    }

    //-----------------------------ANTI-CHEAT
    public void AddToBlackList(NetworkInstanceId netId)
    {
        if (!BlackListCheck(netId))
        {
            blackList.Add(netId);
        }
    }

    public bool BlackListCheck(NetworkInstanceId netId)
    {
        for (int i = 0; i < blackList.Count; i++)
        {
            if (blackList[i] == netId)
            {
                return true;
            }
        }
        return false;
    }

    //Stuck-position check (AIMain, every 1 s, punishes after 4 misses) paused 10 s: the new obstacle changes
    //the paths and a soldier standing at its place needs a moment to get clear.
    public void PauseBugPosCheck()
    {
        mvpPlacedObstacle = true;
        // Cancelling first restarts the window: calls at 0 s and 6 s resume the check at 16 s, not
        // at 10 s.
        CancelInvoke("ResumeBugPosCheck");
        Invoke("ResumeBugPosCheck", 10f);
    }

    void ResumeBugPosCheck()
    {
        mvpPlacedObstacle = false;
    }

    //-----------------------------ROUND
    //The round's values go onto the stacks. MVP: the best score (the HUD's score, money) of all rounds so far.
    public void ResetPlayerStats()
    {
        // Because of the strict > test starting from 0, a player with a total of 0 never becomes
        // MVP, and on a tie the earlier entry keeps it. For example, A with 50+100 = 150 beats B
        // with 120+20 = 140.
        int _topScore = 0;
        // If no player scores above 0, mvpNetID stays this default id.
        mvpNetID = new NetworkInstanceId();
        for (int i = 0; i < playerStats.Count; i++)
        {
            PlayerStats _stats = playerStats[i];
            if (_stats.money + _stats.moneyStack > _topScore)
            {
                _topScore = _stats.money + _stats.moneyStack;
                mvpNetID = _stats.networkID;
            }

            // This runs after the MVP test, which already counted this round through money +
            // moneyStack.
            _stats.moneyStack += _stats.money;
            _stats.killStack += _stats.kill;
            _stats.assistStack += _stats.assist;
            _stats.damageStack += _stats.damage;
            _stats.stunStack += _stats.stun;
            _stats.headShotStack += _stats.headShot;
            _stats.specialZombieStack += _stats.specialZombie;
            _stats.healStack += _stats.heal;

            _stats.money = 0;
            _stats.kill = 0;
            _stats.assist = 0;
            _stats.damage = 0;
            _stats.stun = 0;
            _stats.headShot = 0;
            _stats.specialZombie = 0;
            _stats.heal = 0;
        }
    }

    public void RemoveAllUnits()
    {
        if (existUnits != null)
        {
            existUnits();
        }

        //the way ObjectDestory disables a mine, without its blast
        ObjectDestory[] _mines = mines.ToArray();
        mines.Clear();
        for (int i = 0; i < _mines.Length; i++)
        {
            // Mines that were already destroyed are skipped.
            if (_mines[i])
            {
                _mines[i].isServer = false;
                _mines[i].gameObject.SetActive(false);
            }
        }
    }

    public void AddMine(ObjectDestory mine)
    {
        // A mine is registered once, however often it is added.
        if (!mines.Contains(mine))
        {
            mines.Add(mine);
        }
    }

    public void RemoveMine(ObjectDestory mine)
    {
        // Removing a mine that is not in the list does nothing.
        mines.Remove(mine);
    }

    //Each GunStandard then hides its gun and is network-destroyed by its own Update (its Remove finds nothing left).
    public void DestroyAllGunStandard()
    {
        for (int i = 0; i < gunStandard.Count; i++)
        {
            if (gunStandard[i])
            {
                gunStandard[i].DestroyThis();
            }
        }
        // Cleared after the loop, so stands that were already destroyed are dropped as well.
        gunStandard.Clear();
    }
}
