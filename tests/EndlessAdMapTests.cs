/*
 * Drives the endless level, the game-level counter, the ad scene and the world-map tile through
 * whole scenes, stepping simulated time and checking objects, console output and positions. Every
 * test begins with Game.Start, which resets shared state and loads the menu before the scene under
 * test is loaded. Enemies counts any object carrying a GeneralEnemyScript, which serves as the
 * measure of how many spawns have happened. AdScene captures console output around the ad scene so
 * tests can count ad events and check their order against the scene change.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class EndlessAdMapTests
{
    /// <summary>
    /// The first test takes the last element of this array as the enemy that just spawned.
    /// </summary>
    static GameObject[] Enemies() => StandIn.Objects.Where(o => o.GetComponent<GeneralEnemyScript>() != null).ToArray();

    [Fact]
    public void TheEndlessPoolSpawnsAnEarlyKindEachSecondWhileRunningAtGroundOrAirHeight()
    {
        Game.Start();
        Game.Load("Scenes/level_endless");
        // Game.Load has already stepped 2/60 s, so 2.9 s more ends just before the 3-second mark
        // and nothing may exist yet; the next 0.1 s crosses it, and then each 1-second step must
        // add exactly one enemy.
        StandIn.Step(2.9f);
        Assert.Empty(Enemies());
        StandIn.Step(0.1f);
        for (int second = 1; second <= 10; second++)
        {
            StandIn.Step(1f);
            Assert.Equal(second, Enemies().Length);
            GameObject enemy = Enemies().Last();
            Assert.Contains(enemy.name, new[] { "Tucan(Clone)", "Moose(Clone)", "AirGoblin(Clone)", "Bat(Clone)" });
            // The Moose is held at ground height -3; the other kinds appear anywhere from -1 to 4,
            // and every spawn moves with no vertical speed.
            if (enemy.name == "Moose(Clone)") Assert.Equal(-3f, enemy.transform.position.y);
            else Assert.InRange(enemy.transform.position.y, -1f, 4f);
            Assert.Equal(0f, enemy.GetComponent<MoveScript>().speed.y);
        }
        // Pausing stops spawning, so three more seconds leave the count at ten.
        GameControl.instance.setGamePaused();
        StandIn.Step(3f);
        Assert.Equal(10, Enemies().Length);
    }

    [Fact]
    public void RaisingTheGameLevelWidensTheKindsAndWrapsAfterFour()
    {
        Game.Start();
        Game.Load("Scenes/level_endless");
        // Starting from 0, five increases give 1, 2, 3, 4 and wrap to 0, and a sixth gives 1
        // again.
        foreach (int level in new[] { 1, 2, 3, 4, 0, 1 })
        {
            GameControl.instance.increaseGameLevel();
            Assert.Equal(level, GameControl.instance.getGameLevel());
        }
        // Setting level 4 directly and running 33 s must produce at least one of the later kinds
        // listed below.
        GameControl.instance.setGameLevel(4);
        StandIn.Step(33f);
        Assert.Contains(Enemies(), e => new[] { "Zombie(Clone)", "Goblin(Clone)", "Amazon(Clone)", "Shroom(Clone)", "GhostTribal(Clone)", "HulaGhost(Clone)", "Tribesman(Clone)" }.Contains(e.name));
    }

    /// <summary>
    /// The finally block puts Console.Out back even if loading throws, so later tests write to the
    /// real console. With showAgain, a second show and a reload happen before the single frame, and
    /// noFill decides whether loads succeed.
    /// </summary>
    static string AdScene(bool noFill, bool showAgain)
    {
        Game.Start();
        MobileAds.noFill = noFill;
        StringWriter output = new StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            Game.Load("Scenes/Ad");
            if (showAgain)
            {
                AdManager.instance.showInterstitial();
                AdManager.instance.loadInterstitialAd();
            }
            StandIn.Step(1 / 60f);
        }
        finally { System.Console.SetOut(console); }
        Assert.Equal("Scenes/World_Select", StandIn.SceneName);
        return output.ToString();
    }

    [Fact]
    public void TheAdSceneShowsTheAdThenReturnsToTheMap()
    {
        string output = AdScene(false, false);
        // Exactly one opened event, and it must be printed before the line announcing the return
        // to the map.
        Assert.Single(output.Split('\n'), line => line == "HandleAdOpened event received");
        Assert.True(output.IndexOf("HandleAdOpened") < output.IndexOf("scene: Scenes/World_Select"));
    }

    [Fact]
    public void AnAdThatFailsToLoadReturnsToTheMapAndIsNotShown()
    {
        // Even with an explicit show and a reload, nothing opens when loads fail.
        Assert.DoesNotContain("HandleAdOpened", AdScene(true, true));
    }

    [Fact]
    public void AShownAdIsNotShownAgainUntilAnotherLoads()
    {
        // With fills succeeding, the scene's own ad plus the extra show-and-reload give two opened
        // events in all.
        string output = AdScene(false, true);
        Assert.Equal(2, output.Split('\n').Count(line => line == "HandleAdOpened event received"));
    }

    [Fact]
    public void AMapTileMoreThanAWidthBehindTheCameraJumpsTwoWidthsAhead()
    {
        Game.Start();
        Game.Load("Scenes/World_Select");
        Transform tile = Game.Find("MapBackground").transform;
        // The tile is 20.48 wide: a camera at 20.4 is still within one width and leaves the tile
        // at 0, while 20.5 is past it and moves the tile two widths, to 40.96.
        Camera.main.transform.position = new Vector3(20.4f, 0, 0);
        StandIn.Step(1 / 60f);
        Assert.Equal(0f, tile.position.x);
        Camera.main.transform.position = new Vector3(20.5f, 0, 0);
        StandIn.Step(1 / 60f);
        Assert.Equal(40.96f, tile.position.x, 3);
    }
}
