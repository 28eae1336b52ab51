/*
 * Inventory window with 70 fixed slot views bound to inventory indices. The Inventory action
 * toggles it, and InventoryUpdate redraws it. Hovering a slot looks up its item at that moment and
 * shows or hides the info panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class InventoryScript : UIElement
{
    #region Init
    [Header("Defaults")]
    public GameObject itemSlot;
    [Header("References")]
    public Transform slotParent;
    public InfoPanelScript info;
    private const int MAX_SLOTS = 70;
    private InputMaster input;

    private void Start()
    {
        input = new InputMaster();
        input.Enable();

        input.UI.Inventory.started += z =>
        {
            Toggle();
        };

        // The views are built once, and items beyond index 69 get no view. The index is copied
        // into a local so that each hover lambda keeps its own value.
        for (int i = 0; i < MAX_SLOTS; i++)
        {
            GameObject slotObj = Instantiate(itemSlot, slotParent);
            ItemSlotScript slot = slotObj.GetComponent<ItemSlotScript>();
            slot.UpdateSlot(Inventory.GetSlot(i));
            int index = i;
            slot.hover = () => OnHover(index);
            slot.stophover = () => info.Show(false);
            slots.Add(slot);
        }

        Inventory.InventoryUpdate += UpdateInventory;
    }

    private void OnDisable()
    {
        Inventory.InventoryUpdate -= UpdateInventory;
        input.Dispose();
    }
    #endregion

    public override void Toggle()
    {
        // Opening is refused while another UI element is open, but closing this one always works.
        if (IsUIElementOpen && !IsOpen) return;
        base.Toggle();
        if (IsOpen) UpdateInventory();
    }

    private void UpdateInventory()
    {
        // The shared list is sorted before the redraw, so the indices OnHover reads match the
        // displayed order.
        Inventory.Sort(Inventory.InventorySortMode.Category);
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].UpdateSlot(Inventory.GetSlot(i));
        }
    }

    private void OnHover(int i)
    {
        // An empty index hides the panel instead of showing stale item data.
        ItemSlot slot = Inventory.GetSlot(i);
        if (slot == null)
        {
            info.Show(false);
            return;
        }
        info.UpdateItem(slot.item);
        info.Show(true);
    }
    List<ItemSlotScript> slots = new List<ItemSlotScript>();
}
