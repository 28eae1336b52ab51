/*
 * Holds player and connection settings in static fields that outlive the scene.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    public static string PLAYER_NAME;
    public static string PLAYER_ID = "player";
    public static bool CONNECTED;
    public static bool PLAYING_ONLINE;

    private void Start()
    {
        // Only reachability is checked, so CONNECTED means a network can be reached.
        CONNECTED = Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void SetName(string name)
    {
        PLAYER_NAME = name;
    }
}
