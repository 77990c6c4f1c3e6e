using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The way the tests reach the game: the hub with the day's sign-in and the announcement closed, the typed commands,
/// the player's data, panels by their UIMgr key, bars picked by what they show.
/// </summary>
static class Hub
{
    /// <summary>A fresh save (or the one given) through the start screen to Main, where the 7-day sign-in and the announcement are closed.</summary>
    public static string Enter(string save = null)
    {
        save = World.StartGame(save);
        Close("SignedWeeklyPanel", "OnClickBtSure");
        Close("AnnouncementPanel", "OnClickBtClose");
        return save;
    }

    /// <summary>Clicks the panel's close button when it is the open panel, then lets it go.</summary>
    public static void Close(string panel, string method)
    {
        if (StartWorld.OpenPanel != null && StartWorld.OpenPanel.GetType().Name == panel) Do("click " + panel + " " + method, "wait 1");
    }

    /// <summary>Typed commands that must all be understood and run without a failure.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", World.Do(command));
    }

    public static PlayerData Player
    {
        get { return BaseAllSceneSingleton<PlayerData>.GetInstance(); }
    }

    public static DataMgr Data
    {
        get { return BaseAllSceneSingleton<DataMgr>.GetInstance(); }
    }

    public static ConfigParse Config
    {
        get { return ConfigMgr.GetInstance().m_configParse; }
    }

    public static T Panel<T>(string key) where T : BaseUI
    {
        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<T>(key);
    }

    /// <summary>A tap on tab toggle `to` of a panel: its group turns the other tab off, the toggles' listeners call OnClickTag.</summary>
    public static void Tab(int to)
    {
        Press("m_tg[" + to + "]");
    }

    /// <summary>A tap on the button or toggle at that object path (as the Player's click without a method), then a second of frames.</summary>
    public static void Press(string path)
    {
        Do("click " + path, "wait 1");
    }

    /// <summary>The active object of type T the condition picks (a bar of a list, the gift of the gift list).</summary>
    public static T Pick<T>(Func<T, bool> condition) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).Single(condition);
    }

    /// <summary>What a tap on the button does: its OnClick handler, then a second of frames.</summary>
    public static void Tap(Action onClick)
    {
        onClick();
        World.Do("wait 1");
    }

    public static bool Showing(string key)
    {
        BaseUI ui = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<BaseUI>(key);
        return ui != null && ui.gameObject.activeInHierarchy;
    }

    public static bool FlyTipSays(string text)
    {
        return UnityEngine.Object.FindObjectsOfType<FlyTip>().Any(t => t.GetComponentsInChildren<Text>().Any(x => x.text == text));
    }

    public static int ToolCount(int toolId)
    {
        return Data.m_dbToolLib.GetInfoByToolId(toolId).m_num;
    }

    public static int ActivityAdvance(int id)
    {
        return Data.m_dbActivityLib.GetDBById(id).m_advance;
    }

    public static DBSingleMission Mission(MissionTable table, int id)
    {
        return Data.m_dbMissionLib.GetInfoById(table, id);
    }
}

/// <summary>Jobs C01-C08, H01, H02: the shop, the quick-buy box, the gift box and list, time-limited gifts, payments.</summary>
public class ShopTests
{
    static void OpenShop(string plusButton)
    {
        World.Do("click Main " + plusButton);
        World.Do("wait 2");
        Assert.True(Hub.Showing("shopPanel"));
    }

    [Fact]
    public void ShopOpensOnTheTabOfItsPlusButtonAndSwitchesTabs()
    {
        Hub.Enter();
        OpenShop("OnClickBtPlusGold");
        ShopPanel shop = Hub.Panel<ShopPanel>("shopPanel");
        Assert.True(shop.m_coin.gameObject.activeSelf);
        Assert.False(shop.m_diamond.gameObject.activeSelf);
        Assert.Equal(new[] { "x2000", "x10000" }, shop.m_coin.GetComponentsInChildren<CoinBar>().Select(b => b.tfNm.text));

        Hub.Tab(1);
        Assert.True(shop.m_diamond.gameObject.activeSelf);
        Assert.False(shop.m_coin.gameObject.activeSelf);
        Assert.False(shop.m_tg[1].interactable);
        Assert.Equal(new[] { "￥6", "￥30" }, shop.m_diamond.GetComponentsInChildren<DiamondBar>().Select(b => b.tfPrice.text));

        World.Do("click ShopPanel OnClickBtBack");
        World.Do("wait 2");
        Assert.False(Hub.Showing("shopPanel"));
    }

