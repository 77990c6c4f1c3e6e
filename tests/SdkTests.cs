using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs H01, H03, H04: payments, sharing and leaderboards through SDKManager and the SDK stand-ins.</summary>
public class SdkTests
{
    static List<string> Listen(params string[] ids)
    {
        List<string> heard = new List<string>();
        foreach (string id in ids) BaseAllSceneSingleton<MSGCenter>.GetInstance().Register(id, data => heard.Add(id));
        return heard;
    }

    static void RequestDiamondPack()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", new PayData { _payType = PayType.Pay_Shop, _payId = "105" });
        World.Do("wait 1");
    }

    [Fact]
    public void DiamondPurchaseAnswersUnpaidAndGrantsNothing()
    {
        World.StartGame();
        List<string> heard = Listen("PAY_RESULT_SUCCESS", "PAY_RESULT_FAIL");
        RequestDiamondPack();
        Assert.Equal(new[] { "PAY_RESULT_FAIL" }, heard);
        Assert.Equal(0, BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PaidAnswerBringsTheDiamonds()
    {
        World.StartGame();
        Billing.AnswerPaid = true;
        List<string> heard = Listen("PAY_RESULT_SUCCESS", "PAY_RESULT_FAIL");
        RequestDiamondPack();
        Assert.Equal(new[] { "PAY_RESULT_SUCCESS" }, heard);
        Assert.Equal(60, BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond);
        Assert.Equal("105", Billing.LastPayId);
    }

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
