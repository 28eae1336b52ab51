/*
 * Keeps a static instance, set in Awake. Die shows the attached CanvasGroup through Group over
 * 0.15 seconds, so Die needs Start to have fetched the group first.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class DeathEffectManager : MonoBehaviour
{
    public static DeathEffectManager Instance;
    public TextMeshProUGUI text;

    private CanvasGroup group;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        group = GetComponent<CanvasGroup>();
    }

    public void Die()
    {
        group.Group(true, 0.15f);
    }
}
