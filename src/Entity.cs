using Fusion;

public class Entity : NetworkBehaviour
{
    /// <summary>
    /// Every entity is kept under the world's environment.
    /// </summary>
    public override void Spawned()
    {
        transform.parent = TileGenerator.EntityManagerTransform;
    }
}
