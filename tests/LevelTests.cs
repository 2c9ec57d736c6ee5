/*
 * Plays the general level through its countdown, dragon control, firing rules, scoring, hits,
 * hearts, winning, saving and the scheduled spawn list, reading scene objects by name. Spawn
 * places a prefab and runs one frame; Hit delivers a contact to a named object and runs a frame so
 * removals and UI changes land before the asserts. Most tests start with Game.Level, which skips
 * the 3.05-second countdown; passing countDown false keeps it. Saved prefs given to Game.Level are
 * written before the menu loads, which lets tests set up earlier stars and scores.
 */
using System.Linq;
using Fabric.Answers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// The single frame lets the new object run its first update before use.
    /// </summary>
    static GameObject Spawn(string prefab)
    {
        GameObject spawned = Object.Instantiate(Resources.Load(prefab) as GameObject);
        StandIn.Step(1 / 60f);
        return spawned;
    }

    /// <summary>
    /// The frame after the contact is needed for destroyed objects and hidden hearts to show.
    /// </summary>
    static void Hit(string name, GameObject other)
    {
        StandIn.Contact(Game.Find(name), other);
        StandIn.Step(1 / 60f);
    }

    [Fact]
    public void LevelStartsWithBannerMusicAndCountdownThenScrolls()
    {
        // With the countdown kept, the banner, level name, world background and looping world
        // music are checked while time is still at zero.
        Game.Level("2-1", countDown: false);
        Assert.NotNull(Game.Find("LevelBanner"));
        Assert.Equal("World 2 - Level 1", Game.Text("LevelNameText"));
        Assert.Equal("backgrounds/background_2.1/bg_im", Game.Get<SpriteRenderer>("BG_Scenery_1").sprite.name);
        AudioSource music = Game.Get<AudioSource>("GameControl");
        Assert.Equal("Sounds/music_world_2", music.clip.name);
        Assert.True(music.loop);
        Assert.NotNull(Game.Find("fireBar"));
        // For each of the three seconds the text shows 3, 2, then 1, the game is not running and
        // the scenery does not move.
        foreach (string count in new[] { "3", "2", "1" })
        {
            Assert.Equal(count, Game.Text("CountDownText"));
            Assert.False(GameControl.instance.isGameRunning());
            Assert.Equal(0f, Game.Get<Rigidbody2D>("BG_Scenery").velocity.x);
            StandIn.Step(1f);
        }
        // One more frame after the countdown hides both texts and removes the banner.
        Assert.True(GameControl.instance.isGameRunning());
        StandIn.Step(1 / 60f);
        Assert.False(Game.Get<Text>("CountDownText").enabled);
        Assert.False(Game.Get<Text>("LevelNameText").enabled);
        Assert.Null(Game.Find("LevelBanner"));
        Rigidbody2D scenery = Game.Get<Rigidbody2D>("BG_Scenery");
        // On 2-1 scenery scrolls at 3.5 times 1.1, that is -3.85.
        Assert.Equal(-3.5f * 1.1f, scenery.velocity.x, 3);
        StandIn.Step(5.5f);
        float other = Game.Get<Rigidbody2D>("BG_Scenery_1").position.x;
        Assert.True(other < 0, "the second tile scrolled into view");
        // After 5.5 s the second tile has moved left of 0, exactly 20.48 behind the first, the
        // same width the map tile wraps by.
        Assert.Equal(20.48f, scenery.position.x - other, 2);
    }

    [Fact]
    public void TheFireBarIsHiddenWhereTheLevelHasNone()
    {
        // Level 1-1 shows no fire bar at all.
        Game.Level("1-1", countDown: false);
        Assert.Null(Game.Find("fireBar"));
    }

    [Fact]
    public void TheDragonEntersFromTheLeftThenFallsAndATapFlaps()
    {
        // In its first half-second the dragon flies in at 6 along y 0; by 1 s gravity 1.5 pulls it
        // down and its x no longer changes.
        Game.Level("1-1", countDown: false);
        Rigidbody2D dragon = Game.Get<Rigidbody2D>("Dragon");
        StandIn.Step(0.5f);
        Assert.Equal(6f, dragon.velocity.x);
        Assert.Equal(0f, dragon.position.y);
        StandIn.Step(0.5f);
        Assert.Equal(1.5f, dragon.gravityScale);
        Assert.True(dragon.position.y < 0);
        float x = dragon.position.x;
        // The steps so far total 3.1 s, past the countdown, so this tap gives an upward velocity
        // without moving it sideways.
        StandIn.Step(2.1f);
        Game.Tap();
        Assert.True(dragon.velocity.y > 0);
        Assert.Equal(x, dragon.position.x);
    }

    [Fact]
    public void OnFlightOnlyLevelsATapScoresInsteadOfFiring()
    {
        // On 1-1 a tap fires nothing and scores 50, with a "+50" fading number.
        Game.Level("1-1");
        Game.Tap();
        Assert.Equal(0, Game.Count("Fireball(Clone)"));
        Assert.Equal("Score: 50", Game.Text("ScoreText"));
        Assert.Equal("+50", Game.Text("FadingScore(Clone)"));
    }

    [Fact]
    public void OnWorldOnesLastLevelsEveryThirdTapFires()
    {
        // Taps 1, 4 and 7 fire, giving 3 fireballs; the other four taps score 50 each, 200 in all.
        Game.Level("1-3");
        for (int i = 0; i < 7; i++)
        {
            Game.Tap();
            StandIn.Step(0.6f);
        }
        Assert.Equal(3, Game.Count("Fireball(Clone)"));
        Assert.Equal(4 * 50, GameControl.instance.getTotalScore());
    }

    [Fact]
    public void LaterLevelsFireOnEveryTapButNotTwiceInOneAttack()
    {
        // A second tap in the next frame fires nothing; after 0.6 s a tap fires again. Taps here
        // score nothing.
        Game.Level("2-1");
        Game.Tap();
        Game.Tap();
        Assert.Equal(1, Game.Count("Fireball(Clone)"));
        StandIn.Step(0.6f);
        Game.Tap();
        Assert.Equal(2, Game.Count("Fireball(Clone)"));
        Assert.Equal(0, GameControl.instance.getTotalScore());
        GameObject shot = Game.Find("Fireball(Clone)");
        float x = shot.transform.position.x;
        StandIn.Step(1f);
        // A shot moves 15 units in one second.
        Assert.Equal(x + 15, shot.transform.position.x, 1);
    }

    [Fact]
    public void AKillScoresWithAFadingNumberAndFillsTheFireBar()
    {
        // A kill scores 100, counts one kill, and after a frame fills the bar by 0.1.
        Game.Level("2-1");
        GameObject tucan = Spawn("Tucan");
        GameObject shot = Spawn("Fireball");
        StandIn.Contact(tucan, shot);
        Assert.Equal("Score: 100", Game.Text("ScoreText"));
        Assert.Equal(1, GameControl.instance.getNumEnemiesKilled());
        StandIn.Step(1 / 60f);
        Assert.Equal(0.1f, Game.Get<Image>("fireBarContent").fillAmount, 3);
        Text fading = Game.Get<Text>("FadingScore(Clone)");
        Assert.Equal("+100", fading.text);
        Assert.Same(Game.Find("Canvas").transform, fading.transform.parent);
        StandIn.Step(1f);
        // The fading number is parented to the Canvas. Its alpha is between 0.3 and 0.6 after 1 s,
        // and it is gone by 2.2 s.
        Assert.InRange(fading.color.a, 0.3f, 0.6f);
        StandIn.Step(1.2f);
        Assert.Null(Game.Find("FadingScore(Clone)"));
    }

    [Fact]
    public void AHitHidesAHeartAndFlashesRedAndTheLastOpensTheLostMenu()
    {
        // The red overlay starts clear. The first hit removes heart3, destroys the Tucan and
        // flashes red at 0.7 to 0.8, which clears within 0.5 s.
        Game.Level("1-1");
        Image red = Game.Get<Image>("RedHit");
        Assert.Equal(0f, red.alpha);
        Hit("Dragon", Spawn("Tucan"));
        Assert.Null(Game.Find("heart3"));
        Assert.NotNull(Game.Find("heart2"));
        Assert.InRange(red.alpha, 0.7f, 0.8f);
        StandIn.Step(0.5f);
        // A destroyed Tucan means the enemy that hit the dragon is removed.
        Assert.Equal(0f, red.alpha);
        Assert.Equal(0, Game.Count("Tucan(Clone)"));
        Hit("Dragon", Spawn("Spear"));
        Assert.Null(Game.Find("heart2"));
        // The third hit leaves heart1 visible and opens the lost menu with no go button or stars;
        // the game pauses, the lost sound is set, an analytics event logs the failure and 1-2
        // stays closed.
        Hit("Dragon", Spawn("Moose"));
        Assert.NotNull(Game.Find("heart1"));
        Assert.Equal("Level Failed", Game.Text("TextLevelStatus"));
        Assert.Equal("Retry?", Game.Text("TextEnemiesDefeated"));
        Assert.NotNull(Game.Find("cancel_level_button"));
        Assert.Null(Game.Find("go_button"));
        Assert.Null(Game.Find("Stars"));
        Assert.True(GameControl.instance.isGamePaused());
        Assert.Equal("Sounds/level_ending_lost", Game.Get<AudioSource>("GameControl").clip.name);
        Assert.Contains("LevelEnd 1-1 score 0 success False", Answers.events);
        Assert.Equal(0, PlayerPrefs.GetInt("level_open_1-2"));
    }

    [Fact]
    public void HitsAreIgnoredWhilePausedOrInvincible()
    {
        // When invincible the dragon takes no hit, yet the Tucan is still removed.
        Game.Level("1-1");
        Game.Get<Dragon>("Dragon").setInvincible(true);
        Hit("Dragon", Spawn("Tucan"));
        Assert.Equal(0, Game.Count("Tucan(Clone)"));
        Game.Get<Dragon>("Dragon").setInvincible(false);
        // When paused a hit costs nothing: life stays 3 and heart3 remains.
        GameControl.instance.setGamePaused();
        Hit("Dragon", Spawn("Tucan"));
        Assert.Equal(3, GameControl.instance.dragonLife);
        Assert.NotNull(Game.Find("heart3"));
    }

    [Fact]
    public void ADeadHealthItemGivesAHeartBackUpToThree()
    {
        // One hit leaves two lives; the Shroom is killed, is dead 2 s later, and touching it
        // brings life back to 3 and heart3 back.
        Game.Level("4-7");
        Hit("Dragon", Spawn("Tucan"));
        GameObject shroom = Spawn("Shroom");
        StandIn.Contact(shroom, Spawn("Fireball"));
        StandIn.Step(2f);
        Assert.True(shroom.GetComponent<GeneralEnemyScript>().isEnemyDead());
        Hit("Dragon", shroom);
        Assert.NotNull(Game.Find("heart3"));
        Assert.Equal(3, GameControl.instance.dragonLife);
        // Life does not go above 3.
        GameControl.instance.increaseLife();
        Assert.Equal(3, GameControl.instance.dragonLife);
    }

    [Fact]
    public void LandingWalksTouchingACrateDisablesItsColliderAndFlyingIntoTheEndWins()
    {
        // Touching a crate switches its collider off; touching Ground starts the walk animation.
        Game.Level("1-1");
        GameObject crate = Spawn("Crate");
        Hit("Dragon", crate);
        Assert.False(crate.GetComponent<BoxCollider2D>().enabled);
        Hit("Dragon", Game.Find("Ground"));
        Assert.True(Game.State(Game.Find("Dragon"), "DragonWalk"));
        Game.Tap();
        // Reaching the End object opens the world menu.
        Hit("Dragon", Spawn("End"));
        Assert.NotNull(Game.Find("world_menu"));
    }

    [Fact]
    public void WinningSavesStarsScoreAndTheNextLevelThenFillsStarsOneByOne()
    {
        // Twelve taps at 50 each give 600. The level saves 2 stars, 600 as best score, and opens
        // 1-2.
        Game.Level("1-1", savedPrefs: () => PlayerPrefs.SetInt("total_stars", 4));
        for (int i = 0; i < 12; i++) Game.Tap();
        Hit("Dragon", Game.Find("Ground"));
        Hit("Dragon", Spawn("End"));
        Assert.True(GameControl.instance.isGamePaused());
        Assert.Equal("Level Completed", Game.Text("TextLevelStatus"));
        Assert.Equal("Sounds/level_ending_won", Game.Get<AudioSource>("GameControl").clip.name);
        // Saved totals: earlier 4 stars plus 2 gives 6; the analytics event records the 2 stars in
        // its score field.
        Assert.Equal(1, PlayerPrefs.GetInt("level_open_1-2"));
        Assert.Equal(600, PlayerPrefs.GetInt("level_score_1-1"));
        Assert.Equal(2, PlayerPrefs.GetInt("total_level_stars1-1"));
        // Two coin sounds play, one for each filled star.
        Assert.Equal(6, PlayerPrefs.GetInt("total_stars"));
        Assert.Contains("LevelEnd 1-1 score 2 success True", Answers.events);
        Assert.Null(Game.Find("go_button"));
        // The go button waits for the star display: the first star fills by about 1.6 s, the
        // second 0.5 s later, and the button appears 0.5 s after that.
        StandIn.Step(1.6f);
        Assert.Equal("Enemies Destroyed: 0", Game.Text("TextEnemiesDefeated"));
        Assert.Equal("TotalScore: 600", Game.Text("TextTotalScore"));
        Assert.Equal("menu/star_filled", Game.Get<Image>("gamestar_0").sprite.name);
        Assert.Equal("menu/star_unfilled", Game.Get<Image>("gamestar_1").sprite.name);
        StandIn.Step(0.5f);
        Assert.Equal("menu/star_filled", Game.Get<Image>("gamestar_1").sprite.name);
        Assert.Equal("menu/star_unfilled", Game.Get<Image>("gamestar_2").sprite.name);
        StandIn.Step(0.5f);
        Assert.NotNull(Game.Find("go_button"));
        Assert.Equal(2, Game.Get<AudioSource>("GameControl").played.Count(p => p == "Sounds/coin_ding"));
    }

    [Fact]
    public void SavingCountsOnlyImprovementsKeepsTheBestScoreAndOpensTheNextLevelOnlyOnAWin()
    {
        // Previous best: 1 star and a score of 1000, with 5 stars in total.
        Game.Level("1-1", savedPrefs: () =>
        {
            PlayerPrefs.SetInt("total_stars", 5);
            PlayerPrefs.SetInt("total_level_stars1-1", 1);
            PlayerPrefs.SetInt("level_score_1-1", 1000);
        });
        GameControl.instance.increaseScore(900, false);
        GameControl.instance.saveAndProcessScore(false);
        // A score of 900 earns 3 stars; only the 2-star gain is added, 5 + 2 = 7, while the lower
        // score leaves the best at 1000 and a loss keeps 1-2 closed.
        Assert.Equal(3, PlayerPrefs.GetInt("total_level_stars1-1"));
        Assert.Equal(7, PlayerPrefs.GetInt("total_stars"));
        Assert.Equal(1000, PlayerPrefs.GetInt("level_score_1-1"));
        Assert.False(PlayerPrefs.HasKey("level_open_1-2"));
        // Saving the same stars again adds nothing; only a win opens 1-2.
        GameControl.instance.saveAndProcessScore(true);
        Assert.Equal(7, PlayerPrefs.GetInt("total_stars"));
        Assert.Equal(1, PlayerPrefs.GetInt("level_open_1-2"));
    }

    [Fact]
    public void TheScheduleBringsItsEntriesInOrder()
    {
        // On 2-8, the intro text appears at 0.1 s, a Bat with hp 2 at height 2 to 4.25 by 3.1 s, a
        // Tucan with hp 3 at -2 to 2 by 5.1 s, and the PineTree by 8.1 s.
        Game.Level("2-8");
        StandIn.Step(0.1f);
        Assert.Equal("The old pine is angry", Game.Get<TMP_Text>("FloatingTextPro(Clone)").text);
        StandIn.Step(3f);
        GameObject bat = Game.Find("Bat(Clone)");
        Assert.Equal(2, bat.GetComponent<GeneralEnemyScript>().hp);
        Assert.InRange(bat.transform.position.y, 2f, 4.25f);
        Assert.Null(Game.Find("Tucan(Clone)"));
        StandIn.Step(2f);
        GameObject tucan = Game.Find("Tucan(Clone)");
        Assert.Equal(3, tucan.GetComponent<GeneralEnemyScript>().hp);
        Assert.InRange(tucan.transform.position.y, -2f, 2f);
        Assert.Null(Game.Find("PineTree(Clone)"));
        StandIn.Step(3f);
        Vector3 tree = Game.Find("PineTree(Clone)").transform.position;
        // The tree's x must lie between 20 and 5 × 2 × 1920 / 1080 + 5, about 22.78; its y is
        // fixed at -0.5.
        Assert.InRange(tree.x, 20f, 5 * 2 * 1920f / 1080 + 5);
        Assert.Equal(-0.5f, tree.y);
    }

    [Fact]
    public void ScheduledEnemiesTakeTheirHeightTypeAndFlags()
    {
        // Game.Level has already run the countdown; 3.05 s more brings a KnightBow with only shoot
        // and stop set, hp 1 and a ground-band height of -3.75 to -2.5.
        Game.Level("1-3");
        StandIn.Step(3.05f);
        GeneralEnemyScript knight = Game.Get<GeneralEnemyScript>("KnightBow(Clone)");
        Assert.True(knight.doesEnemyShoot && knight.doesEnemyStop && !knight.doesEnemyHop && !knight.doesEnemyTeleport);
        Assert.Equal(1, knight.hp);
        Assert.InRange(knight.transform.position.y, -3.75f, -2.5f);
        StandIn.Step(4f);
        Assert.InRange(Game.Find("Crate(Clone)").transform.position.y, -3.75f, -2.5f);
        StandIn.Step(2f);
        Assert.Equal(2f, Game.Find("Bat(Clone)").transform.position.y, 1);
        Assert.Equal(0f, Game.Get<MoveScript>("Bat(Clone)").speed.y);
    }

    [Fact]
    public void SkippingPassesTheTextOver()
    {
        // After skipIntroText the floating text is gone by 3.5 s, and the Centaur appears by 6.5
        // s.
        Game.Level("2-1");
        StandIn.Step(0.5f);
        Assert.NotNull(Game.Find("FloatingTextPro(Clone)"));
        Game.Get<EnemyGenerator>("EnemyGenerator").skipIntroText();
        StandIn.Step(3f);
        Assert.Null(Game.Find("FloatingTextPro(Clone)"));
        StandIn.Step(3f);
        Assert.NotNull(Game.Find("Centaur(Clone)"));
    }
}
