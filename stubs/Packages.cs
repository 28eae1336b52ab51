// Stand-ins for DOTween (tweens that advance frame by frame), Photon Fusion (one local peer: the
// runner spawns here and an RPC's body runs where it is called) and the A* Pathfinding package
// (a plain stand-in: a scan lays out each grid graph's nodes).
using System;
using System.Collections;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete;
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Image target, float endValue, float duration) =>
            Play(target.color.a, endValue, duration, x => target.color = target.color with { a = x });

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            Play(target.alpha, endValue, duration, x => target.alpha = x);

        public static Tween DOValue(this Slider target, float endValue, float duration) =>
            Play(target.value, endValue, duration, x => target.value = x);

        private static Tween Play(float from, float to, float duration, Action<float> set)
        {
            var tween = new Tween();
            Engine.Run(null, Animate(tween, from, to, duration, set));
            return tween;
        }

        private static IEnumerator Animate(Tween tween, float from, float to, float duration, Action<float> set)
        {
            float elapsed = 0;
            do
            {
                yield return null;
                elapsed += Time.deltaTime;
                set(elapsed >= duration ? to : from + (to - from) * elapsed / duration);
            } while (elapsed < duration);
            tween.onComplete?.Invoke();
        }
    }
}

namespace Fusion
{
    public enum GameMode { Single, Shared }

    public class StartGameArgs
    {
        public GameMode GameMode;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public virtual void Spawned() { }
    }

    public class NetworkRunner : Behaviour
    {
        public GameMode GameMode { get; private set; }

        /// <summary>
        /// Only the mode is recorded here, at once; in Fusion, StartGame is asynchronous, returns a
        /// task and starts or joins a session.
        /// </summary>
        public void StartGame(StartGameArgs args) => GameMode = args.GameMode;

        public T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
        {
            T spawned = Instantiate(prefab, position, rotation);
            foreach (var behaviour in Engine.Owner(spawned).GetComponentsInChildren<NetworkBehaviour>()) behaviour.Spawned();
            return spawned;
        }
    }

    public class RpcAttribute : Attribute { }
    public class NetworkedAttribute : Attribute { }
}

namespace Pathfinding
{
    public class NavGraph { }

    public class GridGraph : NavGraph
    {
        public int width, depth;
        public float nodeSize;
        public Vector3 center;

        /// <summary>
        /// Only a count here, which Scan sets to width times depth; in the A* package, nodes holds
        /// the graph's node objects.
        /// </summary>
        public int nodes;

        public void SetDimensions(int width, int depth, float nodeSize) =>
            (this.width, this.depth, this.nodeSize) = (width, depth, nodeSize);
    }
}

public class AstarPath : Behaviour
{
    public NavGraph[] graphs;

    public void Scan()
    {
        foreach (GridGraph graph in graphs) graph.nodes = graph.width * graph.depth;
    }
}
