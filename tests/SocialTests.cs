using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs D11, D12, D16: the rank list, the invite panel, a level's story dialogue.</summary>
public class SocialTests
{
    [Fact]
    public void RankListShowsTheScoresReportedInThisRun()
    {
        Hub.Enter();
        // Three levels passed: PlayerData's pass record, which SDKManager reports to the levels board.
        Hub.Player.m_passLevelName = 3;
        World.Do("wait 1");
        // What the endless result's rank button does (EndEndless.OnclickRank).
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("rankListPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, RankType.ENDLESS);
        World.Do("wait 2");
        RankListPanel panel = Hub.Panel<RankListPanel>("rankListPanel");
        Assert.True(panel.m_tg[2].isOn);
        Assert.True(panel.m_range[2].gameObject.activeSelf);
        Assert.Equal("分数", panel.m_txContent[0].text);
        Assert.Equal("1", panel.m_txMyRank.text);
        Assert.Equal("0", panel.m_txMyCount.text);

        Hub.Tab("RankListPanel", 2, 0);
        RankBar mine = panel.m_content[0].GetComponentsInChildren<RankBar>().Single();
        Assert.Equal(TalkingDataGA.GetDeviceId(), mine.m_txName.text);
        Assert.Equal("3", mine.m_txCount.text);
        Assert.Equal("闯关数", panel.m_txContent[0].text);
        Assert.Equal("3", panel.m_txMyCount.text);
    }

    static string PlotLine(string bar)
    {
        BasePlotBar plot = Hub.Panel<BasePlotBar>(bar);
        return plot != null && plot.gameObject.activeInHierarchy ? plot.m_tfContent.text : null;
    }

    [Fact]
    public void InviteStartOpensTheLevelSheetWhoseStartPlaysThePlotBeforeTheBattle()
    {
        Hub.Enter();
        PointData first = Hub.Player.m_mapDataList[0].m_pointDataList[0];
        // No code of the game opens the invite panel; this is the call an opener would make.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("invitePanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, first);
        World.Do("wait 1");
        Assert.Equal(10, Hub.Panel<InvitePanel>("invitePanel").GetComponentsInChildren<InviteBar>().Length);

        World.Do("click InvitePanel OnClickBtStartGame");
        World.Do("wait 1");
        Assert.False(Hub.Showing("invitePanel"));
        Assert.Equal("第1关", Hub.Panel<LevelInfoPanel>("levelInfoPanel").m_tfIntroduce.text);

        World.Do("click LevelInfoPanel OnClickBtGameStart");
        Assert.True(World.RunUntil(() => PlotLine("plotLeftBar") == "前面就是森林了。", 2));
        Assert.Equal("Main", World.Scene);
        Assert.True(World.RunUntil(() => PlotLine("plotRightBar") == "小心脚下的障碍！", 5));
        Assert.True(World.RunUntil(() => PlotLine("plotLeftBar") == "出发吧！", 5));
        Assert.True(World.RunUntil(() => World.Scene == "test", 10));
    }
}
