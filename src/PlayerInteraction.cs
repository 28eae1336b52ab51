/*
 * Each frame it picks the nearest Interactable in range and tells InteractionManager only when
 * that choice changes; the Interact key acts on the current choice.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInteraction : MonoBehaviour
{
    public Player player;
    private Interactable current;

    private void Start()
    {
        // The subscription to the shared input is removed in OnDestroy, so a destroyed object
        // isn't called.
        InputManager.Input.UI.Interact.started += Interact;
    }

    private void OnDestroy()
    {
        InputManager.Input.UI.Interact.started -= Interact;
    }

    /// <summary>
    /// The prompt shows when an interactable comes within its distance and hides when none is.
    /// </summary>
    private void Update()
    {
        // Each candidate is filtered by its own GetDistance, then the closest one is chosen.
        Interactable nearest = FindObjectsOfType<MonoBehaviour>().OfType<Interactable>()
            .Where(x => Distance(x) <= x.GetDistance()).OrderBy(Distance).FirstOrDefault();
        // An unchanged choice returns early, so the prompt is set only on a change, not every
        // frame.
        if (nearest == current) return;
        current = nearest;
        if (current == null) InteractionManager.Instance.StopInteracting();
        else InteractionManager.Instance.Interact(current.GetInteractionSpec());
    }

    private float Distance(Interactable target)
    {
        return Vector2.Distance(target.GetObject().transform.position, transform.position);
    }

    private void Interact(InputAction.CallbackContext c)
    {
        current?.Interact(this);
    }
}
