/*
 * The loading screen singleton: SetText replaces the message, and Unload fades the group out over
 * 0.15 seconds.
 */
using TMPro;
using UnityEngine;

public class WorldLoadingManager : MonoBehaviour
{
    public static WorldLoadingManager instance;
    public TextMeshProUGUI text;
    public CanvasGroup group;

    private void Awake()
    {
        instance = this;
    }

    public void SetText(string content)
    {
        text.text = content;
    }

    /// <summary>
    /// Hides the loading screen.
    /// </summary>
    public void Unload()
    {
        group.Group(false, 0.15f);
    }
}
