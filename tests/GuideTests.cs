using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>D15: the tutorial's steps in the first level, from a fresh save.</summary>
public class GuideTests
{
    static GuideManager Guide => GuideManager.GetInstance();
    static BattleData Run => BattleData.GetInstance();

    /// <summary>A new player's way into level 1: the day's popups closed, the hero screen, the map, point 1, the ready panel, the battle.</summary>
    static string EnterLevel1(string save = null)
    {
        save = LevelWorld.Start(save);
        LevelWorld.Fight(1);
        return save;
    }

    /// <summary>That part of the guide layer (GuideManager's field: _imgBg, _trfMask, _trfHand, _txDesc) is on screen.</summary>
    static bool Shown(string part) => StartWorld.Field<Component>(Guide, part).gameObject.activeInHierarchy;

    static string Desc => StartWorld.Field<Text>(Guide, "_txDesc").text;

    static HeroMove Hero => Run.hero.GetHero().GetComponent<HeroMove>();

    [Fact]
    public void D15_TheFirstBattleShowsTheStepsATapMovesOnAndTheLastEndsTheGuideForGood()
    {
        string save = EnterLevel1();
        Assert.Equal(1, Guide.GetCurStep());
        // Step 1 on the right wall: the battle stops under the mask, the hand and its text; a tap on the field does nothing.
        Assert.True(World.RunUntil(() => Shown("_txDesc"), 10), "step 1 never showed");
        Assert.Equal("点击屏幕，跳到对面的墙上", Desc);
        Assert.True(Shown("_trfMask") && Shown("_trfHand") && Shown("_imgBg"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Guide.IsGuideActive());
        World.Do("touch 300 600");
        Assert.Equal(HeroState.RunRight, Hero.curHeroState);
        // The tap on the guide jumps to the left wall and moves on to step 2: text only, then the guide is over.
        World.Do("click GuideManager OnClickBg");
        Assert.Equal(2, Guide.GetCurStep());
        Assert.False(Shown("_imgBg"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(HeroState.Jump1, Hero.curHeroState);
        Assert.True(World.RunUntil(() => Shown("_txDesc"), 3), "step 2 never showed");
        Assert.Equal("跑到终点线就能过关", Desc);
        Assert.False(Shown("_trfMask") || Shown("_trfHand"));
        Assert.Equal(HeroState.RunLeft, Hero.curHeroState);
        World.Do("click GuideManager OnClickBg");
        Assert.True(GuideManager.GuideOver);
        Assert.False(Run.NoOption);
        Assert.True(World.RunUntil(() => Run.GameOver, 3), "the level was not cleared");

        // The next run of level 1 (a new session on the same save) climbs past the steps unheld.
        EnterLevel1(save);
        Assert.True(GuideManager.GuideOver);
        Assert.True(World.RunUntil(() => Run.GameOver || Shown("_imgBg"), 10));
        Assert.False(Shown("_imgBg"));
    }

    /// <summary>Step 1 shown and tapped: the guide waits at step 2, its back step 1.</summary>
    static void PassStep1()
    {
        Assert.True(World.RunUntil(() => Shown("_txDesc"), 10), "step 1 never showed");
        Assert.Equal("点击屏幕，跳到对面的墙上", Desc);
        World.Do("click GuideManager OnClickBg");
        Assert.Equal(2, Guide.GetCurStep());
    }

    [Fact]
    public void AFailedOrAbandonedBattleSendsTheGuideBackToItsBackStep()
    {
        string save = EnterLevel1();
        PassStep1();
        World.Do("click HeroLife Die");                                  // the hero falls: no revives bought, the run is lost
        LevelWorld.WaitForScene("Lose", 15);
        Assert.Equal(1, Guide.GetCurStep());

        EnterLevel1(save);                                               // step 1 again, then the run abandoned
        PassStep1();
        World.Do("click BattleManager PauseGameWithoutParam");
        World.Do("click BattleManager GameOver");
        LevelWorld.WaitForScene("Main");
        Assert.Equal(1, Guide.GetCurStep());
    }

    [Fact]
    public void ABattleLeftDuringAStepGivesTheHubItsTimeAndItsScreenBack()
    {
        EnterLevel1();
        Assert.True(World.RunUntil(() => Shown("_txDesc"), 10), "step 1 never showed");
        World.Do("click BattleManager PauseGameWithoutParam");
        World.Do("click BattleManager GameOver");
        LevelWorld.WaitForScene("Main");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("_imgBg"));
        LevelWorld.OpenLevelMap();
    }
}
