/*
 * Item tooltip that shows an item's name and description. It is shown or hidden through its
 * CanvasGroup over 0.15 seconds and moved to a screen position. Group and rect are cached in
 * Start, so calls to Show or SetPos need Start to have run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelScript : MonoBehaviour
{
    private CanvasGroup group;
    private RectTransform rect;

    public TextMeshProUGUI title;
    public TextMeshProUGUI desc;

    private void Start()
    {
        group = GetComponent<CanvasGroup>();
        rect = GetComponent<RectTransform>();
    }

    public void UpdateItem(ItemObj item)
    {
        title.text = item.name;
        desc.text = item.description;
    }

    public void Show(bool a)
    {
        group.Group(a, 0.15f);
    }

    public void SetPos(Vector2 pos)
    {
        rect.position = pos;
    }
}
