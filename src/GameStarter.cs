using Fusion;
using UnityEngine;

public class GameStarter : MonoBehaviour
{
    public static GameStarter Instance;
    public NetworkRunner runner;
    public Player playerPrefab;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Starts single-player, or shared when playing online, and spawns the local player.
    /// </summary>
    private void Start()
    {
        runner = gameObject.AddComponent<NetworkRunner>();
        runner.StartGame(new StartGameArgs
        {
            GameMode = LoadingManager.PLAYING_ONLINE ? GameMode.Shared : GameMode.Single
        });
        runner.Spawn(playerPrefab, Vector3.zero, Quaternion.identity);
    }
}
