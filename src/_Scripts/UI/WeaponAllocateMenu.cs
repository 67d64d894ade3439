/*
 * Runs the loadout screen where the player spends a weight budget on a primary and a secondary
 * weapon, plus resistance and perk levels. The Select methods recolour the chosen tab, switch
 * panels and record selectedType. ChangeWeapon and the Add/Subtract methods adjust weight, refresh
 * labels and call WeightCheck, which raises weightEvent so every WeaponAllocateItem re-evaluates
 * its button. currentWeaponWeight caches the weight of the gun last shown by ShowWeaponStats, and
 * ChangeWeapon treats it as the weight of the gun being replaced.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponAllocateMenu : MonoBehaviour
{
    public enum SelectedType
    {
        Primary,
        Secondary,
        ResistanceFactor,
        PerkFactor
    }
    /// <summary>
    /// Handlers take no arguments; subscribers read whatever they need from the singleton.
    /// </summary>
    public delegate void WeightDel();

    public static WeaponAllocateMenu singleton;

    public GameObject menu;

    public GameObject weaponListPanel;
    public GameObject weaponStatsPanel;
    public GameObject resistancePanel;
    public GameObject perkPanel;

    public Text weightText;

    [HideInInspector]
    public SelectedType selectedType;
    public GameObject selectedTypeObj;
    public Text primaryText;
    public Text secondaryText;
    public Text resistanceText;
    public Text perkText;
    public Text resistanceText2;
    public Text perkText2;
    public Text perkDesText;

    public Text damageText;
    public Text fireRateText;
    public Text accuracyText;
    public Text ammoText;
    public Text reloadTimeText;
    public Text stunText;
    public Text knockbackText;

    public Color selectedColor;
    public Color unselectedColor;

    /// <summary>
    /// Remaining budget. Gun weights above the replaced gun's weight, and each resistance or perk
    /// level, are subtracted from it. InitialStartWeight may overwrite it once, and AddWeight
    /// raises it.
    /// </summary>
    public int weight = 1;

    /// <summary>
    /// Default loadout, given as indexes into the WeaponsManager weapons list.
    /// </summary>
    private int primaryIndex = 14;
    private int secondaryIndex = 1;
    private int resistanceFactor = 0;
    private int perkFactor = 0;

    /// <summary>
    /// Weight of the gun whose stats are shown. Until ShowWeaponStats first runs, ChangeWeapon
    /// treats the replaced gun as weighing 4.
    /// </summary>
    private int currentWeaponWeight = 4;

    /// <summary>
    /// Lets InitialStartWeight apply its value only on the first call.
    /// </summary>
    private bool weightInitialized = false;

    public static event WeightDel weightEvent;

    private void Awake()
    {
        // Set in Awake so the reference exists before other objects' Start methods (such as
        // WeaponAllocateItem's first WeightCheck) read it, for objects present at load.
        singleton = this;
    }

    // Use this for initialization
    void Start ()
    {
        ShowPerkDescription();
        RefreshPerkInfo();
        ShowWeightRemaining();
    }

    /// <summary>
    /// Opens only when a local network controller exists and the menu is closed. The host is
    /// refused while the rules' freeSpawnUnit is on; clients are always allowed. Each opening
    /// increments cursorMenus, which Apply decrements.
    /// </summary>
    public void TurnOnMenu()
    {
        if (NetworkPlayerCtrl.networkCtrl)
        {
            if (menu.activeInHierarchy == false)
            {
                if (NetworkPlayerCtrl.networkCtrl.isServer)
                {
                    if (RulesMenu.singleton.freeSpawnUnit == false)
                    {
                        menu.SetActive(true);
                        DataBase.dataBaseScript.cursorMenus++;
                    }
                }
                else
                {
                    menu.SetActive(true);
                    DataBase.dataBaseScript.cursorMenus++;
                }
            }
        }        
    }
	
    public void SelectPrimary(GameObject obj)
    {
        // Clicking the tab that is already selected does nothing, including no refresh.
        if (selectedTypeObj != obj)
        {
            // selectedTypeObj can be null before the first selection.
            if (selectedTypeObj)
            {
                selectedTypeObj.GetComponent<Image>().color = unselectedColor;
            }

            obj.GetComponent<Image>().color = selectedColor;

            selectedTypeObj = obj;
            selectedType = SelectedType.Primary;

            weaponListPanel.SetActive(true);
            weaponStatsPanel.SetActive(true);
            resistancePanel.SetActive(false);
            perkPanel.SetActive(false);

            // Also sets currentWeaponWeight to this slot's gun, which ChangeWeapon and the items'
            // affordability check depend on.
            ShowWeaponStats(primaryIndex);
            // Items re-evaluate for the new slot, for example by disabling the gun now equipped in
            // it.
            WeightCheck();
        }
    }

    public void SelectSecondary(GameObject obj)
    {
        if (selectedTypeObj != obj)
        {
            if (selectedTypeObj)
            {
                selectedTypeObj.GetComponent<Image>().color = unselectedColor;
            }

            obj.GetComponent<Image>().color = selectedColor;

            selectedTypeObj = obj;
            selectedType = SelectedType.Secondary;

            weaponListPanel.SetActive(true);
            weaponStatsPanel.SetActive(true);
            resistancePanel.SetActive(false);
            perkPanel.SetActive(false);

            ShowWeaponStats(secondaryIndex);
            WeightCheck();
        }
    }

    public void SelectResistance(GameObject obj)
    {
        if (selectedTypeObj != obj)
        {
            if (selectedTypeObj)
            {
                selectedTypeObj.GetComponent<Image>().color = unselectedColor;
            }

            obj.GetComponent<Image>().color = selectedColor;

            selectedTypeObj = obj;
            selectedType = SelectedType.ResistanceFactor;

            // The resistance and perk tabs hide the weapon panels, and currentWeaponWeight keeps
            // the last shown gun.
            weaponListPanel.SetActive(false);
            weaponStatsPanel.SetActive(false);
            resistancePanel.SetActive(true);
            perkPanel.SetActive(false);

            WeightCheck();
        }
    }

    public void SelectPerk(GameObject obj)
    {
        if (selectedTypeObj != obj)
        {
            if (selectedTypeObj)
            {
                selectedTypeObj.GetComponent<Image>().color = unselectedColor;
            }

            obj.GetComponent<Image>().color = selectedColor;

            selectedTypeObj = obj;
            selectedType = SelectedType.PerkFactor;

            weaponListPanel.SetActive(false);
            weaponStatsPanel.SetActive(false);
            resistancePanel.SetActive(false);
            perkPanel.SetActive(true);

            WeightCheck();
        }
    }

    /// <summary>
    /// Swaps the gun in the selected slot and charges only the difference from currentWeaponWeight.
    /// With 3 points left and an old gun of 4, a new gun of 6 leaves 3 - (6 - 4) = 1, while a gun
    /// of 2 leaves 3 - (2 - 4) = 5. Nothing happens while a resistance or perk tab is selected.
    /// </summary>
    public void ChangeWeapon(int index)
    {
        if (selectedType == SelectedType.Primary)
        {
            weight -= WeaponsManager.weaponsManagerScript.weapons[index].GetComponent<Guns>().weight - currentWeaponWeight;
            primaryIndex = index;
            primaryText.text = WeaponsManager.weaponsManagerScript.weapons[index].name;
            // Must come after the weight change, because it resets currentWeaponWeight to the new
            // gun for the next swap.
            ShowWeaponStats(index);
            WeightCheck();
            ShowWeightRemaining();
        }

        if (selectedType == SelectedType.Secondary)
        {
            weight -= WeaponsManager.weaponsManagerScript.weapons[index].GetComponent<Guns>().weight - currentWeaponWeight;
            secondaryIndex = index;
            secondaryText.text = WeaponsManager.weaponsManagerScript.weapons[index].name;
            ShowWeaponStats(index);
            WeightCheck();
            ShowWeightRemaining();
        }
    }

    private void ShowWeaponStats(int index)
    {
        Guns gun = WeaponsManager.weaponsManagerScript.weapons[index].GetComponent<Guns>();
        currentWeaponWeight = gun.weight;

        // Multi-pellet guns show per-pellet damage times the pellet count; damage 10 with 8
        // bullets shows "10x8".
        if (gun.bullets > 1)
        {
            damageText.text = gun.damage.ToString() + "x" + gun.bullets.ToString();
        }
        else
        {
            damageText.text = gun.damage.ToString();
        }

        fireRateText.text = gun.fireRate.ToString() + "s";
        accuracyText.text = gun.accuracy.ToString() + "%";
        ammoText.text = gun.ammo.ToString();
        reloadTimeText.text = gun.reloadTime.ToString() + "s";
        stunText.text = gun.lagTime.ToString() + "s(" + gun.lagProb.ToString() + "%)";
        // knockBack is halved for display in metres; a knockBack of 4 shows "2m(...)".
        knockbackText.text = (gun.knockBack * 0.5f).ToString() + "m(" + gun.knockBackProb.ToString() + "%)";
    }

    /// <summary>
    /// Each level costs one point, with at most 5 levels, shown as 10% per level (level 3 shows
    /// "30%"). The item buttons disable adding when no weight is left.
    /// </summary>
    public void AddResistanceFactor()
    {
        if (resistanceFactor < 5)
        {
            weight -= 1;
            ++resistanceFactor;
            resistanceText.text = (10 * resistanceFactor).ToString() + "%";
            resistanceText2.text = (10 * resistanceFactor).ToString() + "%";
            WeightCheck();
            ShowWeightRemaining();
        }
    }

    public void SubtractResistanceFactor()
    {
        if (resistanceFactor > 0)
        {
            weight += 1;
            --resistanceFactor;
            resistanceText.text = (10 * resistanceFactor).ToString() + "%";
            resistanceText2.text = (10 * resistanceFactor).ToString() + "%";
            WeightCheck();
            ShowWeightRemaining();
        }
    }

    /// <summary>
    /// Same cost and cap as resistance; the label format depends on the skin (see RefreshPerkInfo).
    /// </summary>
    public void AddPerkFactor()
    {
        if (perkFactor < 5)
        {
            weight -= 1;
            ++perkFactor;
            RefreshPerkInfo();
            WeightCheck();
            ShowWeightRemaining();
        }
    }

    public void SubtractPerkFactor()
    {
        if (perkFactor > 0)
        {
            weight += 1;
            --perkFactor;
            RefreshPerkInfo();
            WeightCheck();
            ShowWeightRemaining();
        }
    }

    /// <summary>
    /// Formats the perk level with a per-skin multiplier. At level 3, skin 2 shows "45%". At level
    /// 2, skin 4 shows "x80". Skin 3 shows the raw level as HP. Any other skin value leaves the
    /// labels unchanged.
    /// </summary>
    private void RefreshPerkInfo()
    {
        switch (DataBase.dataBaseScript.humanSkin)
        {
            case 0:
                perkText.text = (10 * perkFactor).ToString() + "%";
                perkText2.text = (10 * perkFactor).ToString() + "%";
                break;
            case 1:
                perkText.text = (8 * perkFactor).ToString() + "%";
                perkText2.text = (8 * perkFactor).ToString() + "%";
                break;
            case 2:
                perkText.text = (15 * perkFactor).ToString() + "%";
                perkText2.text = (15 * perkFactor).ToString() + "%";
                break;
            case 3:
                perkText.text = perkFactor.ToString() + " HP";
                perkText2.text = perkFactor.ToString() + " HP";
                break;
            case 4:
                perkText.text = "x" + (40 * perkFactor).ToString();
                perkText2.text = "x" + (40 * perkFactor).ToString();
                break;
            case 5:
                perkText.text = (20 * perkFactor).ToString() + "%";
                perkText2.text = (20 * perkFactor).ToString() + "%";
                break;
            case 6:
                perkText.text = (10 * perkFactor).ToString() + "%";
                perkText2.text = (10 * perkFactor).ToString() + "%";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Picks the description from the current language table by skin. Skin 0 shows "None", and any
    /// other unlisted value leaves the text as it was.
    /// </summary>
    private void ShowPerkDescription()
    {
        switch (DataBase.dataBaseScript.humanSkin)
        {
            case 0:
                perkDesText.text = "None";
                break;
            case 1:
                perkDesText.text = Languages.singleton.currentText[152];
                break;
            case 2:
                perkDesText.text = Languages.singleton.currentText[154];
                break;
            case 3:
                perkDesText.text = Languages.singleton.currentText[156];
                break;
            case 4:
                perkDesText.text = Languages.singleton.currentText[158];
                break;
            case 5:
                perkDesText.text = Languages.singleton.currentText[160];
                break;
            case 6:
                perkDesText.text = Languages.singleton.currentText[162];
                break;
            default:
                break;
        }
    }

    public void ShowWeightRemaining()
    {
        weightText.text = weight.ToString();
    }

    /// <summary>
    /// Marks the loadout as applied on the local player, closes the menu and undoes the cursorMenus
    /// increment made by TurnOnMenu.
    /// </summary>
    public void Apply()
    {
        PlayerControl.singleton.SetWeaponAllocated(true);
        menu.SetActive(false);
        --DataBase.dataBaseScript.cursorMenus;
    }

    /// <summary>
    /// These setters write the fields directly, without touching weight, labels or weightEvent.
    /// </summary>
    public int PrimaryIndex
    {
        get { return primaryIndex; }
        set { primaryIndex = value; }
    }

    public int SecondaryIndex
    {
        get { return secondaryIndex; }
        set { secondaryIndex = value; }
    }

    public int ResistanceFactor
    {
        get { return resistanceFactor; }
        set { resistanceFactor = value; }
    }

    public int PerkFactor
    {
        get { return perkFactor; }
        set { perkFactor = value; }
    }

    /// <summary>
    /// The null check lets this run when no item has subscribed yet.
    /// </summary>
    public void WeightCheck()
    {
        if (weightEvent != null)
            weightEvent();
    }

    /// <summary>
    /// Items add this to weight to see what a swap in the selected slot can afford.
    /// </summary>
    public int GetSelectWeaponWeight
    {
        get { return currentWeaponWeight; }
    }

    /// <summary>
    /// Only the first call sets the budget; later calls are ignored.
    /// </summary>
    public void InitialStartWeight(int _weight)
    {
        if (weightInitialized == false)
        {
            weight = _weight;
            weightInitialized = true;
        }
    }

    /// <summary>
    /// Increases the budget by the rules' weightGrow. The label and item buttons update only on a
    /// later ShowWeightRemaining or WeightCheck call.
    /// </summary>
    public void AddWeight()
    {
        weight += RulesMenu.singleton.weightGrow;
    }
}
