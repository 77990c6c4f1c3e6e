using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs D01-D04: the mission panel, main and daily missions with their activity chests, progress counting.</summary>
public class MissionTests
{
    /// <summary>Levels 1-3 won from the map as the game ends them (LevelWorld.WinLevel), then the map's way back to the hub.</summary>
    static void WinThreeLevels()
    {
        for (int level = 1; level <= 3; level++) LevelWorld.WinLevel(level);
        Hub.Do("click Win GotoMain");
        LevelWorld.WaitForScene("SelectLevel");
        Hub.Do("click SelectLevel OnClickBtBack");
        LevelWorld.WaitForScene("Main", 10);
    }

    static MissionPanel OpenMissions()
    {
        World.Do("click Main OnClickBtMission");
        World.Do("wait 2");
        Assert.True(Hub.Showing("missionPanel"));
        return Hub.Panel<MissionPanel>("missionPanel");
    }

    static void CloseRewardBox()
    {
        Assert.True(Hub.Showing("rewardBox"));
        World.Do("click RewardBox OnClickBtSure");
        World.Do("wait 1");
    }

    [Fact]
    public void WinningLevelsAdvancesTheMainMissionWhichPaysOnceWhenClaimed()
    {
        LevelWorld.Start();
        WinThreeLevels();
        Assert.Equal(3, Hub.Mission(MissionTable.MAIN, 1).m_advance);
        Assert.Equal(3, Hub.Mission(MissionTable.MAIN, 2).m_advance);

        MissionPanel panel = OpenMissions();
        Assert.True(panel.m_main.gameObject.activeSelf);
        Assert.True(panel.m_mainMark.gameObject.activeSelf);
        Assert.Equal("当前进度：3/3", panel.m_main.m_txRate.text);
        Assert.True(panel.m_main.m_btReward.gameObject.activeSelf);
        Assert.False(panel.m_main.m_btGo.gameObject.activeSelf);
        // One icon for each of its two rewards.
        Assert.Equal(new[] { 1, 1, 0 }, panel.m_main.showBar.m_ctList.Take(3).Select(c => c.childCount));
        // The coins' slot twice the material's, however often the bar has been refreshed.
        float[] scales = panel.m_main.showBar.m_ctList.Take(2).Select(c => c.localScale.x).OrderBy(x => x).ToArray();
        Assert.Equal(2 * scales[0], scales[1]);

        int coins = Hub.Player.m_coin, material = Hub.Data.m_dbItemLib.GetInfoByItemId(200001).m_num;
        Hub.Tap(panel.m_main.OnClickBtReward);
        Assert.Equal(coins + 500, Hub.Player.m_coin);
        Assert.Equal(material + 1, Hub.Data.m_dbItemLib.GetInfoByItemId(200001).m_num);
        Assert.True(Hub.Mission(MissionTable.MAIN, 1).m_isGet);
        CloseRewardBox();

        // The claimed mission is gone from the panel: the next one is offered, not yet finished, with Go only.
        panel = OpenMissions();
        Assert.Equal("小有成就", panel.m_main.m_txName.text);
        Assert.Equal("当前进度：3/6", panel.m_main.m_txRate.text);
        Assert.False(panel.m_main.m_btReward.gameObject.activeSelf);
        Assert.False(panel.m_mainMark.gameObject.activeSelf);
        Assert.Equal(coins + 500, Hub.Player.m_coin);
    }

    static DayRewardBar DailyBar(string describe)
    {
        return Hub.Pick<DayRewardBar>(b => b.m_txDes.text == describe);
    }

    [Fact]
    public void WinningAndBuyingCoinsAdvanceDailyMissionsWhoseActivityOpensAChest()
    {
        LevelWorld.Start();
        Hub.Player.m_diamond = 20;
        WinThreeLevels();
        World.Do("click Main OnClickBtPlusGold");
        World.Do("wait 2");
        Hub.Tap(Hub.Pick<CoinBar>(b => b.tfNm.text == "x2000").OnClickBtBuy);
        World.Do("click ShopPanel OnClickBtBack");
        World.Do("wait 2");
        Assert.Equal(3, Hub.Mission(MissionTable.DAY, 1).m_advance);
        Assert.Equal(2000, Hub.Mission(MissionTable.DAY, 2).m_advance);

        MissionPanel panel = OpenMissions();
        Assert.True(panel.m_dayMark.gameObject.activeSelf);
        Hub.Tab(1);
        // Claimable rows come first.
        Assert.Equal(new[] { "通关3次关卡", "购买1次金币" }, panel.m_day.m_content.GetComponentsInChildren<DayRewardBar>().Take(2).Select(b => b.m_txDes.text));
        int coins = Hub.Player.m_coin, material = Hub.Data.m_dbItemLib.GetInfoByItemId(200005).m_num;
        // A row's claim is tapped on that row: the second, then the first.
        Hub.Press("m_bar(Clone)#2/m_btReward");
        CloseRewardBox();
        Assert.True(Hub.Mission(MissionTable.DAY, 2).m_isGet);
        panel = OpenMissions();
        Hub.Tab(1);
        Hub.Press("m_bar(Clone)#1/m_btReward");
        CloseRewardBox();
        Assert.Equal(coins + 500, Hub.Player.m_coin);
        Assert.Equal(material + 1, Hub.Data.m_dbItemLib.GetInfoByItemId(200005).m_num);

        panel = OpenMissions();
        Hub.Tab(1);
        Assert.Equal("30", panel.m_day.m_txActivity.text);
        DayRewardBar claimed = DailyBar("通关3次关卡");
        Assert.False(claimed.m_btReward.gameObject.activeSelf);
        Assert.True(claimed.m_imgMark.gameObject.activeSelf);
        // The 30-point chest opens; the 60-point one only shows what it holds.
        coins = Hub.Player.m_coin;
        Hub.Press("m_btReward[1]");
        Assert.Equal("奖励内容", Hub.Panel<RewardBox>("rewardBox").m_title.text);
        CloseRewardBox();
        Assert.Equal(coins, Hub.Player.m_coin);
        panel = OpenMissions();
        Hub.Tab(1);
        Hub.Press("m_btReward[0]");
        CloseRewardBox();
        Assert.Equal(coins + 500, Hub.Player.m_coin);
        panel = OpenMissions();
        Hub.Tab(1);
        Assert.False(panel.m_day.m_btReward[0].interactable);
        Assert.True(panel.m_day.m_imgMark[0].gameObject.activeSelf);

        // An unfinished row's Go (the first now: charging) leads where it is done, to the shop's diamond tab.
        Hub.Press("m_bar(Clone)#1/m_btGo");
        World.Do("wait 1");
        Assert.False(Hub.Showing("missionPanel"));
        Assert.True(Hub.Panel<ShopPanel>("shopPanel").m_diamond.gameObject.activeSelf);
    }
}
