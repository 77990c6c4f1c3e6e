using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static LevelWorld;
using static Hub;

/// <summary>The result scenes after a battle and the level progress they show.</summary>
public class ResultTests
{
    static BattleData Run => BattleData.GetInstance();

    /// <summary>The star animation Win plays, heard when its one cycle ends.</summary>
    static string StarAnimation()
    {
        string played = null;
        BaseSingleSceneSingleton<Win>.GetInstance().anim.state.Event += (state, track, e) => played = e.Data.name;
        Do("wait 1");
        return played;
    }

    // F01, G04
    [Fact]
    public void ClearingALevelPastItsSecondThresholdShowsTwoStarsStoresThemCreditsCoinsAndUnlocksTheNext()
    {
        Start();
        // A plain climb of level 1 takes its fruit (about 210), past 200, short of 230.
        int coins = WinLevel(1);
        int score = Run.GetTotalScoreWithRatio(), earned = Run.GetTotalCoinWithRatio();
        Assert.InRange(score, 200, 229);
        Assert.Equal("two", StarAnimation());
        Assert.Equal(coins + earned, Player.m_coin);
        Assert.Equal(2, PointRow(1).m_curStar);
        Assert.Equal(score, PointRow(1).m_curScore);
        Assert.Contains(new List<string> { "1", "2", score.ToString(), "900001" }, Rows("point", "pointId", "curStar", "curScore", "mapId"));
        Assert.Equal(910002, Player.m_curPointId);

        // The count-up ends on the totals, then the buttons come.
        Do("wait 4");
        Win win = BaseSingleSceneSingleton<Win>.GetInstance();
        Assert.Equal(score.ToString(), win.Score.text);
        Assert.Equal(earned.ToString(), win.Coin.text);
        Assert.Equal("100 m", win.Meter.text);
        Assert.True(win.btnNext.activeSelf);

        // Back to the map: two stars on level 1, level 2 open.
        Do("click Win GotoMain");
        WaitForScene("SelectLevel");
        Do("wait 2.5");
        Assert.Equal(2, Stars(Point(1)));
        Assert.True(Point(2).m_button.interactable);
        Assert.False(Point(3).m_button.interactable);
        Assert.Equal("2/30", Map.m_bottomRegion.m_tfNum.text);
    }

    // F01: Next opens the next level's ready panel.
    [Fact]
    public void NextGoesToTheNextLevelsReadyPanel()
    {
        Start();
        WinLevel(1);
        Do("click Win NextLevel");
        WaitForScene("SelectLevel");
        Do("wait 2");
        Assert.NotNull(Find<FightReadyPanel>());
        Assert.Equal(2, Player.m_curClickPointName);
    }

    // G04
    [Fact]
    public void ABetterScoreLaterRaisesTheStarsAndAWorseOneKeepsThem()
    {
        Start();
        // A plain run of level 1 (about 210) earns two stars; one whose shield breaks the stone on the other wall (30 more), three.
        WinLevel(1);
        Assert.Equal(2, PointRow(1).m_curStar);
        Player.m_diamond = 5;
        WinLevel(1, "wait 0.6", "click BattleUITxt OnClickShield", "touch 300 600");
        int best = Run.GetTotalScoreWithRatio();
        Assert.Equal(3, PointRow(1).m_curStar);
        Assert.Equal(best, PointRow(1).m_curScore);

        WinLevel(1);
        Assert.True(Run.GetTotalScoreWithRatio() < best);
        Assert.Equal("two", StarAnimation());
        Assert.Equal(3, PointRow(1).m_curStar);
        Assert.Contains(new List<string> { "1", "3", best.ToString() }, Rows("point", "pointId", "curStar", "curScore"));
        Assert.Equal(910002, Player.m_curPointId);
    }

    // G04: the modes open at their configured levels.
    [Fact]
    public void ModesUnlockAtTheirConfiguredLevels()
    {
        Start();
        WinLevel(1);
        Assert.Equal(0, Player.GetDataInt("unlockForBoss"));
        WinLevel(2);
        Assert.Equal(1, Player.GetDataInt("unlockForBoss"));
        Assert.Equal(1, Player.m_battleBossCurInfoId);
        Assert.Equal(0, Player.GetDataInt("unlockForLimit"));
        WinLevel(3);
        Assert.Equal(1, Player.GetDataInt("unlockForLimit"));
        Assert.Equal(910004, Player.m_curPointId);
    }

    // F02
    [Fact]
    public void LosingKeepsTheLevelLockedAndAgainReopensItsReadyPanel()
    {
        Start();
        WinLevel(1);
        int coins = Player.m_coin;
        LoseLevel(2);
        Assert.Null(PointRow(2));
        Assert.Equal(910002, Player.m_curPointId);
        Assert.Equal(coins, Player.m_coin);
        Do("click Lose OnClickAgain");
        WaitForScene("SelectLevel");
        Do("wait 2");
        Assert.NotNull(Find<FightReadyPanel>());
        Assert.Equal(2, Player.m_curClickPointName);
        Assert.False(Point(3).m_button.interactable);

        LoseLevel(2);
        Do("click Lose OnClickBack");
        WaitForScene("SelectLevel");
        Assert.Null(Find<FightReadyPanel>());
    }

