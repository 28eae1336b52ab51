/*
 * Draws one inventory slot and forwards click and hover events to callbacks that its owner
 * assigns. Components are found lazily on the first UpdateSlot. The shared "Empty" sprite loads
 * once for all instances.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotScript : MonoBehaviour
{
    private Image itemImage;
    private TextMeshProUGUI amount;
    private bool init;

    private ItemSlot item = null;

    private static Sprite empty;
    private static bool sInit;

    private static void SInit()
    {
        empty = Resources.Load<Sprite>("Empty");
        sInit = true;
    }

    private void Init()
    {
        // GetComponentsInChildren also includes this object's own component, so index 1 takes the
        // second Image in hierarchy order.
        itemImage = GetComponentsInChildren<Image>()[1];
        amount = GetComponentInChildren<TextMeshProUGUI>();
        init = true;
        if (!sInit) SInit();

        // init is already true here, so this call draws the stored slot without looping back into
        // Init. On first use the stored slot is null and draws as empty.
        UpdateSlot(item);
    }

    public void UpdateSlot(ItemSlot slot)
    {
        if (!init) Init();
        if (slot == null)
        {
            // Null becomes a placeholder with no item and amount -1, which shows the Empty sprite
            // and a blank count.
            slot = new ItemSlot(null, -1);
        }
        itemImage.sprite = slot.item?.sprite;
        if (slot.item == null) itemImage.sprite = empty;

        string amountString = slot.amount.ToString();
        if (slot.amount == -1) amountString = "";
        amount.text = amountString;

        item = slot;
    }

    public Action click;
    public Action hover;
    public Action stophover;

    public void Click()
    {
        click?.Invoke();
    }

    public void Hover()
    {
        hover?.Invoke();
    }

    public void StopHover()
    {
        stophover?.Invoke();
    }
}
