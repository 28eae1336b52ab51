using System.Linq;
using UnityEngine;

/// <summary>
/// A window of the HUD that fades in and out. Only the elements in the scene count as open.
/// </summary>
public class UIElement : MonoBehaviour
{
    public CanvasGroup group;

    public bool IsOpen { get; private set; }

    public static bool IsUIElementOpen => FindObjectsOfType<UIElement>().Any(x => x.IsOpen);

    public virtual void Open()
    {
        IsOpen = true;
        group.Group(true, 0.15f);
    }

    public virtual void Close()
    {
        IsOpen = false;
        group.Group(false, 0.15f);
    }

    public virtual void Toggle()
    {
        if (IsOpen) Close();
        else Open();
    }

    public void CloseAllUIElements()
    {
        foreach (var element in FindObjectsOfType<UIElement>().Where(x => x.IsOpen))
            element.Close();
    }
}