    // F02: a lost mode run goes back to its lobby's ready panel.
    [Fact]
    public void AgainAfterALostLimitRunReopensTheLimitReadyPanel()
    {
        Start();
        Player.SetData("unlockForLimit", 1);
        BattleTests.FightFromTheLobby("Limit");
        Do("wait 1", "click HeroLife Die");
        WaitForScene("Lose", 15);
        Assert.True(Player.m_bestScoreLimite > 0);
        Assert.Equal(Run.GetTotalScoreWithRatio(), Player.m_bestScoreLimite);
        Do("click Lose OnClickAgain");
        WaitForScene("BattleLimit", 10);
        Do("wait 1");
        Assert.NotNull(Find<FightReadyPanel>());
    }

    // F03: boss runs from the lobby, each ended by the fox's strikes, until the damage dealt earns the first reward.
    [Fact]
    public void BossRunsEarnTheFirstRewardByTheirDamageAndTheResultShowsItAndTheCoins()
    {
        Start();
        Player.SetData("unlockForBoss", 1);
        MSGCenter.GetInstance().RunListener("updateBoss", null);    // the unlock rolls the first boss, as a first clear does
        Do("click Main OnClickBtBoss");
        WaitForScene("BattleBoss");
        int weapons = Data.m_dbWeaponLib.GetAllWeaponIdList().Count;
        Do("click BossModelInfoPanel OnClickBtFight", "wait 1.5");
        int runs = 0;
        while (Player.m_rewardIdListAfterBoss.Count == 0)
        {
            Assert.True(++runs <= 3, "three runs earned no boss reward");
            int coins = Player.m_coin;
            Do("click FightReadyPanel OnClickBtGameStart");
            WaitForScene("test", 10);
            Assert.True(World.RunUntil(() => World.Scene == "EndBoss", 60), "the run never ended");
            Do("wait 1");
            EndBoss end = BaseSingleSceneSingleton<EndBoss>.GetInstance();
            Assert.Equal(Run.damg.ToString(), end.jiesuan1.text);
            Assert.Equal((20 - (int)Player.m_battleBossCurBlood).ToString(), end.jiesuan3.text);   // the blood taken off so far
            Assert.Equal(coins + Run.GetTotalCoinWithRatio(), Player.m_coin);
            Do("click EndBoss NextLevel");
            WaitForScene("BattleBoss", 10);
            Do("wait 1");
        }
        Assert.True(Player.m_battleBossCurBlood <= 15);                  // the first reward's 5 damage
        Assert.Equal(new[] { 300007 }, Player.m_rewardIdListAfterBoss);
        Assert.Equal(weapons + 1, Data.m_dbWeaponLib.GetAllWeaponIdList().Count);
        Assert.Equal(RewardState.Getted, Data.m_dbBossRewardLib.m_infoList[0].m_isGet);
        Assert.Equal(RewardState.UnGet, Data.m_dbBossRewardLib.m_infoList[1].m_isGet);
        Assert.NotNull(Find<FightReadyPanel>());
        Assert.Equal((int)Player.m_battleBossCurBlood + "/20", BaseSingleSceneSingleton<BossModelInfoPanel>.GetInstance().m_tfBlood.text);
    }

    // F04
    [Fact]
    public void AnEndlessRunsBestScoreIsKeptOnlyWhenBeaten()
    {
        Start();
        Player.SetData("unlockForEndless", 1);
        int coins = Player.m_coin;
        FallInEndlessRun("wait 3");
        float best = Run.GetTotalScoreWithRatio(), meter = Run.meter;
        Assert.Equal(best, Player.m_bestScoreEndless);
        Assert.Equal(meter, Player.m_bestDisEndless);
        Assert.Equal(best.ToString(), BaseSingleSceneSingleton<EndEndless>.GetInstance().jiesuan4.text);
        Assert.Equal(coins + Run.GetTotalCoinWithRatio(), Player.m_coin);
        Do("click EndEndless OnclickShare", "wait 1");
        Assert.True(Player.m_isShareSuccessful);

        // Next: the hub with the endless ready panel, and a shorter run.
        Do("click EndEndless NextLevel");
        WaitForScene("Main", 10);
        Do("wait 1");
        Assert.NotNull(Find<FightReadyPanel>());
        FallInEndlessRun();
        Assert.True(Run.GetTotalScoreWithRatio() < best);
        Assert.Equal(best, Player.m_bestScoreEndless);
        Assert.Equal(meter, Player.m_bestDisEndless);
        Assert.Equal(best.ToString(), BaseSingleSceneSingleton<EndEndless>.GetInstance().jiesuan4.text);
        Do("click EndEndless GotoMain");
        WaitForScene("Main", 10);
    }
}
