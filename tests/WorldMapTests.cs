/*
 * Tests of the world map. Map starts the game, with optional seeded PlayerPrefs, and loads
 * World_Select. Click calls the handler of the icon named "level_" plus the level id. The
 * assertions read popup texts and check which popup objects exist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldMapTests
{
    static void Map(System.Action savedPrefs = null)
    {
        Game.Start(savedPrefs);
        Game.Load("Scenes/World_Select");
    }

    static void Click(string level) => Game.Get<LevelIconScript>("level_" + level).levelIconClicked();

    /// <summary>
    /// Substring(10) cuts each star sprite name down to "filled" or "unfilled", the words the
    /// theory rows compare.
    /// </summary>
    static string[] Stars() => new[] { "star_1", "star_2", "star_3" }.Select(s => Game.Get<Image>(s).sprite.name.Substring(10)).ToArray();

    [Fact]
    public void AnIconShowsItsLevelPopupAndBecomesTheCurrentLevel()
    {
        Map(() => PlayerPrefs.SetInt("total_stars", 7));
        // The star counter shows the saved "total_stars".
        Assert.Equal("7", Game.Text("starCountText"));
        // The popup, background_menu, is absent until an icon is clicked, and cancelMenu removes
        // it again.
        Assert.Null(Game.Find("background_menu"));
        Click("1-1");
        Assert.Equal("World 1 - Level 1", Game.Text("LevelName"));
        Assert.Equal("Play the Level Now", Game.Text("LevelStatus"));
        // Level 1-1 lists its three score marks: 300, 600 and 900.
        Assert.Equal(new[] { "300", "600", "900" }, new[] { "score_0", "score_1", "score_2" }.Select(Game.Text));
        Assert.NotNull(Game.Find("go_button"));
        // Clicking an icon also makes its level the current level in GameManager.
        Assert.Equal("1-1", GameManager.instance.getCurrentLevel());
        Game.Get<WorldMapController>("WorldMap").cancelMenu();
        Assert.Null(Game.Find("background_menu"));
    }

    [Fact]
    public void ALevelNotOpenedIsLocked()
    {
        Map();
        Click("1-2");
        Assert.Equal("Locked", Game.Text("LevelStatus"));
        // A locked level shows no Stars group and no go button.
        Assert.Null(Game.Find("Stars"));
        Assert.Null(Game.Find("go_button"));
    }

    [Fact]
    public void AnOpenLevelNeedsItsStarsUnlessDebugModeIsOn()
    {
        Map(() => PlayerPrefs.SetInt("level_open_2-1", 1));
        Click("2-1");
        // Level 2-1 is open, but with no "total_stars" saved it stays held back. Setting the
        // private DEBUGMODEON field by reflection lets the same click offer the level.
        Assert.Equal("3 stars required to unlock", Game.Text("LevelStatus"));
        Assert.Null(Game.Find("go_button"));
        typeof(GameManager).GetField("DEBUGMODEON", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameManager.instance, true);
        Click("2-1");
        Assert.Equal("Play the Level Now", Game.Text("LevelStatus"));
        Assert.NotNull(Game.Find("go_button"));
    }

    [Theory]
    [InlineData(499, "unfilled", "unfilled", "unfilled")]
    [InlineData(500, "filled", "unfilled", "unfilled")]
    [InlineData(1000, "filled", "filled", "unfilled")]
    [InlineData(1500, "filled", "filled", "filled")]
    public void AScoreFillsAStarAtItsThreshold(int score, string one, string two, string three)
    {
        // The rows show level 1-3 filling stars at 500, 1000 and 1500. For example, 1000 fills the
        // first two stars and 499 fills none.
        Map(() => { PlayerPrefs.SetInt("level_open_1-3", 1); PlayerPrefs.SetInt("total_stars", 1); PlayerPrefs.SetInt("level_score_1-3", score); });
        Click("1-3");
        // A level with a saved score shows "Score: " and the score in place of "Play the Level
        // Now".
        Assert.Equal("Score: " + score, Game.Text("LevelStatus"));
        Assert.Equal(new[] { one, two, three }, Stars());
        Assert.NotNull(Game.Find("go_button"));
    }
}
