/*
 * Holds the match rules for a zombie-versus-human round and the dropdown menu that edits them.
 * Each setting has three copies: live public fields that the round reads, private staged "Temp"
 * fields that the dropdown handlers write, and per-type "Value" arrays that hold dropdown indices
 * so the menu can be refilled when the chosen type changes. A preset fills the dropdowns and the
 * per-type handlers to set a whole ruleset. ApplyRulesData then copies the staged copy into the
 * live one on the server and resets the round across the scene's managers. Start (or
 * GameServerInitialize on a game server) polls until the scene is ready, loads the preset for the
 * selected game mode, applies it, and then starts either wave 0 on a client or a once-per-second
 * rules sync on the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Scene singleton behind the rules menu. No rule takes effect while the player edits the menu,
/// because every handler only writes staged fields; the live fields change only inside
/// ApplyRulesData, and only on the server.
/// </summary>
public class RulesMenu : MonoBehaviour
{
    /// <summary>
    /// The declared order matches the dropdown indices in ChangePreset, 0 = CheckPoint through 4 =
    /// Sandbox. InitalPreset also writes DataBase's gameMode straight into the preset dropdown, so
    /// reordering these members would silently change which preset each game mode loads.
    /// </summary>
    public enum Preset
    {
        CheckPoint,
        Survival,
        Infection,
        Hunt,
        Sandbox
    }
    /// <summary>
    /// ChangeVictoryTrigger maps dropdown indices 1, 2 and 3 to these members in declared order.
    /// ResetRound and the IsCheckPointMode and IsEvacuationMode properties branch on HuCaptured and
    /// HuEvacuated.
    /// </summary>
    public enum VictoryT
    {
        ZbWipedOut,
        HuCaptured,
        HuEvacuated
    }
    /// <summary>
    /// The only defeat condition. ChangeDefeatTrigger maps dropdown index 1 to it, and index 0
    /// means no defeat trigger.
    /// </summary>
    public enum DefeatT
    {
        HuWipedOut
    }

    /// <summary>
    /// Set in Awake rather than Start, so other scripts can reach RulesMenu.singleton from their
    /// own Start even when this object's Start has not run yet.
    /// </summary>
    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Sets every live, staged and index field to a default and sizes the arrays. The menu handlers
    /// index these arrays, so none of them may run before this method has finished.
    /// </summary>
    void Start()
    {
        // Only a default. The preset loaded later in InitalPreset replaces it through
        // ChangePreset.
        preset = Preset.CheckPoint;
        // Seconds. This is the same 300 that ChangeTime falls back to when it cannot parse a
        // dropdown option: 5 minutes times 60.
        time = 300;
        infection = false;
        spawnLoc = 0;
        maxUnitsAmount = 50;
        // Both lists start empty, so until a preset is applied, neither IsCheckPointMode nor
        // IsEvacuationMode is true and ResetRound sets up no checkpoints or gates.
        victoryTrigger = new List<VictoryT>();
        defeatTrigger = new List<DefeatT>();
        timeover = 0;
        weaponSpawn = 0;
        freeSpawnUnit = true;
        showHp = false;
        weightGrow = 0;
        difficulty = 0;


        // Group spawn defaults for the zombie side. The same 0, 1, 0, 1 pattern repeats for the
        // human side below and matches the fallbacks in the group handlers.
        zbStartTime = 0;
        zbTotalAmount = 1;
        zbAmountPerWave = 0;
        zbSpawnRate = 1;

        huStartTime = 0;
        huTotalAmount = 1;
        huAmountPerWave = 0;
        huSpawnRate = 1;

        // These two counts must be set before any per-type array is created, because every array
        // below is sized from them. They also bound every per-type loop in ApplyRulesData and in
        // the presets.
        zbTypeAmount = 5;
        huTypeAmount = 5;   // update this value where type added


        // The index of the zombie type the menu is editing. Each per-type zombie handler writes
        // the slot at this index.
        zbType = 0;
        // Live per-type zombie arrays. ApplyRulesData fills them element by element from the
        // staged arrays, so these keep their own instances and never alias the Temp arrays.
        zbHp = new int[zbTypeAmount];
        zbDamage = new int[zbTypeAmount];
        zbSpeed = new int[zbTypeAmount];
        zbStrength = new int[zbTypeAmount];
        zbReward = new int[zbTypeAmount];
        zbSpecificity = new byte[zbTypeAmount];
        zbAggression = new byte[zbTypeAmount];
        zbAmount = new int[zbTypeAmount];
        zbSpawnProb = new int[zbTypeAmount];

        // The same cursor for human types, used by every per-type human handler.
        huType = 0;
        huWeapon = new int[huTypeAmount];
        huWeaponSec = new int[huTypeAmount];
        huResistance = new float[huTypeAmount];
        huSpecificity = new byte[huTypeAmount];
        huAiBehaviour = new byte[huTypeAmount];
        huAmount = new int[huTypeAmount];
        huSpawnProb = new int[huTypeAmount];

        // temp
        timeTemp = time;
        // The staged copy starts equal to the live defaults, so calling ApplyRulesData before any
        // menu change rewrites the same values.
        infectionTemp = infection;
        spawnLocTemp = spawnLoc;
        maxUnitsAmountTemp = maxUnitsAmount;
        // New list instances rather than references to the live lists. Editing a staged trigger
        // therefore never changes the live list before an apply.
        victoryTriggerTemp = new List<VictoryT>();
        defeatTriggerTemp = new List<DefeatT>();
        timeoverTemp = timeover;
        weaponSpawnTemp = weaponSpawn;
        freeSpawnUnitTemp = freeSpawnUnit;
        showHpTemp = showHp;
        weightGrowTemp = weightGrow;
        difficultyTemp = difficulty;


        // Staged group settings, copied one by one into the live group fields by ApplyRulesData.
        zbStartTimeTemp = zbStartTime;
        zbTotalAmountTemp = zbTotalAmount;
        zbAmountPerWaveTemp = zbAmountPerWave;
        zbSpawnRateTemp = zbSpawnRate;

        huStartTimeTemp = huStartTime;
        huTotalAmountTemp = huTotalAmount;
        huAmountPerWaveTemp = huAmountPerWave;
        huSpawnRateTemp = huSpawnRate;

        // Staged per-type arrays start all zero. The presets fill them by calling each per-type
        // handler once for every type index.
        zbHpTemp = new int[zbTypeAmount];
        zbDamageTemp = new int[zbTypeAmount];
        zbSpeedTemp = new int[zbTypeAmount];
        zbStrengthTemp = new int[zbTypeAmount];
        zbRewardTemp = new int[zbTypeAmount];
        zbSpecificityTemp = new byte[zbTypeAmount];
        zbAggressionTemp = new byte[zbTypeAmount];
        zbAmountTemp = new int[zbTypeAmount];
        zbSpawnProbTemp = new int[zbTypeAmount];

        // Human staged arrays. huResistanceTemp holds floats because ChangeHumanResistance scales
        // the dropdown index by 0.1.
        huWeaponTemp = new int[huTypeAmount];
        huWeaponSecTemp = new int[huTypeAmount];
        huResistanceTemp = new float[huTypeAmount];
        huSpecificityTemp = new byte[huTypeAmount];
        huAiBehaviourTemp = new byte[huTypeAmount];
        huAmountTemp = new int[huTypeAmount];
        huSpawnProbTemp = new int[huTypeAmount];

        //local
        zbHpValue = new int[zbTypeAmount];
        // The "Value" arrays store the raw dropdown index that is selected for each type, not the
        // parsed setting. ChangeZombieType and ChangeHumanType read them back into the attribute
        // dropdowns when the user switches type.
        zbDamageValue = new int[zbTypeAmount];
        zbSpeedValue = new int[zbTypeAmount];
        zbStrengthValue = new int[zbTypeAmount];
        zbRewardValue = new int[zbTypeAmount];
        zbSpecificityValue = new int[zbTypeAmount];
        zbAggressionValue = new int[zbTypeAmount];
        zbAmountValue = new int[zbTypeAmount];
        zbSpawnProbValue = new int[zbTypeAmount];

        // All of these are int arrays, even where the staged setting is a byte or a float, because
        // they store dropdown indices. For example, huResistanceValue 5 corresponds to
        // huResistanceTemp 0.5.
        huWeaponValue = new int[huTypeAmount];
        huWeaponSecValue = new int[huTypeAmount];
        huResistanceValue = new int[huTypeAmount];
        huSpecificityValue = new int[huTypeAmount];
        huAiBehaviourValue = new int[huTypeAmount];
        huAmountValue = new int[huTypeAmount];
        huSpawnProbValue = new int[huTypeAmount];

        // initialize only when not server
        if (!DataBase.dataBaseScript.gameServer)
        {
            // Repeats every 0.1 seconds until Initialize sees the scene ready and cancels itself.
            // When DataBase reports gameServer, nothing starts here and the polling waits for
            // GameServerInitialize.
            InvokeRepeating("Initialize", 0.1f, 0.1f);
        }
    }

    /// <summary>
    /// Switches the staged ruleset to the preset that matches the dropdown index. The preset
    /// methods move every dropdown and call the per-type handlers, so after this call the staged
    /// fields describe the new preset, but nothing is live until ApplyRulesData runs.
    /// </summary>
    public void ChangePreset(Dropdown dropDown)
    {
        // Outside solo mode the multiplayer presets are used. The solo branch below picks variants
        // that, among other things, set weapon spawn and total human amount to index 0.
        if (!DataBase.dataBaseScript.soloMode)
        {
            // Index 0 maps to CheckPoint and 4 to Sandbox, mirroring the Preset enum order.
            switch (dropDown.value)
            {
                case 0:
                    preset = Preset.CheckPoint;
                    SwitchToCheckPointPreset();
                    break;
                case 1:
                    preset = Preset.Survival;
                    SwitchToSurvivalPreset();
                    break;
                case 2:
                    preset = Preset.Infection;
                    SwitchToInfectionPreset();
                    break;
                case 3:
                    preset = Preset.Hunt;
                    SwitchToHuntPreset();
                    break;
                case 4:
                    preset = Preset.Sandbox;
                    SwitchToSandboxPreset();
                    break;
                // An index outside 0 to 4 leaves both preset and every staged value unchanged.
                default:
                    break;
            }
        }
        else
        {
            // The solo branch follows the same index mapping as the multiplayer one.
            switch (dropDown.value)
            {
                case 0:
                    preset = Preset.CheckPoint;
                    SwitchToCheckPointSoloPreset();
                    break;
                case 1:
                    preset = Preset.Survival;
                    SwitchToSurvivalSoloPreset();
                    break;
                case 2:
                    preset = Preset.Infection;
                    SwitchToInfectionSoloPreset();
                    break;
                case 3:
                    preset = Preset.Hunt;
                    SwitchToHuntSoloPreset();
                    break;
                // Sandbox has no solo variant. Both branches call the same method, so Sandbox
                // behaves the same alone and with others.
                case 4:
                    preset = Preset.Sandbox;
                    SwitchToSandboxPreset();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the selected option's text as a number of minutes and stages the round length in
    /// seconds.
    /// </summary>
    public void ChangeTime(Dropdown dropDown)
    {
        int timeTemp;
        // The local variable shadows the timeTemp field, so the parsed minutes land in the local
        // and the field has to be reached through this.
        if (int.TryParse(dropDown.options[dropDown.value].text, out timeTemp))
        {
            // Converts minutes to seconds. An option reading "10" stages 600, and "5" stages 300.
            this.timeTemp = timeTemp * 60;
        }
        else
        {
            // An option that is not an integer falls back to 300 seconds, the same value Start
            // uses, and logs an error instead of throwing.
            this.timeTemp = 300;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Index 0 disables infection and any other index enables it, so the dropdown can grow without
    /// breaking this mapping.
    /// </summary>
    public void ChangeInfection(Dropdown dropDown)
    {
        if (dropDown.value == 0)
        {
            infectionTemp = false;
        }
        else
        {
            infectionTemp = true;
        }
    }

    /// <summary>
    /// Stores the raw index. Its meaning is decided wherever spawnLoc is read, not here.
    /// </summary>
    public void ChangeSpawnLocation(Dropdown dropDown)
    {
        spawnLocTemp = dropDown.value;
    }

    /// <summary>
    /// Parses the option text as the unit cap.
    /// </summary>
    public void ChangeMaxUnitsAmount(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            maxUnitsAmountTemp = temp;
        }
        else
        {
            // The fallback here is 20, while Start's default is 50, so a bad option text yields a
            // lower cap than the initial value.
            maxUnitsAmountTemp = 20;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Stages at most one victory condition. Every branch clears the list before adding, so
    /// victoryTriggerTemp, and the live list copied from it, never holds more than one entry.
    /// </summary>
    public void ChangeVictoryTrigger(Dropdown dropDown)
    {
        // Index 0 means no victory condition. Any index above 3 matches no branch and leaves the
        // staged list as it was.
        if (dropDown.value == 0)
        {
            victoryTriggerTemp.Clear();
        }
        else if (dropDown.value == 1)
        {
            victoryTriggerTemp.Clear();
            victoryTriggerTemp.Add(VictoryT.ZbWipedOut);
        }
        else if (dropDown.value == 2)
        {
            victoryTriggerTemp.Clear();
            victoryTriggerTemp.Add(VictoryT.HuCaptured);
        }
        else if (dropDown.value == 3)
        {
            victoryTriggerTemp.Clear();
            victoryTriggerTemp.Add(VictoryT.HuEvacuated);
        }
    }

    /// <summary>
    /// Index 0 clears the staged defeat list and index 1 sets HuWipedOut. Any other index leaves
    /// the list untouched.
    /// </summary>
    public void ChangeDefeatTrigger(Dropdown dropDown)
    {
        if (dropDown.value == 0)
        {
            defeatTriggerTemp.Clear();
        }
        else if (dropDown.value == 1)
        {
            defeatTriggerTemp.Clear();
            defeatTriggerTemp.Add(DefeatT.HuWipedOut);
        }
    }

    /// <summary>
    /// The dropdown index is cast straight to a byte, so only indices 0 to 255 are kept exactly.
    /// The byte is later sent with CallRpcSyncRulesData.
    /// </summary>
    public void ChangeTimeOverTrigger(Dropdown dropDown)
    {
        timeoverTemp = (byte)dropDown.value;
    }

    /// <summary>
    /// Stores the raw index. The presets use 0 to 3 here, and every solo preset uses 0.
    /// </summary>
    public void ChangeWeaponSpawn(Dropdown dropDown)
    {
        weaponSpawnTemp = dropDown.value;
    }

    /// <summary>
    /// The mapping is inverted compared with the other toggles: index 0 allows free unit spawning
    /// and any other index forbids it.
    /// </summary>
    public void ChangeFreeSpawnUnit(Dropdown dropDown)
    {
        if (dropDown.value == 0)
        {
            freeSpawnUnitTemp = true;
        }
        else
        {
            freeSpawnUnitTemp = false;
        }
    }

    /// <summary>
    /// Index 0 hides HP and any other index shows it. Only the Infection and Hunt presets pick
    /// index 1.
    /// </summary>
    public void ChangeShowHP(Dropdown dropDown)
    {
        if (dropDown.value == 0)
        {
            showHpTemp = false;
        }
        else
        {
            showHpTemp = true;
        }
    }

    /// <summary>
    /// Stores the raw index, which is sent as an int in the rules RPC.
    /// </summary>
    public void ChangeWeightGrow(Dropdown dropDown)
    {
        weightGrowTemp = dropDown.value;
    }

    /// <summary>
    /// Reads the option text as a percentage and stages it as a fraction.
    /// </summary>
    public void ChangeDifficulty(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            // An option reading "75" stages 0.75f, and "100" stages 1f.
            difficultyTemp = temp * 0.01f;
        }
        else
        {
            // An unparsable option stages difficulty 0 rather than keeping the earlier value.
            difficultyTemp = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    // zombie group setting
    public void ChangeZombieStartTime(Dropdown dropDown)
    {
        // Parses the selected option text as the zombie start time. Unparsable text stages 0 and
        // logs an error.
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbStartTimeTemp = temp;
        }
        else
        {
            zbStartTimeTemp = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Parses the zombie total. The fallback is 1, matching Start, so a bad option never stages
    /// zero zombies.
    /// </summary>
    public void ChangeZombieTotalAmount(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbTotalAmountTemp = temp;
        }
        else
        {
            zbTotalAmountTemp = 1;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Parses the zombies per wave. The fallback of 0 matches the Start default.
    /// </summary>
    public void ChangeZombieAmountPerWave(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbAmountPerWaveTemp = temp;
        }
        else
        {
            zbAmountPerWaveTemp = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Parses the zombie spawn rate. The fallback of 1 matches the Start default.
    /// </summary>
    public void ChangeZombieSpawnRate(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbSpawnRateTemp = temp;
        }
        else
        {
            zbSpawnRateTemp = 1;
            Debug.LogError("Can't parse the string to int");
        }
    }

    // human group setting
    public void ChangeHumanStartTime(Dropdown dropDown)
    {
        // The human group handlers mirror the zombie ones: each parses option text into its staged
        // field and uses the same fallbacks.
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            huStartTimeTemp = temp;
        }
        else
        {
            huStartTimeTemp = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Parses the human total. The solo presets select index 0 of this dropdown, while the
    /// multiplayer ones select 1 to 4.
    /// </summary>
    public void ChangeHumanTotalAmount(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            huTotalAmountTemp = temp;
        }
        else
        {
            huTotalAmountTemp = 1;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Parses the humans per wave. The fallback is 0.
    /// </summary>
    public void ChangeHumanAmountPerWave(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            huAmountPerWaveTemp = temp;
        }
        else
        {
            huAmountPerWaveTemp = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Parses the human spawn rate. The fallback is 1.
    /// </summary>
    public void ChangeHumanSpawnRate(Dropdown dropDown)
    {
        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            huSpawnRateTemp = temp;
        }
        else
        {
            huSpawnRateTemp = 1;
            Debug.LogError("Can't parse the string to int");
        }
    }

    // zombie type setting
    public void ChangeZombieType(Dropdown dropDown)
    {
        // The cursor moves before any attribute dropdown changes. Any handler that runs as a
        // result of the assignments below therefore writes into the newly chosen type's slots, not
        // the previous one's.
        zbType = dropDown.value;

        // Restores each attribute dropdown to the index remembered for this type, so the menu
        // shows what was last chosen for it rather than the previous type's settings.
        zbHpDD.value = zbHpValue[zbType];
        zbDamageDD.value = zbDamageValue[zbType];
        zbSpeedDD.value = zbSpeedValue[zbType];
        zbStrengthDD.value = zbStrengthValue[zbType];
        zbRewardDD.value = zbRewardValue[zbType];
        zbSpecificityDD.value = zbSpecificityValue[zbType];
        zbAggressionDD.value = zbAggressionValue[zbType];
        zbAmountDD.value = zbAmountValue[zbType];
        zbSpawnProbDD.value = zbSpawnProbValue[zbType];
    }

    /// <summary>
    /// Each per-type zombie handler follows one pattern. The dropdown index is kept in the Value
    /// array so the menu can be restored later, and the parsed setting goes into the Temp array,
    /// both at slot zbType.
    /// </summary>
    public void ChangeZombieHp(Dropdown dropDown)
    {
        zbHpValue[zbType] = dropDown.value;

        int temp;
        // The option text, not the index, gives the HP. Reordering the options would therefore
        // change which index a preset's number selects.
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbHpTemp[zbType] = temp;
        }
        else
        {
            // An unparsable HP option stages 50 for this type.
            zbHpTemp[zbType] = 50;
            Debug.LogError("Can't parse the string to int");
        }
    }
    public void ChangeZombieDamage(Dropdown dropDown)
    {
        // Stores the damage index and then the parsed damage. An unparsable option falls back to
        // 1.
        zbDamageValue[zbType] = dropDown.value;

        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbDamageTemp[zbType] = temp;
        }
        else
        {
            zbDamageTemp[zbType] = 1;
            Debug.LogError("Can't parse the string to int");
        }
    }
    /// <summary>
    /// Speed is not parsed from text. The index goes through a fixed table instead.
    /// </summary>
    public void ChangeZombieSpeed(Dropdown dropDown)
    {
        zbSpeedValue[zbType] = dropDown.value;

        // Maps index 0 to 1, index 1 to 4 and index 2 to 9. Presets that compute 1 +
        // Clamp(gameDifficulty, 0, 1) therefore give speed 4 or 9.
        switch (dropDown.value)
        {
            case 0:
                zbSpeedTemp[zbType] = 1;
                break;
            case 1:
                zbSpeedTemp[zbType] = 4;
                break;
            case 2:
                zbSpeedTemp[zbType] = 9;
                break;
            // An index above 2 leaves the staged speed for this type as it was. At first that is
            // the zero from Start.
            default:
                break;
        }
    }
    public void ChangeZombieStrength(Dropdown dropDown)
    {
        // Stores the strength index and the parsed strength. An unparsable option stages 0.
        zbStrengthValue[zbType] = dropDown.value;

        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbStrengthTemp[zbType] = temp;
        }
        else
        {
            zbStrengthTemp[zbType] = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }
    public void ChangeZombieReward(Dropdown dropDown)
    {
        // Stores the reward index and the parsed reward. The fallback is 50, the same as for HP.
        zbRewardValue[zbType] = dropDown.value;

        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbRewardTemp[zbType] = temp;
        }
        else
        {
            zbRewardTemp[zbType] = 50;
            Debug.LogError("Can't parse the string to int");
        }
    }
    public void ChangeZombieSpecificity(Dropdown dropDown)
    {
        // Specificity is the dropdown index itself, cast to a byte. No text is parsed.
        zbSpecificityValue[zbType] = dropDown.value;

        zbSpecificityTemp[zbType] = (byte)dropDown.value;

    }
    public void ChangeZombieAggression(Dropdown dropDown)
    {
        // Aggression is also the raw index as a byte. Every preset selects index 2 for every
        // zombie type.
        zbAggressionValue[zbType] = dropDown.value;

        zbAggressionTemp[zbType] = (byte)dropDown.value;
    }
    public void ChangeZombieAmount(Dropdown dropDown)
    {
        // Stores the amount index and the parsed amount. An unparsable option stages 0.
        zbAmountValue[zbType] = dropDown.value;

        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbAmountTemp[zbType] = temp;
        }
        else
        {
            zbAmountTemp[zbType] = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }
    public void ChangeZombieSpawnProbe(Dropdown dropDown)
    {
        // Stores the spawn probability index and the parsed value. An unparsable option stages 0.
        zbSpawnProbValue[zbType] = dropDown.value;

        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            zbSpawnProbTemp[zbType] = temp;
        }
        else
        {
            zbSpawnProbTemp[zbType] = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    // human type setting
    public void ChangeHumanType(Dropdown dropDown)
    {
        // Moves the human cursor first and then reloads each attribute dropdown from the
        // remembered indices, like ChangeZombieType.
        huType = dropDown.value;

        huWeaponDD.value = huWeaponValue[huType];
        huWeaponSecDD.value = huWeaponSecValue[huType];
        huResistanceDD.value = huResistanceValue[huType];
        huSpecificityDD.value = huSpecificityValue[huType];
        huAiBehaviourDD.value = huAiBehaviourValue[huType];
        huAmountDD.value = huAmountValue[huType];
        huSpawnProbDD.value = huSpawnProbValue[huType];
    }

    public void ChangeHumanWeapon(Dropdown dropDown)
    {
        // The weapon setting is the dropdown index, kept in both arrays with no parsing. The
        // presets pick indices such as 6, 9, 14, 22 and 33.
        huWeaponValue[huType] = dropDown.value;

        huWeaponTemp[huType] = dropDown.value;
    }
    public void ChangeHumanWeaponSec(Dropdown dropDown)
    {
        // The secondary weapon is handled like the primary: the index is kept in both arrays.
        huWeaponSecValue[huType] = dropDown.value;

        huWeaponSecTemp[huType] = dropDown.value;
    }
    public void ChangeHumanResistance(Dropdown dropDown)
    {
        // The index is scaled into a fraction. The index 5 that every preset uses stages 0.5f, and
        // index 10 would stage 1f.
        huResistanceValue[huType] = dropDown.value;

        huResistanceTemp[huType] = dropDown.value * 0.1f;
    }
    public void ChangeHumanSpecificity(Dropdown dropDown)
    {
        // Specificity is the raw index cast to a byte. Every preset uses 0.
        huSpecificityValue[huType] = dropDown.value;

        huSpecificityTemp[huType] = (byte)dropDown.value;
    }
    public void ChangeHumanAiBehaviour(Dropdown dropDown)
    {
        // AI behaviour is the raw index as a byte. Hunt presets use 0 and the other presets use 1.
        huAiBehaviourValue[huType] = dropDown.value;

        huAiBehaviourTemp[huType] = (byte)dropDown.value;
    }
    public void ChangeHumanAmount(Dropdown dropDown)
    {
        // Stores the amount index and the parsed count. An unparsable option stages 0.
        huAmountValue[huType] = dropDown.value;

        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            huAmountTemp[huType] = temp;
        }
        else
        {
            huAmountTemp[huType] = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }
    public void ChangeHumanSpawnProb(Dropdown dropDown)
    {
        // Stores the spawn probability index and the parsed value. An unparsable option stages 0.
        huSpawnProbValue[huType] = dropDown.value;

        int temp;
        if (int.TryParse(dropDown.options[dropDown.value].text, out temp))
        {
            huSpawnProbTemp[huType] = temp;
        }
        else
        {
            huSpawnProbTemp[huType] = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    /// <summary>
    /// Commits the staged ruleset to the live fields and restarts the round.
    /// </summary>
    public void ApplyRulesData()
    {
        // Only the server commits rules. On a client the call returns before anything changes, so
        // InitalPreset's apply there only leaves staged values behind.
        if (!NetworkPlayerCtrl.networkCtrl.isServer)
        {
            return;
        }

        time = timeTemp;
        infection = infectionTemp;
        spawnLoc = spawnLocTemp;
        maxUnitsAmount = maxUnitsAmountTemp;
        // The live lists are emptied and rebuilt, not replaced, so any reference another script
        // holds to victoryTrigger or defeatTrigger stays valid.
        victoryTrigger.Clear();
        defeatTrigger.Clear();
        // Copies each staged trigger by matching it against every enum member. A value that
        // matches none of the three would be dropped. With the one-entry staged list, the live
        // list ends up with zero or one entry.
        for (int i = 0; i < victoryTriggerTemp.Count; i++)
        {
            if (victoryTriggerTemp[i] == VictoryT.ZbWipedOut)
            {
                victoryTrigger.Add(VictoryT.ZbWipedOut);
            }
            if (victoryTriggerTemp[i] == VictoryT.HuCaptured)
            {
                victoryTrigger.Add(VictoryT.HuCaptured);
            }
            if (victoryTriggerTemp[i] == VictoryT.HuEvacuated)
            {
                victoryTrigger.Add(VictoryT.HuEvacuated);
            }
        }
        // The same copy for defeat conditions. Only HuWipedOut can pass through.
        for (int i = 0; i < defeatTriggerTemp.Count; i++)
        {
            if (defeatTriggerTemp[i] == DefeatT.HuWipedOut)
            {
                defeatTrigger.Add(DefeatT.HuWipedOut);
            }
        }
        // The scalar copies below are plain assignments, so later menu edits do not reach the live
        // values until the next apply.
        timeover = timeoverTemp;
        weaponSpawn = weaponSpawnTemp;
        freeSpawnUnit = freeSpawnUnitTemp;
        showHp = showHpTemp;
        weightGrow = weightGrowTemp;
        difficulty = difficultyTemp;


        zbStartTime = zbStartTimeTemp;
        zbTotalAmount = zbTotalAmountTemp;
        zbAmountPerWave = zbAmountPerWaveTemp;
        zbSpawnRate = zbSpawnRateTemp;


        huStartTime = huStartTimeTemp;
        huTotalAmount = huTotalAmountTemp;
        huAmountPerWave = huAmountPerWaveTemp;
        huSpawnRate = huSpawnRateTemp;

        // Copies element by element into the live arrays rather than swapping references, so the
        // live and staged arrays stay separate instances. Both loops assume every array was sized
        // from the same type counts in Start.
        for (int a = 0; a < zbTypeAmount; a++)
        {
            zbHp[a] = zbHpTemp[a];
            zbDamage[a] = zbDamageTemp[a];
            zbSpeed[a] = zbSpeedTemp[a];
            zbStrength[a] = zbStrengthTemp[a];
            zbReward[a] = zbRewardTemp[a];
            zbSpecificity[a] = zbSpecificityTemp[a];
            zbAggression[a] = zbAggressionTemp[a];
            zbAmount[a] = zbAmountTemp[a];
            zbSpawnProb[a] = zbSpawnProbTemp[a];
        }

        for (int a = 0; a < huTypeAmount; a++)
        {
            huWeapon[a] = huWeaponTemp[a];
            huWeaponSec[a] = huWeaponSecTemp[a];
            huResistance[a] = huResistanceTemp[a];
            huSpecificity[a] = huSpecificityTemp[a];
            huAiBehaviour[a] = huAiBehaviourTemp[a];
            huAmount[a] = huAmountTemp[a];
            huSpawnProb[a] = huSpawnProbTemp[a];
        }

        // Every apply restarts the round, including the first one from InitalPreset.
        ResetRound();
    }

    /// <summary>
    /// Tears down the current round and rebuilds the mode-specific scene pieces from the live
    /// rules. Only ApplyRulesData calls it, so it runs only on the server.
    /// </summary>
    void ResetRound()
    {
        // The AI, countdown and unit list are reset before the rules RPC, so clients receive the
        // new infection, timeover, showHp and weightGrow values after the units have been cleared.
        AISystem.aiSystemSript.aiMain.ResetRound();
        CountDown.singleton.ResetRound();
        DataTemp.dataTemp.RemoveAllUnits();
        NetworkPlayerCtrl.networkCtrl.CallRpcSyncRulesData(infection, timeover, showHp, weightGrow);
        WeaponsManager.weaponsManagerScript.SystemSpawnWeapon();
        // The spawn call comes before the destroy call in this sequence.
        DataTemp.dataTemp.DestroyAllGunStandard();
        // Both obstacle sets are deactivated for every round. Only the loop below turns on the set
        // that the current victory trigger needs, so switching away from a mode leaves its
        // obstacles off.
        ObstaclesManager.singleton.InactiveObstacles();
        EvacuationManager.singleton.InactiveObstacles();
        // The spawner is first reset with false. It is reset again with true only when the rules
        // make HuCaptured the victory condition.
        AISystem.aiSystemSript.aiMain.ResetSystemSpawner(false);
        // The live list holds at most one entry, so at most one of the two setups below runs. An
        // empty list leaves checkpoints, gates and obstacles all inactive.
        for (int i = 0; i < victoryTrigger.Count; i++)
        {
            if (victoryTrigger[i] == VictoryT.HuCaptured)
            {
                // Checkpoint rules create the checkpoints, reactivate the general obstacles and
                // reset the spawner with true.
                CheckPointManager.singleton.CreatCheckPoints();
                ObstaclesManager.singleton.ActiveObstacles();
                AISystem.aiSystemSript.aiMain.ResetSystemSpawner(true);
            }
            if (victoryTrigger[i] == VictoryT.HuEvacuated)
            {
                // Evacuation rules create the gates and reactivate only the evacuation obstacles.
                EvacuationManager.singleton.CreatGates();
                EvacuationManager.singleton.ActiveObstacles();
            }
        }
        // Schedules the wave UI sync and the helicopter for 0.5 seconds later. The destroy call
        // below runs right away, so the old helicopter is gone before RestartRound can create a
        // new one.
        Invoke("RestartRound", 0.5f);
        if (HelicopterAnimCtrl.singleton)
        {
            HelicopterAnimCtrl.singleton.DestroyHelicopter();
        }
    }

    /// <summary>
    /// The second half of a reset, run 0.5 seconds after ResetRound. It tells clients to show the
    /// start of the current wave.
    /// </summary>
    void RestartRound()
    {
        NetworkPlayerCtrl.networkCtrl.CallRpcSyncWaveStartUI(WaveManager.waveManagerScript.wavesCurrent);
        // A helicopter is created only when one already exists in the scene and the live rules use
        // the HuCaptured victory condition.
        if (HelicopterAnimCtrl.singleton && IsCheckPointMode)
        {
            HelicopterAnimCtrl.singleton.CreateHelicopter();
        }
    }

    /// <summary>
    /// Runs every second on the server once Initialize has started it. It pushes the live rules and
    /// DataBase's record board fields to clients, so a client that joins late still receives them
    /// within about a second.
    /// </summary>
    void SyncRulesData()
    {
        NetworkPlayerCtrl.networkCtrl.CallRpcSyncRulesData(infection, timeover, showHp, weightGrow);
        NetworkPlayerCtrl.networkCtrl.CallRpcSyncRecordBoardInfo(DataBase.dataBaseScript.allowChangeRules, DataBase.dataBaseScript.gameMode, DataBase.dataBaseScript.gameDifficulty, DataBase.dataBaseScript.gameMap, WaveManager.waveManagerScript.wavesVictory);
    }

    /// <summary>
    /// Assigned in Awake. Other scripts reach the rules through it.
    /// </summary>
    public static RulesMenu singleton;

    /// <summary>
    /// Inspector references to the menu's dropdowns. The presets write their value properties, and
    /// the handlers receive them as arguments.
    /// </summary>
    public Dropdown presetDD;
    public Dropdown timeDD;
    public Dropdown infectionDD;
    public Dropdown spawnLocDD;
    public Dropdown maxUnitsAmountDD;
    public Dropdown victoryTriggerDD;
    public Dropdown defeatTriggerDD;
    public Dropdown timeoverDD;
    public Dropdown weaponSpawnDD;
    public Dropdown freeSpawnUnitDD;
    public Dropdown showHpDD;
    public Dropdown weightGrowDD;
    public Dropdown difficultyDD;

    public Dropdown zbStartTimeDD;
    public Dropdown zbTotalAmountDD;
    public Dropdown zbAmountPerWaveDD;
    public Dropdown zbSpawnRateDD;

    public Dropdown huStartTimeDD;
    public Dropdown huTotalAmountDD;
    public Dropdown huAmountPerWaveDD;
    public Dropdown huSpawnRateDD;

    /// <summary>
    /// The two type selectors choose which zombie or human type the attribute dropdowns below them
    /// are editing.
    /// </summary>
    public Dropdown zbTypeDD;
    public Dropdown zbHpDD;
    public Dropdown zbDamageDD;
    public Dropdown zbSpeedDD;
    public Dropdown zbStrengthDD;
    public Dropdown zbRewardDD;
    public Dropdown zbSpecificityDD;
    public Dropdown zbAggressionDD;
    public Dropdown zbAmountDD;
    public Dropdown zbSpawnProbDD;

    public Dropdown huTypeDD;
    public Dropdown huWeaponDD;
    public Dropdown huWeaponSecDD;
    public Dropdown huResistanceDD;
    public Dropdown huSpecificityDD;
    public Dropdown huAiBehaviourDD;
    public Dropdown huAmountDD;
    public Dropdown huSpawnProbDD;


    /// <summary>
    /// The live rules, which the round reads. Only Start and ApplyRulesData assign them.
    /// </summary>
    [HideInInspector]
    public Preset preset;
    [HideInInspector]
    public int time;   // time of per round
    [HideInInspector]
    public bool infection;
    [HideInInspector]
    public int spawnLoc;
    [HideInInspector]
    public int maxUnitsAmount;
    [HideInInspector]
    public List<VictoryT> victoryTrigger;
    [HideInInspector]
    public List<DefeatT> defeatTrigger;
    [HideInInspector]
    public byte timeover;
    [HideInInspector]
    public int weaponSpawn;
    [HideInInspector]
    public bool freeSpawnUnit;
    [HideInInspector]
    public bool showHp;
    [HideInInspector]
    public int weightGrow;
    [HideInInspector]
    public float difficulty;
    [HideInInspector]
    public int zbStartTime;
    [HideInInspector]
    public int zbTotalAmount;
    [HideInInspector]
    public int zbAmountPerWave;
    [HideInInspector]
    public int zbSpawnRate;
    [HideInInspector]
    public int huStartTime;
    [HideInInspector]
    public int huTotalAmount;
    [HideInInspector]
    public int huAmountPerWave;
    [HideInInspector]
    public int huSpawnRate;
    /// <summary>
    /// The shared editing cursors. Every per-type handler writes the slot they point to, and the
    /// presets move them while filling each type.
    /// </summary>
    [HideInInspector]
    public int zbType;
    [HideInInspector]
    public int[] zbHp;
    [HideInInspector]
    public int[] zbDamage;
    [HideInInspector]
    public int[] zbSpeed;
    [HideInInspector]
    public int[] zbStrength;
    [HideInInspector]
    public int[] zbReward;
    [HideInInspector]
    public byte[] zbSpecificity;
    [HideInInspector]
    public byte[] zbAggression;
    [HideInInspector]
    public int[] zbAmount;
    [HideInInspector]
    public int[] zbSpawnProb;
    [HideInInspector]
    public int huType;
    [HideInInspector]
    public int[] huWeapon;
    [HideInInspector]
    public int[] huWeaponSec;
    [HideInInspector]
    public float[] huResistance;
    [HideInInspector]
    public byte[] huSpecificity;
    [HideInInspector]
    public byte[] huAiBehaviour;
    [HideInInspector]
    public int[] huAmount;
    [HideInInspector]
    public int[] huSpawnProb;

    /// <summary>
    /// These counts size every per-type array and bound every per-type loop. Changing one after
    /// Start would make the loops run past the arrays.
    /// </summary>
    [HideInInspector]
    public int zbTypeAmount;
    [HideInInspector]
    public int huTypeAmount;

    /// <summary>
    /// The staged rules. The dropdown handlers write them, and only ApplyRulesData reads them.
    /// </summary>
    int timeTemp;   // time of per round
    bool infectionTemp;
    int spawnLocTemp;
    int maxUnitsAmountTemp;
    List<VictoryT> victoryTriggerTemp;
    List<DefeatT> defeatTriggerTemp;
    byte timeoverTemp;
    int weaponSpawnTemp;
    bool freeSpawnUnitTemp;
    bool showHpTemp;
    int weightGrowTemp;
    float difficultyTemp;
    int zbStartTimeTemp;
    int zbTotalAmountTemp;
    int zbAmountPerWaveTemp;
    int zbSpawnRateTemp;
    int huStartTimeTemp;
    int huTotalAmountTemp;
    int huAmountPerWaveTemp;
    int huSpawnRateTemp;
    int[] zbHpTemp;
    int[] zbDamageTemp;
    int[] zbSpeedTemp;
    int[] zbStrengthTemp;
    int[] zbRewardTemp;
    byte[] zbSpecificityTemp;
    byte[] zbAggressionTemp;
    int[] zbAmountTemp;
    int[] zbSpawnProbTemp;
    int[] huWeaponTemp;
    int[] huWeaponSecTemp;
    float[] huResistanceTemp;
    byte[] huSpecificityTemp;
    byte[] huAiBehaviourTemp;
    int[] huAmountTemp;
    int[] huSpawnProbTemp;

    /// <summary>
    /// The remembered dropdown indices for each type. ChangeZombieType and ChangeHumanType use them
    /// to refill the menu, and the presets fill them before pushing them through the dropdowns.
    /// </summary>
    int[] zbHpValue;
    int[] zbDamageValue;
    int[] zbSpeedValue;
    int[] zbStrengthValue;
    int[] zbRewardValue;
    int[] zbSpecificityValue;
    int[] zbAggressionValue;
    int[] zbAmountValue;
    int[] zbSpawnProbValue;
    int[] huWeaponValue;
    int[] huWeaponSecValue;
    int[] huResistanceValue;
    int[] huSpecificityValue;
    int[] huAiBehaviourValue;
    int[] huAmountValue;
    int[] huSpawnProbValue;

    /// <summary>
    /// Reads the live list, not the staged one, so it reflects the last applied rules. The result
    /// is true when the victory condition is HuCaptured.
    /// </summary>
    public bool IsCheckPointMode
    {
        get
        {
            for (int i = 0; i < victoryTrigger.Count; i++)
            {
                if (victoryTrigger[i] == VictoryT.HuCaptured)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Also reads the live list. The result is true when the victory condition is HuEvacuated.
    /// </summary>
    public bool IsEvacuationMode
    {
        get
        {
            for (int i = 0; i < victoryTrigger.Count; i++)
            {
                if (victoryTrigger[i] == VictoryT.HuEvacuated)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The entry point on a game server, where Start does not begin polling. It starts the same 0.1
    /// second Initialize loop.
    /// </summary>
    public void GameServerInitialize()
    {
        InvokeRepeating("Initialize", 0.1f, 0.1f);
    }

    /// <summary>
    /// The polling target. It does nothing until DataTemp reports allReady, then runs once and
    /// cancels itself.
    /// </summary>
    void Initialize()
    {
        if (DataTemp.dataTemp.allReady)
        {
            // Starts loading and applying the mode's preset as a coroutine, so it runs over the
            // next frames.
            StartCoroutine(InitalPreset());

            // A client starts wave 0 on its own, while the server begins syncing the rules every
            // second starting one second from now.
            if (!NetworkPlayerCtrl.networkCtrl.isServer)
            {
                WaveManager.waveManagerScript.WaveStart(0);
            }
            else
            {
                InvokeRepeating("SyncRulesData", 1, 1);
            }

            // Cancels the loop inside the same call that did the work, so the setup above runs
            // only once.
            CancelInvoke("Initialize");
        }
    }

    /// <summary>
    /// Loads the preset for the selected game mode into the menu and applies it, keeping the menu
    /// invisible throughout.
    /// </summary>
    IEnumerator InitalPreset()
    {
        // The menu is made transparent before it is activated, so the preset and apply steps run
        // on an active menu without it appearing. The end of this coroutine reverses both steps.
        PlayerControl.singleton.rulesMenu.GetComponent<CanvasGroup>().alpha = 0;
        PlayerControl.singleton.rulesMenu.SetActive(true);
        // The dropdowns are written only after this 0.05 second wait following activation.
        yield return new WaitForSeconds(0.05f);

        // The game mode number is used as the preset index, so modes 0 to 4 follow the Preset enum
        // order.
        presetDD.value = DataBase.dataBaseScript.gameMode;
        // For mode 0 the dropdown's value may not change at all, and Unity's Dropdown raises its
        // change event only when the value actually changes. This explicit call makes sure the
        // CheckPoint preset is loaded. For other modes this coroutine does not call ChangePreset
        // itself.
        if (DataBase.dataBaseScript.gameMode == 0)
        {
            ChangePreset(presetDD);
        }

        // Commits whatever preset is now staged. On a client this returns at once.
        ApplyRulesData();

        yield return new WaitForSeconds(0.05f);
        // Restores full opacity before deactivating, so the menu looks normal the next time it is
        // opened.
        PlayerControl.singleton.rulesMenu.GetComponent<CanvasGroup>().alpha = 1;
        PlayerControl.singleton.rulesMenu.SetActive(false);
    }

    #region preset setting
    /// <summary>
    /// Sets a near-empty ruleset: every top-level dropdown at index 0 except spawn location 2 and
    /// unit cap 3, and no victory or defeat trigger.
    /// </summary>
    void SwitchToSandboxPreset()
    {
        // These assignments only move the top-level dropdowns and call no handler here. The staged
        // values for them change only through the dropdowns' change events.
        timeDD.value = 0;
        infectionDD.value = 0;
        spawnLocDD.value = 2;
        maxUnitsAmountDD.value = 3;
        victoryTriggerDD.value = 0;
        defeatTriggerDD.value = 0;
        timeoverDD.value = 0;
        weaponSpawnDD.value = 0;
        freeSpawnUnitDD.value = 0;
        showHpDD.value = 0;
        weightGrowDD.value = 0;
        difficultyDD.value = 0;


        // Group dropdown indices. The totals use index 8 for zombies and for humans, and the
        // parsed counts come from those options' text.
        zbStartTimeDD.value = 1;
        zbTotalAmountDD.value = 8;
        zbAmountPerWaveDD.value = 2;
        zbSpawnRateDD.value = 2;

        huStartTimeDD.value = 1;
        huTotalAmountDD.value = 8;
        huAmountPerWaveDD.value = 1;
        huSpawnRateDD.value = 2;


        // Fills each zombie type's remembered indices. Sandbox keeps every attribute at index 0
        // except type 4.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    zbHpValue[i] = 0;
                    zbDamageValue[i] = 0;
                    zbSpeedValue[i] = 0;
                    zbStrengthValue[i] = 0;
                    zbRewardValue[i] = 0;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 0;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                case 1:
                    zbHpValue[i] = 0;
                    zbDamageValue[i] = 0;
                    zbSpeedValue[i] = 0;
                    zbStrengthValue[i] = 0;
                    zbRewardValue[i] = 0;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 0;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                case 2:
                    zbHpValue[i] = 0;
                    zbDamageValue[i] = 0;
                    zbSpeedValue[i] = 0;
                    zbStrengthValue[i] = 0;
                    zbRewardValue[i] = 0;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 0;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                case 3:
                    zbHpValue[i] = 0;
                    zbDamageValue[i] = 0;
                    zbSpeedValue[i] = 0;
                    zbStrengthValue[i] = 0;
                    zbRewardValue[i] = 0;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 0;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                // Type 4 is the only Sandbox zombie with HP and damage at index 1. Its amount and
                // spawn probability stay at index 0.
                case 4:
                    zbHpValue[i] = 1;
                    zbDamageValue[i] = 1;
                    zbSpeedValue[i] = 0;
                    zbStrengthValue[i] = 0;
                    zbRewardValue[i] = 0;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 0;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                // Any type index above 4 hits default and keeps whatever index its slot already
                // held. Start leaves that at 0.
                default:
                    break;
            }
        }

        // Every Sandbox human type gets the same indices: weapon 0, secondary weapon 1 and amount
        // 0.
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 0;
                    huWeaponSecValue[i] = 1;
                    huResistanceValue[i] = 0;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 1:
                    huWeaponValue[i] = 0;
                    huWeaponSecValue[i] = 1;
                    huResistanceValue[i] = 0;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 2:
                    huWeaponValue[i] = 0;
                    huWeaponSecValue[i] = 1;
                    huResistanceValue[i] = 0;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 3:
                    huWeaponValue[i] = 0;
                    huWeaponSecValue[i] = 1;
                    huResistanceValue[i] = 0;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 4:
                    huWeaponValue[i] = 0;
                    huWeaponSecValue[i] = 1;
                    huResistanceValue[i] = 0;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // For each type, the cursor is moved, the remembered indices are pushed into the attribute
        // dropdowns, and then each handler is called with its dropdown. The direct calls fill the
        // staged arrays even when a dropdown already held the index and raised no change event.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            // The handlers read the dropdown's own value back, so the Value slot ends up holding
            // the index the dropdown actually accepted.
            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // The same push for human types, with huType as the cursor.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // After the loops the dropdowns show the last type's values. Both cursors go back to type
        // 0.
        zbType = 0;
        huType = 0;
        // Moving each type selector to its last index and then to 0 makes it reach 0 through a
        // real value change whatever it showed before, since Unity's Dropdown raises its change
        // event only on a change.
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The multiplayer survival preset: time index 3, victory index 1 (ZbWipedOut), defeat index 1
    /// (HuWipedOut), weapon spawn 1. Zombie stats scale with DataBase's gameDifficulty.
    /// </summary>
    void SwitchToSurvivalPreset()
    {
        timeDD.value = 3;
        infectionDD.value = 0;
        spawnLocDD.value = 0;
        maxUnitsAmountDD.value = 2;
        victoryTriggerDD.value = 1;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 1;
        weaponSpawnDD.value = 1;
        freeSpawnUnitDD.value = 1;
        showHpDD.value = 0;
        weightGrowDD.value = 2;
        difficultyDD.value = 3;


        zbStartTimeDD.value = 4;
        // The total index rises with difficulty but is capped. gameDifficulty 0 gives index 5, 1
        // gives 6, and anything from 2 upward gives 7.
        zbTotalAmountDD.value = 5 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
        zbAmountPerWaveDD.value = 2;
        zbSpawnRateDD.value = 3;

        huStartTimeDD.value = 1;
        huTotalAmountDD.value = 1;
        huAmountPerWaveDD.value = 1;
        huSpawnRateDD.value = 0;

        // Every difficulty term below passes through Mathf.Clamp. A negative or large
        // gameDifficulty therefore still gives an index inside the stated range.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    // For type 0, HP rises two steps per difficulty level. Difficulty 0 gives
                    // index 3, 1 gives 5, and 2 or more gives 7.
                    zbHpValue[i] = 3 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) * 2;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 2;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 3;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    // Clamped to 0 or 1 and doubled. Difficulty 0 gives spawn probability index 0,
                    // and any level from 1 upward gives index 2.
                    zbSpawnProbValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1) * 2;
                    break;
                case 1:
                    zbHpValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    // The lower bound is 1, so difficulty 0 still selects index 1 (speed 4 through
                    // ChangeZombieSpeed), and 2 or more selects index 2 (speed 9).
                    zbSpeedValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 1, 2);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 2;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 2:
                    zbHpValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 3;
                    zbSpecificityValue[i] = 5;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 3:
                    zbHpValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 1, 2);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 4:
                    // Type 4 gets amount and spawn probability index 0, and its HP is fixed at
                    // index 1 whatever the difficulty.
                    zbHpValue[i] = 1;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 1;
                    zbRewardValue[i] = 1;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Human indices do not depend on difficulty. Only types 0 and 1 get a non-zero amount (2
        // and 1) and spawn probability (13).
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 14;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 1;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 3:
                    huWeaponValue[i] = 7;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the survival indices through the zombie dropdowns and handlers. This block does
        // the same work as the Sandbox push loop.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the survival human indices through the human dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Returns both cursors to type 0 and toggles the type selectors so they end on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The solo survival preset matches the multiplayer one except for weapon spawn index 0, total
    /// human index 0, and lower zombie HP and damage.
    /// </summary>
    void SwitchToSurvivalSoloPreset()
    {
        timeDD.value = 3;
        infectionDD.value = 0;
        spawnLocDD.value = 0;
        maxUnitsAmountDD.value = 2;
        victoryTriggerDD.value = 1;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 1;
        // Weapon spawn is index 0 here, against 1 in the multiplayer survival preset.
        weaponSpawnDD.value = 0;
        freeSpawnUnitDD.value = 1;
        showHpDD.value = 0;
        weightGrowDD.value = 2;
        difficultyDD.value = 3;


        zbStartTimeDD.value = 4;
        zbTotalAmountDD.value = 5 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
        zbAmountPerWaveDD.value = 2;
        zbSpawnRateDD.value = 3;

        huStartTimeDD.value = 1;
        // The human total is index 0 instead of 1. Its parsed count comes from that option's text.
        huTotalAmountDD.value = 0;
        huAmountPerWaveDD.value = 1;
        huSpawnRateDD.value = 0;

        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    // Type 0 HP starts two steps lower than in multiplayer. Difficulty 0 gives
                    // index 1, 1 gives 3, and 2 or more gives 5.
                    zbHpValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) * 2;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 2;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 3;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpawnProbValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1) * 2;
                    break;
                case 1:
                    zbHpValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    // Damage is capped one level lower than for the other types, so type 1 never
                    // goes past damage index 1.
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpeedValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 1, 2);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 2;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 2:
                    zbHpValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    // The speed index is 1 or 2. Difficulty 0 gives speed 4 and difficulty 1 or
                    // more gives speed 9.
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 3;
                    zbSpecificityValue[i] = 5;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 3:
                    zbHpValue[i] = 3 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 1, 2);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    // Unlike multiplayer survival, type 3 spawn probability here starts at 1 and
                    // reaches only 2.
                    zbSpawnProbValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 4:
                    zbHpValue[i] = 1;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 1;
                    zbRewardValue[i] = 1;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // The human indices are the same as in multiplayer survival.
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 14;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 1;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 3:
                    huWeaponValue[i] = 7;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the solo survival indices through the zombie dropdowns and handlers.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the solo survival human indices through the human dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Resets both cursors and toggles the type selectors to finish on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The multiplayer checkpoint preset. Victory index 2 stages HuCaptured, so once applied,
    /// IsCheckPointMode is true and ResetRound creates checkpoints and the helicopter.
    /// </summary>
    void SwitchToCheckPointPreset()
    {
        timeDD.value = 3;
        infectionDD.value = 0;
        spawnLocDD.value = 0;
        maxUnitsAmountDD.value = 2;
        // Index 2 maps to HuCaptured in ChangeVictoryTrigger.
        victoryTriggerDD.value = 2;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 2;
        // Weapon spawn index 2 and timeover index 2 set this preset apart from survival.
        weaponSpawnDD.value = 2;
        freeSpawnUnitDD.value = 1;
        showHpDD.value = 0;
        weightGrowDD.value = 2;
        difficultyDD.value = 3;


        // Zombie start time index 1 and total index 7 do not depend on difficulty here, unlike
        // survival.
        zbStartTimeDD.value = 1;
        zbTotalAmountDD.value = 7;
        zbAmountPerWaveDD.value = 2;
        zbSpawnRateDD.value = 1;

        huStartTimeDD.value = 1;
        huTotalAmountDD.value = 2;
        huAmountPerWaveDD.value = 2;
        huSpawnRateDD.value = 0;

        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    // Type 0 HP steps by two per difficulty level: index 3, 5 or 7.
                    zbHpValue[i] = 3 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) * 2;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 2;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 3;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpawnProbValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1) * 2;
                    break;
                case 1:
                    zbHpValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 2;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 2:
                    zbHpValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 3;
                    zbSpecificityValue[i] = 5;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 3:
                    // Type 3 is the tankiest. Its HP index goes from 7 to 9 as difficulty rises
                    // from 0 to 2.
                    zbHpValue[i] = 7 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    // Spawn probability allows a wider range here than in survival. Difficulty 0
                    // gives index 1, 1 gives 2, and 2 or more gives 3.
                    zbSpawnProbValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    break;
                case 4:
                    zbHpValue[i] = 1;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 1;
                    zbRewardValue[i] = 1;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // The checkpoint human setup gives types 0 and 1 amount index 2 and spawn probability 13.
        // Type 0 gets weapon index 9 with secondary weapon 1.
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 1;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 14;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 3:
                    huWeaponValue[i] = 7;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the checkpoint zombie indices through the dropdowns and handlers.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the checkpoint human indices through the dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Resets both cursors and toggles the type selectors to finish on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The solo checkpoint preset. It keeps the HuCaptured victory condition but sets weapon spawn
    /// and the human total to index 0 and lowers zombie HP.
    /// </summary>
    void SwitchToCheckPointSoloPreset()
    {
        timeDD.value = 3;
        infectionDD.value = 0;
        spawnLocDD.value = 0;
        maxUnitsAmountDD.value = 2;
        victoryTriggerDD.value = 2;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 2;
        weaponSpawnDD.value = 0;
        freeSpawnUnitDD.value = 1;
        showHpDD.value = 0;
        weightGrowDD.value = 2;
        difficultyDD.value = 3;


        zbStartTimeDD.value = 1;
        zbTotalAmountDD.value = 7;
        zbAmountPerWaveDD.value = 2;
        zbSpawnRateDD.value = 1;

        huStartTimeDD.value = 1;
        // Human total index 0, against index 2 in the multiplayer checkpoint preset.
        huTotalAmountDD.value = 0;
        huAmountPerWaveDD.value = 2;
        huSpawnRateDD.value = 0;
        

        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    // Type 0 HP index is 1, 3 or 5 for difficulty 0, 1 and 2 or more.
                    zbHpValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) * 2;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 2;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 3;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpawnProbValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1) * 2;
                    break;
                case 1:
                    zbHpValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    // Speed index 1 or 2 gives speed 4 or 9 through ChangeZombieSpeed.
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 2;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 2:
                    zbHpValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 3;
                    zbSpecificityValue[i] = 5;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpawnProbValue[i] = 2 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    break;
                case 3:
                    // Type 3 HP goes from index 4 to 6, three steps below multiplayer checkpoint.
                    zbHpValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpawnProbValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    break;
                case 4:
                    zbHpValue[i] = 1;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbStrengthValue[i] = 1;
                    zbRewardValue[i] = 1;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // The human indices are the same as in multiplayer checkpoint.
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 1;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 14;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 3:
                    huWeaponValue[i] = 7;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the solo checkpoint zombie indices through the dropdowns and handlers.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the solo checkpoint human indices through the dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Resets both cursors and toggles the type selectors to finish on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The multiplayer infection preset. Victory index 3 stages HuEvacuated, so ResetRound creates
    /// gates and evacuation obstacles. Spawn location index 2 and HP display are turned on.
    /// </summary>
    void SwitchToInfectionPreset()
    {
        timeDD.value = 3;
        infectionDD.value = 0;
        spawnLocDD.value = 2;
        maxUnitsAmountDD.value = 2;
        // Index 3 maps to HuEvacuated in ChangeVictoryTrigger.
        victoryTriggerDD.value = 3;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 2;
        weaponSpawnDD.value = 3;
        freeSpawnUnitDD.value = 1;
        // Index 1 turns on HP display through ChangeShowHP.
        showHpDD.value = 1;
        weightGrowDD.value = 1;
        difficultyDD.value = 3;


        // Zombie total index 8 and spawn rate index 5 are the highest group indices of the presets
        // in this file.
        zbStartTimeDD.value = 4;
        zbTotalAmountDD.value = 8;
        zbAmountPerWaveDD.value = 1;
        zbSpawnRateDD.value = 5;

        huStartTimeDD.value = 1;
        huTotalAmountDD.value = 4;
        huAmountPerWaveDD.value = 3;
        huSpawnRateDD.value = 0;

        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    // Type 0 HP index is 6 plus the clamped difficulty, so 6, 7 or 8.
                    zbHpValue[i] = 6 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 3;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4;
                    // Spawn probability index 13 here is far above what the survival and
                    // checkpoint presets give any zombie type.
                    zbSpawnProbValue[i] = 13;
                    break;
                case 1:
                    zbHpValue[i] = 7 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 2;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 8;
                    zbSpawnProbValue[i] = 5;
                    break;
                case 2:
                    zbHpValue[i] = 7 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 3;
                    zbAggressionValue[i] = 2;
                    // Type 2 amount is difficulty times four. Difficulty 0 gives index 0, so type
                    // 2 is absent. Difficulty 1 gives index 4 and 2 or more gives index 8.
                    zbAmountValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) * 4;
                    zbSpawnProbValue[i] = 4;
                    break;
                case 3:
                    zbHpValue[i] = 7 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 5;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 8;
                    zbSpawnProbValue[i] = 6;
                    break;
                case 4:
                    zbHpValue[i] = 7 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = 1 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    // Type 4 has high stats but amount and spawn probability index 0.
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Infection humans: type 0 gets amount index 3 and type 1 gets 5. The remaining types get
        // 0.
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 3;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 14;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 5;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 3:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the infection zombie indices through the dropdowns and handlers.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the infection human indices through the dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Resets both cursors and toggles the type selectors to finish on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The solo infection preset keeps HuEvacuated, uses a lower unit cap index of 1, and sets
    /// weapon spawn and the human total to index 0.
    /// </summary>
    void SwitchToInfectionSoloPreset()
    {
        timeDD.value = 3;
        infectionDD.value = 0;
        spawnLocDD.value = 2;
        // Unit cap index 1, one step below the multiplayer presets.
        maxUnitsAmountDD.value = 1;
        victoryTriggerDD.value = 3;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 2;
        weaponSpawnDD.value = 0;
        freeSpawnUnitDD.value = 1;
        showHpDD.value = 1;
        weightGrowDD.value = 1;
        difficultyDD.value = 3;


        zbStartTimeDD.value = 4;
        zbTotalAmountDD.value = 8;
        zbAmountPerWaveDD.value = 1;
        zbSpawnRateDD.value = 5;

        huStartTimeDD.value = 1;
        huTotalAmountDD.value = 0;
        huAmountPerWaveDD.value = 3;
        huSpawnRateDD.value = 0;

        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    // Type 0 HP is fixed at index 1 here, whatever the difficulty.
                    zbHpValue[i] = 1;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 4;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 1:
                    zbHpValue[i] = 3 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 1);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 2;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 8;
                    zbSpawnProbValue[i] = 4;
                    break;
                case 2:
                    zbHpValue[i] = 3 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 3;
                    zbAggressionValue[i] = 2;
                    // Type 2 amount scales by four per difficulty level as in multiplayer
                    // infection: index 0, 4 or 8.
                    zbAmountValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) * 4;
                    zbSpawnProbValue[i] = 3;
                    break;
                case 3:
                    zbHpValue[i] = 3 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 5;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 8;
                    zbSpawnProbValue[i] = 4;
                    break;
                case 4:
                    zbHpValue[i] = 3 + Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2);
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 6;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // The human indices are the same as in multiplayer infection.
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 3;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 14;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 5;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 3:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 1;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the solo infection zombie indices through the dropdowns and handlers.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the solo infection human indices through the dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Resets both cursors and toggles the type selectors to finish on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The multiplayer hunt preset. Infection is on, the round is short (time index 1), victory is
    /// ZbWipedOut, and zombies are few but strong.
    /// </summary>
    void SwitchToHuntPreset()
    {
        timeDD.value = 1;
        // Hunt presets are the only ones in this file that set the infection dropdown to index 1.
        infectionDD.value = 1;
        spawnLocDD.value = 0;
        maxUnitsAmountDD.value = 2;
        victoryTriggerDD.value = 1;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 1;
        weaponSpawnDD.value = 3;
        freeSpawnUnitDD.value = 1;
        showHpDD.value = 1;
        weightGrowDD.value = 1;
        difficultyDD.value = 3;


        zbStartTimeDD.value = 4;
        // Zombie total index 1 and per-wave index 1 give a small zombie group.
        zbTotalAmountDD.value = 1;
        zbAmountPerWaveDD.value = 1;
        zbSpawnRateDD.value = 1;

        huStartTimeDD.value = 1;
        huTotalAmountDD.value = 3;
        huAmountPerWaveDD.value = 3;
        huSpawnRateDD.value = 0;

        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    zbHpValue[i] = 10;
                    // Damage is the clamped difficulty plus 3, so index 3, 4 or 5.
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 3;
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 1;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 1:
                    zbHpValue[i] = 10;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 3;
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 5;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 1;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 2:
                    zbHpValue[i] = 10;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 3;
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 3;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 1;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 3:
                    zbHpValue[i] = 8;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 3;
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 2;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 4:
                    zbHpValue[i] = 8;
                    // Type 4 damage is one index below the other types: 2, 3 or 4.
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 2;
                    zbSpeedValue[i] = 2;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 1;
                    zbSpecificityValue[i] = 0;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Every hunt human uses AI behaviour index 0, where the other presets use 1. Types 0 to 3
        // each get amount index 2 and spawn probability 13.
        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    huWeaponValue[i] = 14;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 3:
                    huWeaponValue[i] = 7;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the hunt zombie indices through the dropdowns and handlers.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the hunt human indices through the dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Resets both cursors and toggles the type selectors to finish on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }

    /// <summary>
    /// The solo hunt preset. It lowers the unit cap index to 1 and the human total to 0, and trades
    /// zombie speed for damage.
    /// </summary>
    void SwitchToHuntSoloPreset()
    {
        timeDD.value = 1;
        infectionDD.value = 1;
        spawnLocDD.value = 0;
        maxUnitsAmountDD.value = 1;
        victoryTriggerDD.value = 1;
        defeatTriggerDD.value = 1;
        timeoverDD.value = 1;
        weaponSpawnDD.value = 3;
        freeSpawnUnitDD.value = 1;
        showHpDD.value = 1;
        weightGrowDD.value = 1;
        difficultyDD.value = 3;


        zbStartTimeDD.value = 4;
        zbTotalAmountDD.value = 1;
        zbAmountPerWaveDD.value = 1;
        zbSpawnRateDD.value = 1;

        huStartTimeDD.value = 1;
        huTotalAmountDD.value = 0;
        huAmountPerWaveDD.value = 3;
        huSpawnRateDD.value = 0;

        for (int i = 0; i < zbTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    zbHpValue[i] = 9;
                    // Damage is the clamped difficulty plus 4, so index 4, 5 or 6.
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 4;
                    // Every solo hunt zombie uses speed index 1, which ChangeZombieSpeed turns
                    // into speed 4.
                    zbSpeedValue[i] = 1;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 1;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 1:
                    zbHpValue[i] = 9;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 4;
                    zbSpeedValue[i] = 1;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 1;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 2:
                    zbHpValue[i] = 9;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 4;
                    zbSpeedValue[i] = 1;
                    zbStrengthValue[i] = 5;
                    zbRewardValue[i] = 5;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 1;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 3:
                    zbHpValue[i] = 8;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 3;
                    zbSpeedValue[i] = 1;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 4;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 2;
                    zbSpawnProbValue[i] = 13;
                    break;
                case 4:
                    zbHpValue[i] = 7;
                    zbDamageValue[i] = Mathf.Clamp(DataBase.dataBaseScript.gameDifficulty, 0, 2) + 2;
                    zbSpeedValue[i] = 1;
                    zbStrengthValue[i] = 4;
                    zbRewardValue[i] = 1;
                    zbSpecificityValue[i] = 4;
                    zbAggressionValue[i] = 2;
                    zbAmountValue[i] = 0;
                    zbSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        for (int i = 0; i < huTypeAmount; i++)
        {
            switch (i)
            {
                case 0:
                    // Human type 0 uses weapon index 33, the only preset slot in this file above
                    // 22.
                    huWeaponValue[i] = 33;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 1:
                    huWeaponValue[i] = 9;
                    huWeaponSecValue[i] = 19;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 2:
                    huWeaponValue[i] = 6;
                    huWeaponSecValue[i] = 2;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 3:
                    huWeaponValue[i] = 7;
                    huWeaponSecValue[i] = 11;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 2;
                    huSpawnProbValue[i] = 13;
                    break;
                case 4:
                    huWeaponValue[i] = 22;
                    huWeaponSecValue[i] = 10;
                    huResistanceValue[i] = 5;
                    huSpecificityValue[i] = 0;
                    huAiBehaviourValue[i] = 0;
                    huAmountValue[i] = 0;
                    huSpawnProbValue[i] = 0;
                    break;
                default:
                    break;
            }
        }

        // Pushes the solo hunt zombie indices through the dropdowns and handlers.
        for (int i = 0; i < zbTypeAmount; i++)
        {
            zbType = i;
            zbHpDD.value = zbHpValue[i];
            zbDamageDD.value = zbDamageValue[i];
            zbSpeedDD.value = zbSpeedValue[i];
            zbStrengthDD.value = zbStrengthValue[i];
            zbRewardDD.value = zbRewardValue[i];
            zbSpecificityDD.value = zbSpecificityValue[i];
            zbAggressionDD.value = zbAggressionValue[i];
            zbAmountDD.value = zbAmountValue[i];
            zbSpawnProbDD.value = zbSpawnProbValue[i];

            ChangeZombieHp(zbHpDD);
            ChangeZombieDamage(zbDamageDD);
            ChangeZombieSpeed(zbSpeedDD);
            ChangeZombieStrength(zbStrengthDD);
            ChangeZombieReward(zbRewardDD);
            ChangeZombieSpecificity(zbSpecificityDD);
            ChangeZombieAggression(zbAggressionDD);
            ChangeZombieAmount(zbAmountDD);
            ChangeZombieSpawnProbe(zbSpawnProbDD);
        }

        // Pushes the solo hunt human indices through the dropdowns and handlers.
        for (int i = 0; i < huTypeAmount; i++)
        {
            huType = i;
            huWeaponDD.value = huWeaponValue[i];
            huWeaponSecDD.value = huWeaponSecValue[i];
            huResistanceDD.value = huResistanceValue[i];
            huSpecificityDD.value = huSpecificityValue[i];
            huAiBehaviourDD.value = huAiBehaviourValue[i];
            huAmountDD.value = huAmountValue[i];
            huSpawnProbDD.value = huSpawnProbValue[i];

            ChangeHumanWeapon(huWeaponDD);
            ChangeHumanWeaponSec(huWeaponSecDD);
            ChangeHumanResistance(huResistanceDD);
            ChangeHumanSpecificity(huSpecificityDD);
            ChangeHumanAiBehaviour(huAiBehaviourDD);
            ChangeHumanAmount(huAmountDD);
            ChangeHumanSpawnProb(huSpawnProbDD);
        }

        // Resets both cursors and toggles the type selectors so they end on type 0.
        zbType = 0;
        huType = 0;
        zbTypeDD.value = zbTypeAmount - 1;
        huTypeDD.value = huTypeAmount - 1;
        zbTypeDD.value = 0;
        huTypeDD.value = 0;
    }
    #endregion
}
