using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs H03, H04: sharing and leaderboards through SDKManager and the SDK stand-ins (payments: ShopTests).</summary>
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
        Assert.Equal(before - 1, player.GetDataInt("shareCount"));
        player.m_isShareSuccessful = false;
        WeChat.Share();
        World.Do("wait 1");
        Assert.False(player.m_isShareSuccessful);
        Assert.Equal(before - 1, player.GetDataInt("shareCount"));
    }

    [Fact]
    public void ScoresThatChangeAreReportedAndListedByTheLeaderboard()
    {
        World.StartGame();
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_passLevelName = 7;
        World.Do("wait 1");
        List<string> pages = new List<string>();
        KTPlayLeaderboard.GlobalLeaderboard("CG_01", 0, 10, SDKManager.GetSDKManager(), page => pages.Add(page));
        World.Do("wait 1");
        KTPlayLeaderboard.KTLeaderboardPaginator board = new KTPlayLeaderboard.KTLeaderboardCallbackParams(pages.Single()).globalLeaderboardPaginator;
        KTUser mine = (KTUser)board.items[0];
        Assert.Equal("7", mine.score);
        Assert.Equal(KTPlayService.SignedInUserId, mine.gameUserId);
    }
}
