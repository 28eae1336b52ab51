/*
 * Main menu logic. It loads the player's save, picks its current world, fades to black and then
 * loads that world's scene. Online play needs a name and a connection first. OpenMenu shows one
 * named menu group and hides the rest.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebSocketSharp;

public class MenuManager : MonoBehaviour
{
    public List<CanvasGroup> Menus;

    /// <summary>
    /// Returns the stored slot under the player ID key, or a fresh default SaveSlot when none is
    /// stored.
    /// </summary>
    private SaveSlot Load()
    {
        SaveSlot slot = new SaveSlot();
        if (SaveManager.HasKey(LoadingManager.PLAYER_ID))
        {
            slot = SaveManager.Load<SaveSlot>(LoadingManager.PLAYER_ID);
        }
        return slot;
    }

    public void PlayOnline()
    {
        if (LoadingManager.PLAYER_NAME.IsNullOrEmpty())
        {
            CantDoThat.instance.CantDo("Set a name first.", 0.75f);
            return;
        }
        // The connection state is copied into PLAYING_ONLINE before the check, so a failed attempt
        // leaves online play off.
        bool connected = LoadingManager.CONNECTED;
        LoadingManager.PLAYING_ONLINE = connected;
        if (!connected) 
        {
            Debug.LogError("You aren't connected to the internet...");
            return;
        }
        SaveSlot save = Load();
        WorldObj world = save.GetWorld(save.world);
        SaveSlot.CurrentWorld = world;
        // The world scene replaces the current one only after the fade to black completes.
        Fader.Instance.FadeIn(() =>
        {
            SceneManager.LoadScene(world.Scene, LoadSceneMode.Single);
        });
    }

    public void PlayOffline()
    {
        LoadingManager.PLAYING_ONLINE = false;
        SaveSlot save = Load();
        WorldObj world = save.GetWorld(save.world);
        SaveSlot.CurrentWorld = world;
        Fader.Instance.FadeIn(() =>
        {
            SceneManager.LoadScene(world.Scene, LoadSceneMode.Single);
        });
    }

    public void OpenMenu(string name)
    {
        // Only the group whose GameObject name matches is shown. An unknown name hides all of
        // them.
        Menus.ForEach(x =>
        {
            if (name == x.gameObject.name)
            {
                x.Group(true, 0.15f);
            }
            else
            {
                x.Group(false, 0.15f);
            }
        });
    }
}
