/*
 * Shows a short message banner: Awake stores the singleton, and CantDo sets the text, fades it in,
 * then schedules the fade out.
 */
using TMPro;
using UnityEngine;

public class CantDoThat : MonoBehaviour
{
    public static CantDoThat instance;
    public TextMeshProUGUI text;
    public CanvasGroup group;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the text for time seconds.
    /// </summary>
    public void CantDo(string content, float time)
    {
        text.text = content;
        group.Group(true, 0.15f);
        // Nothing cancels an earlier scheduled fade-out, so an overlapping call can hide the new
        // text early.
        this.DOAfter(() => group.Group(false, 0.15f), time);
    }
}
