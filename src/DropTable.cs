using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A weighted list: GetItem draws one entry with a chance of its weight over the total.
/// </summary>
[System.Serializable]
public class DropTable<T>
{
    public List<Drop> items = new List<Drop>();
    private float total;

    [System.Serializable]
    public class Drop
    {
        public T item;
        public float weight;
    }

    public void Init()
    {
        total = items.Sum(x => x.weight);
    }

    public T GetItem()
    {
        if (total <= 0) Init();
        float r = Random.value * total;
        foreach (var drop in items)
        {
            if (drop.weight > 0 && r <= drop.weight) return drop.item;
            r -= drop.weight;
        }
        return items.Last(x => x.weight > 0).item;
    }
}
