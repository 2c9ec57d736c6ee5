/*
 * Exercises enemies, projectiles and breakable items in the general level, mostly by placing a
 * prefab, delivering contacts with StandIn.Contact and stepping time. Spawn places a Resources
 * prefab, optionally sets GeneralEnemyScript flags, then runs two frames; Shot builds on it to
 * make a Fireball marked as an enemy or player shot. Which side a shot belongs to decides whether
 * it hurts, scores or is ignored, and many tests hit the same object with both kinds to show this.
 * Game.Level starts each test with the countdown already over.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Flags are set before the two frames run, so the enemy starts its first updates with them in
    /// place.
    /// </summary>
    static GameObject Spawn(string prefab, float x = 5, float y = 0, Action<GeneralEnemyScript> flags = null)
    {
        GameObject spawned = UnityEngine.Object.Instantiate(Resources.Load(prefab) as GameObject);
        spawned.transform.position = new Vector3(x, y, 0);
        if (flags != null) flags(spawned.GetComponent<GeneralEnemyScript>());
        StandIn.Step(2 / 60f);
        return spawned;
    }

    static GameObject Shot(bool isEnemyShot)
    {
        // The side is set after spawning; the shot only matters once a test passes it to
        // StandIn.Contact.
        GameObject shot = Spawn("Fireball", 0, 4);
        shot.GetComponent<ShotScript>().isEnemyShot = isEnemyShot;
        return shot;
    }

    [Fact]
    public void AGeneralEnemyMovesShootsStopsAndDiesForAHundredAndAKill()
    {
        Game.Level("2-1");
        GameObject knight = Spawn("KnightBow", flags: e => { e.doesEnemyShoot = true; e.doesEnemyStop = true; });
        Rigidbody2D body = knight.GetComponent<Rigidbody2D>();
        // Base speed 3 times the 1.1 factor that level 2-1 also applies to the scenery in
        // LevelTests, giving -3.3.
        Assert.Equal(-3 * 1.1f, body.velocity.x, 3);
        // By 2 s the knight has fired a Spear marked as an enemy shot and is in its Shoot state;
        // at 2.5 s it stands still while the spear flies left, and by 3.1 s it moves again.
        StandIn.Step(2f);
        GameObject spear = GameObject.Find("Spear(Clone)");
        Assert.True(spear.GetComponent<ShotScript>().isEnemyShot);
        Assert.True(Game.State(knight, "Shoot"));
        StandIn.Step(0.5f);
        Assert.Equal(0f, body.velocity.x);
        Assert.True(spear.GetComponent<Rigidbody2D>().velocity.x < 0);
        StandIn.Step(0.6f);
        Assert.Equal(-3 * 1.1f, body.velocity.x, 3);
        // One player shot kills it for 100 points and one kill. It stops while dying and is
        // destroyed by 1.1 s; a destroyed object compares as false.
        StandIn.Contact(knight, Shot(false));
        Assert.Equal(100, GameControl.instance.getTotalScore());
        Assert.Equal(1, GameControl.instance.getNumEnemiesKilled());
        Assert.True(Game.State(knight, "Die"));
        StandIn.Step(0.5f);
        Assert.Equal(0f, body.velocity.x);
        StandIn.Step(0.6f);
        Assert.False(knight);
    }

    [Fact]
    public void OnlyAShotOfTheOtherSideHurtsAndADeadEnemyTakesNoMore()
    {
        Game.Level("2-1");
        GameObject moose = Spawn("Moose");
        // With hp 2, a shot from its own side does nothing and is left in place; two player shots
        // kill it.
        moose.GetComponent<GeneralEnemyScript>().hp = 2;
        GameObject enemyShot = Shot(true);
        StandIn.Contact(moose, enemyShot);
        StandIn.Step(1 / 60f);
        Assert.Equal(2, moose.GetComponent<GeneralEnemyScript>().hp);
        Assert.True(enemyShot);
        // The third shot arrives after death: the score stays 100 and this shot is not consumed.
        StandIn.Contact(moose, Shot(false));
        StandIn.Contact(moose, Shot(false));
        GameObject late = Shot(false);
        StandIn.Contact(moose, late);
        StandIn.Step(1 / 60f);
        Assert.Equal(100, GameControl.instance.getTotalScore());
        Assert.True(late);
    }

    [Fact]
    public void ADeadHealthItemStaysWhereItDied()
    {
        // On level 4-7 the Shroom is a health item: after dying it stays, stopped, for at least 3
        // s, which is what lets LevelTests touch it for a heart.
        Game.Level("4-7");
        GameObject shroom = Spawn("Shroom");
        StandIn.Contact(shroom, Shot(false));
        StandIn.Step(3f);
        Assert.True(shroom);
        Assert.Equal(Vector2.zero, shroom.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(100, GameControl.instance.getTotalScore());
    }

    [Fact]
    public void AHoppingEnemyRisesAndComesBackDown()
    {
        Game.Level("1-2");
        // Starting at ground height -3, it is above -2.5 at 2.3 s and back near -3 by 3.1 s, while
        // its horizontal speed stays -3 throughout.
        GameObject moose = Spawn("Moose", 5, -3, e => e.doesEnemyHop = true);
        StandIn.Step(2.3f);
        Assert.True(moose.transform.position.y > -2.5f);
        StandIn.Step(0.8f);
        Assert.Equal(-3f, moose.transform.position.y, 0);
        Assert.Equal(-3f, moose.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void ATeleportingEnemyChangesHeightEachCycleAndSurvivesAPause()
    {
        Game.Level("3-1");
        GameObject wizard = Spawn("Wizard", 5, 0, e => e.doesEnemyTeleport = true);
        // Three samples taken 1.5 s apart must all differ and stay within -3 to 3.
        float[] heights = Enumerable.Range(0, 3).Select(_ => { StandIn.Step(1.5f); return wizard.transform.position.y; }).ToArray();
        Assert.Equal(3, heights.Distinct().Count());
        Assert.All(heights, h => Assert.InRange(h, -3f, 3f));
        // While paused its height holds for 3 s; after resuming, 1.6 s is enough for another jump.
        GameControl.instance.setGamePaused();
        float height = wizard.transform.position.y;
        StandIn.Step(3f);
        Assert.Equal(height, wizard.transform.position.y);
        GameControl.instance.setGameState(GameControl.GameState.GameRunning);
        StandIn.Step(1.6f);
        Assert.NotEqual(height, wizard.transform.position.y);
    }

    [Fact]
    public void AnAmazonStopsTwoSecondsEveryIdleRateAndDiesAtZeroHp()
    {
        Game.Level("1-4");
        // Level 1-4 has no speed factor, so -3 at first. It is stopped by 4 s, still stopped at
        // 5.9 s and moving by 6.1 s.
        GameObject amazon = Spawn("AmazonWarrior");
        Rigidbody2D body = amazon.GetComponent<Rigidbody2D>();
        Assert.Equal(-3f, body.velocity.x);
        StandIn.Step(4f);
        Assert.Equal(0f, body.velocity.x);
        StandIn.Step(1.9f);
        Assert.Equal(0f, body.velocity.x);
        StandIn.Step(0.2f);
        Assert.Equal(-3f, body.velocity.x);
        // The enemy-side shot is ignored and the first player shot leaves it alive, so the second
        // player shot is the one that kills.
        StandIn.Contact(amazon, Shot(true));
        StandIn.Contact(amazon, Shot(false));
        Assert.False(Game.State(amazon, "Die"));
        StandIn.Contact(amazon, Shot(false));
        Assert.True(Game.State(amazon, "Die"));
        StandIn.Step(1.1f);
        Assert.False(amazon);
    }

    [Fact]
    public void AGhostClimbsToItsBreakPointThenFliesLeftAndHoldsStillWhilePaused()
    {
        Game.Level("4-7");
        // From y -4 it climbs at (-3, 3); by 3 s it flies level at (-4, 0).
        GameObject ghost = Spawn("GhostTribal", 5, -4);
        Rigidbody2D body = ghost.GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(-3, 3), body.velocity);
        StandIn.Step(3f);
        Assert.Equal(new Vector2(-4, 0), body.velocity);
        // The resting height must fall within 30% to 70% of a 1080-pixel screen, with 5 pixels of
        // slack at the top.
        Assert.InRange(Camera.main.WorldToScreenPoint(body.position).y, 0.3f * 1080, 0.7f * 1080 + 5);
        // One frame after pausing lets the pause take hold before the position is recorded.
        GameControl.instance.setGamePaused();
        StandIn.Step(1 / 60f);
        Vector2 at = body.position;
        StandIn.Step(1f);
        Assert.Equal(at, body.position);
    }

    [Fact]
    public void ThrownSpearsAndIceSpearsFlyByTheirOwnForces()
    {
        Game.Level("1-1");
        Rigidbody2D spear = Spawn("Spear").GetComponent<Rigidbody2D>();
        // Bounds in units per second: x between about -11.67 and -5, y between 4.5 and about 8.33.
        Assert.InRange(spear.velocity.x, -700 / 60f, -300 / 60f);
        Assert.InRange(spear.velocity.y, 300 / 60f - 0.5f, 500 / 60f);
        // The ice spear flies right, and after 1 s its rotation angle is negative.
        GameObject ice = Spawn("WizardIceSpear");
        Assert.True(ice.GetComponent<Rigidbody2D>().velocity.x > 0);
        StandIn.Step(1f);
        Assert.True(ice.transform.rotation.angle < 0, "pointing down its arc");
    }

    [Fact]
    public void AShotIsGoneAfterTwentySeconds()
    {
        Game.Level("1-1");
        GameObject shot = Shot(false);
        // Spawned at about 2/60 s of age, the shot exists at 19.9 s more and is gone by 20.1 s.
        StandIn.Step(19.9f);
        Assert.True(shot);
        StandIn.Step(0.2f);
        Assert.False(shot);
    }

    [Fact]
    public void ACometScoresOnlyForAPlayersShotAndExplodesOnImpact()
    {
        Game.Level("5-1");
        GameObject comet = Spawn("Comet");
        // An enemy-side shot scores nothing; a player shot scores 100 and stops the comet.
        StandIn.Contact(comet, Shot(true));
        Assert.Equal(0, GameControl.instance.getTotalScore());
        StandIn.Contact(comet, Shot(false));
        Assert.Equal(100, GameControl.instance.getTotalScore());
        Assert.Equal(Vector2.zero, comet.GetComponent<Rigidbody2D>().velocity);
        // Touching the Ground starts Explode; the comet still exists after 1.1 s and is removed by
        // 1.3 s.
        StandIn.Contact(comet, GameObject.Find("Ground"));
        Assert.True(Game.State(comet, "Explode"));
        StandIn.Step(1.1f);
        Assert.True(comet);
        StandIn.Step(0.2f);
        Assert.False(comet);
    }

    [Fact]
    public void ABarrelBreaksOnlyUnderThePlayersShots()
    {
        Game.Level("1-2");
        GameObject barrel = Spawn("Barrel");
        // The enemy shot does not count, so it takes two player shots to break the barrel.
        StandIn.Contact(barrel, Shot(true));
        StandIn.Contact(barrel, Shot(false));
        StandIn.Step(1 / 60f);
        Assert.True(barrel);
        StandIn.Contact(barrel, Shot(false));
        StandIn.Step(1 / 60f);
        Assert.False(barrel);
    }

    [Fact]
    public void ACrateShowsADamageStageForEachShotAndLosesItsColliderAtZero()
    {
        Game.Level("1-1");
        GameObject crate = Spawn("Crate");
        // Each player shot moves the crate to the next damage trigger, and the shot itself is gone
        // one frame later. The collider stays enabled until the fourth shot.
        foreach (string stage in new[] { "destroy_0_trigger", "destroy_1_trigger", "destroy_2_trigger", "destroy_3_trigger" })
        {
            Assert.True(crate.GetComponent<BoxCollider2D>().enabled);
            GameObject shot = Shot(false);
            StandIn.Contact(crate, shot);
            Assert.True(Game.State(crate, stage), stage);
            StandIn.Step(1 / 60f);
            Assert.False(shot);
        }
        // After four hits itemHealth is 0 and the collider is off.
        Assert.False(crate.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0, crate.GetComponent<ItemScript>().itemHealth);
    }
}
