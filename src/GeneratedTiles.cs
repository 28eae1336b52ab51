/*
 * Holds the tile layers and biome settings that world generation reads. GetTiles turns a biome
 * noise value into one layer's drop table by finding the biome whose height lies nearest that
 * value. Init initialises every biome table of the layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[Serializable]
public class GeneratedTiles
{
    public string name;
    public int layer;
    [Range(0, 1)] public float place;
    public List<BiomeTiles> biome = new List<BiomeTiles>();
	
    public void Init()
    {
        for (int i = 0; i < biome.Count; i++)
            biome[i].table.Init();
    }

    /// <summary>
    /// Keeps the biome with the smallest |h - height|, counting only distances below 1; on a tie
    /// the earlier biome wins. For example, h 0.4 with heights 0.2 and 0.7 picks 0.2. If no table
    /// has that biome's name, the first table is used, or null when the list is empty.
    /// </summary>
    public DropTable<Tile> GetTiles(float h, BiomeHeights b)
    {
        float d = 1f;
        Biome bi = null;
        foreach (var x in b.biomes)
        {
            float dist = Mathf.Abs(h - x.height);
            if (dist < d)
            { 
                d = dist;
                bi = x;
            }
        }

        if (bi != null)
        {
            BiomeTiles bt = biome.Find(x => x.biome == bi.name);
            if (bt != null)
                return bt.table;
        }

        return biome.Count > 0 ? biome[0].table : null;
    }
		
}

[Serializable]
public class BiomeTiles 
{
    public string biome;
    public DropTable<Tile> table;
}

[Serializable]
public class BiomeHeights
{
    public List<Biome> biomes;

    [HideInInspector] public Dictionary<float, Biome> biomeKeys = new Dictionary<float, Biome>();
}

[Serializable]
public class Biome
{
    public string name;
    [Range(0, 1)] public float height;
}