    [Fact]
    public void CoinsStaminaAndMaterialsAreBoughtWithTheCurrencyThePlayerHas()
    {
        Hub.Enter();
        PlayerData player = Hub.Player;
        player.m_diamond = 100;
        int coins = player.m_coin, power = player.m_power;
        OpenShop("OnClickBtPlusGold");

        Hub.Tap(Hub.Pick<CoinBar>(b => b.tfNm.text == "x2000").OnClickBtBuy);
        Assert.Equal(coins + 2000, player.m_coin);
        Assert.Equal(80, player.m_diamond);

        Hub.Tab(3);
        Hub.Tap(Hub.Pick<PowerBar>(b => b.tfNm.text == "x10").OnClickBtBuy);
        Assert.Equal(power + 10, player.m_power);
        Assert.Equal(70, player.m_diamond);

        Hub.Tab(4);
        MaterialItemBar material = Hub.Pick<MaterialItemBar>(b => b.m_tfName.text == ConfigMgr.GetInstance().m_configParse.libItemInfo.GetInfoByID(200001).m_name);
        Assert.Equal("public_icon_coin(Clone)", material.m_costIcon.GetChild(0).name);   // priced in coins, shown so
        int owned = Hub.Data.m_dbItemLib.GetInfoByItemId(200001).m_num;
        Hub.Tap(material.OnClickBtBuy);
        Assert.Equal(owned + 1, Hub.Data.m_dbItemLib.GetInfoByItemId(200001).m_num);
        Assert.Equal("当前拥有：" + (owned + 1), material.m_curNum.text);
        Assert.Equal(coins + 2000 - 200, player.m_coin);
    }

    [Fact]
    public void BuyingWithTooFewDiamondsOpensTheQuickBuyBoxWithTheBestPack()
    {
        Hub.Enter();
        int coins = Hub.Player.m_coin;
        OpenShop("OnClickBtPlusGold");
        Hub.Tap(Hub.Pick<CoinBar>(b => b.tfNm.text == "x2000").OnClickBtBuy);
        Assert.Equal(coins, Hub.Player.m_coin);
        Assert.Equal(0, Hub.Player.m_diamond);
        FastBuyBox box = Hub.Panel<FastBuyBox>("fastBuyBox");
        Assert.True(Hub.Showing("fastBuyBox"));
        Assert.Equal("60", box.m_txNum.text);
        Assert.Equal("￥ 6", box.m_txPrice.text);

        World.Do("click FastBuyBox OnClickBtClose");
        World.Do("wait 1");
        Assert.False(Hub.Showing("fastBuyBox"));
    }

    [Fact]
    public void QuickBuyBoxSellsStaminaForDiamondsAndTellsTheWaitingPanel()
    {
        Hub.Enter();
        Hub.Player.m_diamond = 15;
        int power = Hub.Player.m_power;
        bool told = false;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("msgBuySuccessful", data => told = true);
        // What the ready panel does when the stamina is short (FightReadyPanel, which retries on msgBuySuccessful).
        FastBuyBox.Create("Prefab/shop/", ConfigMgr.GetInstance().m_configParse.libShopInfo.getBestPower(), "fastBuyBox");
        World.Do("wait 1");
        World.Do("click FastBuyBox OnClickBtBuy");
        World.Do("wait 1");
        Assert.Equal(power + 10, Hub.Player.m_power);
        Assert.Equal(5, Hub.Player.m_diamond);
        Assert.True(told);
        Assert.False(Hub.Showing("fastBuyBox"));
    }

    static void BuySixtyDiamonds()
    {
        OpenShop("OnClickBtPlusDiamond");
        Hub.Tap(Hub.Pick<DiamondBar>(b => b.tfNm.text == "x60").OnClickBtBuy);
    }

