using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs D11, H03, H04: sharing, leaderboards and the rank list through SDKManager and the SDK stand-ins (payments: ShopTests).</summary>
public class SdkTests
{
    [Fact]
    public void ShareReachesTheGamesCountersAndTheCooldownRefusesASecond()
    {
        World.StartGame();
        PlayerData player = BaseAllSceneSingleton<PlayerData>.GetInstance();
        int before = player.GetDataInt("shareCount");
        WeChat.Share();
        World.Do("wait 1");
        Assert.True(player.m_isShareSuccessful);
        // A successful share uses up one from shareCount.
        Assert.Equal(before - 1, player.GetDataInt("shareCount"));
        // The flag is reset so that a refused second share shows as false.
        player.m_isShareSuccessful = false;
        WeChat.Share();
        World.Do("wait 1");
        Assert.False(player.m_isShareSuccessful);
        Assert.Equal(before - 1, player.GetDataInt("shareCount"));
    }

    [Fact]
    public void AnEndlessRunsScoreLeadsTheRankListOpenedFromItsResult()
    {
        LevelWorld.Start();
        Hub.Player.SetData("unlockForEndless", 1);
        LevelWorld.FallInEndlessRun("wait 1");
        string score = Hub.Player.m_bestScoreEndless.ToString();
        Hub.Do("click EndEndless OnclickRank", "wait 2");
        RankListPanel panel = Hub.Panel<RankListPanel>("rankListPanel");
        Assert.True(panel.m_range[2].gameObject.activeSelf);
        // Single holds because the player's own run is the board's only entry, which is also why
        // the player's rank is 1.
        RankBar row = panel.m_content[2].GetComponentsInChildren<RankBar>().Single();
        Assert.Equal(score, row.m_txCount.text);
        Assert.Equal("1", panel.m_txMyRank.text);
        Assert.Equal(score, panel.m_txMyCount.text);
        // Another tab: its board, caption and own value (the levels passed, none here).
        World.Do("click m_tg[0]");
        Assert.Equal(new[] { true, false }, new[] { panel.m_range[0].gameObject.activeSelf, panel.m_range[2].gameObject.activeSelf });
        Assert.Equal("闯关数", panel.m_txContent[0].text);
        Assert.Equal(Hub.Player.m_passLevelName.ToString(), panel.m_txMyCount.text);
        // Back closes it, with nothing logged.
        System.IO.StringWriter log = new System.IO.StringWriter();
        // The engine log is captured while Back runs.
        Engine.LogWriter = log;
        Hub.Do("click RankListPanel OnClickBtBack", "wait 1");
        Engine.LogWriter = null;
        // A destroyed Unity object compares equal to null, so this checks that the panel was
        // destroyed and not just hidden.
        Assert.True(panel == null);
        Assert.Equal("", log.ToString());
    }
}
