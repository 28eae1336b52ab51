/*
 * A singleton that writes XP text: UpdateText shows the new total, and Add shows the latest gain.
 */
using TMPro;
using UnityEngine;

public class XPDisplay : MonoBehaviour
{
    public static XPDisplay Instance;
    public TextMeshProUGUI total;
    public TextMeshProUGUI gain;

    private void Awake()
    {
        Instance = this;
    }

    public void UpdateText(int oldXp, int newXp)
    {
        total.text = $"{newXp} XP";
    }

    public void Add(int amount)
    {
        gain.text = $"+{amount}";
    }
}
