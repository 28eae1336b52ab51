/*
 * Shows short-lived pickup notices. Pickup needs Awake to have set the static instance.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemPickupManager : MonoBehaviour
{
    public static ItemPickupManager Instance;

    public ItemPickupSlot defaultSlot;

    private void Awake()
    {
        Instance = this;
    }

    public void Pickup(ItemSlot item)
    {
        // An amount of 3 gives "3 <size=90%>" followed by the item name.
        string text = $"{item.amount} <size=90%>{item.item.name}";
        ItemPickupSlot slot = Instantiate(defaultSlot, transform);
        slot.Init(text, item.item.sprite);
        // After 1.275 seconds the notice hides over 0.65 seconds, and it is destroyed when that
        // finishes.
        this.DOAfter(() =>
        {
            slot.group.Group(false, 0.65f, () =>
            {
                Destroy(slot.gameObject);
            });
        }, 1.275f);
    }
}
