/*
 * A save slot holding a list of worlds, which starts with one default world.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveSlot
{
    public static WorldObj CurrentWorld;

    public int world;
    public List<WorldObj> worlds = new List<WorldObj> { new WorldObj() };

    public WorldObj GetWorld(int index)
    {
        return worlds[index];
    }
}
