using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the program does: scenes registered, Scenes/Menu loaded, a frame run.</summary>
static class Game
{
    public static void Start(Action savedPrefs = null)
    {
        StandIn.Reset();
        Fabric.Answers.Answers.events.Clear();
        GoogleMobileAds.Api.MobileAds.noFill = false;
        savedPrefs?.Invoke();
        Scenes.Register();
        StandIn.Load("Scenes/Menu");
        StandIn.Step(1 / 60f);
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        StandIn.Step(2 / 60f);
    }

    /// <summary>A level of the general scene, from the menu, with the countdown over unless told.</summary>
    public static void Level(string number, bool countDown = true, Action savedPrefs = null)
    {
        Start(savedPrefs);
        GameManager.instance.setCurrentLevel(number);
        Load("Scenes/level_general");
        if (countDown) StandIn.Step(3.05f);
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    public static int Count(string name) => System.Linq.Enumerable.Count(StandIn.Objects, o => o.name == name);

    public static bool State(GameObject o, string state) => o.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>One touch, then one frame.</summary>
    public static void Tap(float x = 480, float y = 540)
    {
        StandIn.Tap(x, y);
        StandIn.Step(1 / 60f);
    }
}
