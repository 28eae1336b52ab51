// The host: does Unity's part for the game. It registers the resources the game loads, builds the
// "Menu" and "World" scenes out of the game's own classes with their fields set as a scene would,
// loads "Menu", then reads commands from standard input, one a line, running a frame after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Item definitions keyed by name, used by the "pickup" command; ToDictionary throws if two
    /// items share a name, and an unknown name makes the lookup throw, which Main catches and
    /// prints.
    /// </summary>
    public static readonly Dictionary<string, ItemObj> Items = new[]
    {
        Item("Wood", "Logs from a tree.", ItemObj.Category.Material),
        Item("Stone", "A hard grey rock.", ItemObj.Category.Material),
        Item("Apple", "A red apple.", ItemObj.Category.Food),
    }.ToDictionary(x => x.name);

    /// <summary>
    /// Setup has to run before LoadScene because it registers the scene builders, and the frame
    /// after loading lets the scene's objects start before the first command is read.
    /// </summary>
    public static void Main()
    {
        Setup();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        string line;
        // The loop ends when standard input ends, because ReadLine then returns null.
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces don't make empty words, and a blank
            // line is skipped without running a frame.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A failing command prints the command word, the exception type and its message, and
            // the loop goes on; a missing argument shows up this way as an index error.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine($"{words[0]}: {e.GetType().Name}: {e.Message}");
            }
            // A frame runs after every command, including one that failed.
            Engine.Frame();
        }
    }

    /// <summary>
    /// Registers the Tilemap asset with its renderer and an "Empty" sprite, then maps scene names
    /// to the methods that build them.
    /// </summary>
    public static void Setup()
    {
        var tilemap = Engine.Asset("Tilemap");
        tilemap.AddComponent<TilemapRenderer>();
        Resources.assets["Tilemap"] = tilemap.AddComponent<Tilemap>();
        Resources.assets["Empty"] = new Sprite { name = "Empty" };
        SceneManager.builders["Menu"] = BuildMenu;
        // The key comes from a new WorldObj's Scene field, "World" by default, so this builder is
        // registered under whatever that default is.
        SceneManager.builders[new WorldObj().Scene] = BuildWorld;
    }

    private static void BuildMenu()
    {
        Add<EventSystem>("EventSystem");
        // The Fader's image starts fully clear, so Show doesn't list it.
        Add<Image>("Image", Add<Fader>("Fader").transform).color = Color.clear;
        Add<LoadingManager>("LoadingManager");
        // Only the page named "Main" starts at alpha 1; Settings and Credits start at 0.
        Add<MenuManager>("MenuManager").Menus = Pages("MenuManager", "Main", "Main", "Settings", "Credits");
        var cant = Add<CantDoThat>("CantDoThat");
        // The banner's group starts at alpha 0, so it stays hidden until CantDo fades it in.
        cant.group = Group(cant.transform, 0);
        cant.text = Text("Text", cant.transform);
    }

    private static void BuildWorld()
    {
        Add<EventSystem>("EventSystem");
        Add<GameManager>("GameManager");

        // The Player asset carries every player component, and GameStarter gets its Player
        // component as the prefab to spawn.
        var player = Engine.Asset("Player");
        var interaction = player.AddComponent<PlayerInteraction>();
        interaction.player = player.AddComponent<Player>();
        player.AddComponent<PlayerMovement>();
        player.AddComponent<Animator>();
        Add<GameStarter>("GameStarter").playerPrefab = interaction.player;

        var portal = Add<VoidPortalScript>("VoidPortal");
        Add<Image>("Image", portal.transform).sprite = new Sprite { name = "Portal" };
        var tree = Engine.Asset("Tree").AddComponent<Tree>();
        var water = Tile<Tile>("Water");
        var forest = Tile<InteractionTile>("Forest");
        forest.canSpawnEntities = true;
        forest.chance = 0.3f;
        // A forest cell spawns an entity with chance 0.3, and the table holds only the tree, with
        // weight 1.
        forest.spawns = Table<Entity>((tree, 1));

        var generator = Add<TileGenerator>("TileGenerator");
        // Grid and Base tilemap, AstarPath with one GridGraph, and Environment are all children of
        // the generator.
        Add<Tilemap>("Base", Add<Grid>("Grid", generator.transform).transform).gameObject.AddComponent<TilemapRenderer>();
        Add<AstarPath>("AstarPath", generator.transform).graphs = new NavGraph[] { new GridGraph() };
        Add<EnvironmentManager>("Environment", generator.transform);
        generator.size = 80;
        generator.detail = 10;
        generator.waterTile = water;
        generator.portal = portal;
        generator.biomeDetail = 20;
        generator.biomeHeights = new BiomeHeights
        {
            biomes = new List<Biome> { new Biome { name = "Plains", height = 0.3f }, new Biome { name = "Woods", height = 0.7f } }
        };
        generator.voronoiFreq = 2;
        generator.voronoiDispl = 0.7f;
        generator.billowFreq = 2;
        generator.billowLacur = 2;
        generator.billowPersist = 0.5f;
        generator.billowOctaves = 2;
        var grass = Tile<Tile>("Grass");
        // In the Woods grass row the forest has weight 3 and grass weight 1, so DropTable.GetItem
        // picks forest 3 times in 4 on average.
        generator.tileLayers = new List<GeneratedTiles>
        {
            Layer("Water", 0, 0f, ("Plains", Table((water, 1)))),
            Layer("Sand", 1, 0.35f, ("Plains", Table((Tile<Tile>("Sand"), 1)))),
            Layer("Grass", 2, 0.5f, ("Plains", Table((grass, 1))), ("Woods", Table<Tile>((forest, 3), (grass, 1)))),
            Layer("Rock", 3, 0.7f, ("Plains", Table((Tile<Tile>("Rock"), 1)))),
        };

        // A bare root with no components, so nothing on it dims or hides the HUD.
        Transform canvas = new GameObject("Canvas").transform;
        var chat = Add<Chat>("Chat", canvas);
        chat.group = Group(chat.transform, 0);
        chat.chatRect = (RectTransform)new GameObject("Messages") { transform = { parent = chat.transform } }.transform;
        chat.inputField = Add<TMP_InputField>("Input", chat.transform);
        chat.chat = Engine.Asset("Message");
        chat.chat.AddComponent<TextMeshProUGUI>();
        // ignoreParentGroups makes Show stop its alpha walk at a message, so messages stay listed
        // while the chat group itself is at 0.
        chat.chat.AddComponent<CanvasGroup>().ignoreParentGroups = true;

        var inventory = Add<InventoryScript>("Inventory", canvas);
        inventory.group = Group(inventory.transform, 0);
        inventory.slotParent = new GameObject("Slots") { transform = { parent = inventory.transform } }.transform;
        // The slot template has an Item image and an Amount text as children.
        inventory.itemSlot = Engine.Asset("Slot");
        inventory.itemSlot.AddComponent<Image>().sprite = new Sprite { name = "Slot" };
        inventory.itemSlot.AddComponent<ItemSlotScript>();
        Add<Image>("Item", inventory.itemSlot.transform);
        Text("Amount", inventory.itemSlot.transform);
        inventory.info = Add<InfoPanelScript>("Info", inventory.transform);
        // The info panel starts at alpha 0, so its title and description stay hidden.
        Group(inventory.info.transform, 0);
        inventory.info.title = Text("Title", inventory.info.transform);
        inventory.info.desc = Text("Description", inventory.info.transform);

        var pickups = Add<ItemPickupManager>("Pickups", canvas);
        pickups.defaultSlot = Engine.Asset("Pickup").AddComponent<ItemPickupSlot>();
        pickups.defaultSlot.group = Group(pickups.defaultSlot.transform, 0);
        pickups.defaultSlot.itemSprite = Add<Image>("Sprite", pickups.defaultSlot.transform);
        pickups.defaultSlot.text = Text("Text", pickups.defaultSlot.transform);

        var map = Add<MapManager>("Map", canvas);
        Group(map.transform, 0);
        Add<Image>("Image", map.transform).sprite = new Sprite { name = "Map" };
        // The FPS text is disabled, so Show skips it.
        Add<FPSText>("FPS", canvas).gameObject.AddComponent<TextMeshProUGUI>().enabled = false;

        var health = Add<HealthBarScript>("HealthBar", canvas);
        health.isPlayer = true;
        health.slider = Add<Slider>("Slider", health.transform);
        health.smoothSlider = Add<Slider>("Smooth", health.transform);
        health.sslImage = health.smoothSlider.gameObject.AddComponent<Image>();
        health.cnames = new[] { ("Normal", Color.white), ("Burn", new Color(1, 0.5f, 0)), ("Freeze", new Color(0.5f, 0.8f, 1)) }
            .Select(x => new HealthBarScript.ColorName { name = x.Item1, color = x.Item2 }).ToList();

        var death = Add<DeathEffectManager>("Death", canvas);
        Group(death.transform, 0);
        death.text = Text("Text", death.transform, "You died.");
        var prompt = Add<InteractionManager>("Interaction", canvas);
        prompt.group = Group(prompt.transform, 0);
        Text("Text", prompt.transform);
        var xp = Add<XPDisplay>("XP", canvas);
        xp.total = Text("Total", xp.transform);
        xp.gain = Text("Gain", xp.transform);
        var loading = Add<WorldLoadingManager>("Loading", canvas);
        // The loading group starts at alpha 1, so the loading screen is visible until Unload fades
        // it out.
        loading.group = Group(loading.transform, 1);
        loading.text = Text("Text", loading.transform);
        var voidMenu = Add<VoidPortalMenu>("VoidPortalMenu", canvas);
        voidMenu.group = Group(voidMenu.transform, 0);
        Text("Text", voidMenu.transform, "The void");
        // With no shown page, Pause and Settings both start at alpha 0.
        Add<MenuOpener>("MenuOpener", canvas).Menus = Pages("MenuOpener", null, "Pause", "Settings");
    }

    /// <summary>
    /// A command with too few words throws an index error, which Main catches.
    /// </summary>
    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                Click(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "key":
                InputAction.Press(words[1]);
                break;
            case "type":
                // Typing needs an input field that the event system has selected; the joined words
                // are set as its text and then submitted.
                var field = EventSystem.current?.currentSelectedGameObject?.GetComponent<TMP_InputField>();
                if (field == null)
                {
                    Console.WriteLine("type: no field is selected");
                    break;
                }
                field.text = string.Join(' ', words.Skip(1));
                field.onSubmit.Invoke(field.text);
                break;
            case "hover":
                // The index goes into the order FindObjectsOfType returns, so hover and leave with
                // the same number act on the same slot.
                Object.FindObjectsOfType<ItemSlotScript>()[int.Parse(words[1])].Hover();
                break;
            case "leave":
                Object.FindObjectsOfType<ItemSlotScript>()[int.Parse(words[1])].StopHover();
                break;
            case "wait":
                // Waits the given seconds at 60 frames a second; the loop starts at 1 because Main
                // runs one more frame, so "wait 1" runs 59 frames here plus 1, which makes 60.
                for (int i = 1; i < float.Parse(words[1], CultureInfo.InvariantCulture) * 60; i++) Engine.Frame();
                break;
            case "pickup":
                ItemManager.SpawnItems(new ItemSlot(Items[words[1]], int.Parse(words[2])));
                break;
            case "xp":
                Inventory.XP += int.Parse(words[1]);
                break;
            case "show":
                Show();
                break;
            case "map":
                Map();
                break;
            default:
                Console.WriteLine($"unknown command: {words[0]}");
                break;
        }
    }

    /// <summary>
    /// Calls a public method of a scene component, the arguments parsed to its parameter types.
    /// </summary>
    private static void Click(string component, string method, string[] args)
    {
        // The first component whose type's short name matches; the namespace is ignored.
        var target = Object.FindObjectsOfType<Component>().FirstOrDefault(x => x.GetType().Name == component);
        // Takes the first overload with this name whose required parameter count is at most the
        // number of arguments and whose total parameter count is at least that number.
        var call = target?.GetType().GetMethods().FirstOrDefault(x => x.Name == method &&
            x.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= x.GetParameters().Length);
        if (call == null)
        {
            Console.WriteLine($"click: no {component} with a method {method} of {args.Length} arguments in the scene");
            return;
        }
        // Each given argument is converted to its parameter's type with the invariant culture, so
        // "1.5" parses the same everywhere; any parameter without an argument takes its default
        // value.
        object[] values = call.GetParameters().Select((p, i) => i < args.Length
            ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)
            : p.DefaultValue).ToArray();
        // DoNotWrapExceptions lets the method's own exception reach Main with its real type
        // instead of TargetInvocationException.
        call.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
    }

    /// <summary>
    /// Prints each visible text, sprite and slider; a line that repeats is printed once, counted.
    /// </summary>
    private static void Show()
    {
        var lines = new List<string>();
        // Each object that Engine.Scene yields is listed only if its alpha, combined along its
        // parents, is above zero.
        foreach (var o in Engine.Scene())
        {
            float alpha = 1;
            // Multiplies the alpha of every CanvasGroup from the object up to the root, stopping
            // after a group that ignores its parents; for example a page at alpha 0 hides its
            // Title text.
            for (var t = o.transform; t is object; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                alpha *= group?.alpha ?? 1;
                if (group?.ignoreParentGroups ?? false) break;
            }
            if (alpha <= 0) continue;
            // Path yields names from the object up to the root, so the list is reversed to read
            // root first, for example "MenuManagerPages/Main/Title".
            string path = string.Join("/", Path(o.transform).Reverse());
            string fade = alpha < 1 ? $" (alpha {alpha:0.00})" : "";
            var text = o.GetComponent<TextMeshProUGUI>();
            var image = o.GetComponent<Image>();
            var slider = o.GetComponent<Slider>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add($"{path}: \"{text.text}\"{fade}");
            // An image's alpha is its colour alpha times the combined group alpha; an image
            // without a sprite prints as "colour".
            if (image != null && image.color.a > 0)
                lines.Add($"{path}: [{image.sprite?.name ?? "colour"}] {image.color.a * alpha:0.00}");
            if (slider != null) lines.Add($"{path}: {slider.value:0.#}/{slider.maxValue:0.#}{fade}");
        }
        // Identical lines are merged into the first one seen, with " x3" appended for three
        // copies.
        foreach (var line in lines.GroupBy(x => x)) Console.WriteLine(line.Count() > 1 ? $"{line.Key} x{line.Count()}" : line.Key);
    }

    private static IEnumerable<string> Path(Transform t)
    {
        for (; t is object; t = t.parent) yield return t.name;
    }

    /// <summary>
    /// Prints the island, a character a cell: water '~', a tile's first letter, 'T' a tree, 'O' the portal.
    /// </summary>
    private static void Map()
    {
        // With size 80, min is -40, so cells run from -40 to 39 on each axis and rows print from y
        // = 39 down to -40.
        var generator = TileGenerator.Instance;
        int min = -(generator.size / 2);
        // Any Entity marks its cell, not only trees.
        var trees = Object.FindObjectsOfType<Entity>().Select(x => Cell(x.transform.position)).ToHashSet();
        var portal = Cell(generator.portal.transform.position);
        for (int y = min + generator.size - 1; y >= min; y--)
        {
            var row = new char[generator.size];
            for (int x = min; x < min + generator.size; x++)
            {
                var cell = new Vector3Int(x, y, 0);
                // The portal beats an entity, and an entity beats the tile; a tile prints its
                // name's first letter, and a cell with no tile prints '~'.
                row[x - min] = cell == portal ? 'O'
                    : trees.Contains(cell) ? 'T' : generator.baseTilemap.GetTile(cell)?.name[0] ?? '~';
            }
            Console.WriteLine(new string(row));
        }
    }

    /// <summary>
    /// Two cells per world unit; Floor rather than a cast keeps negative positions right, so (1.3,
    /// -0.2) maps to (2, -1), not (2, 0).
    /// </summary>
    private static Vector3Int Cell(Vector2 position) =>
        new Vector3Int((int)Math.Floor(position.x * 2), (int)Math.Floor(position.y * 2), 0);

    /// <summary>
    /// Creates a named GameObject under the given parent (none gives a root) and returns the new
    /// component.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    private static CanvasGroup Group(Transform transform, float alpha)
    {
        var group = transform.gameObject.AddComponent<CanvasGroup>();
        group.alpha = alpha;
        return group;
    }

    private static TextMeshProUGUI Text(string name, Transform parent, string text = null)
    {
        var component = Add<TextMeshProUGUI>(name, parent);
        component.text = text;
        return component;
    }

    /// <summary>
    /// The pages sit under a new root named after the owner plus "Pages"; each gets a Title text
    /// with its own name, and only the page equal to shown starts visible.
    /// </summary>
    private static List<CanvasGroup> Pages(string owner, string shown, params string[] names)
    {
        var root = new GameObject(owner + "Pages").transform;
        return names.Select(x =>
        {
            var page = Add<CanvasGroup>(x, root);
            page.alpha = x == shown ? 1 : 0;
            Text("Title", page.transform, x);
            return page;
        }).ToList();
    }

    /// <summary>
    /// The sprite takes the item's name, so Show prints the item's name for it.
    /// </summary>
    private static ItemObj Item(string name, string description, ItemObj.Category category) => new ItemObj
    {
        name = name, description = description, category = category, sprite = new Sprite { name = name }
    };

    private static T Tile<T>(string name) where T : Tile, new() => new T { name = name };

    /// <summary>
    /// Converts (item, weight) pairs into the table's Drop list in the order they are given.
    /// </summary>
    private static DropTable<T> Table<T>(params (T item, float weight)[] items) => new DropTable<T>
    {
        items = items.Select(x => new DropTable<T>.Drop { item = x.item, weight = x.weight }).ToList()
    };

    /// <summary>
    /// Builds a tile layer with its place value and one drop table for each biome name.
    /// </summary>
    private static GeneratedTiles Layer(string name, int layer, float place, params (string biome, DropTable<Tile> table)[] biomes) =>
        new GeneratedTiles
        {
            name = name, layer = layer, place = place,
            biome = biomes.Select(x => new BiomeTiles { biome = x.biome, table = x.table }).ToList()
        };
}
