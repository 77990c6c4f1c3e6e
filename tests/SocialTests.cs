using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs D10, D12, D16: the server's announcement and share texts, the invite panel, a level's story dialogue.</summary>
public class SocialTests
{
    [Fact]
    public void TheServersBroadcastRowIsTheAnnouncementAndWhatASharesCarries()
    {
        World.StartGame();
        Newtonsoft.Json.Linq.JObject row = BmobServer.Rows("BroadMsg").Single();
        Hub.Close("SignedWeeklyPanel", "OnClickBtSure");
        AnnouncementPanel news = Assert.IsType<AnnouncementPanel>(StartWorld.OpenPanel);
        Assert.Equal((string)row["txt"], news.m_txContent.text);
        Assert.True(SDKManager.GetSDKManager().GetInfoSuccess);
        Hub.Close("AnnouncementPanel", "OnClickBtClose");

        // A drawn weapon's share carries the row's texts; the day's shares and the cooldown are the row's.
        WeaponTests.OpenLuckyBox();
        World.Do("click ThreeStarBar OnClickBtOnce");
        World.Do("wait 3");
        World.Do("click WeaponGetPanel OnClickBtShare");
        World.Do("wait 1");
        Assert.Equal(new[] { (string)row["title"], (string)row["desc"], (string)row["url"] }, new[] { WeChatShare.LastTitle, WeChatShare.LastDescription, WeChatShare.LastUrl });
        Assert.Equal((int)row["limit"] - 1, Hub.Player.GetDataInt("shareCount"));
        World.Do("click WeaponGetPanel OnClickBtShare");
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text.StartsWith("分享冷却中：00 : 04 : 5"));
    }

    static string PlotLine(string bar)
    {
        BasePlotBar plot = Hub.Panel<BasePlotBar>(bar);
        return plot != null && plot.gameObject.activeInHierarchy ? plot.m_tfContent.text : null;
    }

    [Fact]
    public void InviteStartOpensTheLevelSheetWhoseStartPlaysThePlotBeforeTheBattle()
    {
        LevelWorld.Start();
        PointData first = Hub.Player.m_mapDataList[0].m_pointDataList[0];
        // No code of the game opens the invite panel; this is the call an opener would make, with the level
        // chosen as a tap on its point chooses it.
        Hub.Player.m_curClickPointName = int.Parse(first.m_name);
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
        Assert.True(World.RunUntil(() => World.Scene == "test" && MapRoot.Instance.Inited, 10));
    }
}
