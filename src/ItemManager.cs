/*
 * Puts a picked-up slot into the inventory and shows a pickup notice. Init loads the "Item"
 * resource on the first call only, guarded by the initialized flag.
 */
using UnityEngine;

public static class ItemManager
{
    private static ItemScript def_ItemScript;
    private static bool initialized = false;

    private static GameStarter gs;

    public static void SpawnItems(ItemSlot item)
    {
        Init();
        Inventory.PickupItem(item);
        ItemPickupManager.Instance.Pickup(item);
    }

    private static void Init()
    {
        if (initialized) return;
        initialized = true;
        def_ItemScript = Resources.Load<ItemScript>("Item");
    }
}
