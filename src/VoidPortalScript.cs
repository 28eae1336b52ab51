/*
 * Lets a player use the portal. It marks the player's movement as in the void and moves them to
 * the portal, passing half their current distance as the second argument. The void portal menu
 * opens from the completion callback.
 */
using UnityEngine;

public class VoidPortalScript : MonoBehaviour, Interactable
{
    public GameObject GetObject() => gameObject;
    
    public float GetDistance() => 0.4f;

    public string GetInteractionSpec() => "to jump into void";

    public void Interact(PlayerInteraction player)
    {
        PlayerMovement movement = player.player.Movement;
        movement.inVoid = true;
        
        movement.GOTO(transform.position, Vector2.Distance(transform.position, movement.transform.position)*0.5f, () =>
        {
            VoidPortalMenu.Instance.Open();
        }, "Void");
    }
}
