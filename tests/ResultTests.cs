using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static LevelWorld;
using static Hub;

/// <summary>Issue 14: the result scenes after a battle and the level progress they show.</summary>
public class ResultTests
{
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
        // Levels are played from the map.
        OpenLevelMap();
        WinLevel(1, 1200, 150);
        Assert.Equal("two", StarAnimation());
        Assert.Equal(1550, Player.m_coin);
        Assert.Equal(2, PointRow(1).m_curStar);
        Assert.Equal(1200f, PointRow(1).m_curScore);
        Assert.Contains(new List<string> { "1", "2", "1200", "900001" }, Rows("point", "pointId", "curStar", "curScore", "mapId"));
        Assert.Equal(910002, Player.m_curPointId);

        // The count-up ends on the totals, then the buttons come.
        Do("wait 3");
        Win win = BaseSingleSceneSingleton<Win>.GetInstance();
        Assert.Equal("1200", win.Score.text);
        Assert.Equal("150", win.Coin.text);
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

    // F01: Next opens the next level's ready panel; the detail popup.
    [Fact]
    public void NextGoesToTheNextLevelsReadyPanel()
    {
        Start();
        // Levels are played from the map.
        OpenLevelMap();
        WinLevel(1, 600);
        Assert.Equal("one", StarAnimation());
        Do("click Win ShowDetail");
        Do("wait 1");
        DetailPanel detail = Find<DetailPanel>();
        Assert.Equal("600", detail.distanceScore.text);
        Assert.Equal("600", detail.totalScore.text);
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
        WinLevel(1, 700);
        Assert.Equal(1, PointRow(1).m_curStar);
        WinLevel(1, 1600);
        Assert.Equal(3, PointRow(1).m_curStar);
        Assert.Equal(1600f, PointRow(1).m_curScore);
        Assert.Equal(910002, Player.m_curPointId);

        WinLevel(2, 1100);
        WinLevel(2, 200);
        Assert.Equal("empty", StarAnimation());
        Assert.Equal(2, PointRow(2).m_curStar);
        Assert.Equal(1100f, PointRow(2).m_curScore);
        Assert.Contains(new List<string> { "2", "2", "1100" }, Rows("point", "pointId", "curStar", "curScore"));
        Assert.Equal(910003, Player.m_curPointId);
    }

    // G04: the modes open at their configured levels.
    [Fact]
    public void ModesUnlockAtTheirConfiguredLevels()
    {
        Start();
        WinLevel(1, 600);
        Assert.Equal(0, Player.GetDataInt("unlockForBoss"));
        WinLevel(2, 600);
        Assert.Equal(1, Player.GetDataInt("unlockForBoss"));
        Assert.Equal(1, Player.m_battleBossCurInfoId);
        Assert.Equal(0, Player.GetDataInt("unlockForLimit"));
        WinLevel(3, 600);
        Assert.Equal(1, Player.GetDataInt("unlockForLimit"));
        Assert.Equal(910004, Player.m_curPointId);
    }

