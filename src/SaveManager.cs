using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Saves are JSON files under the persistent data path, one a key.
/// </summary>
public static class SaveManager
{
    private static string PathOf(string key)
    {
        return Path.Combine(Application.persistentDataPath, key + ".json");
    }

    public static bool HasKey(string key)
    {
        return File.Exists(PathOf(key));
    }

    public static T Load<T>(string key)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(key)));
    }
}
