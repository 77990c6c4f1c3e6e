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
}
