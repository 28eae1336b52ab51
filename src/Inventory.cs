/*
 * Global static inventory and level stats. Pickups merge into the slot that already holds the same
 * item and then raise InventoryUpdate. Sort reorders the list without raising the event. Setting
 * XP forwards the old value, the new value and the difference to XPDisplay when one exists. The
 * current level is the sum of all stat levels.
 */
using System.Collections.Generic;
using System.Linq;

public static class Inventory
{
    public static List<ItemSlot> ItemInventory = new List<ItemSlot>();
    public static System.Action InventoryUpdate;

    public static ItemSlot GetSlot(int index)
    {
        // Indices past the end return null, which slot views draw as empty.
        if (index >= ItemInventory.Count) return null;
        return ItemInventory[index];
    }

    public static void PickupItem(ItemSlot slot)
    {
        // Holding 3 of an item and picking up 2 leaves 5 in the existing slot. A new item stores
        // the passed slot object itself, so later merges change that object.
        int find = ItemInventory.FindIndex(x => x.item == slot.item);
        if (find != -1)
            ItemInventory[find].amount += slot.amount;
        else
        {
            ItemInventory.Add(slot);
        }
        InventoryUpdate?.Invoke();
    }

    public static void PickupItems(List<ItemSlot> slots)
    {
        // Merges in the same way as PickupItem, but raises the update event only once, after all
        // slots.
        slots.ForEach(slot =>
        {
            int find = ItemInventory.FindIndex(x => x.item == slot.item);
            if (find != -1)
                ItemInventory[find].amount += slot.amount;
            else
                ItemInventory.Add(slot);
        });
        InventoryUpdate?.Invoke();
    }

    public enum InventorySortMode
    {
        Category,
        Amount
    }
    public static void Sort(InventorySortMode sort)
    {
        switch (sort)
        {
            case InventorySortMode.Category:
                // List.Sort is unstable, so items with equal keys may change order. Amount mode
                // sorts in ascending order.
                ItemInventory.Sort((x, y) => x.item.category.CompareTo(y.item.category));
                break;
            case InventorySortMode.Amount:
                ItemInventory.Sort((x, y) => x.amount.CompareTo(y.amount));
                break;
        }
    }

    #region Level
    private static int xp;
    public static int XP
    {
        get
        {
            return xp;
        }
        set
        {
            // The display receives the values before xp is stored, so going from 40 to 55 passes
            // 40 and 55, then 15.
            var instance = XPDisplay.Instance;
            if (instance != null)
            {
                instance.UpdateText(xp, value);
                instance.Add(value - xp);
            }
            xp = value;
        }
    }
    public static System.Action UpdateStats;
    public static List<Stat> Stats = new Stat[]
    {
        new Stat { Name = STRENGTH, Level = 0 },
        new Stat{ Name = AGILITY, Level = 0}, 
        new Stat{ Name = CONTROL, Level = 0},
        new Stat{ Name = ENCHANTMENT, Level = 0},
        new Stat{ Name = FORTUNE, Level = 0},
    }.ToList();

    public const string STRENGTH = "Strength";
    public const string AGILITY = "Agility";
    public const string CONTROL = "Control";
    public const string ENCHANTMENT = "Enchantment";
    public const string FORTUNE = "Fortune";
    public static int LevelStartCost = 12;
    public static float LevelCostIncrease = 1.08f;
    /// <summary>
    /// Levels of 2, 1, 0, 0 and 3 give a current level of 6.
    /// </summary>
    public static int CurrentLevel
    {
        get
        {
            int x = 0;
            Stats.ForEach(z => x += z.Level);
            return x;
        }
    }

    public static Stat GetStat(string name)
    {
        // Returns null for a name that matches no stat, and the comparison is case-sensitive.
        return Stats.Find(x => x.Name == name);
    }

    #endregion
}

[System.Serializable]
public class Stat
{
    public string Name;
    public int Level;
}
