/*
 * Keeps a full-screen fade image alive across scene loads. Start fades it from black to clear in
 * 0.3 seconds. FadeIn runs clear to opaque, FadeOut runs black to clear, each over 0.5 seconds,
 * and then each invokes the optional callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public static Fader Instance;

    private Image img;
    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        img = GetComponentInChildren<Image>();
        img.color = Color.black;
        img.DOFade(0, 0.3f);
    }

    public void FadeIn(System.Action onEnd = null)
    {
        // Color.clear has black RGB, so fading alpha to 1 ends on solid black.
        img.color = Color.clear;

        img.DOFade(1, 0.5f).onComplete += () =>
        {
            onEnd?.Invoke();
        };
    }

    public void FadeOut(System.Action onEnd = null)
    {
        img.color = Color.black;

        img.DOFade(0, 0.5f).onComplete += () =>
        {
            onEnd?.Invoke();
        };
    }
}
