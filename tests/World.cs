using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game's world for a test the way the Player does: own save folder, the scene table, the first frame.</summary>
public static class World
{
    /// <summary>A fresh save folder (or the one given), then the scene table and a first frame of the given scene (none: an empty world).</summary>
    public static string Start(string scene = null, string saveFolder = null)
    {
        // The world of an earlier test quits first, as a player's earlier session would have.
        if (!Engine.QuitRequested) Application.Quit();
        FreshTimeScale();
        saveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", saveFolder);
        TimeServer.Start();
        SceneTable.Register();
        Engine.Boot(scene);
        if (scene == null) Engine.Reset();
        Engine.Step();
        return saveFolder;
    }

    /// <summary>GameState as a new process has it: no instance, an empty time-scale stack (plain static state).</summary>
    public static void FreshTimeScale()
    {
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
        typeof(GameState).GetField("_instance", flags).SetValue(null, null);
        ((System.Collections.Generic.List<float>)typeof(GameState).GetField("TimeScaleStack", flags).GetValue(null)).Clear();
    }

    /// <summary>
    /// The player's way in: the intro, the start screen's Enter once it lets the player through, Loading, and the Main hub.
    /// </summary>
    public static string StartGame(string saveFolder = null)
    {
        saveFolder = Start(SceneTable.FirstScene, saveFolder);
        Assert.True(RunUntil(() => Scene == "GameStart", 30), "the intro never reached the start screen");
        Assert.True(RunUntil(() =>
        {
            if (Scene == "GameStart") Do("click GameStart OnClickEnter");
            return Scene == "Main";
        }, 30), "Enter never led to the Main hub");
        Do("wait 1");
        return saveFolder;
    }

    public static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>Runs frames until the condition holds (checked every tenth of a second), at most that many seconds.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (condition()) return true;
            Engine.RunSeconds(0.1f);
        }
        return condition();
    }

    /// <summary>A typed command, as the Player reads it.</summary>
    public static string Do(string command)
    {
        return Commands.Run(command);
    }
}
