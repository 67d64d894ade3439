/*
 * Enables or disables one loadout-menu button based on the budget held by the WeaponAllocateMenu
 * singleton. At Start it looks up the gun at weaponIndex and shows that gun's weight on weapon
 * items. It then subscribes WeightCheck to the menu's static weightEvent and runs it once. The
 * menu raises that event after each selection or budget change, so every item re-evaluates
 * together. OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponAllocateItem : MonoBehaviour
{
    public enum ItemType
    {
        None,
        Weapon,
        ResistanceAdd,
        ResistanceSubtract,
        PerkAdd,
        PerkSubtract
    }

    private Guns guns;

    public int weaponIndex;
    public ItemType itemType;
    public Text weightText;
    public Button button;

    // Use this for initialization
    void Start ()
    {
        // The Guns lookup runs for every item type, so weaponIndex must be a valid index into the
        // weapons list even for resistance and perk buttons.
        guns = WeaponsManager.weaponsManagerScript.weapons[weaponIndex].GetComponent<Guns>();
        if (itemType == ItemType.Weapon)
        {
            weightText.text = guns.weight.ToString();
        }

        WeaponAllocateMenu.weightEvent += WeightCheck;

        WeightCheck();
    }

    private void WeightCheck()
    {
        if (itemType == ItemType.None)
        {
            button.interactable = false;
        }
        else if (itemType == ItemType.Weapon)
        {
            // Weapon items are only re-evaluated while a weapon slot is selected; on the
            // resistance or perk tabs they keep their last state.
            if (WeaponAllocateMenu.singleton.selectedType == WeaponAllocateMenu.SelectedType.Primary ||
                WeaponAllocateMenu.singleton.selectedType == WeaponAllocateMenu.SelectedType.Secondary)
            {
                // A gun already equipped in either slot cannot be picked again.
                if (WeaponAllocateMenu.singleton.PrimaryIndex == weaponIndex || WeaponAllocateMenu.singleton.SecondaryIndex == weaponIndex)
                {
                    button.interactable = false;
                }
                else if (WeaponAllocateMenu.singleton.GetSelectWeaponWeight + WeaponAllocateMenu.singleton.weight < guns.weight)
                {
                    // The selected slot's gun weight counts as refundable. With 1 point left and
                    // an equipped gun of weight 4, a gun of weight 6 is refused (1 + 4 < 6) and a
                    // gun of weight 5 is allowed.
                    button.interactable = false;
                }
                else
                {
                    button.interactable = true;
                }
            }
        }
        else if (itemType == ItemType.ResistanceAdd)
        {
            // Adding a level is blocked at the cap of 5 or when no weight is left to spend; the
            // perk add button below follows the same rule.
            if (WeaponAllocateMenu.singleton.ResistanceFactor < 5) 
            {
                if (WeaponAllocateMenu.singleton.weight > 0)
                {
                    button.interactable = true;
                }
                else
                {
                    button.interactable = false;
                }
            }
            else
            {
                button.interactable = false;
            }
        }
        else if (itemType == ItemType.ResistanceSubtract)
        {
            // Removing a level only needs a level above zero, since it refunds a point.
            if (WeaponAllocateMenu.singleton.ResistanceFactor > 0)
            {
                button.interactable = true;
            }
            else
            {
                button.interactable = false;
            }
        }
        else if (itemType == ItemType.PerkAdd)
        {
            if (WeaponAllocateMenu.singleton.PerkFactor < 5)
            {
                if (WeaponAllocateMenu.singleton.weight > 0)
                {
                    button.interactable = true;
                }
                else
                {
                    button.interactable = false;
                }
            }
            else
            {
                button.interactable = false;
            }
        }
        else if (itemType == ItemType.PerkSubtract)
        {
            if (WeaponAllocateMenu.singleton.PerkFactor > 0)
            {
                button.interactable = true;
            }
            else
            {
                button.interactable = false;
            }
        }
    }

    private void OnDestroy()
    {
        WeaponAllocateMenu.weightEvent -= WeightCheck;
    }
}
