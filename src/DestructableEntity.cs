/// <summary>
/// Adds nothing to Entity; it inherits Spawned's move under the environment.
/// </summary>
public class DestructableEntity : Entity
{
}
