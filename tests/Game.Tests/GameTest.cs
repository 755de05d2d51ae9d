using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh world with its own saved data, the scenes built by the start's
/// builders, and the start's typed commands. A test fails when the game logged an exception.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS_PATH",
            Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "prefs.json"));
        Host.Reset();
    }

    protected static void Boot(string scene) => Scenes.Boot(scene);

    /// <summary>Runs the start's commands, one a line.</summary>
    protected static void Play(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    protected static string ScreenText() => Screen.Text();

    public void Dispose() => Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception:"));
}
