using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes of the game, each with the classes of its root object, in the order Unity's scene files would
/// hold them, and the objects under it that the code finds by name (Scenes/&lt;scene&gt;.txt, lines in the prefab
/// description form; none for most scenes). The Player and the tests register the same table.
/// </summary>
public static class SceneTable
{
    public static readonly string FirstScene = "OpenAni";

    static readonly (string scene, string[] classes)[] Scenes =
    {
        ("OpenAni", new[] { "OpenAni" }),
        ("GameStart", new[] { "GameStart" }),
        ("Loading", new[] { "Loading" }),
        ("Main", new[] { "Main" }),
        ("SelectLevel", new[] { "MapControl", "SelectLevel" }),
        ("HeroInfo", new[] { "HeroInfo" }),
        ("WeaponSelect", new[] { "WeaponSelectPanel" }),
        ("test", new[] { "Battle", "BattleManager", "BattleUITxt" }),
        ("BattleLimit", new[] { "LimitModelInfoPanel" }),
        ("BattleBoss", new[] { "BossModelInfoPanel" }),
        ("BattlePower", new[] { "PowerModelInfoPanel" }),
        ("Win", new[] { "Win" }),
        ("Lose", new[] { "Lose" }),
        ("EndBoss", new[] { "EndBoss" }),
        ("EndEndless", new[] { "EndEndless" }),
        ("EndLimite", new[] { "EndLimite" }),
        ("EndPower", new[] { "EndPower" }),
    };

    static string[] SceneObjects(string scene)
    {
        using (System.IO.Stream stream = typeof(SceneTable).Assembly.GetManifestResourceStream("Scenes/" + scene + ".txt"))
        {
            if (stream == null) return new string[0];
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
            {
                return reader.ReadToEnd().Split('\n');
            }
        }
    }

    /// <summary>Registers every scene whose root classes are in the build; the others are reported and left out.</summary>
    public static void Register()
    {
        Assembly game = Assembly.Load("Game");
        foreach (var (scene, classes) in Scenes)
        {
            Type[] types = Array.ConvertAll(classes, name => game.GetType(name));
            if (Array.IndexOf(types, null) >= 0)
            {
                Console.Error.WriteLine("scene " + scene + ": root class not in the build (" + string.Join(", ", classes) + ")");
                continue;
            }
            Engine.RegisterScene(scene, types, SceneObjects(scene));
        }
    }
}
