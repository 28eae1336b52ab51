/// <summary>
/// A world's data; Scene defaults to "World".
/// </summary>
[System.Serializable]
public class WorldObj
{
    public string Scene = "World";
}
