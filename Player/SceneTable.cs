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
        ("OpenAni", new[] { "OpenAni" }),
        ("GameStart", new[] { "GameStart" }),
        ("Loading", new[] { "Loading" }),
        ("Main", new[] { "Main" }),
        ("SelectLevel", new[] { "SelectLevel" }),
        ("HeroInfo", new[] { "HeroInfo" }),
        ("WeaponSelect", new[] { "WeaponSelectPanel" }),
        ("test", new[] { "Battle", "BattleManager", "BattleUITxt",
            // The battle scene's other objects: the event system and the tap reader, the camera with its
            // fog/hurt masks and the screen-fixed move layer, the hero root, the sprites obstacles copy, and the HUD.
            "eventSystem: UnityEngine.EventSystems.EventSystem", "touch: TouchManager",
            "Main Camera: Camera CameraCtrl CameraCtrl.Offset=400 Transform.localPosition=0|0|-10",
            "Main Camera/nightbig: SpriteRenderer inactive", "Main Camera/nightsmall: SpriteRenderer inactive",
            "Main Camera/hurteff: SpriteRenderer inactive", "Main Camera/moveLayer/SkillPos:",
            "hero: Hero AudioSource Rigidbody2D", "hero/speedUp: MeshRenderer", "hero/slowDown: MeshRenderer",
            "obstacles/stone: SpriteRenderer", "obstacles/wood: SpriteRenderer", "obstacles/ice: SpriteRenderer",
            "ice: ParticleSystem inactive", "slow: ParticleSystem inactive", "rewardMode: inactive", "elementword: inactive",
            "RunnerProgress: BattleMeterProgress", "FeverProgress: FeverProgress",
            "ui/combo/Combo: Text", "ui/combo/Combo1: Text",
            "ui/rushBar: RushProgress inactive", "ui/rushBar/RushProgress: Image", ": BattleUITxt.RushProgress=ui/rushBar/RushProgress",
            "ui/rushBar: RushProgress.fill=RushProgress",
            "ui/RushBtn: Image RushButton inactive",
            "ui/skillTool: SkillButton Button", ": BattleUITxt.SkillBtn=ui/skillTool",
            "ui/skillTool/skillIcons/s420001: SpriteRenderer", "ui/skillTool/skillIcons/s420002: SpriteRenderer",
            "ui/skillTool/skillIcons/s420003: SpriteRenderer", "ui/skillTool/skillIcons/s420004: SpriteRenderer",
            "ui/skillTool/skillIcons/flyBoots: SpriteRenderer", "ui/skillTool/skillIcons/shield: SpriteRenderer",
            "ui/skillTool/skillIcons/magnet: SpriteRenderer", "ui/skillTool/skillIcons/sliverToGold: SpriteRenderer",
            "ui/skillTool/skillIcons/wpsGiant01: SpriteRenderer",
            "ui/buff: Buff Buff.skillIcons=/ui/skillTool/skillIcons",
            "ui/life: LifeManager LifeManager.lifeGroup=h1|h2|h3|h4|h5",
            "ui/lifeEmpty: LifeEmptyManger LifeEmptyManger.lifeGroup=e1|e2|e3|e4|e5",
            "ui/PauseLayer: inactive", "ui/InviteLayer: inactive", "ui/CounterLayer: CountDown inactive",
            "ui/ReviveLayer: RevivePanel inactive", "ui/ReviveLayer/btnRevive1/1/first:", "ui/ReviveLayer/btnRevive1/1/price:",
            "ui/ReviveLayer/btnRevive10/1:",
            "ui/buyPop: BuyPop inactive", "ui/singleReward: SingleReward inactive", "ui/singleReward3: EndBuyPop inactive",
            "ui/cardGroup: CardGroupPanel inactive" }),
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
