/*
 * Exercises the player status UI and two noise helpers. Scene tests start from Game.World or
 * Game.Menu, step time with Game.Frames and read the UI components back, while the gradient and
 * module tests build LibNoise objects directly. Inventory contents, XP and stat levels are static
 * and shared, so each test resets what it reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibNoise.Unity;
using UnityEngine;
using Xunit;

public class StatusTests
{
    [Fact]
    public void PickupShowsAPopupThatFadesAndGoes()
    {
        Game.World();
        Inventory.ItemInventory.Clear();
        ItemManager.SpawnItems(new ItemSlot(Program.Items["Wood"], 3));
        Assert.Equal(3, Inventory.GetSlot(0).amount);
        Game.Frames(1);
        var popup = Game.Find<ItemPickupSlot>();
        Assert.Equal(("3 <size=90%>Wood", "Wood", 1f), (popup.text.text, popup.itemSprite.sprite.name, popup.group.alpha));
        Game.Frames(1);
        // Unity's overloaded equality reports a destroyed object as null, so this checks that the
        // popup removed itself after fading.
        Assert.True(popup == null);
    }

    [Fact]
    public void InventorySortsAndStoresNewSlotsThemselves()
    {
        Game.Menu();
        Inventory.ItemInventory.Clear();
        var apple = new ItemSlot(new ItemObj { category = ItemObj.Category.Food }, 1);
        var wood = new ItemSlot(new ItemObj { category = ItemObj.Category.Material }, 5);
        Inventory.PickupItem(apple);
        Inventory.PickupItem(wood);
        // Stored slots are the very objects passed in, which is what lets Assert.Same follow them
        // through both sorts.
        Assert.Same(apple, Inventory.GetSlot(0));
        Inventory.Sort(Inventory.InventorySortMode.Category);
        Assert.Same(wood, Inventory.GetSlot(0));
        // Amount order puts the 1-apple slot ahead of the 5-wood slot, so smaller stacks come
        // first.
        Inventory.Sort(Inventory.InventorySortMode.Amount);
        Assert.Same(apple, Inventory.GetSlot(0));
        Assert.Null(Inventory.GetSlot(2));
    }

    [Fact]
    public void XpShowsOnTheDisplayAndLevelsSumTheStats()
    {
        Game.World();
        Inventory.XP = 0;
        Inventory.XP += 10;
        Inventory.XP += 5;
        // The total shows the running sum of 15, while the gain shows only the last increase of 5.
        Assert.Equal(("15 XP", "+5"), (XPDisplay.Instance.total.text, XPDisplay.Instance.gain.text));
        XPDisplay.Instance = null;
        Inventory.XP += 1;
        Assert.Equal(16, Inventory.XP);
        Inventory.GetStat(Inventory.AGILITY).Level = 2;
        Inventory.GetStat(Inventory.FORTUNE).Level = 3;
        // The level is the sum of the stat levels: 2 + 3 = 5, with every other stat at zero.
        Assert.Equal(5, Inventory.CurrentLevel);
        Assert.Null(Inventory.GetStat("Luck"));
        Inventory.Stats.ForEach(x => x.Level = 0);
    }

    [Fact]
    public void HealthBarFollowsAndTintsByDamage()
    {
        Game.World();
        var bar = HealthBarScript.Instance;
        bar.UpdateHP(40, 100);
        Assert.Equal((40f, 100f), (bar.slider.value, bar.slider.maxValue));
        Assert.Equal(Color.white, bar.sslImage.color);
        Assert.Equal(100, bar.GetComponent<RectTransform>().sizeDelta.x);
        Game.Frames(0.35f);
        // The smoothed slider trails the real one: it is partway to 40 after 0.35 and reaches it
        // after 0.75 in total.
        Assert.InRange(bar.smoothSlider.value, 1, 39);
        Game.Frames(0.4f);
        Assert.Equal(40, bar.smoothSlider.value);
        var burn = bar.cnames[1].color;
        // With both burn and freeze set, the burn tint from cnames[1] wins, and freeze alone gives
        // cnames[2].
        bar.UpdateHP(40, 100, new DamageInfo { burn = true, freeze = true });
        Assert.Equal(burn, bar.sslImage.color);
        bar.UpdateHP(40, 100, new DamageInfo { freeze = true });
        Assert.Equal(bar.cnames[2].color, bar.sslImage.color);
    }

    [Fact]
    public void DyingFadesTheDeathScreenIn()
    {
        Game.World();
        DeathEffectManager.Instance.Die();
        Game.Frames(0.2f);
        Assert.Equal(1, DeathEffectManager.Instance.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void GradientInterpolatesClampsAndKeepsItsPointsSorted()
    {
        var gradient = new LibNoise.Unity.Gradient(Color.black, Color.white);
        // Black sits at -1 and white at 1, so 0 blends them evenly, and positions past either end
        // clamp to that end's colour.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), gradient[0]);
        Assert.Equal(Color.black, gradient[-3]);
        Assert.Equal(Color.white, gradient[3]);
        gradient[0] = Color.clear;
        // Setting a colour at an existing position replaces it, so red ends up at 0 and -0.5 lies
        // halfway from black to red.
        gradient[0] = new Color(1, 0, 0);
        Assert.Equal(new Color(1, 0, 0), gradient[0]);
        Assert.Equal(new Color(0.5f, 0, 0), gradient[-0.5]);
        gradient.IsInverted = true;
        Assert.Equal(new Color(0.5f, 0, 0), gradient[-0.5]);
        // Inversion leaves the segment midpoint unchanged, but at -0.75 it gives 0.75 red where
        // the plain blend gives 0.25.
        Assert.Equal(new Color(0.75f, 0, 0), gradient[-0.75]);
        gradient.Clear();
        Assert.Equal(Color.clear, gradient[0.5]);
        Assert.Equal(new Color(0, 192 / 255f, 0), LibNoise.Unity.Gradient.Terrain[0]);
        Assert.Equal(Color.white, LibNoise.Unity.Gradient.Grayscale[1]);
        Assert.Equal(Color.clear, LibNoise.Unity.Gradient.Empty[0]);
    }

    [Fact]
    public void ModuleSourcesAreCheckedAndDisposedWithTheModule()
    {
        var module = new Module(2);
        Assert.Equal(2, module.SourceModuleCount);
        // Index 2 is past both slots, and reading an unset slot or assigning null to it throws
        // ArgumentNullException.
        Assert.Throws<ArgumentOutOfRangeException>(() => module[2]);
        Assert.Throws<ArgumentNullException>(() => module[0]);
        Assert.Throws<ArgumentNullException>(() => module[0] = null);
        var source = new Module(0);
        module[0] = module[1] = source;
        Assert.Same(source, module[1]);
        module.Dispose();
        // Disposing the module disposes its shared source and drops the slot count to zero, and a
        // second call must not throw.
        Assert.True(source.IsDisposed);
        Assert.Equal(0, module.SourceModuleCount);
        module.Dispose();
    }

    private class Module : ModuleBase
    {
        public Module(int count) : base(count) { }
        public override double GetValue(double x, double y, double z) => 0;
    }
}
