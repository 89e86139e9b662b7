using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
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

    public static void Fresh()
    {
        File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
        EngineHost.Reset();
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

    public static bool Logged(string text)
    {
        return Log.Exists(line => line.Contains(text));
    }
}
