/*
 * Each test starts a level through Game.Level, runs StandIn's 1/60 s frames until the level's
 * schedule has spawned its boss, then alternates Step calls with Contact calls from fresh Fireball
 * clones. The checks cover movement, when a hit lowers hp, what the boss summons, the score and
 * the level-completed text. Step times add up: each Step continues from where the last one
 * stopped, so every wait in a test is measured from the end of the previous one.
 */
using System.Linq;
using Fabric.Answers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    /// <summary>Plays the level until its schedule has brought the boss.</summary>
    static GameObject Bring(string level, string boss, float at)
    {
        Game.Level(level);
        // The extra 0.1 s makes sure the spawn time has passed: at = 8 gives 8.1 s, rounded to 486
        // frames, six more than the 480 that reach 8 s.
        StandIn.Step(at + 0.1f);
        return GameObject.Find(boss + "(Clone)");
    }

    static GameObject Shot()
    {
        // Contact ignores positions, so the shot counts as a hit wherever it is; after cloning it
        // is moved to x = -100.
        GameObject shot = Object.Instantiate(Resources.Load("Fireball") as GameObject);
        shot.transform.position = new Vector3(-100, 0, 0);
        return shot;
    }

    /// <summary>
    /// Defeat expects exactly one such event, so a level end reported twice would fail it.
    /// </summary>
    static int Wins() => Answers.events.Count(e => e.StartsWith("LevelEnd") && e.EndsWith("success True"));

    /// <summary>Shots at the boss until it dies; the won menu opens once, after the delay.</summary>
    static void Defeat(GameObject boss, float delay)
    {
        // With hp 1 the first shot kills. The second shot lands on the dying boss, and the single
        // win counted later shows that it does not end the level a second time.
        boss.GetComponent<EnemyClass>().hp = 1;
        StandIn.Contact(boss, Shot());
        Assert.True(Game.State(boss, "Die"));
        StandIn.Contact(boss, Shot());
        // With delay 3 this runs 2.9 s (174 frames) with no menu, and 0.2 s more (12 frames) must
        // bring it, so the menu opens between 2.9 and 3.1 s after the kill.
        StandIn.Step(delay - 0.1f);
        Assert.Null(GameObject.Find("world_menu"));
        StandIn.Step(0.2f);
        Assert.Equal("Level Completed", Game.Text("TextLevelStatus"));
        StandIn.Step(5f);
        Assert.Equal(1, Wins());
    }

    [Fact]
    public void ThePineTreeEntersTalksSummonsBatsAndIsHurtOnlyBetweenAttacks()
    {
        GameObject tree = Bring("2-8", "PineTree", 8);
        PineBoss pine = tree.GetComponent<PineBoss>();
        Assert.Equal(-5f, tree.GetComponent<Rigidbody2D>().velocity.x);
        StandIn.Step(4f);
        Assert.Equal(0f, tree.GetComponent<Rigidbody2D>().velocity.x);
        // If the camera keeps orthographicSize 5 there are 1080 / 10 = 108 pixels a unit, so 86 to
        // 88 percent of 1920 pixels (1651 to 1690) means 6.4 to 6.76 units right of the camera.
        Assert.InRange(Camera.main.WorldToScreenPoint(tree.transform.position).x, 0.86f * 1920, 0.88f * 1920);
        GameObject early = Shot();
        StandIn.Contact(tree, early);
        // The hp stays at this value after the shot fired during the bat volley and drops only for
        // the shot after it, so hits count only between attacks.
        Assert.Equal(16, pine.hp);
        int bats = Game.Count("Bat(Clone)");
        StandIn.Step(13.2f);
        Assert.Equal(bats + 5, Game.Count("Bat(Clone)"));
        StandIn.Contact(tree, Shot());
        Assert.Equal(16, pine.hp);
        StandIn.Step(4f);
        Assert.Equal(bats + 10, Game.Count("Bat(Clone)"));
        StandIn.Contact(tree, Shot());
        Assert.Equal(15, pine.hp);
        // One damaging hit is worth 50 points, the same amount the Volcanator test counts for each
        // hit.
        Assert.Equal(50, GameControl.instance.getTotalScore());
        Assert.True(Game.State(tree, "Hit"));
        Defeat(tree, 3);
        Assert.Equal(1, PlayerPrefs.GetInt("level_open_3-1"));
    }

    [Fact]
    public void ThePineTreeBurnsAtTwelveEightAndFourAndSummonsFewerAndThenTucansWhenLow()
    {
        GameObject tree = Bring("2-8", "PineTree", 8);
        PineBoss pine = tree.GetComponent<PineBoss>();
        // This is 8.1 + 21.2 = 29.3 s into the level. Each shot below lowers hp by one, so 13, 9
        // and 5 become 12, 8 and 4, the thresholds the sprite names follow.
        StandIn.Step(21.2f);
        foreach (var (hp, sprite) in new[] { (13, "other/tree_damage_1"), (9, "other/tree_damage_2"), (5, "other/tree_damage_3") })
        {
            pine.hp = hp;
            StandIn.Contact(tree, Shot());
            Assert.Equal(sprite, tree.GetComponent<SpriteRenderer>().sprite.name);
        }
        int tucans = Game.Count("Tucan(Clone)");
        StandIn.Step(5f);
        Assert.Equal(tucans + 3, Game.Count("Tucan(Clone)"));
    }

    [Fact]
    public void TheWizardBossThrowsIceSpearsAndIsHurtOnlyBetweenVolleys()
    {
        GameObject wizard = Bring("3-1", "WizardBoss", 8);
        WizardBoss boss = wizard.GetComponent<WizardBoss>();
        StandIn.Step(4f);
        Assert.Equal(0f, wizard.GetComponent<Rigidbody2D>().velocity.x);
        StandIn.Contact(wizard, Shot());
        Assert.Equal(14, boss.hp);
        StandIn.Step(14.1f);
        // StandIn.Objects lists only live, active objects, in creation order.
        GameObject[] spears = StandIn.Objects.Where(o => o.name == "WizardIceSpear(Clone)").ToArray();
        Assert.Equal(2, spears.Length);
        Assert.All(spears, s => Assert.True(s.GetComponent<ShotScript>().isEnemyShot && !s.GetComponent<BoxCollider2D>().isTrigger));
        Assert.True(spears[0].GetComponent<Rigidbody2D>().velocity.x < 0);
        StandIn.Contact(wizard, Shot());
        Assert.Equal(14, boss.hp);
        StandIn.Step(4f);
        StandIn.Contact(wizard, Shot());
        Assert.Equal(13, boss.hp);
        // At hp 7 the spears come faster than the two of the first volley: seven are counted after
        // 3 s, then three more every 1.4 s.
        boss.hp = 7;
        StandIn.Step(3f);
        Assert.Equal(7, Game.Count("WizardIceSpear(Clone)"));
        StandIn.Step(1.4f);
        Assert.Equal(10, Game.Count("WizardIceSpear(Clone)"));
        StandIn.Step(1.4f);
        Defeat(wizard, 3);
    }

    [Fact]
    public void TheShamanSummonsGhostsAndGoblinsAndIsHurtOnlyInTheIdleGap()
    {
        GameObject shaman = Bring("4-1", "Shaman", 8);
        ShamanBoss boss = shaman.GetComponent<ShamanBoss>();
        Assert.Equal(-2.25f, shaman.transform.position.y);
        int ghosts = Game.Count("HulaGhost(Clone)");
        StandIn.Step(18.1f);
        Assert.Equal(ghosts + 3, Game.Count("HulaGhost(Clone)"));
        StandIn.Contact(shaman, Shot());
        Assert.Equal(10, boss.hp);
        StandIn.Step(4f);
        Assert.Equal(ghosts + 6, Game.Count("HulaGhost(Clone)"));
        StandIn.Contact(shaman, Shot());
        Assert.Equal(9, boss.hp);
        StandIn.Step(2f);
        GameObject goblin = GameObject.Find("Goblin(Clone)");
        Assert.True(goblin.GetComponent<GeneralEnemyScript>().doesEnemyShoot);
        Assert.Equal(2, goblin.GetComponent<GeneralEnemyScript>().hp);
        Assert.NotNull(GameObject.Find("Tucan(Clone)"));
        boss.hp = 5;
        StandIn.Step(2f);
        Assert.Equal(3, Game.Count("GhostTribalStraight(Clone)"));
        StandIn.Step(3.2f);
        Defeat(shaman, 3);
    }

    [Fact]
    public void TheVolcanatorWakesTalksFiresCometsAndIsHurtOnlyByThem()
    {
        GameObject volcanator = Bring("5-1", "Volcanator", 8);
        Volcanator boss = volcanator.GetComponent<Volcanator>();
        StandIn.Step(4.5f);
        Assert.Equal(0f, volcanator.GetComponent<Rigidbody2D>().velocity.x);
        // Measured the same way as the pine tree: 78 to 80 percent of 1920 pixels is 1498 to 1536,
        // which is 4.98 to 5.33 units right of the camera at 108 pixels a unit.
        Assert.InRange(Camera.main.WorldToScreenPoint(volcanator.transform.position).x, 0.78f * 1920, 0.8f * 1920);
        StandIn.Step(22f);
        // No comet exists 34.6 s into the level (8.1 + 4.5 + 22); the first one is out 1.5 s
        // later.
        Assert.Equal(0, Game.Count("Comet(Clone)"));
        StandIn.Step(1.5f);
        Assert.Equal(1, Game.Count("Comet(Clone)"));
        StandIn.Contact(volcanator, Shot());
        Assert.Equal(4, boss.hp);
        // Each comet lowers hp by one, from 3 down to 0, and adds 50 points, 200 in all.
        for (int hp = 3; hp >= 0; hp--)
        {
            StandIn.Contact(volcanator, Object.Instantiate(Resources.Load("Comet") as GameObject));
            Assert.Equal(hp, boss.hp);
        }
        Assert.Equal(4 * 50, GameControl.instance.getTotalScore());
        StandIn.Step(8f);
        Assert.Equal(1 + 4, Game.Count("Comet(Clone)"));
        StandIn.Contact(volcanator, Object.Instantiate(Resources.Load("Comet") as GameObject));
        Assert.True(Game.State(volcanator, "Die"));
        // The killing comet adds 100 on top of the four 50-point hits.
        Assert.Equal(4 * 50 + 100, GameControl.instance.getTotalScore());
        StandIn.Step(3.9f);
        Assert.Null(GameObject.Find("world_menu"));
        StandIn.Step(0.2f);
        Assert.Equal("Level Completed", Game.Text("TextLevelStatus"));
    }

    [Fact]
    public void TheKingWalksInFallsCommandsWizardsAndKnightsAndIsHurtOnlyInTheIdleGap()
    {
        GameObject king = Bring("5-7", "King", 6);
        KingBossScript boss = king.GetComponent<KingBossScript>();
        Assert.False(king.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(5f, king.GetComponent<Rigidbody2D>().velocity.x);
        StandIn.Step(3.5f);
        Assert.True(king.GetComponent<BoxCollider2D>().enabled);
        Assert.Contains("Sounds/body_hits_floor", king.GetComponent<AudioSource>().played);
        StandIn.Contact(king, Shot());
        Assert.Equal(10, boss.hp);
        StandIn.Step(19.6f);
        Assert.Equal(1, Game.Count("WizardEndingBoss(Clone)"));
        Assert.False(king.GetComponent<BoxCollider2D>().enabled);
        StandIn.Step(6f);
        Assert.Equal(2, Game.Count("WizardEndingBoss(Clone)"));
        StandIn.Contact(king, Shot());
        Assert.Equal(9, boss.hp);
        StandIn.Step(3f);
        // objects keeps creation order and Objects preserves it, so Last gives the newest live
        // KnightSpear clone.
        GameObject knight = StandIn.Objects.Last(o => o.name == "KnightSpear(Clone)");
        Assert.True(knight.GetComponent<GeneralEnemyScript>().doesEnemyShoot);
        Assert.Equal(2, knight.GetComponent<GeneralEnemyScript>().hp);
        StandIn.Step(13.5f);
        Defeat(king, 3);
    }

    [Fact]
    public void TheKingFleesFromTheDragonAndTheLevelIsWon()
    {
        GameObject king = Bring("5-8", "KingEnding", 3);
        Rigidbody2D dragon = GameObject.Find("Dragon").GetComponent<Rigidbody2D>();
        Assert.Equal(-5f, king.GetComponent<Rigidbody2D>().velocity.x);
        StandIn.Step(5f);
        Assert.Equal(0f, king.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Game.State(king, "scare"));
        StandIn.Step(0.7f);
        Assert.Equal(5f, king.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(6f, dragon.velocity.x);
        Assert.Null(GameObject.Find("world_menu"));
        StandIn.Step(2f);
        Assert.Equal("Level Completed", Game.Text("TextLevelStatus"));
        // Assert.False uses Object's bool conversion, which is false once the king is destroyed.
        Assert.False(king);
        StandIn.Step(3f);
        Assert.Equal(1, Wins());
    }
}
