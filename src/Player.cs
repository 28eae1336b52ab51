using System;
using Fusion;
using UnityEngine;

public class Player : NetworkBehaviour
{
    public static Action<Player> OnInitialized;
    public static Action<Vector2> OnSpawn;

    public PlayerMovement Movement { get; private set; }

    /// <summary>
    /// The player moves to the spawn point once the world is generated.
    /// </summary>
    public override void Spawned()
    {
        Movement = GetComponent<PlayerMovement>();
        OnSpawn += MoveTo;
        OnInitialized?.Invoke(this);
    }

    private void MoveTo(Vector2 position)
    {
        transform.position = position;
    }

    private void OnDestroy()
    {
        OnSpawn -= MoveTo;
    }
}
