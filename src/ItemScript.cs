using UnityEngine;

/// <summary>
/// An item lying in the world.
/// </summary>
public class ItemScript : MonoBehaviour
{
}
