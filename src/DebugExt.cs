using System.IO;
using UnityEngine;

public static class DebugExt
{
    /// <summary>
    /// Appends a generation time to a file under the persistent data path.
    /// </summary>
    public static void SaveTime(float t)
    {
        File.AppendAllText(Path.Combine(Application.persistentDataPath, "times.txt"), t + "\n");
    }
}
