/*
 * One pickup notice: Init sets its sprite and text, then shows its CanvasGroup over 0.15 seconds.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemPickupSlot : MonoBehaviour
{
    public Image itemSprite;
    public TextMeshProUGUI text;
    public CanvasGroup group;

    public void Init(string content, Sprite sprite)
    {
        itemSprite.sprite = sprite;
        text.text = content;
        group.Group(true, 0.15f);
    }
}
