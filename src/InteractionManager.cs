/*
 * Interaction prompt with a static instance. Interact fills in the text and shows the group, and
 * StopInteracting hides it, each over 0.15 seconds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionManager : MonoBehaviour
{
    public static InteractionManager Instance { get; private set; }
    private TextMeshProUGUI tmp;
    public CanvasGroup group;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        tmp = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void Interact(string action = "to interact")
    {
        // The action "to open" yields the sprite tag followed by " to open.".
        tmp.text = "<sprite name=\"KBE\"> " + action + ".";
        group.Group(true, 0.15f);
    }

    public void StopInteracting()
    {
        group.Group(false, 0.15f);
    }
}
