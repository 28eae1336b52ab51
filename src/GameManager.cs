/*
 * A networked singleton that holds the world seed and generation flags; its RPCs set them and pass
 * chat messages to Chat.OnChat.
 */
using Fusion;

public class GameManager : NetworkBehaviour
{
    public static GameManager Instance;

    [Networked] public int Seed { get; set; }
    [Networked] public bool Generated { get; set; }
    [Networked] public bool GeneratedEntities { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    [Rpc]
    public void Rpc_SetSeed(int seed)
    {
        Seed = seed;
        // Setting the seed also marks the world as generated.
        Generated = true;
    }

    [Rpc]
    public void Rpc_EntitiesGenerated()
    {
        GeneratedEntities = true;
    }

    [Rpc]
    public void RPC_Chat(string msg)
    {
        Chat.OnChat?.Invoke(msg);
    }
}
