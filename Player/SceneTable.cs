using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes of the game, each with the classes of its root object, in the order Unity's scene files would
/// hold them. The Player and the tests register the same table. An entry "child/path: A B" is another object of the
/// scene, under the root, in the prefab description form (components, `inactive`, `tag=`, `Class.member=value`).
/// </summary>
public static class SceneTable
{
    public static readonly string FirstScene = "OpenAni";

    static readonly (string scene, string[] classes)[] Scenes =
    {
        ("OpenAni", new[] { "OpenAni",
            // The intro comic: three pages, each showing its panels one tween after the other.
            "page1/clip1: Image DOTweenAnimation", "page1/clip2: Image DOTweenAnimation",
            "page1: OnePage OnePage.m_doTweenList=clip1|clip2 inactive",
            "page2/clip1: Image DOTweenAnimation", "page2/clip2: Image DOTweenAnimation",
            "page2: OnePage OnePage.m_doTweenList=clip1|clip2 inactive",
            "page3/clip1: Image DOTweenAnimation", "page3/clip2: Image DOTweenAnimation",
            "page3: OnePage OnePage.m_doTweenList=clip1|clip2 inactive",
            ": OpenAni.m_pageList=page1|page2|page3" }),
        ("GameStart", new[] { "GameStart" }),
        ("Loading", new[] { "Loading" }),
        ("Main", new[] { "Main", "TopRegion: TopRegion" }),
        ("SelectLevel", new[] { "SelectLevel" }),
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

    /// <summary>Registers every scene whose root classes are in the build; the others are reported and left out.</summary>
    public static void Register()
    {
        Assembly game = Assembly.Load("Game");
        foreach (var (scene, classes) in Scenes)
        {
            string[] rootClasses = Array.FindAll(classes, name => !name.Contains(':'));
            Type[] types = Array.ConvertAll(rootClasses, name => game.GetType(name));
            if (Array.IndexOf(types, null) >= 0)
            {
                Console.Error.WriteLine("scene " + scene + ": root class not in the build (" + string.Join(", ", classes) + ")");
                continue;
            }
            Engine.RegisterScene(scene, types, Array.FindAll(classes, name => name.Contains(':')));
        }
    }
}
