using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Tilemaps;

public static class Extensions
{
    /// <summary>
    /// Fades the group's alpha to 1 or 0 over time, then calls onEnd.
    /// </summary>
    public static void Group(this CanvasGroup group, bool show, float time, Action onEnd = null)
    {
        group.DOFade(show ? 1 : 0, time).onComplete += () => onEnd?.Invoke();
    }

    public static void DOAfter(this MonoBehaviour behaviour, Action action, float delay)
    {
        behaviour.StartCoroutine(After(action, new WaitForSeconds(delay)));
    }

    public static void DOAfterOneFrame(this MonoBehaviour behaviour, Action action)
    {
        behaviour.StartCoroutine(After(action, null));
    }

    private static IEnumerator After(Action action, object wait)
    {
        yield return wait;
        action();
    }

    /// <summary>
    /// The layer whose place is nearest h; ties keep the earlier layer.
    /// </summary>
    public static GeneratedTiles GetClosest(this List<GeneratedTiles> layers, float h)
    {
        return layers.OrderBy(x => Mathf.Abs(x.place - h)).First();
    }

    /// <summary>
    /// Null for any tile that is no InteractionTile, and for no tile.
    /// </summary>
    public static InteractionTile GetITile(this Tile tile)
    {
        return tile as InteractionTile;
    }
}
