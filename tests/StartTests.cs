/*
 * Tests the game's opening flow: the intro pages leading to GameStart, the Enter button waiting on
 * server time, Loading between scenes, the Main hub's locks and buttons, and the back-key quit
 * box. Each test starts a world with World.Start, Hub.Enter or LevelWorld.Start. It drives that
 * world with World.Do commands ("click", "wait", "key"), then checks the scene name, StartWorld's
 * open panel and player data. Steps whose timing varies use RunUntil or RunRealTime with a seconds
 * limit, and the tests assert on their result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The first minutes: intro, start screen, Loading, the Main hub and what it opens, the quit box.</summary>
public class StartTests
{
    [Fact]
    public void IntroLeadsToTheStartScreen()
    {
        World.Start(SceneTable.FirstScene);
        Assert.Equal("OpenAni", World.Scene);
        OpenAni intro = BaseSingleSceneSingleton<OpenAni>.GetInstance();
        // Each page shows its panels one tween after the other, stays a second, and gives way to the next.
        Assert.True(intro.m_pageList[0].gameObject.activeSelf);
        Assert.False(intro.m_pageList[1].gameObject.activeSelf);
        // After 2.1 seconds page 0 has given way to page 1. A further 2 seconds brings page 2
        // while the scene is still OpenAni.
        World.Do("wait 2.1");
        Assert.False(intro.m_pageList[0].gameObject.activeSelf);
        Assert.True(intro.m_pageList[1].gameObject.activeSelf);
        World.Do("wait 2");
        Assert.True(intro.m_pageList[2].gameObject.activeSelf);
        Assert.Equal("OpenAni", World.Scene);
        // Up to 2.5 more seconds are allowed for the switch after the last page.
        Assert.True(World.RunUntil(() => World.Scene == "GameStart", 2.5f));
    }

    [Fact]
    public void EnterWaitsForServerTimeThenGoesThroughLoadingToMainOnce()
    {
        World.Start("GameStart");
        GameStart start = BaseSingleSceneSingleton<GameStart>.GetInstance();
        // Pressed on the first frames, before the time service can have answered.
        World.Do("click GameStart OnClickEnter");
        // This first press does not leave GameStart; it only shows the m_ctWaite spinner.
        Assert.Equal("GameStart", World.Scene);
        Assert.True(start.m_ctWaite.activeSelf);

        // RunRealTime sleeps between frames so the time server's answer can arrive. The spinner
        // must be gone within 4.5 seconds.
        Assert.True(StartWorld.RunRealTime(() => !start.m_ctWaite.activeSelf, 4.5f), "the spinner outlived the server time");
        Assert.True(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime);
        World.Do("click GameStart OnClickEnter");
        Assert.Equal("Loading", World.Scene);
        // A third press while Loading must not start another load: the scene still reaches Main
        // within 3 seconds and is still Main 2 seconds later.
        World.Do("click GameStart OnClickEnter");
        Assert.True(World.RunUntil(() => World.Scene == "Main", 3));
        World.Do("wait 2");
        Assert.Equal("Main", World.Scene);
        Assert.NotNull(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse);
    }

    [Fact]
    public void WithoutServerTimeEnterOpensAfterFiveSecondsAndTheBackKeyQuits()
    {
        World.Start("GameStart");
        // The time service is out of reach (another run's stand-in server may answer on the usual port).
        SDKManager sdk = SDKManager.GetSDKManager();
        // Reflection points the private time address at a local port, so the time request fails.
        sdk.GetType().GetField("timeUrl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(sdk, "http://127.0.0.1:9/time");
        // At 4.8 seconds Enter still does not leave GameStart. By 5.2 seconds (4.8 + 0.1 + 0.3)
        // the spinner is gone, though server time never came.
        World.Do("wait 4.8");
        World.Do("click GameStart OnClickEnter");
        World.Do("wait 0.1");
        Assert.Equal("GameStart", World.Scene);
        Assert.False(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime);
        World.Do("wait 0.3");
        Assert.False(BaseSingleSceneSingleton<GameStart>.GetInstance().m_ctWaite.activeSelf);
        // The back key on GameStart sets Engine.QuitRequested.
        World.Do("key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ASceneChangeGoesThroughLoadingAndClosesTheOpenPanels()
    {
        Hub.Enter();
        // An open message box lets the test check that the scene change closes it.
        MsgBox.Create("hello");
        World.Do("wait 1");
        Assert.IsType<MsgBox>(StartWorld.OpenPanel);
        ConfigParse tables = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;

        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
        // One frame is enough to be in Loading with no panel open.
        Engine.Step();
        Assert.Equal("Loading", World.Scene);
        Assert.Null(StartWorld.OpenPanel);
        Assert.True(World.RunUntil(() => World.Scene == "Main", 2));
        // The same instance shows the config tables are not parsed again on a scene change.
        Assert.Same(tables, BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse);
        // The top bar of the new Main shows the coin count with a thousands separator.
        Assert.Equal("1,400", StartWorld.TopBar.m_goldNum.text);
    }

    [Fact]
    public void HubLocksModesUntilTheirLevelAndOpensTheLevelMapOnceAFightingHeroIsOwned()
    {
        Hub.Enter();
        Main main = BaseSingleSceneSingleton<Main>.GetInstance();
        // On a fresh start all three mode locks are shown.
        Assert.True(main.m_goLockEndless.activeSelf && main.m_goLockBoss.activeSelf && main.m_goLockLimit.activeSelf);

        // A locked mode answers with the level that unlocks it, and nothing else happens.
        World.Do("click Main OnClickBtBoss");
        World.Do("wait 1");
        // The boss mode needs level 2 and the endless mode needs level 1; neither click changes
        // the scene.
        Assert.Equal("魔王模式解锁,需要通过第 2 关", ((MsgBox)StartWorld.OpenPanel).m_txTip.text);
        World.Do("click MsgBox OnClickBtClose");
        World.Do("wait 1");
        World.Do("click Main OnClickBtEndless");
        World.Do("wait 1");
        Assert.Equal("无尽模式解锁,需要通过第 1 关", ((MsgBox)StartWorld.OpenPanel).m_txTip.text);
        World.Do("click MsgBox OnClickBtClose");
        World.Do("wait 1");
        Assert.Equal("Main", World.Scene);

        // With level 1 cleared the endless mode unlocks.
        StartWorld.PassLevel(1);
        // Main's lock overlays are checked again by calling SetFunUnlockAndTip after the database
        // write.
        main.SetFunUnlockAndTip();
        Assert.False(main.m_goLockEndless.activeSelf);
        // Boss stays locked because only level 1 has been cleared.
        Assert.True(main.m_goLockBoss.activeSelf);

        // The level map needs a fighting hero the player owns; the hero screen picks the default one.
        World.Do("click Main OnClickBtLevel");
        World.Do("wait 1");
        Assert.Equal("当前出战英雄还未拥有,请前往召唤", ((MsgBox)StartWorld.OpenPanel).m_txTip.text);
        World.Do("click MsgBox OnClickBtClose");
        World.Do("wait 1");
        LevelWorld.PickHero();
        World.Do("click Main OnClickBtLevel");
        Assert.True(World.RunUntil(() => World.Scene == "SelectLevel", 3));
        // A level map opened from Main leaves m_tempLoadByMain false and sets the level battle
        // mode.
        Assert.False(Hub.Player.m_tempLoadByMain);
        Assert.Equal(BattleModel.BATTLE_LEVEL, Hub.Player.m_curBattleModel);
    }

    [Fact]
    public void HeroButtonLoadsTheHeroScreenOnceBehindTheDoorWithMainAsItsWayBack()
    {
        Hub.Enter();
        int closes = 0;
        // Counting DOOR_CLOSED messages shows whether the double click below starts a second
        // transition.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register(MsgDefine.DOOR_CLOSED, data => closes++);
        World.Do("click Main OnClickBtHero");
        World.Do("click Main OnClickBtHero");
        Assert.Equal("close", StartWorld.Door);
        // m_rootScene records Main as the scene to return to from the hero screen.
        Assert.Equal("Main", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene);
        Assert.True(World.RunUntil(() => World.Scene == "HeroInfo", 3));
        // A single close means the second click was ignored.
        Assert.Equal(1, closes);
    }

    [Fact]
    public void EndlessInfoListsTheToolsAndStartsTheEndlessRunWithoutStamina()
    {
        LevelWorld.Start();
        StartWorld.PassLevel(1);
        // Clearing level 1 and refreshing Main unlocks the endless mode this test needs.
        BaseSingleSceneSingleton<Main>.GetInstance().SetFunUnlockAndTip();

        World.Do("click Main OnClickBtEndlessInfo");
        World.Do("wait 1");
        EndlessInfoPanel panel = Assert.IsType<EndlessInfoPanel>(StartWorld.OpenPanel);
        ItemBar[] bars = panel.m_barContent.m_sizeFit.m_ctItem.GetComponentsInChildren<ItemBar>();
        // There is one bar per tool in the player's list, and the first tool shows a count of x0.
        Assert.Equal(Hub.Player.m_toolInfoList.Count, bars.Length);
        Assert.Equal("x0", bars[0].m_tfNum.text);
        Assert.Equal(Hub.Player.m_toolInfoList[0].m_name, bars[0].m_tfname.text);

        World.Do("click EndlessInfoPanel OnClickBtBack");
        World.Do("wait 0.5");
        Assert.Null(StartWorld.OpenPanel);

        World.Do("click Main OnClickBtEndlessInfo");
        World.Do("wait 1");
        World.Do("click EndlessInfoPanel OnClickBtGameStart");
        // Either scene is accepted, since Loading may already have passed when the check runs.
        Assert.True(World.RunUntil(() => World.Scene == "Loading" || World.Scene == "test", 3));
        Assert.Equal(BattleModel.BATTLE_ENDLESS, Hub.Player.m_curBattleModel);
        Assert.Equal("test", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene);
        // The test expects stamina to be 20 after the start, which its name takes to mean endless
        // runs cost none.
        Assert.Equal(20, Hub.Player.m_power);
    }

    [Fact]
    public void BackKeyOnMainOpensTheQuitBoxWhoseButtonsCancelOfferTheGiftAndQuit()
    {
        Hub.Enter();
        World.Do("key Escape");
        World.Do("wait 1");
        QuitBox quit = Assert.IsType<QuitBox>(StartWorld.OpenPanel);
        // The quit box's picture holds a cloned gift image.
        Assert.NotNull(quit.m_picture.Find("giftpic02(Clone)"));

        World.Do("key Escape");
        World.Do("wait 1");
        Assert.Null(StartWorld.OpenPanel);

        World.Do("key Escape");
        World.Do("wait 1");
        object shown = null;
        // The listener captures the data sent with "openGiftBox", so the gift can be checked
        // without its panel.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("openGiftBox", data => shown = data);
        World.Do("click QuitBox OnClickGiftPic");
        // The quit box offers gift 2, marked as coming from the quit box.
        Assert.Equal(2, ((SingleGiftInfo)shown).m_id);
        Assert.True(((SingleGiftInfo)shown).m_isQuitBoxCall);
        World.Do("wait 1");
        Assert.False(StartWorld.OpenPanel is QuitBox);
        // The gift box (if it opened) goes first on the back key.
        for (int i = 0; i < 3 && StartWorld.OpenPanel != null; i++)
        {
            // Up to three back-key presses close whatever the gift tap opened, so the next press
            // reaches Main.
            World.Do("key Escape");
            World.Do("wait 1");
        }

        World.Do("key Escape");
        World.Do("wait 1");
        // Reopening the quit box does not quit by itself; only its quit button sets the request.
        Assert.False(Engine.QuitRequested);
        World.Do("click QuitBox OnClickBtQuit");
        World.Do("wait 0.1");
        Assert.True(Engine.QuitRequested);
    }
}
