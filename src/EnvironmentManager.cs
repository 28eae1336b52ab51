using UnityEngine;

/// <summary>
/// Holds the spawned entities of the world.
/// </summary>
public class EnvironmentManager : MonoBehaviour
{
    /// <summary>
    /// Called once the tiles are placed; nothing needs preparing before entities spawn.
    /// </summary>
    public void Init()
    {
    }
}
