/*
 * Checks state that outlives a single scene or frame: JsonHelper's array parsing, GameManager's
 * single persistent instance with its level and volume, level lookup with a fallback, and every
 * way the endless level can be stopped.
 */
using UnityEngine;
using Xunit;

public class GameStateTests
{
    [Fact]
    public void JsonHelperReadsATopLevelArray()
    {
        // A bare top-level array; the second element leaves scoreOne out.
        Level[] levels = JsonHelper.getJsonArray<Level>("[{\"number\":\"1-1\",\"scoreOne\":5},{\"number\":\"1-2\"}]");
        Assert.Equal(2, levels.Length);
        Assert.Equal("1-1", levels[0].number);
        Assert.Equal(5, levels[0].scoreOne);
    }

    [Fact]
    public void GameManagerSurvivesLoadsAndKeepsLevelAndVolume()
    {
        Game.Start();
        GameManager manager = GameManager.instance;
        manager.setCurrentLevel("2-1");
        manager.setSoundLevel(0.5f);
        Game.Load("Scenes/World_Select");
        Game.Load("Scenes/Menu");
        // After two loads the same instance remains, and there is exactly one GameManager object.
        Assert.Same(manager, GameManager.instance);
        Assert.Single(StandIn.Objects, o => o.name == "GameManager");
        Assert.Equal("2-1", GameManager.instance.getCurrentLevel());
        Assert.Equal(0.5f, GameManager.instance.getSoundLevel());
    }

    [Fact]
    public void FindingALevelFallsBackToTheFirst()
    {
        Game.Start();
        Assert.Equal("World 2 - Level 8", GameManager.instance.findAndReturnLevel("2-8").name);
        // An unknown number falls back to 1-1; the list holds 12 levels.
        Assert.Equal("1-1", GameManager.instance.findAndReturnLevel("9-9").number);
        Assert.Equal(12, GameManager.instance.getLevelList().levels.Count);
    }

    [Fact]
    public void PausingOrEndingTheGameStopsScrollingAndSpawning()
    {
        Game.Start();
        Game.Load("Scenes/level_endless");
        StandIn.Step(3.1f);
        Rigidbody2D scenery = Game.Get<Rigidbody2D>("BG_Scenery");
        Assert.Equal(-3.5f, scenery.velocity.x);
        // For each way of stopping the game, it is set running again first, then stopped; over 2 s
        // the scenery must not move and no enemy may be added.
        foreach (System.Action stop in new System.Action[] { GameControl.instance.setGamePaused, GameControl.instance.gameOver,
            () => GameControl.instance.setGameState(GameControl.GameState.GamePaused) })
        {
            // Without this reset the second and third stops would start from an already stopped
            // game.
            GameControl.instance.setGameState(GameControl.GameState.GameRunning);
            stop();
            int enemies = Enemies();
            StandIn.Step(2f);
            Assert.Equal(0f, scenery.velocity.x);
            Assert.Equal(enemies, Enemies());
        }
        GameControl.instance.setGameState(GameControl.GameState.GameRunning);
        StandIn.Step(2f);
        Assert.Equal(-3.5f, scenery.velocity.x);
    }

    static int Enemies() => System.Linq.Enumerable.Count(StandIn.Objects, o => o.GetComponent<GeneralEnemyScript>() != null);
}
