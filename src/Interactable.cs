/*
 * The contract PlayerInteraction uses to find the nearest interactable and act on it.
 */
using UnityEngine;

public interface Interactable
{
    GameObject GetObject();
    /// <summary>
    /// The range, compared with the 2D distance to GetObject's transform, within which the prompt
    /// appears.
    /// </summary>
    float GetDistance();
    string GetInteractionSpec();
    void Interact(PlayerInteraction player);
}
