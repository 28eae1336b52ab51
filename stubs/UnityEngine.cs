// Stand-in for Unity's engine core (UnityEngine): objects and components, the scene with Unity's
// lifecycle (Awake, Start, Update, OnDisable, OnDestroy), coroutines, time, maths and the small types
// the game's scripts use. Engine.Frame() runs one frame for the host; Engine.Asset makes a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent);
        /// <summary>
        /// The rotation is ignored here, while Unity applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, null, position);

        /// <summary>
        /// Only a GameObject is destroyed here, and at once; Unity also removes a component passed
        /// to Destroy, and it always delays the destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) Engine.Destroy(gameObject);
        }

        public static void DontDestroyOnLoad(Object target) => Engine.Owner(target).keep = true;

        /// <summary>
        /// Results come in the order of the scene tree here; Unity does not guarantee any order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Scene().SelectMany(x => x.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, keep;

        /// <summary>
        /// Every new object here starts with a RectTransform as its first component, whereas in
        /// Unity a new GameObject gets a plain Transform.
        /// </summary>
        public GameObject(string name = null)
        {
            this.name = name;
            Engine.roots.Add(this);
            AddComponent<RectTransform>();
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Created(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Engine.Tree(this).SelectMany(x => x.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Only a flag here: Frame still calls Start and Update on a disabled behaviour, which
        /// Unity skips.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public static void print(object message) => Console.WriteLine(message);
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class Grid : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool ignoreParentGroups;
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        /// <summary>
        /// A plain field here that setting or moving a parent leaves as it is, unlike Unity, where
        /// position is the world position derived through the parent chain.
        /// </summary>
        public Vector3 position;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform is null) Engine.roots.Remove(gameObject);
                else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is object) value.children.Add(this);
                else if (!gameObject.asset) Engine.roots.Add(gameObject);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, sizeDelta;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resume;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// A coroutine yielding this resumes on the next frame here, as with null, while Unity resumes
    /// it at the end of the same frame.
    /// </summary>
    public class WaitForEndOfFrame { }

    /// <summary>
    /// The scene and the player loop. The host builds scenes through SceneManager and calls Frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<MonoBehaviour> pending;
        private static int frame;

        /// <summary>
        /// A prefab: kept out of the scene, so it gets no lifecycle and is neither found nor shown.
        /// </summary>
        public static GameObject Asset(string name)
        {
            var asset = new GameObject(name) { asset = true };
            roots.Remove(asset);
            return asset;
        }

        public static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(Tree);

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(x => Tree(x.gameObject)));

        internal static GameObject Owner(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        /// <summary>
        /// Runs one frame: pending Starts, Updates, coroutines and tweens, then time advances one step.
        /// </summary>
        public static void Frame()
        {
            frame++;
            var behaviours = Scene().SelectMany(x => x.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(x => !x.started && !x.destroyed))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(x => !x.destroyed)) Call(b, "Update");
            foreach (var c in routines.ToList())
                if (!c.done && c.resume <= frame && !(c.owner?.destroyed ?? false)) Step(c);
            routines.RemoveAll(x => x.done || (x.owner?.destroyed ?? false));
        }

        internal static void Load(Action build)
        {
            foreach (var root in roots.Where(x => !x.keep).ToList()) Destroy(root);
            pending = new List<MonoBehaviour>();
            build();
            var created = pending;
            pending = null;
            created.Where(x => !x.destroyed).ToList().ForEach(x => Call(x, "Awake"));
        }

        /// <summary>
        /// OnEnable is never called here, while Unity calls it right after Awake on each enabled
        /// behaviour and again whenever one is re-enabled.
        /// </summary>
        internal static void Created(Component component)
        {
            if (!(component is MonoBehaviour behaviour)) return;
            var root = component.transform;
            while (root.parent is object) root = root.parent;
            if (root.gameObject.asset) return;
            if (pending != null) pending.Add(behaviour);
            else Call(behaviour, "Awake");
        }

        // Of each lifecycle method only the most derived declaration runs, as in Unity.
        internal static void Call(MonoBehaviour behaviour, string name)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public |
                                                  BindingFlags.NonPublic, Type.EmptyTypes);
                methods[key] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            foreach (var o in Tree(gameObject).ToList())
            {
                foreach (var c in o.components.OfType<MonoBehaviour>().ToList())
                {
                    Call(c, "OnDisable");
                    Call(c, "OnDestroy");
                }
                o.components.ForEach(x => x.destroyed = true);
                o.destroyed = true;
            }
            var parent = gameObject.transform.parent;
            if (parent is null) roots.Remove(gameObject);
            else parent.children.Remove(gameObject.transform);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            Step(coroutine);
            if (!coroutine.done) routines.Add(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) c.done = true;
            else if (c.routine.Current is WaitForSeconds wait)
                c.resume = frame + Math.Max(1, (int)Math.Ceiling(wait.seconds / Time.deltaTime - 0.001f));
            else c.resume = frame + 1;
        }

        /// <summary>
        /// Clones an object with its children and components, copies the public fields, points
        /// references inside the clone at the clone's own parts, puts it in the scene and wakes it.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(Owner(original), map);
            foreach (var pair in map.Where(x => x.Key is Component))
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                }
            copy.transform.parent = parent;
            if (position.HasValue) copy.transform.position = position.Value;
            foreach (var b in copy.GetComponentsInChildren<MonoBehaviour>()) Created(b);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
            {
                var component = (Component)Activator.CreateInstance(c.GetType());
                component.gameObject = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        /// <summary>
        /// A fixed step here, so sixty frames always make one second, and WaitForSeconds(0.5f)
        /// waits ceil(30 - 0.001) = 30 frames; Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float unscaledDeltaTime => 1 / 60f;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isPlaying => true;

        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Program")).FullName;

        public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork
            : NetworkReachability.NotReachable;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value can return 1.0 as well as 0.0.
        /// </summary>
        public static float value => (float)random.NextDouble();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);

        /// <summary>
        /// 2D gradient noise in about [0, 1]; 0.5 on every whole-number point.
        /// </summary>
        public static float PerlinNoise(float x, float y) =>
            (float)(LibNoise.Noise.Gradient(x, y, 0, 0, LibNoise.QualityMode.High) * 0.5 + 0.5);
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? this * (1 / length) : zero;
        }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
    }

    public record struct Vector2Int(int x, int y)
    {
        public static Vector2Int operator -(Vector2Int v) => new Vector2Int(-v.x, -v.y);
        public static Vector2Int operator /(Vector2Int v, int d) => new Vector2Int(v.x / d, v.y / d);
    }

    public record struct Vector3Int(int x, int y, int z);

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public record struct Color32(byte r, byte g, byte b, byte a)
    {
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }
}
