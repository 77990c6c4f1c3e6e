using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game's world for a test the way the Player does: own save folder, the scene table, the first frame.</summary>
public static class World
{
    /// <summary>A fresh save folder, then the scene table and a first frame of the given scene (none: an empty world).</summary>
    public static string Start(string scene = null, string saveFolder = null)
    {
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

    /// <summary>A typed command, as the Player reads it.</summary>
    public static string Do(string command)
    {
        return Commands.Run(command);
    }
}
