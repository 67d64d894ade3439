/*
 * Keeps the last-awakened instance in singleton, shows exactly one of four inventory panels at a
 * time, and relays equip notifications to all subscribed items through a static event.
 */
using UnityEngine;

public class InventoryMenu : MonoBehaviour
{
    public static InventoryMenu singleton;

    public GameObject characterPanel;
    public GameObject equipmentPanel;
    public GameObject tracerPanel;
    public GameObject otherPanel;

    public delegate void EquipDel();
    /// <summary>
    /// The event is static, so subscriptions outlive any single menu instance; items add and remove
    /// themselves in OnEnable and OnDisable.
    /// </summary>
    public static event EquipDel equipEvent;

    void Awake()
    {
        singleton = this;
    }

    public void ShowCharacterPanel()
    {
        characterPanel.SetActive(true);
        equipmentPanel.SetActive(false);
        tracerPanel.SetActive(false);
        otherPanel.SetActive(false);
    }

    public void ShowEquipmentPanel()
    {
        characterPanel.SetActive(false);
        equipmentPanel.SetActive(true);
        tracerPanel.SetActive(false);
        otherPanel.SetActive(false);
    }

    public void ShowTracerPanel()
    {
        characterPanel.SetActive(false);
        equipmentPanel.SetActive(false);
        tracerPanel.SetActive(true);
        otherPanel.SetActive(false);
    }

    public void ShowOtherPanel()
    {
        characterPanel.SetActive(false);
        equipmentPanel.SetActive(false);
        tracerPanel.SetActive(false);
        otherPanel.SetActive(true);
    }

    public void EquipItem()
    {
        // An event with no subscribers is null and invoking it would throw, so with no enabled
        // items this call does nothing.
        if (equipEvent != null)
        {
            equipEvent();
        }
    }
}
