/*
 * Tests of the main menu. Each test calls Game.Start, sometimes with a callback that seeds
 * PlayerPrefs first. It then calls MenuScreenController's handlers and checks which named objects
 * exist, the scene loaded after a step, PlayerPrefs and the order of events in Answers.events.
 * Here "level_open_1-2" marks saved progress and "volume_level" holds the saved volume.
 */
using Fabric.Answers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FreshStartHidesContinueCentresSettingsAndShowsFullVolume()
    {
        Game.Start();
        Assert.Null(Game.Find("ContinueButton"));
        // With no progress, the settings button's anchorMin is (0, 0.5); the progress test below
        // checks that it differs once Continue is present.
        Assert.Equal(new Vector2(0f, .5f), ((RectTransform)Game.Find("Menu_ButtonSettings").transform).anchorMin);
        Game.Get<MenuScreenController>("MenuController").settingsInvoked();
        // With no "volume_level" key saved, the slider opens at 1.
        Assert.Equal(1f, Game.Get<Slider>("VolumeSlider").value);
    }

    [Fact]
    public void SavedProgressShowsContinueAndSavedVolume()
    {
        Game.Start(() => { PlayerPrefs.SetInt("level_open_1-2", 1); PlayerPrefs.SetFloat("volume_level", 0.3f); });
        Assert.NotNull(Game.Find("ContinueButton"));
        Assert.NotEqual(new Vector2(0f, .5f), ((RectTransform)Game.Find("Menu_ButtonSettings").transform).anchorMin);
        Game.Get<MenuScreenController>("MenuController").settingsInvoked();
        Assert.Equal(0.3f, Game.Get<Slider>("VolumeSlider").value);
    }

    [Fact]
    public void NewGameOnAFreshStartGoesToTheMap()
    {
        Game.Start();
        Game.Get<MenuScreenController>("MenuController").newGameClicked();
        // The scene change is checked only after one step of 1/60, not right after the click.
        StandIn.Step(1 / 60f);
        Assert.Equal("Scenes/World_Select", StandIn.SceneName);
        Assert.Contains("Menu Scene - Brand New", Answers.events);
    }

    [Fact]
    public void NewGameWithProgressAsksToResetAndConfirmErasesEverything()
    {
        Game.Start(() => PlayerPrefs.SetInt("level_open_1-2", 1));
        MenuScreenController menu = Game.Get<MenuScreenController>("MenuController");
        menu.newGameClicked();
        // With progress saved, New Game opens ResetCanvas instead of leaving the menu, and
        // cancelling closes it again.
        Assert.NotNull(Game.Find("ResetCanvas"));
        menu.resetCancelSelected();
        Assert.Null(Game.Find("ResetCanvas"));
        menu.newGameClicked();
        menu.resetConfirmClicked();
        StandIn.Step(1 / 60f);
        // The test checks only that the progress key is gone after confirming.
        Assert.False(PlayerPrefs.HasKey("level_open_1-2"));
        Assert.Equal("Scenes/World_Select", StandIn.SceneName);
        // The list is compared whole and in order, so each handler logs exactly one event.
        // "Already Started" is logged on each New Game press, not only the first.
        Assert.Equal(new[] { "Menu Scene - Already Started", "Menu Scene - Reset Canvas Cancel", "Menu Scene - Already Started", "Menu Scene - Reset Confirm" }, Answers.events);
    }

    [Fact]
    public void ContinueGoesToTheMap()
    {
        Game.Start(() => PlayerPrefs.SetInt("level_open_1-2", 1));
        Game.Get<MenuScreenController>("MenuController").continueMenuClicked();
        StandIn.Step(1 / 60f);
        Assert.Equal("Scenes/World_Select", StandIn.SceneName);
        Assert.Contains("Menu Scene - Continue Clicked", Answers.events);
    }

    [Fact]
    public void SettingsConfirmSavesTheVolumeAndCancelKeepsIt()
    {
        Game.Start();
        MenuScreenController menu = Game.Get<MenuScreenController>("MenuController");
        menu.settingsInvoked();
        Game.Get<Slider>("VolumeSlider").value = 0.4f;
        menu.cancelSelected();
        Assert.Null(Game.Find("SettingsPanel"));
        // Cancel closes the panel without writing "volume_level", even though the slider was moved
        // to 0.4.
        Assert.False(PlayerPrefs.HasKey("volume_level"));
        menu.settingsInvoked();
        menu.settingsConfirm();
        // The saved value is the 0.4 set before Cancel, so the test expects the reopened panel to
        // keep the slider where it was left.
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("volume_level"));
        Assert.Equal(0.4f, GameManager.instance.getSoundLevel());
        // Confirming applies the volume in three places: PlayerPrefs, GameManager's sound level
        // and the GameControl AudioSource.
        Assert.Equal(0.4f, Game.Get<AudioSource>("GameControl").volume);
        Assert.Null(Game.Find("SettingsPanel"));
        // Opening settings logs "Menu Scene - Cancel Invoked" and cancelling logs "Menu Scene -
        // Done". Moving the slider logs nothing.
        Assert.Equal(new[] { "Menu Scene - Cancel Invoked", "Menu Scene - Done", "Menu Scene - Cancel Invoked", "Menu Scene - Settings Confirm" }, Answers.events);
    }
}
