/*
 * Checks world generation and play in a running offline session. Tests read the base tilemap
 * through Game.Cells as a map from cell to tile, with occupied cells counted as land, and compare
 * it against the per-layer tilemaps, trees, portal and UI. GenerateNew regenerates the world, and
 * its flag decides whether a new seed is drawn. The last three tests check biome lookup, weighted
 * drop tables and noise repeatability without a scene.
 */
using System.Collections.Generic;
using System.Linq;
using Fusion;
using LibNoise.Generator;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using Xunit;

public class WorldTests
{
    [Fact]
    public void PlayingOfflineLoadsTheWorldWithAnIslandAndThePortalByItsCentre()
    {
        Game.World();
        var generator = TileGenerator.Instance;
        var cells = Game.Cells(generator.baseTilemap);
        var land = cells.Where(x => x.Value != null).Select(x => x.Key).ToList();
        Assert.NotEmpty(land);
        Assert.DoesNotContain(generator.waterTile, cells.Values);
        var nearest = land.OrderBy(x => new Vector2(x.x, x.y).magnitude).First();
        var direction = new Vector2(nearest.x, nearest.y);
        direction.Normalize();
        // Cell coordinates are halved into world units and then pushed one unit further from the
        // origin; a nearest cell at (6, 8) would put the portal at (3, 4) + (0.6, 0.8) = (3.6,
        // 4.8).
        Assert.Equal(new Vector2(nearest.x, nearest.y) * 0.5f + direction, (Vector2)generator.portal.transform.position);
        Assert.Equal(0, Game.Find<WorldLoadingManager>().group.alpha);
        Assert.Equal(0, Fader.Instance.GetComponentInChildren<Image>().color.a);
        Assert.Equal(GameMode.Single, GameStarter.Instance.runner.GameMode);
    }

    [Fact]
    public void EachNoiseTypeGivesLandInTheMiddleAndWaterAtTheEdges()
    {
        Game.World();
        var generator = TileGenerator.Instance;
        Assert.True(GameManager.Instance.Generated);
        Assert.Equal("Generating...", WorldLoadingManager.instance.text.text);
        var graph = (GridGraph)generator.GetComponentInChildren<AstarPath>().graphs[0];
        Assert.Equal((1, 1), (graph.width, graph.nodes));
        foreach (TileGenerator.NoiseType type in System.Enum.GetValues(typeof(TileGenerator.NoiseType)))
        {
            // Each enum value drives both the height noise and the biome noise, and the true flag
            // draws a fresh seed.
            generator.noiseType = generator.biomeType = type;
            generator.GenerateNew(true);
            Assert.Equal("Generating world...", WorldLoadingManager.instance.text.text);
            var cells = Game.Cells(generator.baseTilemap);
            Assert.Contains(cells, x => x.Value != null && Mathf.Abs(x.Key.x) < 20 && Mathf.Abs(x.Key.y) < 20);
            // Land must appear within 20 cells of the centre, while every cell on the 40-cell
            // border stays empty.
            Assert.All(cells.Where(x => Mathf.Abs(x.Key.x) == 40 || Mathf.Abs(x.Key.y) == 40), x => Assert.Null(x.Value));
            foreach (var layer in generator.tileLayers)
            {
                var map = generator.tilemapLayers[layer.name];
                Assert.Equal((layer.name, layer.layer), (map.name, map.GetComponent<TilemapRenderer>().sortingOrder));
                // Each layer's tilemap is named and sorted after its layer entry, and it holds
                // base-map tiles only at their own cells.
                Assert.All(Game.Cells(map).Where(x => x.Value != null), x => Assert.Same(cells[x.Key], x.Value));
            }
            // The tile counts across all layers add up to the land count of the base map.
            Assert.Equal(cells.Count(x => x.Value != null),
                generator.tilemapLayers.Values.Sum(x => Game.Cells(x).Count(y => y.Value != null)));
        }
    }

    [Fact]
    public void TreesStandOnlyOnForestCellsUnderTheEnvironment()
    {
        Game.World();
        var trees = Object.FindObjectsOfType<Tree>();
        Assert.NotEmpty(trees);
        var environment = Game.Find<EnvironmentManager>().transform;
        Assert.All(trees, x => Assert.Same(environment, x.transform.parent));
        // Trees stand at the centres of half-unit cells, so doubling and subtracting 0.5 recovers
        // the cell: cell 3 sits at 1.75, and 1.75 × 2 - 0.5 = 3.
        Assert.All(trees, x => Assert.IsType<InteractionTile>(TileGenerator.Instance.baseTilemap.GetTile(
            new Vector3Int((int)Mathf.Round(x.transform.position.x * 2 - 0.5f), (int)Mathf.Round(x.transform.position.y * 2 - 0.5f), 0))));
    }

    [Fact]
    public void RegeneratingClearsTheMapsAndTreesAndTheSameSeedGivesTheSameIsland()
    {
        Game.World();
        var generator = TileGenerator.Instance;
        var trees = Object.FindObjectsOfType<Tree>();
        int seed = GameManager.Instance.Seed;
        var first = Land();
        generator.GenerateNew(true);
        Assert.NotEqual(seed, GameManager.Instance.Seed);
        Assert.False(first.SetEquals(Land()));
        // The old trees are destroyed at once, which Unity's equality reports as null, and new
        // trees appear only after a frame.
        Assert.All(trees, x => Assert.True(x == null));
        Game.Frames(1);
        Assert.NotEmpty(Object.FindObjectsOfType<Tree>());
        GameManager.Instance.Seed = seed;
        generator.GenerateNew(false);
        // Restoring the seed and regenerating without drawing a new one rebuilds the same land.
        Assert.True(first.SetEquals(Land()));
    }

