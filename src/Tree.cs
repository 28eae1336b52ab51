/*
 * Tree entity that adds no members; all of its behaviour is inherited from DestructableEntity.
 */
using Fusion;

public class Tree : DestructableEntity
{
}
