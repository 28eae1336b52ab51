using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// A tile that can spawn entities: each of its cells draws against chance.
/// </summary>
public class InteractionTile : Tile
{
    public bool canSpawnEntities;
    [Range(0, 1)] public float chance;
    public DropTable<Entity> spawns;
}
