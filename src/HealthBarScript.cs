/*
 * Drives a health bar with an instant slider and a smoothed trailing slider. The trailing fill is
 * tinted by the damage type. Only a bar marked isPlayer claims the static Instance and resizes to
 * the maximum HP.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthBarScript : MonoBehaviour
{
    public static HealthBarScript Instance;
    public bool isPlayer;
    public Slider slider;
    [Header("Smooth")]
    public Slider smoothSlider;
    public Image sslImage;
    public List<ColorName> cnames;

    private RectTransform rect;
    private bool init;

    private void Awake()
    {
        if (!isPlayer) return;
        Instance = this;
    }

    private void Init()
    {
        rect = GetComponent<RectTransform>();
        init = true;
    }

    public void UpdateHP(int hp, int max, DamageInfo info = null)
    {
        if (!init) Init();
        if (info == null) info = new DamageInfo();
        slider.maxValue = max;
        slider.value = hp;
        // Colours are looked up by entry name, and Burn takes precedence over Freeze when both
        // flags are set.
        Color col = cnames.Find(x => x.name == "Normal").color;
        if (info.burn) col = cnames.Find(x => x.name == "Burn").color;
        else if (info.freeze) col = cnames.Find(x => x.name == "Freeze").color;

        sslImage.color = col;

        smoothSlider.maxValue = max;
        // The main slider jumps to the new value while the smooth slider tweens there over 0.7
        // seconds, leaving a visible trail.
        smoothSlider.DOValue(hp, 0.7f);

        if (!isPlayer) return;
        // The player bar's width equals max HP in units, so a max of 150 makes the bar 150 wide.
        rect.sizeDelta = new Vector2(max, rect.sizeDelta.y);
    }

    [System.Serializable]
    public class ColorName
    {
        public string name;
        public Color color = Color.white;
    }
}
