/*
 * Builds a square world each time a player is initialised, choosing a seed first when no world has
 * been generated yet. For every cell it subtracts a square falloff mask from height noise and
 * samples a separate biome noise. CheckTile then places a tile on the base tilemap and on the
 * tilemap of the matching layer, which Awake creates per layer. After that it rescans the path
 * grid and moves the portal beside the land cell nearest the origin. It schedules Player.OnSpawn,
 * then either ends loading or spawns entities on interaction tiles over several frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fusion;
using Pathfinding;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.Serialization;
using DG.Tweening;

public class TileGenerator : MonoBehaviour
{
    public enum NoiseType
    {
        Perlin,
        Voronoi,
        Billow
    }

    private const float MaxPlayerDist = 40f;

    [Header("General")]
    public int size = 500;
    public float detail = 3f;

    [Header("Seed")]
    public bool generateSeed = true;

    [Header("Tiles")]
    [FormerlySerializedAs("tiles")] public List<GeneratedTiles> tileLayers;
    [HideInInspector] public Tilemap baseTilemap;
    public NoiseType noiseType;

    private Grid grid;
    private Tilemap _defaultTilemap;
    private EnvironmentManager envman;
    private AstarPath pathGrid;
    public Tile waterTile;
    public VoidPortalScript portal;

    [Header("Biomes")]
    public BiomeHeights biomeHeights;
    public NoiseType biomeType;
    public float biomeDetail;

    [Header("Noise")]
    public float voronoiFreq;
    public float voronoiDispl;

    public float billowFreq;
    [FormerlySerializedAs("billowIacur")] public float billowLacur;
    public float billowPersist;
    public int billowOctaves;

    [Header("Debug")]
    public bool recordTime = false;
    public bool regenerateOnValidate = false;
    public static Transform EntityManagerTransform;

    [HideInInspector] public List<Entity> generatedEntities = new List<Entity>();

    [FormerlySerializedAs("falloffvar3")] public float falloffPower = 3f;
    [FormerlySerializedAs("fallofvar4")] public float falloffNeg = 2.2f;

    [HideInInspector]
    public Dictionary<string, Tilemap> tilemapLayers = new Dictionary<string, Tilemap>();
    public static TileGenerator Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        // Initialises each layer's biome tables before any generation draws tiles from them.
        tileLayers.ForEach(x => x.Init());

        baseTilemap = GetComponentInChildren<Tilemap>();
        grid = GetComponentInChildren<Grid>();
        _defaultTilemap = Resources.Load<Tilemap>("Tilemap");
        pathGrid = GetComponentInChildren<AstarPath>();
        envman = GetComponentInChildren<EnvironmentManager>();
        // Creates one tilemap per layer under the grid, drawn in the layer's sorting order.
        // CheckTile finds these maps by layer name, and a duplicate layer name makes
        // Dictionary.Add throw.
        foreach (var layer in tileLayers)
        {
            Tilemap map = Instantiate(_defaultTilemap, Vector2.zero, Quaternion.identity);
            map.transform.parent = grid.transform;
            map.gameObject.name = layer.name;
            map.GetComponent<TilemapRenderer>().sortingOrder = layer.layer;
            tilemapLayers.Add(layer.name, map);
        }

        // Generation runs whenever a player is initialised. OnDestroy removes this handler so a
        // destroyed generator is not called.
        Player.OnInitialized += Generate;
    }

    private void OnDestroy()
    {
        Player.OnInitialized -= Generate;
    }

    private void OnValidate()
    {
        // Re-initialises the tables on every inspector edit. It regenerates only while playing and
        // with regenerateOnValidate set.
        tileLayers.ForEach(x => x.Init());

        if (!Application.isPlaying)
            return;
        if (regenerateOnValidate) GenerateNew(false);
    }

    private void Generate(Player p)
    {
        WorldLoadingManager.instance.SetText("Generating world...");
        GameManager gm = GameManager.Instance;
        float startTime = Time.realtimeSinceStartup;

        if (!gm.Generated)
        {
            // Gives a seed in -1000..1000: a rounded 0..1000 with a random sign, set through the
            // game manager's Rpc.
            int rng = Mathf.RoundToInt(Random.value * 1000);
            rng = Random.value > 0.5 ? rng : -rng;
            gm.Rpc_SetSeed(rng);
        }

        // Entities from an earlier pass are destroyed before the list is cleared, and spawned again.
        if (generatedEntities.Count > 0) gm.GeneratedEntities = false;
        generatedEntities.ForEach(x => Destroy(x?.gameObject));
        generatedEntities.Clear();

        // Negative sizes are made positive. The offset centres the cells on the origin; for
        // example, size 500 gives cells -250..249 on each axis.
        size = Mathf.Abs(size);
        Vector2Int offset = -(new Vector2Int(size, size) / 2);

        GridGraph graph = (GridGraph)pathGrid.graphs[0];
        // The path grid has size / 50 nodes per side at 0.5 units each, for example 10 by 10 for
        // size 500.
        graph.SetDimensions(size / 50, size / 50, 0.5f);
        graph.center = Vector2.zero;

        float[,] falloff = new float[size, size];

        for (int y = 0; y < size; y++)
        for (int x = 0; x < size; x++)
        {
            // xf and yf map the cell index to about -1..1. Taking the larger of the two absolute
            // values makes the mask square rather than round.
            float xf = x / (float)size * 2 - 1;
            float yf = y / (float)size * 2 - 1;

            float v = Mathf.Max(Mathf.Abs(xf), Mathf.Abs(yf));
            // v^p / (v^p + (n - n·v)^p) rises from 0 at the centre to 1 at the edge. With p 3 and
            // n 2.2, v 0.5 gives 0.125 / (0.125 + 1.331) ≈ 0.086.
            falloff[x, y] = Mathf.Pow(v, falloffPower) /
                            (Mathf.Pow(v, falloffPower) + Mathf.Pow(falloffNeg - falloffNeg * v, falloffPower));
        }


        // Height noise minus falloff chooses the layer, and a separate biome noise chooses the
        // biome. Adding the seed shifts where both are sampled, and larger detail values stretch
        // the pattern.
        for (int y = 0; y < size; y++)
        for (int x = 0; x < size; x++)
            CheckTile(new Vector3Int(offset.x + x, offset.y + y, 0),
                GetVal(x / detail + gm.Seed, y / detail + gm.Seed, noiseType) - falloff[x, y],
                GetVal(x / biomeDetail + gm.Seed, y / biomeDetail + gm.Seed, biomeType));
        pathGrid.Scan();

        envman.Init();
        float dist = float.MaxValue;
        Vector2 pos = Vector2.zero;
        Tile land = null;
        // Finds the non-empty base cell nearest the origin, keeping the first one found on ties.
        // Water cells are left empty, so this finds land.
        for (int y = baseTilemap.origin.y; y < baseTilemap.origin.y + baseTilemap.size.y; y++)
        for (int x = baseTilemap.origin.x; x < baseTilemap.origin.x + baseTilemap.size.x; x++)
        {
            var tile = baseTilemap.GetTile(new Vector3Int(x, y, 0));
            if (tile == null) continue;

            Vector2 xy = new Vector2(x, y);
            float d = Vector2.Distance(xy, Vector2.zero);
            if (d < dist)
            {
                land = (Tile)tile;
                dist = d;
                pos = xy;
            }
        }


        Vector2 dir = pos - Vector2.zero;
        dir.Normalize();
        // Scales the cell by 0.5, the same factor entity spawning uses, then steps one unit
        // further from the origin: cell (4, 0) gives (3, 0). If there is no land, dir stays zero
        // and the portal sits at the origin.
        pos = pos * 0.5f + dir;
        portal.transform.position = pos;

        this.DOAfter(() => { Player.OnSpawn?.Invoke(pos); }, 0.1f);


        float t = Time.realtimeSinceStartup - startTime;
        // Rounds to two decimals, so 1.237 becomes 1.24.
        t = (Mathf.Round(t * 100f) / 100f);

        if (recordTime) print($"Generating took {t} seconds.");
        DebugExt.SaveTime(t);

        // When entities were already generated, loading ends here; otherwise the coroutine spawns
        // them and ends loading itself.
        if (gm.GeneratedEntities)
        {
            WorldLoadingManager.instance.Unload();
            Fader.Instance.FadeOut();
        }
        else
            StartCoroutine(GenerateEntities());
    }

    public void GenerateNew(bool newSeed)
    {
        if (!Application.isPlaying)
            return;
        GameManager gm = GameManager.Instance;
        if (newSeed)
        {
            gm.Seed = Mathf.RoundToInt(Random.value * 1000);
            gm.Seed = Random.value > 0.5 ? gm.Seed : -gm.Seed;
        }

        // Clearing is needed because CheckTile only sets tiles and skips water, so old tiles would
        // otherwise stay in cells that are now water.
        baseTilemap.ClearAllTiles();
        foreach (KeyValuePair<string, Tilemap> t in tilemapLayers)
        {
            t.Value.ClearAllTiles();
        }

        Generate(null);
    }


    /// <summary>
    /// Voronoi and Billow build a new generator from the current inspector fields on every call,
    /// which happens once per sampled cell. Any other type yields 0.
    /// </summary>
    private float GetVal(float x, float y, NoiseType n)
    {
        switch (n)
        {
            case NoiseType.Perlin:
                return Mathf.PerlinNoise(x, y);
            case NoiseType.Voronoi:
                return (float)new LibNoise.Generator.Voronoi(voronoiFreq, voronoiDispl, 1, true).GetValue(x, y, 0);
            case NoiseType.Billow:
                return (float)new LibNoise.Generator.Billow(billowFreq, billowLacur, billowPersist, billowOctaves, 1, LibNoise.QualityMode.High).GetValue(x, y, 0);
        }

        return 0;
    }

    private void CheckTile(Vector3Int pos, float h, float b)
    {
        // The height selects the layer through GetClosest, and the biome value selects that
        // layer's table, from which one tile is drawn.
        GeneratedTiles closest = tileLayers.GetClosest(h);
        Tile t = closest.GetTiles(b, biomeHeights).GetItem();

        // Water is left as an empty cell rather than placed, on the base map and on the layer map
        // alike.
        if (t == waterTile)
            return;
        baseTilemap.SetTile(pos, t);
        tilemapLayers.TryGetValue(closest.name, out var map);
        map.SetTile(pos, t);
    }

    private IEnumerator GenerateEntities()
    {
        yield return new WaitForSeconds(0.1f);
        WorldLoadingManager.instance.SetText("Generating...");
        GameStarter gs = GameStarter.Instance;

        NetworkRunner runner = gs.runner;

        EntityManagerTransform = envman.transform;
        GameManager.Instance.Rpc_EntitiesGenerated();
        for (int y = baseTilemap.origin.y; y < baseTilemap.origin.y + baseTilemap.size.y; y++)
        {
            for (int x = baseTilemap.origin.x; x < baseTilemap.origin.x + baseTilemap.size.x; x++)
            {
                Tile tile = (Tile)baseTilemap.GetTile(new Vector3Int(x, y, 0));
                InteractionTile interaction = tile.GetITile();
                if (interaction != null && interaction.canSpawnEntities)
                {
                    if (Random.value < interaction.chance)
                    {
                        Entity entity = interaction.spawns.GetItem();


                        // Spawns at the centre of the 0.5-unit cell: cell (3, -2) gives (1.75,
                        // -0.75).
                        Entity e = runner.Spawn(entity,
                            new Vector2(x, y) * 0.5f + new Vector2(0.25f, 0.25f), Quaternion.identity);

                        generatedEntities.Add(e);
                    }
                }
            }

            // Yields one frame every fifth row so spawning spreads over several frames. In C# -5 %
            // 5 == 0, so negative rows count too.
            if (y % 5 == 0)
                yield return new WaitForEndOfFrame();
        }


        WorldLoadingManager.instance.Unload();
        Fader.Instance.FadeOut();
    }
}
