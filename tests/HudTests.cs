/*
 * xUnit tests that play the game as a user would. Each test loads the menu or the world through
 * Game, then calls menu methods or presses bound keys. It then runs frames so that fades and
 * coroutines can finish before alpha values, texts and open flags are checked. Static fields keep
 * their values from one test to the next, so tests that rely on the player name, the connection
 * flag or the inventory set those fields first.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    [Fact]
    public void MenuPagesOfBothScenesShowTheNamedPageOnly()
    {
        Game.Menu();
        var menu = Game.Find<MenuManager>();
        menu.OpenMenu("Settings");
        Game.Frames(0.2f);
        // Menus is read in order, so the middle one of the three pages is expected to be the
        // Settings page.
        Assert.Equal(new float[] { 0, 1, 0 }, menu.Menus.Select(x => x.alpha));
        menu.OpenMenu("Nowhere");
        Game.Frames(0.2f);
        Assert.All(menu.Menus, x => Assert.Equal(0, x.alpha));
        Game.World();
        var opener = Game.Find<MenuOpener>();
        opener.OpenMenu("Pause");
        Game.Frames(0.2f);
        Assert.Equal(new float[] { 1, 0 }, opener.Menus.Select(x => x.alpha));
    }

    [Fact]
    public void PlayingOnlineNeedsANameAndAConnection()
    {
        Game.Menu();
        // Without a name, the notice should be fully shown after half a second and faded out half
        // a second later.
        LoadingManager.PLAYER_NAME = null;
        Game.Find<MenuManager>().PlayOnline();
        Game.Frames(0.5f);
        Assert.Equal("Set a name first.", CantDoThat.instance.text.text);
        Assert.Equal(1, CantDoThat.instance.group.alpha);
        Game.Frames(0.5f);
        Assert.Equal(0, CantDoThat.instance.group.alpha);

        Game.Find<LoadingManager>().SetName("Ann");
        // With a name but no connection, online play is expected to stay off and the menu scene to
        // stay loaded.
        LoadingManager.CONNECTED = false;
        Game.Find<MenuManager>().PlayOnline();
        Game.Frames(1);
        Assert.False(LoadingManager.PLAYING_ONLINE);
        Assert.NotNull(Game.Find<MenuManager>());

        LoadingManager.CONNECTED = true;
        Game.Find<MenuManager>().PlayOnline();
        Game.Frames(1);
        Assert.Equal(Fusion.GameMode.Shared, GameStarter.Instance.runner.GameMode);
        Assert.NotNull(TileGenerator.Instance);
    }

    [Fact]
    public void ChatSendsNamedMessagesThatFadeWhileClosed()
    {
        Game.World();
        LoadingManager.PLAYER_NAME = "Ann";
        var chat = Game.Find<Chat>();
        // Tab opens the inventory first, so the check below also expects that opening the chat
        // leaves the inventory closed.
        Game.Key("tab");
        Game.Key("t");
        Assert.True(chat.IsOpen);
        Assert.False(Game.Find<InventoryScript>().IsOpen);
        Assert.Same(chat.inputField.gameObject, EventSystem.current.currentSelectedGameObject);
        chat.inputField.onSubmit.Invoke("hello");
        chat.Submit("");
        var messages = chat.chatRect.GetComponentsInChildren<TextMeshProUGUI>();
        Assert.Equal(new[] { "Ann: hello" }, messages.Select(x => x.text));
        Game.Key("t");
        Assert.False(chat.IsOpen);
        // Right after closing, the message is still fully visible; three seconds later the chat
        // group has faded out, and the message follows because it no longer ignores parent groups.
        Assert.Equal(1, messages[0].GetComponent<CanvasGroup>().alpha);
        Game.Frames(3);
        Assert.Equal(0, chat.group.alpha);
        Assert.False(messages[0].GetComponent<CanvasGroup>().ignoreParentGroups);
    }

    [Fact]
    public void InventoryWindowShowsSortedItemsAndTheirInfo()
    {
        Game.World();
        Inventory.ItemInventory.Clear();
        ItemManager.SpawnItems(new ItemSlot(Program.Items["Apple"], 1));
        ItemManager.SpawnItems(new ItemSlot(Program.Items["Wood"], 3));
        var inventory = Game.Find<InventoryScript>();
        Game.Key("tab");
        Assert.True(inventory.IsOpen);
        var slots = Object.FindObjectsOfType<ItemSlotScript>();
        Assert.Equal(70, slots.Length);
        // Filled slots come first, Wood with three ahead of Apple with one, then empty slots with
        // the Empty sprite and a blank count.
        Assert.Equal(new[] { "Wood", "Apple", "Empty" }, slots.Take(3).Select(x => x.GetComponentsInChildren<Image>()[1].sprite.name));
        Assert.Equal(new[] { "3", "1", "" }, slots.Take(3).Select(x => x.GetComponentInChildren<TextMeshProUGUI>().text));
        slots[0].Hover();
        Game.Frames(0.2f);
        Assert.Equal(("Wood", "Logs from a tree.", 1f), (inventory.info.title.text, inventory.info.desc.text, inventory.info.GetComponent<CanvasGroup>().alpha));
        slots[0].StopHover();
        Game.Frames(0.2f);
        Assert.Equal(0, inventory.info.GetComponent<CanvasGroup>().alpha);
        // Moving the hover from a filled slot to an empty one is expected to leave the info panel
        // hidden.
        slots[0].Hover();
        slots[5].Hover();
        Game.Frames(0.2f);
        Assert.Equal(0, inventory.info.GetComponent<CanvasGroup>().alpha);
        Game.Key("tab");
        Assert.False(inventory.IsOpen);
    }

    [Fact]
    public void MapAndInventoryWontOpenOverAnotherWindow()
    {
        Game.World();
        var map = Game.Find<MapManager>();
        var inventory = Game.Find<InventoryScript>();
        Game.Key("m");
        Assert.Equal((true, 1f), (map.IsOpen, map.group.alpha));
        // While the map is open, tab must not open the inventory; once the inventory is open, m
        // must not open the map.
        Game.Key("tab");
        Assert.False(inventory.IsOpen);
        Game.Key("m");
        Assert.False(map.IsOpen);
        Game.Key("tab");
        Game.Key("m");
        Assert.False(map.IsOpen);
        inventory.CloseAllUIElements();
        Assert.False(UIElement.IsUIElementOpen);
    }

    [Fact]
    public void FpsCounterTogglesAndRefreshes()
    {
        Game.World();
        var text = Game.Find<FPSText>().GetComponent<TextMeshProUGUI>();
        Game.Key("f3");
        Assert.True(text.enabled);
        Assert.Equal("59", text.text);
        // Blanking the text checks that the counter writes it again within half a second.
        text.text = "";
        Game.Frames(0.5f);
        Assert.Equal("59", text.text);
        Game.Key("f3");
        Assert.False(text.enabled);
    }
}
