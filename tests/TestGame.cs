using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine with empty PlayerPrefs (the time server at 127.0.0.1) and
/// keeps the log.
/// </summary>
static class TestGame
{
    public static readonly List<string> Log = new List<string>();

    static TestGame()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "derby-tests-playerprefs.txt"));
        Application.logMessageReceived += (text, stackTrace, type) => Log.Add(type + ": " + text);
    }

    /// <summary>As a new start of the app: AdsSystem's static state goes back to its defaults too.</summary>
    public static void Fresh()
    {
        File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
        EngineHost.Reset();
        foreach (FieldInfo field in typeof(AdsSystem).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        Log.Clear();
        PlayerPrefs.SetString("NtpServer", "127.0.0.1");
    }

    /// <summary>Loads a scene that the test builds itself, as the host loads its scenes.</summary>
    public static void Scene(string name, Action build)
    {
        Fresh();
        EngineHost.RegisterScene(name, 0, build);
        EngineHost.Boot();
    }

    /// <summary>
    /// The example's Menu after the intro (skipped), for a player who saved a nickname and has
    /// this much money.
    /// </summary>
    public static void Menu(int money = 10000)
    {
        Fresh();
        PlayerPrefs.SetString("nickname", "Tester");
        PlayerPrefs.SetInt("money", money);
        Scenes.Start();
        EngineHost.Frame();
        Click("ButtonSkip");
        EngineHost.Run(1.5f);
    }

    /// <summary>The example's Game scene with the first car and arena, loaded from the Menu.</summary>
    public static void Game()
    {
        Fresh();
        PlayerPrefs.SetString("nickname", "Tester");
        Scenes.Start();
        EngineHost.Frame();
        SceneManager.LoadScene("Game");
        EngineHost.Frame();
    }

    public static void Click(string name)
    {
        Assert.True(EngineHost.Click(Scenes.Find(name)), "could not click " + name);
    }

    public static string Text(string name)
    {
        return Scenes.Find<Text>(name).text;
    }

    public static bool Logged(string text)
    {
        return Log.Exists(line => line.Contains(text));
    }
}
