/*
 * An item definition asset holding a description, a sprite and a category; the item's name is the
 * object's name.
 */
using UnityEngine;

public class ItemObj : ScriptableObject
{
    public enum Category
    {
        Material,
        Tool,
        Food
    }

    public string description;
    public Sprite sprite;
    public Category category;
}