    // F02
    [Fact]
    public void LosingKeepsTheLevelLockedAndAgainReopensItsReadyPanel()
    {
        Start();
        // Levels are played from the map.
        OpenLevelMap();
        WinLevel(1, 600);
        LoseLevel(2, 300);
        Assert.Null(PointRow(2));
        Assert.Equal(910002, Player.m_curPointId);
        Assert.Equal(1400, Player.m_coin);
        Do("click Lose OnClickAgain");
        WaitForScene("SelectLevel");
        Do("wait 2");
        Assert.NotNull(Find<FightReadyPanel>());
        Assert.Equal(2, Player.m_curClickPointName);
        Assert.False(Point(3).m_button.interactable);

        LoseLevel(2, 300);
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
        FinishedRun(BattleModel.BATTLE_LIMIT, 400, 0);
        SceneManager.LoadSceneAsync("Lose");
        WaitForScene("Lose");
        Assert.Equal(400, Player.m_bestScoreLimite);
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
            Assert.Equal(BattleData.GetInstance().damg.ToString(), end.jiesuan1.text);
            Assert.Equal((20 - (int)Player.m_battleBossCurBlood).ToString(), end.jiesuan3.text);   // the blood taken off so far
            Assert.Equal(coins + BattleData.GetInstance().GetTotalCoinWithRatio(), Player.m_coin);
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
        FinishedRun(BattleModel.BATTLE_ENDLESS, 5000, 40, 321);
        SceneMgr.GetInstance().LoadScene("EndEndless", true);
        WaitForScene("EndEndless", 10);
        Do("wait 1");
        Assert.Equal(5000f, Player.m_bestScoreEndless);
        Assert.Equal(321f, Player.m_bestDisEndless);
        Assert.Equal("5000", BaseSingleSceneSingleton<EndEndless>.GetInstance().jiesuan4.text);
        Assert.Equal(1440, Player.m_coin);
        Do("click EndEndless OnclickShare", "wait 1");
        Assert.True(Player.m_isShareSuccessful);

        Do("click EndEndless NextLevel");
        WaitForScene("Main", 10);
        FinishedRun(BattleModel.BATTLE_ENDLESS, 3000, 0, 500);
        SceneMgr.GetInstance().LoadScene("EndEndless", true);
        WaitForScene("EndEndless", 10);
        Do("wait 1");
        Assert.Equal(5000f, Player.m_bestScoreEndless);
        Assert.Equal(500f, Player.m_bestDisEndless);
        Assert.Equal("5000", BaseSingleSceneSingleton<EndEndless>.GetInstance().jiesuan4.text);
        Do("click EndEndless GotoMain");
        WaitForScene("Main", 10);
    }

    // F05
    [Fact]
    public void MaterialsFromALimitedRunAreInTheItemTable()
    {
        Start();
        Player.SetData("unlockForLimit", 1);
        Do("click Main OnClickBtLimit");
        WaitForScene("BattleLimit");
        int owned = ItemCount(200005);
        // The run picked up the material its lobby offered, twice.
        BattleData run = FinishedRun(BattleModel.BATTLE_LIMIT, 900, 60, 250);
        run.MaterialIDList.AddRange(new[] { 200005, 200005 });
        run.MaterialList.AddRange(new[] { "m200005", "m200005" });
        // The battle's win settles the limit run: each collected material into the item table.
        foreach (int id in run.MaterialIDList)
        {
            Player.AddMaterialToDB(id, 1);
        }
        SceneManager.LoadScene("EndLimite");
        WaitForScene("EndLimite");
        Do("wait 1");
        EndLimite end = BaseSingleSceneSingleton<EndLimite>.GetInstance();
        Assert.Equal("2", end.jiesuan3.text);
        Assert.Equal("250", end.jiesuan1.text);
        Assert.Equal(owned + 2, ItemCount(200005));
        Assert.Contains(new List<string> { "200005", (owned + 2).ToString() }, Rows("item", "itemId", "num"));
        Assert.Equal(RewardState.Getted, Data.m_dbLimitRewardLib.GetInfoByRewardId(200005).m_isGet);
        Assert.Equal(1460, Player.m_coin);
        Assert.Equal(900, Player.m_bestScoreLimite);
        Do("click EndLimite NextLevel");
        WaitForScene("BattleLimit", 10);
        Do("wait 1");
        Assert.NotNull(Find<FightReadyPanel>());
    }

    // F06
    [Fact]
    public void PowerResultShowsTheRunWithoutCreditingCoinsAndGoesBackToItsLobby()
    {
        Start();
        FinishedRun(BattleModel.BATTLE_POWER, 700, 90, 180);
        SceneManager.LoadScene("EndPower");
        WaitForScene("EndPower");
        Do("wait 1");
        EndPower end = BaseSingleSceneSingleton<EndPower>.GetInstance();
        Assert.Equal("180", end.jiesuan1.text);
        Assert.Equal("90", end.jiesuan2.text);
        Assert.Equal("3", end.powerTxt.text);
        Assert.Equal(1400, Player.m_coin);
        Do("click EndPower GotoMain");
        WaitForScene("BattlePower", 10);
    }
}
