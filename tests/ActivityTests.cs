/*
 * Drives the hub through World.Do command strings (clicks and waits) and checks the result on the
 * activity panel, the player's balances and the activity rows in the database. The helpers open
 * the activity panel, buy a diamond pack in the shop, and enter a redeem code on the panel's
 * fourth tab. Billing.AnswerPaid and BmobServer rows stand in for the payment and server answers,
 * so each fact sets them before its flow starts. Each fact begins with Hub.Enter, so no state
 * carries over from an earlier fact.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs D05-D07, D14: the activity panel, activity totals, redeem codes, the hub's red dot.</summary>
public class ActivityTests
{
    /// <summary>
    /// Waits 2 seconds for the panel to open, then asserts it shows, so a caller never gets back a
    /// panel that is still closed.
    /// </summary>
    static ActivityPanel OpenActivities()
    {
        World.Do("click Main OnClickBtActivity");
        World.Do("wait 2");
        Assert.True(Hub.Showing("activityPanel"));
        return Hub.Panel<ActivityPanel>("activityPanel");
    }

    /// <summary>
    /// Picks the DiamondBar whose name text matches pack, such as "x60", taps its buy button, and
    /// then returns to the hub so that the next click starts from Main.
    /// </summary>
    static void BuyDiamonds(string pack)
    {
        World.Do("click Main OnClickBtPlusDiamond");
        World.Do("wait 2");
        Hub.Tap(Hub.Pick<DiamondBar>(b => b.tfNm.text == pack).OnClickBtBuy);
        World.Do("click ShopPanel OnClickBtBack");
        World.Do("wait 2");
    }

    [Fact]
    public void ChargedAndSpentDiamondsFillTheActivitiesAndAFinishedOnePaysOnce()
    {
        Hub.Enter();
        // Every purchase below is answered as paid; without this, the packs would add nothing to
        // the charge total.
        Billing.AnswerPaid = true;
        BuyDiamonds("x60");
        // Activity 1 counts charged diamonds: 60 after the first pack. The hub's tip stays off
        // because 60 is short of the 100 that the bar shows as its target.
        Assert.Equal(60, Hub.ActivityAdvance(1));
        Assert.False(BaseSingleSceneSingleton<Main>.GetInstance().m_goTipActivity.activeSelf);
        BuyDiamonds("x300");
        // The x300 pack adds 330 to the total, so 60 + 330 = 390.
        Assert.Equal(390, Hub.ActivityAdvance(1));
        // Diamonds spent on coins count for the spending activity.
        World.Do("click Main OnClickBtPlusGold");
        World.Do("wait 2");
        Hub.Tap(Hub.Pick<CoinBar>(b => b.tfNm.text == "x2000").OnClickBtBuy);
        World.Do("click ShopPanel OnClickBtBack");
        World.Do("wait 2");
        // The x2000 coin pack costs 20 diamonds, which count for activity 2. The hub's tip turns
        // on because activity 1 has now passed its target.
        Assert.Equal(20, Hub.ActivityAdvance(2));
        Assert.True(BaseSingleSceneSingleton<Main>.GetInstance().m_goTipActivity.activeSelf);

        ActivityPanel panel = OpenActivities();
        Assert.True(panel.m_tgMark[0].gameObject.activeSelf);
        Assert.False(panel.m_tgMark[1].gameObject.activeSelf);
        ActivityBar charge = panel.m_content[0].GetComponentInChildren<ActivityBar>();
        // The progress is shown capped at its target (100/100), even though the total is 390.
        Assert.Equal("累计充值100钻石(100/100)", charge.m_txDesc.text);
        Assert.True(charge.m_btGet.gameObject.activeSelf);
        int coins = Hub.Player.m_coin;
        Hub.Tap(charge.OnClickBtGet);
        Assert.Equal(coins + 1000, Hub.Player.m_coin);
        Assert.True(Hub.Showing("rewardBox"));
        World.Do("click RewardBox OnClickBtSure");
        World.Do("wait 1");

        // The panel is opened again to read fresh state. The claimed bar shows m_isGet instead of
        // Get, and both the tab's mark and the hub's tip clear. The coin total shows that the
        // reward was paid only once.
        panel = OpenActivities();
        charge = panel.m_content[0].GetComponentInChildren<ActivityBar>();
        Assert.False(charge.m_btGet.gameObject.activeSelf);
        Assert.True(charge.m_isGet.gameObject.activeSelf);
        Assert.False(panel.m_tgMark[0].gameObject.activeSelf);
        Assert.False(BaseSingleSceneSingleton<Main>.GetInstance().m_goTipActivity.activeSelf);
        Assert.Equal(coins + 1000, Hub.Player.m_coin);

        // The unfinished spending activity's Go leads to the shop's material tab.
        Hub.Tab(1);
        Hub.Tap(panel.m_content[1].GetComponentInChildren<ActivityBar>().OnClickBtGo);
        World.Do("wait 1");
        Assert.True(Hub.Showing("shopPanel"));
        Assert.True(Hub.Panel<ShopPanel>("shopPanel").m_material.gameObject.activeSelf);
    }

    [Fact]
    public void AnEndlessRunCountsInTheDaysHeroDistanceTask()
    {
        Hub.Enter();
        Hub.Player.SetData("unlockForEndless", 1);
        // The week's tasks as if they began today: the game's clock is the machine's.
        foreach (SingleActivityInfo info in Hub.Config.libActivityInfo.m_infoList.Where(i => i.m_activityType == ActivityType.HERO_MODEL_DISTANCE))
        {
            // The fields are private instance fields, so reflection needs NonPublic | Instance to
            // set them.
            typeof(SingleActivityInfo).GetField("_starTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, System.DateTime.Today);
            typeof(SingleActivityInfo).GetField("_endTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, System.DateTime.Today.AddDays(7));
        }
        ActivityPanel panel = OpenActivities();
        Hub.Tab(2);
        // One task a day: only today's Go is live.
        ActivityBar[] bars = panel.m_content[2].GetComponentsInChildren<ActivityBar>();
        // FindIndex gives -1 when no bar's Go is interactable, and the next assert catches that
        // case.
        int today = System.Array.FindIndex(bars, b => b.m_btGo.interactable);
        Assert.True(today >= 0, "no task runs today");
        // Go picks the task's hero first, then leads to the endless ready panel.
        Hub.Tap(bars[today].OnClickBtGo);
        Assert.Equal(100001, Hub.Player.m_curFightingHeroId);
        Hub.Tap(bars[today].OnClickBtGo);
        World.Do("wait 1");
        Assert.Equal("", World.Do("click FightReadyPanel OnClickBtGameStart"));
        Assert.True(World.RunUntil(() => World.Scene == "test" && BattleData.GetInstance().hero != null && MapRoot.Instance.Inited, 10));
        World.Do("wait 0.6");
        BattleTests.DieOnTheLeftWall();
        int meter = (int)BattleData.GetInstance().meter;
        Assert.True(meter > 0);
        // The rows are indexed like the bars. The sum check shows that only today's row advanced.
        var rows = Hub.Data.m_dbActivityLib.GetDBListByType(ActivityType.HERO_MODEL_DISTANCE);
        Assert.Equal(meter, rows[today].m_advance);
        Assert.Equal(meter, rows.Sum(r => r.m_advance));
        // A shorter run of the same hero later that day, as the battle reports it, keeps the longer one.
        MSGCenter.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.HERO_MODEL_DISTANCE, 1, 100001, BattleModel.BATTLE_ENDLESS));
        World.Do("wait 0.1");
        Assert.Equal(meter, rows[today].m_advance);
    }

    static void Redeem(string code)
    {
        OpenActivities();
        Hub.Tab(4);
        // The code is written straight into the input field, bypassing any typing, before Exchange
        // is clicked.
        Hub.Panel<ActivityPanel>("activityPanel").m_redeemCode.m_tfCode.text = code;
        World.Do("click RedeemCode OnClickBtExchange");
        World.Do("wait 2");
    }

    [Fact]
    public void RedeemCodeWorksOnce()
    {
        Hub.Enter();
        // The row's key is upper case, but the code is entered in lower case; the assertions that
        // follow expect it to match anyway.
        BmobServer.AddRow("CDKeys", new { key = "ABC123", content = "4|5:0|0:100|10" });
        int coins = Hub.Player.m_coin;
        Redeem("abc123");
        Assert.Equal("兑换成功", Hub.Panel<RewardBox>("rewardBox").m_title.text);
        Assert.Equal(coins + 100, Hub.Player.m_coin);
        Assert.Equal(10, Hub.Player.m_diamond);
        // Redeeming deletes the server row, which is why the second attempt fails.
        Assert.Empty(BmobServer.Rows("CDKeys"));
        World.Do("click RewardBox OnClickBtSure");
        World.Do("wait 1");

        Redeem("ABC123");
        Assert.True(Hub.FlyTipSays("无效的兑换码！"));
        Assert.False(Hub.Showing("rewardBox"));
        Assert.Equal(coins + 100, Hub.Player.m_coin);
        Assert.Equal(10, Hub.Player.m_diamond);
    }
}
