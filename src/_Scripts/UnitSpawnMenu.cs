/*
 * Holds the unit-spawn panel's choices in public fields set by dropdown callbacks. These cover
 * unit type, soldier weapons, controller, resistance and trait, zombie stats, force-spawn, spawner
 * type and obstacle type. Awake publishes the instance as unitSpawnMenuScript, and Start resets
 * the defaults. Most handlers store the dropdown index. The zombie Hp, Damage, Strength and Reward
 * handlers instead parse the selected option's label as an integer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class UnitSpawnMenu : MonoBehaviour
{
    public enum UnitType
    {
        Soldier,
        Zombie,
        Spawner,
        Obstacle
    }

    public static UnitSpawnMenu unitSpawnMenuScript;
    public GameObject soldierMenu;
    public GameObject zombieMenu;
    public GameObject spawnerMenu;
    public GameObject obstacleMenu;
    public Dropdown unitTypeUI;

    [HideInInspector]
    public UnitType unitType;
    [HideInInspector]
    public int weapon; //武器的选择，主武器或副武器
    [HideInInspector]
    public int weaponSec;
    [HideInInspector]
    public byte controller;
    [HideInInspector]
    public float resistance; //抵抗力
    [HideInInspector]
    public byte huSpecificity;

    [HideInInspector]
    public int zbHp;
    [HideInInspector]
    public int zbDamage;
    [HideInInspector]
    public int zbSpeed;
    [HideInInspector]
    public int zbStrength;
    [HideInInspector]
    public int zbReward;
    [HideInInspector]
    public byte zbSpecificity;
    [HideInInspector]
    public byte zbAggression;

    [HideInInspector]
    public bool forceSpawn; //无视游戏规则是否已满，强制生成

    [HideInInspector]
    public int spawnType;
    [HideInInspector]
    public int obstacleType;

    // Use this for initialization
    void Awake()
    {
        unitSpawnMenuScript = this;
    }

    /// <summary>
    /// Overrides serialized values with fixed defaults; obstacleType is not reset here.
    /// </summary>
    void Start()
    {
        unitType = UnitType.Soldier;
        weapon = 0;
        weaponSec = 1;
        controller = 0;
        resistance = 0f;
        huSpecificity = 0;

        zbHp = 100;
        zbDamage = 5;
        zbSpeed = 1;
        zbStrength = 6;
        zbReward = 50;
        zbSpecificity = 0;
        zbAggression = 0;

        forceSpawn = true;

        spawnType = 0;

        // Polls every 0.1 s until DataTemp reports allReady. Clients then lock the unit-type
        // dropdown, the host keeps it editable, and polling stops.
        InvokeRepeating("DisableUnitTypeUI", 0.1f, 0.1f);
    }

    private void DisableUnitTypeUI()
    {
        if (DataTemp.dataTemp.allReady)
        {
            if (!NetworkPlayerCtrl.networkCtrl.isServer)
            {
                unitTypeUI.interactable = false;
            }
            CancelInvoke("DisableUnitTypeUI");
        }
    }

    /// <summary>
    /// Indexes 0 to 3 follow the UnitType order and show exactly one sub-menu; any other value
    /// changes nothing.
    /// </summary>
    public void ChangeUnitType(Dropdown dropDown)
    {
        if (dropDown.value == 0)
        {
            unitType = UnitType.Soldier;
            soldierMenu.SetActive(true);
            zombieMenu.SetActive(false);
            spawnerMenu.SetActive(false);
            obstacleMenu.SetActive(false);
        }
        else if (dropDown.value == 1)
        {
            unitType = UnitType.Zombie;
            soldierMenu.SetActive(false);
            zombieMenu.SetActive(true);
            spawnerMenu.SetActive(false);
            obstacleMenu.SetActive(false);
        }
        else if (dropDown.value == 2)
        {
            unitType = UnitType.Spawner;
            soldierMenu.SetActive(false);
            zombieMenu.SetActive(false);
            spawnerMenu.SetActive(true);
            obstacleMenu.SetActive(false);
        }
        else if (dropDown.value == 3)
        {
            unitType = UnitType.Obstacle;
            soldierMenu.SetActive(false);
            zombieMenu.SetActive(false);
            spawnerMenu.SetActive(false);
            obstacleMenu.SetActive(true);
        }
    }

    public void ChangeWeapon(Dropdown dropDown)
    {
        weapon = dropDown.value;
    }

    public void ChangeWeaponSec(Dropdown dropDown)
    {
        weaponSec = dropDown.value;
    }

    public void ChangeController(Dropdown dropDown)
    {
        // The index is stored as a byte, as are both specificity choices and aggression.
        controller = (byte)dropDown.value;
    }

    public void ChangeResistance(Dropdown dropDown)
    {
        // Converts the index to tenths; option 3 gives 0.3.
        resistance = dropDown.value * 0.1f;
    }

    public void ChangeSoldierSpecificity(Dropdown dropDown)
    {
        huSpecificity = (byte)dropDown.value;
    }

    public void ChangeZombieHp(Dropdown dropDown)
    {
        int hpInt;

        // Parses the displayed label, so an option "200" gives 200. A non-numeric label falls back
        // to 50 and logs an error.
        if (int.TryParse(dropDown.options[dropDown.value].text, out hpInt))
        {
            zbHp = hpInt;
        }
        else
        {
            zbHp = 50;
            Debug.LogError("Can't parse the string to int");
        }
    }

    public void ChangeZombieDamage(Dropdown dropDown)
    {
        int damageInt;

        if (int.TryParse(dropDown.options[dropDown.value].text, out damageInt))
        {
            zbDamage = damageInt;
        }
        else
        {
            // Damage falls back to 1 when the label doesn't parse.
            zbDamage = 1;
            Debug.LogError("Can't parse the string to int");
        }
    }

    public void ChangeZombieSpeed(Dropdown dropDown)
    {
        // Indexes 0, 1 and 2 map to speeds 1, 4 and 9; any other index leaves the speed unchanged.
        switch (dropDown.value)
        {
            case 0:
                zbSpeed = 1;
                break;
            case 1:
                zbSpeed = 4;
                break;
            case 2:
                zbSpeed = 9;
                break;
            default:
                break;
        }
    }

    public void ChangeZombieStrength(Dropdown dropDown)
    {
        int defInt;

        if (int.TryParse(dropDown.options[dropDown.value].text, out defInt))
        {
            zbStrength = defInt;
        }
        else
        {
            // Strength falls back to 0 when the label doesn't parse.
            zbStrength = 0;
            Debug.LogError("Can't parse the string to int");
        }
    }

    public void ChangeZombieReward(Dropdown dropDown)
    {
        int rwdInt;

        if (int.TryParse(dropDown.options[dropDown.value].text, out rwdInt))
        {
            zbReward = rwdInt;
        }
        else
        {
            // Reward falls back to 50, the same as its Start default.
            zbReward = 50;
            Debug.LogError("Can't parse the string to int");
        }
    }

    public void ChangeZombieSpecificity(Dropdown dropDown)
    {
        zbSpecificity = (byte)dropDown.value;
    }

    public void ChangeZombieAggression(Dropdown dropDown)
    {
        zbAggression = (byte)dropDown.value;
    }

    public void ChangeForceSpawn(Dropdown dropDown)
    {
        // Only option 0 means force spawn; every other index turns it off.
        if (dropDown.value == 0)
        {
            forceSpawn = true;
        }
        else
        {
            forceSpawn = false;
        }
    }

    public void ChangeSpawnType(Dropdown dropDown)
    {
        spawnType = dropDown.value;
    }

    public void ChangeObstacleType(Dropdown dropDown)
    {
        obstacleType = dropDown.value;
    }
}
