/*
 * Groups six UI input actions, each with a name and a key, and enables or disposes of them
 * together.
 */
using System;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as Unity's Input System would generate them.
/// </summary>
public class InputMaster : IDisposable
{
    public readonly UIActions UI = new UIActions();

    public class UIActions
    {
        public readonly InputAction OpenChat = new InputAction("OpenChat", "t");
        public readonly InputAction Inventory = new InputAction("Inventory", "tab");
        public readonly InputAction Map = new InputAction("Map", "m");
        public readonly InputAction ToggleDebug = new InputAction("ToggleDebug", "f3");
        public readonly InputAction PauseEditor = new InputAction("PauseEditor", "p");
        public readonly InputAction Interact = new InputAction("Interact", "e");

        /// <summary>
        /// All builds a new array on each read, and Enable and Dispose walk it, so a new action
        /// must be listed here to be enabled or disposed of.
        /// </summary>
        internal InputAction[] All => new[] { OpenChat, Inventory, Map, ToggleDebug, PauseEditor, Interact };
    }

    public void Enable()
    {
        Array.ForEach(UI.All, x => x.Enable());
    }

    public void Dispose()
    {
        Array.ForEach(UI.All, x => x.Dispose());
    }
}
