/*
 * Controls one shop entry. On Start it decides whether the item is owned (hasItem, by player level
 * or a purchase flag), unlocked by a watched ad (adsItem), or locked, and sets the equip and trial
 * buttons to match. Equipping writes itemIndex into the DataBase selection, saves, and raises
 * InventoryMenu's static equip event, which makes every enabled entry recolour its button against
 * the new selection. Clicking equip on a locked entry starts a purchase through Purchaser instead;
 * AdsFinished and BuyComplete set the flags and refresh the button afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
    public DataBase.ItemType itemType;
    /// <summary>
    /// Written into the DataBase selection field for this item type, and compared with that field
    /// to decide the equipped state.
    /// </summary>
    public byte itemIndex;
    /// <summary>
    /// Selects both the purchase flag that grants ownership and the Purchaser product that BuyItem
    /// requests; None means ownership comes from minLevel instead.
    /// </summary>
    public IapItemInfo iapItemInfo;
    /// <summary>
    /// Read only when iapItemInfo is None. For example, minLevel 5 with player level 3 leaves the
    /// item unowned unless an ad unlocked it.
    /// </summary>
    public int minLevel;
    public Button trialButton;
    public Button equipButton;
    public Text equipText;
    public Color equipColor;
    public Color equippedColor;

    /// <summary>
    /// hasItem and adsItem are separate flags; EquipItem checks hasItem first when both are set.
    /// </summary>
    bool hasItem;
    bool adsItem;
    bool allowTrial;

    ColorBlock colorBlock;

    public enum IapItemInfo
    {
        None,
        Elite,
        Frag,
        Incendiary,
        DeluxTracer,
        AllFeatures,
    }

    void Start()
    {
        // This must be read before Update runs, because Update rewrites interactable every frame
        // and the Inspector setting would be lost.
        allowTrial = trialButton.interactable;
        InitalItem();
    }

    void Update()
    {
        // The trial button is usable only when trials are allowed, the item is still locked and an
        // ad is ready; it is rechecked every frame to follow ad availability.
        if (allowTrial && !hasItem && !adsItem)
        {
            if (AdsManager.singleton.CheckReady)
            {
                trialButton.interactable = true;
            }
            else
            {
                trialButton.interactable = false;
            }
        }
        else
        {
            trialButton.interactable = false;
        }
    }

    void InitalItem()
    {
        // Each branch checks permanent ownership first and only then an ad unlock, so a bought or
        // level-reached item never counts as adsItem.
        if (iapItemInfo == IapItemInfo.None)
        {
            if(DataBase.dataBaseScript.GetPlayerLevel >= minLevel)
            {
                hasItem = true;
                ActiveEquipButton();
            }
            else if (DataBase.dataBaseScript.CheckAdsItem(itemType, itemIndex))
            {
                adsItem = true;
                ActiveEquipButton();
            }
        }
        else
        {
            switch (iapItemInfo)
            {
                case IapItemInfo.Elite:
                    if (DataBase.dataBaseScript.elite)
                    {
                        hasItem = true;
                        ActiveEquipButton();
                    }
                    else if (DataBase.dataBaseScript.CheckAdsItem(itemType, itemIndex))
                    {
                        adsItem = true;
                        ActiveEquipButton();
                    }
                    break;
                case IapItemInfo.Frag:
                    if (DataBase.dataBaseScript.frag)
                    {
                        hasItem = true;
                        ActiveEquipButton();
                    }
                    else if (DataBase.dataBaseScript.CheckAdsItem(itemType, itemIndex))
                    {
                        adsItem = true;
                        ActiveEquipButton();
                    }
                    break;
                case IapItemInfo.Incendiary:
                    if (DataBase.dataBaseScript.incendiary)
                    {
                        hasItem = true;
                        ActiveEquipButton();
                    }
                    else if (DataBase.dataBaseScript.CheckAdsItem(itemType, itemIndex))
                    {
                        adsItem = true;
                        ActiveEquipButton();
                    }
                    break;
                case IapItemInfo.DeluxTracer:
                    if (DataBase.dataBaseScript.deluxTracer)
                    {
                        hasItem = true;
                        ActiveEquipButton();
                    }
                    else if (DataBase.dataBaseScript.CheckAdsItem(itemType, itemIndex))
                    {
                        adsItem = true;
                        ActiveEquipButton();
                    }
                    break;
                case IapItemInfo.AllFeatures:
                    if (DataBase.dataBaseScript.allFeatures)
                    {
                        hasItem = true;
                        ActiveEquipButton();
                    }
                    else if (DataBase.dataBaseScript.CheckAdsItem(itemType, itemIndex))
                    {
                        adsItem = true;
                        ActiveEquipButton();
                    }
                    break;
            }
        }

        EquipEvent();
    }

    void ActiveEquipButton()
    {
        // Other items have no equip selection, so once unlocked they show the equipped colour and
        // text 150. EquipEvent returns early for them, so this look stays.
        if (itemType != DataBase.ItemType.Other)
        {
            equipButton.interactable = true;
            colorBlock = equipButton.colors;
            colorBlock.normalColor = equipColor;
            colorBlock.highlightedColor = equipColor;
            equipButton.colors = colorBlock;
            equipText.text = Languages.singleton.currentText[147];
        }
        else
        {
            equipButton.interactable = true;
            colorBlock = equipButton.colors;
            colorBlock.normalColor = equippedColor;
            colorBlock.highlightedColor = equippedColor;
            equipButton.colors = colorBlock;
            equipText.text = Languages.singleton.currentText[150];
        }
        
    }

    void ChangeEquipButtonState(bool isEquipped)
    {
        // Switches between the equipped look (equippedColor, text 148) and the equip prompt
        // (equipColor, text 147).
        if(isEquipped)
        {
            colorBlock = equipButton.colors;
            colorBlock.normalColor = equippedColor;
            colorBlock.highlightedColor = equippedColor;
            equipButton.colors = colorBlock;
            equipText.text = Languages.singleton.currentText[148];
        }
        else
        {
            colorBlock = equipButton.colors;
            colorBlock.normalColor = equipColor;
            colorBlock.highlightedColor = equipColor;
            equipButton.colors = colorBlock;
            equipText.text = Languages.singleton.currentText[147];
        }
    }

    /// <summary>
    /// Owned items set both the live selection and its S counterpart; ad-unlocked items set only
    /// the live field, leaving the S field at its previous value.
    /// </summary>
    public void EquipItem()
    {
        switch (itemType)
        {
            case DataBase.ItemType.Character:
                if (hasItem)
                {
                    DataBase.dataBaseScript.humanSkin = itemIndex;
                    DataBase.dataBaseScript.humanSkinS = itemIndex;
                }
                else if (adsItem)
                {
                    DataBase.dataBaseScript.humanSkin = itemIndex;
                }
                break;
            case DataBase.ItemType.Equipment:
                if (hasItem)
                {
                    DataBase.dataBaseScript.equipment = itemIndex;
                    DataBase.dataBaseScript.equipmentS = itemIndex;
                }
                else if (adsItem)
                {
                    DataBase.dataBaseScript.equipment = itemIndex;
                }
                break;
            case DataBase.ItemType.Tracer:
                if (hasItem)
                {
                    DataBase.dataBaseScript.roundType = itemIndex;
                    DataBase.dataBaseScript.roundTypeS = itemIndex;
                }
                else if (adsItem)
                {
                    DataBase.dataBaseScript.roundType = itemIndex;
                }
                break;
        }

        // A locked item is not selected; the click becomes a purchase request instead of a save.
        if (!hasItem && !adsItem)
        {
            BuyItem();
        }
        else
        {
            DataBase.dataBaseScript.Save();
            // The broadcast comes after saving, so each listening entry, this one included,
            // recolours against the values just written.
            InventoryMenu.singleton.EquipItem();
        }
    }

    /// <summary>
    /// Listener for InventoryMenu.equipEvent and also the last step of InitalItem. Locked entries
    /// keep whatever button look they already have.
    /// </summary>
    void EquipEvent()
    {
        if(itemType == DataBase.ItemType.Other)
        {
            return;
        }

        if (hasItem || adsItem)
        {
            switch (itemType)
            {
                case DataBase.ItemType.Character:
                    if (itemIndex == DataBase.dataBaseScript.humanSkin)
                    {
                        ChangeEquipButtonState(true);
                    }
                    else
                    {
                        ChangeEquipButtonState(false);
                    }
                    break;
                case DataBase.ItemType.Equipment:
                    if (itemIndex == DataBase.dataBaseScript.equipment)
                    {
                        ChangeEquipButtonState(true);
                    }
                    else
                    {
                        ChangeEquipButtonState(false);
                    }
                    break;
                case DataBase.ItemType.Tracer:
                    if (itemIndex == DataBase.dataBaseScript.roundType)
                    {
                        ChangeEquipButtonState(true);
                    }
                    else
                    {
                        ChangeEquipButtonState(false);
                    }
                    break;
            }
        }
    }

    public void WatchAdsRequest()
    {
        AdsManager.singleton.WatchAdsRequest(this);
    }

    /// <summary>
    /// Records the unlock in DataBase first, then marks the entry ad-unlocked, so Update disables
    /// its trial button from the next frame.
    /// </summary>
    public void AdsFinished()
    {
        DataBase.dataBaseScript.AddAdsItem(itemType, itemIndex);
        adsItem = true;
        ActiveEquipButton();

        ApplyOtherItems();
    }

    /// <summary>
    /// The entry is registered with Purchaser before the product request; when iapItemInfo is None,
    /// only the registration happens.
    /// </summary>
    public void BuyItem()
    {
        Purchaser.singleton.MarkInventoryItem(this);

        switch (iapItemInfo)
        {
            case IapItemInfo.Elite:
                Purchaser.singleton.BuyElite();
                break;
            case IapItemInfo.Frag:
                Purchaser.singleton.BuyFragGrenade();
                break;
            case IapItemInfo.Incendiary:
                Purchaser.singleton.BuyIncendiaryGrenade();
                break;
            case IapItemInfo.DeluxTracer:
                Purchaser.singleton.BuyDeluxTracer();
                break;
            case IapItemInfo.AllFeatures:
                Purchaser.singleton.BuyAllFeatures();
                break;
        }
    }

    /// <summary>
    /// Sets permanent ownership and refreshes the button but does not call EquipEvent, so a
    /// non-Other item shows the equip prompt until the next equip broadcast.
    /// </summary>
    public void BuyComplete()
    {
        hasItem = true;
        ActiveEquipButton();

        ApplyOtherItems();
    }

    /// <summary>
    /// Only an Other item tied to AllFeatures has an extra effect here: the allFeaturesTmp flag in
    /// DataBase.
    /// </summary>
    void ApplyOtherItems()
    {
        if(itemType == DataBase.ItemType.Other)
        {
            switch (iapItemInfo)
            {
                case IapItemInfo.AllFeatures:
                    DataBase.dataBaseScript.allFeaturesTmp = true;
                    break;
            }
        }
    }

    void OnEnable()
    {
        // Entries subscribe only while enabled, so entries on hidden panels skip broadcasts;
        // OnEnable does not refresh them, so they update at the next broadcast.
        InventoryMenu.equipEvent += new InventoryMenu.EquipDel(EquipEvent);
    }

    void OnDisable()
    {
        // A new delegate with the same target and method compares equal, so this removes the
        // earlier subscription and the static event stops calling this entry.
        InventoryMenu.equipEvent -= new InventoryMenu.EquipDel(EquipEvent);
    }
}
