using System;
using System.Collections;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public bool inVoid;

    /// <summary>
    /// Plays the animation and moves the player to position over time seconds, then calls onEnd.
    /// </summary>
    public void GOTO(Vector2 position, float time, Action onEnd, string animation)
    {
        GetComponent<Animator>().Play(animation);
        StartCoroutine(Move(position, time, onEnd));
    }

    private IEnumerator Move(Vector2 position, float time, Action onEnd)
    {
        Vector2 start = transform.position;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.position = Vector2.Lerp(start, position, t / time);
            yield return null;
        }
        transform.position = position;
        onEnd?.Invoke();
    }
}
