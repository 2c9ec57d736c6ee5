/*
 * Checks the special-weapon bar on level 2-1: which specials can be chosen, how scoring fills the
 * bar, and what an active special does until it drains. Open starts the level with chosen worlds
 * marked opened in saved prefs, and Icon and Fill read the bar's UI images. Charge scores kills of
 * 100 and then runs a frame so the bar shows them. Taps at screen point (1800, 200) cycle the
 * chosen special; activateWeapon fires it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FireBarTests
{
    static void Open(params string[] levels)
    {
        // Prefs are written through Game.Start's savedPrefs hook, which runs after the reset and
        // before the menu loads, so the level reads them.
        Game.Level("2-1", savedPrefs: () => { foreach (string level in levels) PlayerPrefs.SetInt("level_open_" + level, 1); });
    }

    static string Icon() => Game.Get<Image>("fireIcon").sprite.name;

    static float Fill() => Game.Get<Image>("fireBarContent").fillAmount;

    static void Charge(int kills)
    {
        // Each kill adds 0.1 to the fill; the frame afterwards lets the image update.
        for (int i = 0; i < kills; i++) GameControl.instance.increaseScore(100, true);
        StandIn.Step(1 / 60f);
    }

    [Fact]
    public void ABottomRightTapCyclesTheSpecialsOfTheOpenedWorlds()
    {
        // With worlds 2 to 5 open, the cycle is dragonfire, fireball_x3, icespear, armour, then
        // back to dragonfire.
        Open("2-1", "3-1", "4-1", "5-1");
        Assert.Equal("Specials/dragonfire_big", Icon());
        // Taps higher on the screen at (1800, 700), or further left at (500, 200), leave the
        // choice alone; only the bottom-right point cycles.
        Game.Tap(1800, 700);
        Game.Tap(500, 200);
        Assert.Equal("Specials/dragonfire_big", Icon());
        foreach (string icon in new[] { "fireball_x3", "icon_icespear", "armour", "dragonfire_big" })
        {
            Game.Tap(1800, 200);
            Assert.Equal("Specials/" + icon, Icon());
        }
    }

    [Fact]
    public void NoSpecialActivatesNothingOneDoesNotCycleAndDebugModeOffersThree()
    {
        Open();
        // With no world opened, activating after ten kills uses nothing, and the bar stays full.
        Charge(10);
        Game.Get<BarScript>("fireBar").activateWeapon();
        Assert.Equal(1f, Fill(), 3);
        // With only 2-1 open there is one special, so a tap keeps dragonfire.
        Open("2-1");
        Game.Tap(1800, 200);
        Assert.Equal("Specials/dragonfire_big", Icon());
        Game.Start();
        // The private DEBUGMODEON field is set through reflection after Game.Start, and the level
        // is then loaded by hand with the 3.05-second countdown skipped; the cycle then offers
        // three specials and leaves armour out.
        typeof(GameManager).GetField("DEBUGMODEON", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameManager.instance, true);
        GameManager.instance.setCurrentLevel("2-1");
        Game.Load("Scenes/level_general");
        StandIn.Step(3.05f);
        foreach (string icon in new[] { "fireball_x3", "icon_icespear", "dragonfire_big" })
        {
            Game.Tap(1800, 200);
            Assert.Equal("Specials/" + icon, Icon());
        }
    }

    [Fact]
    public void ScoringFillsTheBarInStepsAndAHitWipesIt()
    {
        Open("2-1");
        // 3 kills give 0.3; 9 more would give 1.2 but the fill stops at 1. Then a spear hitting
        // the Dragon empties it.
        Charge(3);
        Assert.Equal(0.3f, Fill(), 3);
        Charge(9);
        Assert.Equal(1f, Fill(), 3);
        StandIn.Contact(Game.Find("Dragon"), Object.Instantiate(Resources.Load("Spear") as GameObject));
        StandIn.Step(1 / 60f);
        Assert.Equal(0f, Fill());
    }

    [Fact]
    public void AWeaponSpecialChangesTheShotUntilTheBarDrains()
    {
        Open("2-1", "3-1");
        Charge(10);
        Game.Tap(1800, 200);
        Game.Get<BarScript>("fireBar").activateWeapon();
        // The 0.6 s wait lets a tap fire again. With the weapon active a tap fires one upward
        // fireball, and a hit only drains the bar a little instead of emptying it.
        StandIn.Step(0.6f);
        Game.Tap();
        Assert.Equal(1, Game.Count("FireballUpwards(Clone)"));
        StandIn.Contact(Game.Find("Dragon"), Object.Instantiate(Resources.Load("Spear") as GameObject));
        StandIn.Step(1 / 60f);
        // The bar drains over time: about 0.85 to 0.96 soon after, still firing upward at about
        // 12.6 s, near 0 by about 15.6 s, when taps fire plain fireballs again.
        Assert.InRange(Fill(), 0.85f, 0.96f);
        StandIn.Step(12f);
        Game.Tap();
        Assert.Equal(2, Game.Count("FireballUpwards(Clone)"));
        StandIn.Step(3f);
        // Once drained, a kill fills 0.1 again, as before activation.
        Assert.InRange(Fill(), 0f, 0.011f);
        int fireballs = Game.Count("Fireball(Clone)");
        Game.Tap();
        Assert.Equal(fireballs + 1, Game.Count("Fireball(Clone)"));
        Charge(1);
        Assert.InRange(Fill(), 0.1f, 0.111f);
    }

    [Fact]
    public void ArmourMakesTheDragonInvincibleAndDrainsFaster()
    {
        Open("5-1");
        // Ten kills give a score of 1000. The Shield blocks firing, and a Tucan contact costs no
        // life.
        Charge(10);
        Game.Get<BarScript>("fireBar").activateWeapon();
        Assert.NotNull(Game.Find("Shield"));
        StandIn.Step(0.6f);
        int fireballs = Game.Count("Fireball(Clone)");
        Game.Tap();
        Assert.Equal(fireballs, Game.Count("Fireball(Clone)"));
        Assert.Equal(1000, GameControl.instance.getTotalScore());
        StandIn.Contact(Game.Find("Dragon"), Object.Instantiate(Resources.Load("Tucan") as GameObject));
        Assert.Equal(3, GameControl.instance.dragonLife);
        // Armour is gone by about 6.1 s, well before the fireball special drains, and taps fire
        // again.
        StandIn.Step(5.5f);
        Assert.Null(Game.Find("Shield"));
        Game.Tap();
        Assert.Equal(fireballs + 1, Game.Count("Fireball(Clone)"));
    }
}
