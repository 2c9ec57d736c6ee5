/*
 * Tests of the opening cut-scenes for worlds one to five. Open starts the game, sets the current
 * level and loads a scene. Play then steps in increments of 1/60 and records each change of
 * speaker head and dialogue. It stops when the scene name changes or Time.time reaches 120, and
 * requires that the scene reached is level_general. The tests then check positions, flips, sounds
 * played and Answers events. Others set private fields of OpeningSceneControl by reflection to
 * feed it their own instructions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fabric.Answers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OpeningSceneTests
{
    /// <summary>
    /// The level is set before the scene loads; with "1-2" the world-one opening does not move past
    /// its first line.
    /// </summary>
    static void Open(string level, string scene)
    {
        Game.Start();
        GameManager.instance.setCurrentLevel(level);
        Game.Load(scene);
    }

    /// <summary>Plays the scene to its end: each change of the speaker's head or the dialogue, in order.</summary>
    static List<string> Play(string scene)
    {
        Image head = Game.Get<Image>("Head");
        TMP_Text text = Game.Get<TMP_Text>("TextDialog");
        List<string> seen = new List<string>();
        // The 120 limit keeps a scene that never ends from looping forever; the Assert after the
        // loop then fails the test instead.
        while (StandIn.SceneName == scene && Time.time < 120)
        {
            // Substring(6) drops the first six characters of the sprite name, so
            // "Heads/head_dragon" becomes "head_dragon".
            string now = head.sprite.name.Substring(6) + ": " + text.text;
            // Only changes are kept, so a line shown over many steps appears once. LastOrDefault
            // is null on the first pass, so the first state is always added.
            if (seen.LastOrDefault() != now) seen.Add(now);
            StandIn.Step(1 / 60f);
        }
        Assert.Equal("Scenes/level_general", StandIn.SceneName);
        return seen;
    }

    [Fact]
    public void WorldOneOpeningPlaysEachStepThenLoadsTheLevel()
    {
        Open("1-1", "Scenes/OpeningScene");
        Rigidbody2D dragon = Game.Get<Rigidbody2D>("Dragon"), knight = Game.Get<Rigidbody2D>("KnightSpearRunner");
        SpriteRenderer princess = Game.Get<SpriteRenderer>("Princess"), king = Game.Get<SpriteRenderer>("SpeedoKing");
        AudioSource sound = Game.Get<AudioSource>("OpeningSceneControl");
        // The king is flipped before play so that the final assert shows the scene itself turning
        // him back.
        king.flipX = true;
        // After each speaker the head becomes fully_trans while the previous text stays, so each
        // line shows up twice in the list.
        Assert.Equal(new[] { "head_king: My daughter is to be crowned today.", "head_princess: Father, look at the sky!",
            "fully_trans: Father, look at the sky!", "head_guard: The dragon has the princess!", "fully_trans: The dragon has the princess!" },
            Play("Scenes/OpeningScene"));
        Assert.Equal(new[] { "Sounds/dragon-pain" }, sound.played);
        Assert.True(dragon.position.x < -3 - 6, "the dragon flew left");
        Assert.True(knight.position.x > 3 + 8, "the knight ran right");
        Assert.True(princess.flipX);
        Assert.False(king.flipX);
        // Leaving the scene logs a LevelEnd event with score 0 and success True.
        Assert.Contains("LevelEnd opening scene score 0 success True", Answers.events);
    }

    [Fact]
    public void WorldTwoOpeningBringsTheTreeOnThenLoadsTheLevel()
    {
        Open("2-1", "Scenes/OpeningScene_world2");
        Rigidbody2D tree = Game.Get<Rigidbody2D>("WiseTree");
        SpriteRenderer dragon = Game.Get<SpriteRenderer>("Dragon");
        AudioSource sound = Game.Get<AudioSource>("OpeningSceneWorldTwo");
        Assert.Equal(new[] { "head_tree: Who walks in my forest?", "fully_trans: Who walks in my forest?",
            "head_dragon: Only a dragon.", "fully_trans: Only a dragon." }, Play("Scenes/OpeningScene_world2"));
        Assert.Equal(new[] { "Sounds/tree-creak", "Sounds/dragon-pain" }, sound.played);
        // The tree stops between x = 6 and 6.3 rather than walking on.
        Assert.InRange(tree.position.x, 6f, 6.3f);
        Assert.True(dragon.flipX);
        Assert.Contains("LevelEnd world 2 - opening scene score 0 success True", Answers.events);
    }

    [Fact]
    public void WorldThreeOpeningBringsTheWizardOnThenLoadsTheLevel()
    {
        Open("3-1", "Scenes/OpeningScene_world3");
        Rigidbody2D wizard = Game.Get<Rigidbody2D>("Wizard");
        Assert.Equal(new[] { "head_wizard: You will not pass my tower.", "fully_trans: You will not pass my tower.",
            "head_dragon: Watch me.", "fully_trans: Watch me." }, Play("Scenes/OpeningScene_world3"));
        Assert.InRange(wizard.position.x, 6f, 6.3f);
        Assert.Contains("LevelEnd world 3 - opening scene score 0 success True", Answers.events);
    }

    [Fact]
    public void WorldFourOpeningBringsTheShamanOnThenLoadsTheLevel()
    {
        Open("4-1", "Scenes/OpeningScene_world4");
        Rigidbody2D shaman = Game.Get<Rigidbody2D>("Shaman");
        Assert.Equal(new[] { "head_shaman: The spirits warned me of you.", "fully_trans: The spirits warned me of you.",
            "head_dragon: Then listen to them.", "fully_trans: Then listen to them." }, Play("Scenes/OpeningScene_world4"));
        Assert.True(shaman.position.x < 6.2f);
        Assert.Contains("LevelEnd world 4 - opening scene score 0 success True", Answers.events);
    }

    [Fact]
    public void WorldFiveOpeningMovesTheKingAndKnightsThenLoadsTheLevel()
    {
        Open("5-1", "Scenes/OpeningScene_world5");
        Rigidbody2D king = Game.Get<Rigidbody2D>("King");
        SpriteRenderer knightOne = Game.Get<SpriteRenderer>("KnightSpear"), knightTwo = Game.Get<SpriteRenderer>("KnightSpear (1)");
        Assert.Equal(new[] { "head_king: Knights, stop that dragon!", "fully_trans: Knights, stop that dragon!",
            "head_guard: Yes, my king!", "fully_trans: Yes, my king!", "head_dragon: Here I come.", "fully_trans: Here I come." },
            Play("Scenes/OpeningScene_world5"));
        Assert.True(king.position.x < 10 - 2.9f);
        Assert.True(knightOne.flipX && knightTwo.flipX);
        Assert.Contains("LevelEnd world 5 - opening scene score 0 success True", Answers.events);
    }

    [Fact]
    public void AWalkerHaltsOnceAtItsMarkAndMovesTheSceneOnOnce()
    {
        Open("2-1", "Scenes/OpeningScene_world2");
        Rigidbody2D tree = Game.Get<Rigidbody2D>("WiseTree");
        while (Game.Get<Image>("Head").sprite.name != "Heads/head_dragon") StandIn.Step(1 / 60f);
        float mark = tree.position.x;
        // After one more full second the tree has not moved and the dialogue is still the dragon's
        // line, so reaching the mark moved the scene on only once.
        StandIn.Step(1f);
        Assert.Equal(mark, tree.position.x);
        Assert.Equal("Only a dragon.", Game.Get<TMP_Text>("TextDialog").text);
        Assert.Equal("Heads/head_dragon", Game.Get<Image>("Head").sprite.name);
    }

    [Fact]
    public void AStepOfLengthZeroWaitsForItsWalker()
    {
        Open("2-1", "Scenes/OpeningScene_world2");
        // With the tree at x = 1000 it never reaches its mark. After ten seconds the scene still
        // shows the tree's line with the head cleared, so the step waits for the walker instead of
        // timing out.
        Game.Get<Rigidbody2D>("WiseTree").position = new Vector2(1000, -2);
        StandIn.Step(10f);
        Assert.Equal("Scenes/OpeningScene_world2", StandIn.SceneName);
        Assert.Equal("Heads/fully_trans", Game.Get<Image>("Head").sprite.name);
        Assert.Equal("Who walks in my forest?", Game.Get<TMP_Text>("TextDialog").text);
    }

    [Fact]
    public void AnUnknownResourceIsPassedOver()
    {
        Open("1-1", "Scenes/OpeningScene");
        OpeningSceneControl control = OpeningSceneControl.instance;
        // Both fields are private instance fields, so they are reached by reflection. The list is
        // replaced with one unknown resource followed by a line of text.
        FieldInfo list = typeof(OpeningSceneControl).GetField("instructionList", BindingFlags.Instance | BindingFlags.NonPublic);
        list.SetValue(control, new InstructionList { instructions = new List<Instruction> {
            new Instruction { resource = "Nobody" }, new Instruction { resource = "Text", text = "Halt!", whoSaidIt = "Guard" } } });
        // Setting counter to 0 makes the next call start at the first injected instruction.
        typeof(OpeningSceneControl).GetField("counter", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, 0);
        control.startNextInstructionOrYield();
        // The unknown resource "Nobody" only leaves the head cleared; the next call still moves on
        // to the Guard line.
        Assert.Equal("Heads/fully_trans", Game.Get<Image>("Head").sprite.name);
        control.startNextInstructionOrYield();
        // whoSaidIt "Guard" selects the Heads/head_guard sprite.
        Assert.Equal("Heads/head_guard", Game.Get<Image>("Head").sprite.name);
        Assert.Equal("Halt!", Game.Get<TMP_Text>("TextDialog").text);
    }

    [Fact]
    public void DialogueOnALevelOtherThanAWorldsFirstDoesNotMoveTheSceneOn()
    {
        Open("1-2", "Scenes/OpeningScene");
        // On level 1-2 the first line is still showing after ten seconds and the scene has not
        // changed.
        StandIn.Step(10f);
        Assert.Equal("Scenes/OpeningScene", StandIn.SceneName);
        Assert.Equal("My daughter is to be crowned today.", Game.Get<TMP_Text>("TextDialog").text);
        Assert.NotNull(Game.Find("TextDialog"));
    }
}