    private static HashSet<Vector3Int> Land() =>
        Game.Cells(TileGenerator.Instance.baseTilemap).Where(x => x.Value != null).Select(x => x.Key).ToHashSet();

    [Fact]
    public void JumpingIntoTheVoidMovesThePlayerOntoThePortalThenOpensTheMenu()
    {
        Game.World();
        var prompt = Game.Find<InteractionManager>();
        Assert.Equal("<sprite name=\"KBE\"> to jump into void.", prompt.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(1, prompt.group.alpha);
        var player = Game.Find<Player>();
        Vector2 portal = TileGenerator.Instance.portal.transform.position;
        player.transform.position = portal + new Vector2(0.3f, 0);
        UnityEngine.InputSystem.InputAction.Press("e");
        Assert.True(player.Movement.inVoid);
        Assert.Equal("Void", player.GetComponent<Animator>().state);
        Game.Frames(0.1f);
        Assert.False(VoidPortalMenu.Instance.IsOpen);
        // The menu is still shut after 0.1 but open after 0.2, by which time the player sits
        // exactly on the portal.
        Game.Frames(0.1f);
        Assert.Equal(portal, (Vector2)player.transform.position);
        Assert.True(VoidPortalMenu.Instance.IsOpen);
        player.transform.position = portal + new Vector2(1, 0);
        Game.Frames(0.3f);
        Assert.Equal(0, prompt.group.alpha);
    }

    [Fact]
    public void BiomeTablesGoToTheNearestBiomeElseTheFirst()
    {
        var heights = new BiomeHeights { biomes = new List<Biome> { new Biome { name = "A", height = 0.2f }, new Biome { name = "B", height = 0.7f } } };
        DropTable<Tile> a = new DropTable<Tile>(), b = new DropTable<Tile>();
        var tiles = new GeneratedTiles { biome = new List<BiomeTiles> { new BiomeTiles { biome = "A", table = a }, new BiomeTiles { biome = "B", table = b } } };
        // With A at height 0.2 and B at 0.7, a value of 0.5 is nearer B and takes its table, while
        // 0.45 and the out-of-range 2 both give A.
        Assert.Same(b, tiles.GetTiles(0.5f, heights));
        Assert.Same(a, tiles.GetTiles(0.45f, heights));
        Assert.Same(a, tiles.GetTiles(2f, heights));
        tiles.biome.RemoveAt(1);
        // Height 0.7 still matches B, but with no tile entry for B the first entry is used, and an
        // empty list gives null.
        Assert.Same(a, tiles.GetTiles(0.7f, heights));
        tiles.biome.Clear();
        Assert.Null(tiles.GetTiles(0.5f, heights));

        var layers = new List<GeneratedTiles> { new GeneratedTiles { place = 0.2f }, new GeneratedTiles { place = 0.6f } };
        // 0.5 is 0.1 from place 0.6 and 0.3 from 0.2, so it takes the second layer, while 0.4
        // gives the first.
        Assert.Same(layers[1], layers.GetClosest(0.5f));
        Assert.Same(layers[0], layers.GetClosest(0.4f));
    }

    [Fact]
    public void DropTablesDrawByWeightAndNeverAZeroWeight()
    {
        var table = new DropTable<string>
        {
            items = new[] { ("never", 0f), ("one", 1f), ("three", 3f) }
                .Select(x => new DropTable<string>.Drop { item = x.Item1, weight = x.Item2 }).ToList()
        };
        var draws = Enumerable.Range(0, 4000).Select(_ => table.GetItem()).ToList();
        Assert.DoesNotContain("never", draws);
        // Weights of 0, 1 and 3 give "three" a share of 3 in 4, so over 4000 draws its rate must
        // fall between 0.7 and 0.8.
        Assert.InRange(draws.Count(x => x == "three") / 4000f, 0.7f, 0.8f);
    }

    [Fact]
    public void NoiseIsFixedBySeedAndInput()
    {
        // Equal constructor arguments give equal values at the same point, and changing only the
        // last argument changes the value.
        Assert.Equal(new Voronoi(1, 0.5, 1, true).GetValue(3.3, 1.7, 0), new Voronoi(1, 0.5, 1, true).GetValue(3.3, 1.7, 0));
        Assert.NotEqual(new Voronoi(1, 0.5, 1, true).GetValue(3.3, 1.7, 0), new Voronoi(1, 0.5, 2, true).GetValue(3.3, 1.7, 0));
        var quality = LibNoise.QualityMode.High;
        Assert.Equal(new Billow(1, 2, 0.5, 3, 1, quality).GetValue(3.3, 1.7, 0), new Billow(1, 2, 0.5, 3, 1, quality).GetValue(3.3, 1.7, 0));
        Assert.NotEqual(new Billow(1, 2, 0.5, 3, 1, quality).GetValue(3.3, 1.7, 0), new Billow(1, 2, 0.5, 3, 2, quality).GetValue(3.3, 1.7, 0));
    }
}
