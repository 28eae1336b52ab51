// Stand-in for Unity's modules and packages that the game uses: UI, EventSystems, Events,
// SceneManagement, Serialization, Tilemaps, the Input System and TextMeshPro.
// InputAction.Press lets the host press a key.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1, value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        private void Awake() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private Action<T0> listeners;
        public void AddListener(Action<T0> call) => listeners += call;
        public void Invoke(T0 arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>
        /// The scenes: each name's builder makes that scene's objects, with their fields set.
        /// </summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// The mode is ignored and the load runs at once, so Additive also replaces the scene;
        /// Unity keeps the open scenes under Additive and completes a load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Engine.Load(builders[sceneName]);
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }
    public class Tile : TileBase { }

    public class TilemapRenderer : Behaviour
    {
        public int sortingOrder;
    }

    public class Tilemap : Behaviour
    {
        private readonly Dictionary<Vector3Int, TileBase> cells = new Dictionary<Vector3Int, TileBase>();

        /// <summary>
        /// The bounds of the cells set.
        /// </summary>
        public Vector3Int origin { get; private set; }
        public Vector3Int size { get; private set; }

        public TileBase GetTile(Vector3Int position) => cells.GetValueOrDefault(position);

        public void SetTile(Vector3Int position, TileBase tile)
        {
            var min = cells.Count == 0 ? position : new Vector3Int(Math.Min(origin.x, position.x), Math.Min(origin.y, position.y), 0);
            var max = cells.Count == 0 ? position : new Vector3Int(Math.Max(origin.x + size.x - 1, position.x),
                Math.Max(origin.y + size.y - 1, position.y), 0);
            cells[position] = tile;
            origin = min;
            size = new Vector3Int(max.x - min.x + 1, max.y - min.y + 1, 1);
        }

        public void ClearAllTiles()
        {
            cells.Clear();
            origin = size = default;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction : IDisposable
    {
        private static readonly List<InputAction> enabled = new List<InputAction>();
        private readonly string binding;

        public event Action<CallbackContext> started;

        public InputAction(string name, string binding) => this.binding = binding;

        public void Enable()
        {
            if (!enabled.Contains(this)) enabled.Add(this);
        }

        public void Disable() => enabled.Remove(this);
        public void Dispose() => Disable();

        /// <summary>
        /// Presses a key: started fires on every enabled action bound to it.
        /// </summary>
        public static void Press(string binding) =>
            enabled.FindAll(x => x.binding == binding).ForEach(x => x.started?.Invoke(new CallbackContext()));

        public struct CallbackContext { }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text;
        public UnityEvent<string> onSubmit = new UnityEvent<string>();

        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
