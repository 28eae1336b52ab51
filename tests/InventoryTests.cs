/*
 * Checks that one batch pickup merges slots holding the same item object into a single stack and
 * raises the update event once for the whole batch.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InventoryTests
{
    [Fact]
    public void PickedUpItemsStackIntoTheInventory()
    {
        Inventory.ItemInventory.Clear();
        var wood = new ItemObj { name = "Wood" };
        int updates = 0;
        Inventory.InventoryUpdate += Count;
        void Count() => updates++;
        // The 2 and 3 wood merge into one stack of 5, while the blank item keeps its own slot.
        Inventory.PickupItems(new List<ItemSlot> { new ItemSlot(wood, 2), new ItemSlot(new ItemObj(), 1), new ItemSlot(wood, 3) });
        Inventory.InventoryUpdate -= Count;
        Assert.Equal(2, Inventory.ItemInventory.Count);
        Assert.Equal(5, Inventory.GetSlot(0).amount);
        Assert.Equal(1, updates);
    }
}
