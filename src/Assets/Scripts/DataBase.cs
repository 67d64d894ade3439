/*
 * Holds the game's settings, progress, purchases and equipment choices in one object that survives
 * scene loads, and saves a chosen subset of them as JSON in DataBase.dat under
 * Application.persistentDataPath. Awake keeps the first instance as the static dataBaseScript and
 * destroys any later copy. Inital reads the file on its first call only, then resets the current
 * equipment to the saved choices. Save writes a CurrentData snapshot, and Load lays the file over
 * such a snapshot, so fields missing from the file keep their values. Items unlocked by ads live
 * only in an in-memory list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class DataBase : MonoBehaviour
{
    /// <summary>
    /// Paired with a byte index, this keys the ad-unlocked items that CheckAdsItem and AddAdsItem
    /// compare.
    /// </summary>
    public enum ItemType
    {
        Character,
        Equipment,
        Tracer,
        Other,
    }

    [System.Serializable]
    public class NetworkInfo
    {
        public int networkType;
        public bool isServer;
        public string onlineScene = "Isolated";
        public string address = "localhost";
    }

    //只保存这些值
    [System.Serializable]
    class SaveData
    {
        public bool autoFire;
        public bool sound;
        public bool showFps;
        public bool bloody;
        public int graphicsLevel;
        public float sensitivity;

        public int playerExp;

        public bool elite;
        public bool frag;
        public bool incendiary;
        public bool deluxTracer;
        public bool allFeatures;

        /// <summary>
        /// Only the saved equipment choices are written. The current humanSkin, equipment and
        /// roundType are not, and Inital overwrites them with these.
        /// </summary>
        public byte humanSkinS;
        public byte equipmentS;
        public byte roundTypeS;

        public int fastestIpIndex;
    }

    /// <summary>
    /// CheckAdsItem matches an entry only when both its type and its index are equal.
    /// </summary>
    class AdsItem
    {
        public ItemType itemType;
        public byte itemIndex;
    }

    /// <summary>
    /// Set by the first Awake. Any DataBase that wakes while this is set destroys its own
    /// GameObject.
    /// </summary>
    public static DataBase dataBaseScript;

    //lobby choices
    public static bool Soldier = true;
    public static bool Commander;
    public static bool CommanderZom;
    public static string playerName = "Player";
    public static string selfCamp;

    //commander UI
    public static GroupData groupData;
    public static bool groupHuTargetOff;

    //session
    public int language;
    public string version = "1.0.0";
    public bool gameServer;
    public bool soloMode;
    public int gameMap;
    public int gameMode;
    public int gameDifficulty;
    public bool allowChangeRules;
    public NetworkInfo networkInfo = new NetworkInfo();
    public int cursorMenus;
    public int grenadeTemp = 1;
    public int inGrenade;
    public int moneyTemp;
    public bool hasPing;
    public bool isBackToMainmenu;

    //settings (saved)
    public bool autoFire;
    public bool sound = true;
    public bool showFps;
    public bool bloody = true;
    public int graphicsLevel = 1;
    public float sensitivity = 0.5f;

    //progress (saved)
    public int playerExp;
    public int fastestIpIndex;

    //purchases (saved)
    public bool elite;
    public bool frag;
    public bool incendiary;
    public bool deluxTracer;
    public bool allFeatures;
    public bool allFeaturesTmp;     //bought, or tried through an ad in this run (not saved)

    //equip: current ones (may be an ad trial) and saved ones
    public byte humanSkin;
    public byte equipment;
    public byte roundType;
    public byte humanSkinS;
    public byte equipmentS;
    public byte roundTypeS;

    List<AdsItem> adsItems = new List<AdsItem>();
    /// <summary>
    /// Once true, this stays true for the object's life, which spans scene loads because of
    /// DontDestroyOnLoad.
    /// </summary>
    bool hasLoaded;

    void Awake()
    {
        // A UnityEngine.Object converts to false when it is null or destroyed. The first instance
        // therefore wins, and a copy from a reloaded scene removes itself before it can overwrite
        // the static reference or this run's state.
        if (dataBaseScript)
        {
            Destroy(gameObject);
            return;
        }
        dataBaseScript = this;
        DontDestroyOnLoad(gameObject);

        SetLanguage();
    }

    //每次回到主菜单时调用 (StartMenu.Start)
    public void Inital()
    {
        //the file is read once a run; later visits keep what this run changed
        if (!hasLoaded)
        {
            Load();
            hasLoaded = true;
        }

        // Each call drops any ad-trial choice and goes back to the saved equipment.
        humanSkin = humanSkinS;
        equipment = equipmentS;
        roundType = roundTypeS;

        // This only ever sets the flag. A true value from an ad trial is left alone when
        // allFeatures is false.
        if (allFeatures)
        {
            allFeaturesTmp = true;
        }

        SetLanguage();
    }

    void SetLanguage()
    {
        // Only Simplified Chinese gives 1. Every other system language, Traditional Chinese
        // included, gives 0.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            language = 1;
        }
        else
        {
            language = 0;
        }
    }

    string SavePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "DataBase.dat");
        }
    }

    public void Save()
    {
        // This replaces the whole file with the current snapshot. Errors from File.WriteAllText
        // are not caught here.
        File.WriteAllText(SavePath, JsonUtility.ToJson(CurrentData()));
    }

    SaveData CurrentData()
    {
        SaveData _data = new SaveData();

        _data.autoFire = autoFire;
        _data.sound = sound;
        _data.showFps = showFps;
        _data.bloody = bloody;
        _data.graphicsLevel = graphicsLevel;
        _data.sensitivity = sensitivity;

        _data.playerExp = playerExp;

        _data.elite = elite;
        _data.frag = frag;
        _data.incendiary = incendiary;
        _data.deluxTracer = deluxTracer;
        _data.allFeatures = allFeatures;

        _data.humanSkinS = humanSkinS;
        _data.equipmentS = equipmentS;
        _data.roundTypeS = roundTypeS;

        _data.fastestIpIndex = fastestIpIndex;

        return _data;
    }

    //没有存档（第一次运行）、存档损坏或缺少的值：保留默认值
    void Load()
    {
        if (!File.Exists(SavePath))
        {
            return;
        }

        // Starting from the live values matters because FromJsonOverwrite sets only the keys
        // present in the JSON. A key missing from an older file keeps the in-memory value, which
        // is the field default on the first load.
        SaveData _data = CurrentData();
        try
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath), _data);
        }
        catch (System.ArgumentException)
        {
            return;
        }

        autoFire = _data.autoFire;
        sound = _data.sound;
        showFps = _data.showFps;
        bloody = _data.bloody;
        graphicsLevel = _data.graphicsLevel;
        sensitivity = _data.sensitivity;

        playerExp = _data.playerExp;

        elite = _data.elite;
        frag = _data.frag;
        incendiary = _data.incendiary;
        deluxTracer = _data.deluxTracer;
        allFeatures = _data.allFeatures;

        humanSkinS = _data.humanSkinS;
        equipmentS = _data.equipmentS;
        roundTypeS = _data.roundTypeS;

        fastestIpIndex = _data.fastestIpIndex;
    }

    public void AddPlayerExp(int exp)
    {
        // No cap or range check is applied, and a negative exp lowers the total.
        playerExp += exp;
    }

    //Level 1 at 0 exp, one more level every 1000 exp (a round gives at most 1000).
    public int GetPlayerLevel
    {
        get
        {
            // Integer division gives 0 exp → level 1, 999 → 1, 1000 → 2 and 2500 → 3. Because it
            // truncates toward zero, -500 also gives 1.
            return 1 + playerExp / 1000;
        }
    }

    public bool HaveBoughtAnyItems
    {
        get
        {
            // allFeaturesTmp is left out, so a feature tried through an ad does not count as
            // bought.
            return elite || frag || incendiary || deluxTracer || allFeatures;
        }
    }

    //Items unlocked by a watched ad: for this run only, not saved.
    public bool CheckAdsItem(ItemType itemType, byte itemIndex)
    {
        // A linear scan that returns on the first entry whose type and index both match.
        for (int i = 0; i < adsItems.Count; i++)
        {
            if (adsItems[i].itemType == itemType && adsItems[i].itemIndex == itemIndex)
            {
                return true;
            }
        }
        return false;
    }

    public void AddAdsItem(ItemType itemType, byte itemIndex)
    {
        // A pair that is already present is ignored, so the list holds each type and index at most
        // once.
        if (CheckAdsItem(itemType, itemIndex))
        {
            return;
        }

        AdsItem _item = new AdsItem();
        _item.itemType = itemType;
        _item.itemIndex = itemIndex;
        adsItems.Add(_item);
    }
}