    [Fact]
    public void PaidDiamondPackAdvancesDiamondsTheChargeActivityAndTheChargeMission()
    {
        Hub.Enter();
        Billing.AnswerPaid = true;
        BuySixtyDiamonds();
        Assert.Equal(60, Hub.Player.m_diamond);
        Assert.Equal("105", Billing.LastPayId);
        Assert.Equal(60, Hub.ActivityAdvance(1));
        Assert.Equal(60, Hub.Mission(MissionTable.DAY, 3).m_advance);
        Assert.True(Hub.FlyTipSays("购买成功！"));
    }

    [Fact]
    public void MoneyPurchaseAnswersUnpaidAndGrantsNothing()
    {
        Hub.Enter();
        BuySixtyDiamonds();
        Assert.Equal("105", Billing.LastPayId);
        Assert.Equal(0, Hub.Player.m_diamond);
        Assert.Equal(0, Hub.ActivityAdvance(1));
        Assert.Equal(0, Hub.Mission(MissionTable.DAY, 3).m_advance);
        Assert.True(Hub.FlyTipSays("购买失败！"));
    }

    static GiftBox OpenGiftFromShop(string title)
    {
        OpenShop("OnClickBtPlusDiamond");
        Hub.Tab(0);
        Hub.Tap(Hub.Pick<GiftBar>(b => b.m_txTitle.text == title).OnClickBtOpen);
        World.Do("wait 1");
        Assert.True(Hub.Showing("giftBox"));
        return Hub.Panel<GiftBox>("giftBox");
    }

    [Fact]
    public void DiamondPricedGiftGrantsEachOfItsRewards()
    {
        Hub.Enter();
        PlayerData player = Hub.Player;
        player.m_diamond = 80;
        int coins = player.m_coin, power = player.m_power, tools = Hub.ToolCount(500001);
        GiftBox box = OpenGiftFromShop("钻石礼包");
        // Package level 1 (the default price level): the heart-price buy button and the white price.
        Assert.True(box.m_btBuy.gameObject.activeSelf);
        Assert.False(box.m_btGet.gameObject.activeSelf);
        Assert.True(box.m_pic.GetComponentInChildren<GiftPicture>().m_priceWhite.gameObject.activeSelf);

        Hub.Tap(box.OnClickBtBuy);
        Assert.Equal(30, player.m_diamond);
        Assert.Equal(coins + 1000, player.m_coin);
        Assert.Equal(power + 5, player.m_power);
        Assert.Equal(tools + 2, Hub.ToolCount(500001));
        Assert.False(Hub.Showing("giftBox"));
    }

    [Fact]
    public void GiftAtPriceLevelThreeOffersTheMoneyButtonAndTheBlackPrice()
    {
        Hub.Enter();
        // The billing SDK's price levels (stubs/Billing/PriceLevels.txt) put gift 2's package (7) at level 3.
        GiftBox box = OpenGiftFromShop("特惠礼包");
        Assert.False(box.m_btBuy.gameObject.activeSelf);
        Assert.True(box.m_btGet.gameObject.activeSelf);
        GiftPicture picture = box.m_pic.GetComponentInChildren<GiftPicture>();
        Assert.True(picture.m_priceBlack.gameObject.activeSelf);
        Assert.False(picture.m_priceWhite.gameObject.activeSelf);
    }

    /// <summary>A tap on the n-th gift of the list.</summary>
    static void SelectGift(int n)
    {
        Hub.Press("m_gift(Clone)#" + n + "/m_tgGift");
    }

    [Fact]
    public void GiftListBuysTheChosenGiftWithMoney()
    {
        Hub.Enter();
        Billing.AnswerPaid = true;
        PlayerData player = Hub.Player;
        int coins = player.m_coin, tools = Hub.ToolCount(500002);
        World.Do("click Main OnClickBtGift");
        World.Do("wait 2");
        GiftPanel panel = Hub.Panel<GiftPanel>("giftPanel");
        Assert.Equal(ConfigMgr.GetInstance().m_configParse.libGiftInfo.m_infoList.Count, panel.m_content.GetComponentsInChildren<Gift>().Length);

        // The first gift is picked as the list opens; the player picks the second, then the first again.
        SelectGift(2);
        SelectGift(1);
        Assert.Equal(new[] { true, false }, panel.m_content.GetComponentsInChildren<Gift>().Take(2).Select(g => g.m_imgCheckOn.gameObject.activeSelf));
        Hub.Tap(panel.OnClickBtBuy);
        Assert.Equal("1", Billing.LastPayId);
        Assert.Equal(coins + 2000, player.m_coin);
        Assert.Equal(50, player.m_diamond);
        Assert.Equal(tools + 2, Hub.ToolCount(500002));
        Assert.True(BaseAllSceneSingleton<GiftMgr>.GetInstance().IsOneTimeGiftSold(1));
    }

