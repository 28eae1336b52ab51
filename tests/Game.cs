using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

/// <summary>
/// Loads the host's scenes and runs frames, as the host does.
/// </summary>
public static class Game
{
    public static void Menu()
    {
        Program.Setup();
        SceneManager.LoadScene("Menu");
        Frames(0.5f);
    }

    public static void World()
    {
        Menu();
        Find<MenuManager>().PlayOffline();
        Frames(3);
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++) Engine.Frame();
    }

    public static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault();

    public static void Key(string binding)
    {
        UnityEngine.InputSystem.InputAction.Press(binding);
        Frames(0.3f);
    }

    /// <summary>
    /// The tiles of the generator's block of cells, water cells included as null.
    /// </summary>
    public static Dictionary<Vector3Int, TileBase> Cells(Tilemap map)
    {
        int min = -(TileGenerator.Instance.size / 2), max = min + TileGenerator.Instance.size;
        return Enumerable.Range(min, max - min).SelectMany(y => Enumerable.Range(min, max - min)
            .Select(x => new Vector3Int(x, y, 0))).ToDictionary(x => x, map.GetTile);
    }
}