    [Fact]
    public void OneTimeGiftCannotBeBoughtTwice()
    {
        string save = Hub.Enter();
        Billing.AnswerPaid = true;
        World.Do("click Main OnClickBtGift");
        World.Do("wait 2");
        GiftPanel panel = Hub.Panel<GiftPanel>("giftPanel");
        Hub.Tap(panel.OnClickBtBuy);
        SelectGift(1);
        Assert.False(panel.m_btBuy.interactable);
        // A gift that may be bought again keeps its button.
        SelectGift(2);
        Assert.True(panel.m_btBuy.interactable);

        // The next session's gift box offers it with both buttons disabled.
        Hub.Enter(save);
        GiftBox box = OpenGiftFromShop("新手礼包");
        Assert.False(box.m_btBuy.interactable);
        Assert.False(box.m_btGet.interactable);
    }

    /// <summary>What the end-of-level offer posts when the player dismisses it (EndBuyPop.OnclickClose).</summary>
    static void ActivateTimeLimitedGift()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("activeTimeLimitedGift", 5);
        World.Do("wait 1");
        Assert.True(BaseAllSceneSingleton<GiftMgr>.GetInstance().IsTimeLimitedGiftActived());
    }

    /// <summary>The gift titles the shop's gift tab shows.</summary>
    static string[] ShopGifts()
    {
        return Hub.Panel<ShopPanel>("shopPanel").m_gift.GetComponentsInChildren<Text>().Where(t => t.name == "m_txTitle").Select(t => t.text).ToArray();
    }

    [Fact]
    public void TimeLimitedGiftIsOfferedFirstWithItsCountdownAndLeavesTheListWhenBought()
    {
        Hub.Enter();
        Billing.AnswerPaid = true;
        // Dismissed twice, it is offered once.
        ActivateTimeLimitedGift();
        ActivateTimeLimitedGift();
        GiftBox box = OpenGiftFromShop("限时礼包");
        Assert.Equal("限时礼包", ShopGifts()[0]);
        Assert.Single(ShopGifts(), g => g == "限时礼包");
        Assert.StartsWith("00:29:", box.m_time.text);
        Hub.Tap(box.OnClickBtBuy);
        World.Do("wait 1");
        Assert.Equal("5", Billing.LastPayId);
        Assert.Equal(100, Hub.Player.m_diamond);
        Assert.False(BaseAllSceneSingleton<GiftMgr>.GetInstance().IsTimeLimitedGiftActived());
        Assert.DoesNotContain("限时礼包", ShopGifts());
    }

    [Fact]
    public void TimeLimitedGiftDisappearsAfterItsTime()
    {
        string save = Hub.Enter();
        ActivateTimeLimitedGift();

        // The player comes back after the gift's 1800 seconds.
        DateTime started = DateTime.Now.AddSeconds(-1801);
        Hub.Data.m_db.OpenDB();
        Hub.Data.m_db.SQLUpdateInto("gift", new[] { "startTime" }, new[] { "\"" + started + "\"" }, "id", "5");
        Hub.Data.m_db.CloseDB();
        Hub.Enter(save);
        World.Do("wait 1");
        Assert.False(BaseAllSceneSingleton<GiftMgr>.GetInstance().IsTimeLimitedGiftActived());
        Assert.Null(Hub.Data.m_dbGiftLib.GetDBById(5));
        OpenShop("OnClickBtPlusDiamond");
        Hub.Tab(0);
        Assert.DoesNotContain("限时礼包", ShopGifts());
    }
}
