/*
 * Drives the hero screen through World.Do commands (clicks, drags, key presses and waits) and
 * checks both the screen's labels and the state stored in PlayerData and DataMgr's hero and item
 * tables. Each test starts from Hub.Enter, opens the screen with OpenHeroScreen, and moves the
 * carousel with SwipeToNextHero before acting on the centred hero. The static helpers reach the
 * singletons directly: AddItems writes inventory through the database, Items and Level read it
 * back, and Open finds a live panel. Several checks only hold after a following wait, which gives
 * the screen's timed updates, popups and scene loads time to run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The hero screen (HeroInfo): level-up and star-up, buying, unlocking and calling heroes, the detail popup.</summary>
public class HeroTests
{
    /// <summary>
    /// Expression-bodied, so GetInstance is called on every access and the tests always read
    /// whatever instance it returns at that moment, never a copy held from an earlier test.
    /// </summary>
    static PlayerData Player => BaseAllSceneSingleton<PlayerData>.GetInstance();
    static DataMgr Data => BaseAllSceneSingleton<DataMgr>.GetInstance();

    /// <summary>From the hub to the hero screen, its carousel loaded.</summary>
    internal static void OpenHeroScreen()
    {
        World.Do("click Main OnClickBtHero");
        // RunUntil polls the condition with a limit of 10; requiring m_curItem as well as the
        // scene name keeps later steps from reading a carousel that is not built yet, and
        // asserting the result turns a timeout into a test failure.
        Assert.True(World.RunUntil(() => World.Scene == "HeroInfo" && BaseSingleSceneSingleton<HeroInfo>.GetInstance().m_curItem != null, 10));
    }

    internal static void AddItems(int itemId, int num)
    {
        // The database is opened just around the single UpdateItemNum call and closed right after;
        // callers read the count back with Items rather than assuming what num did to it.
        Data.m_db.OpenDB();
        Data.m_dbItemLib.UpdateItemNum(itemId, num);
        Data.m_db.CloseDB();
    }

    /// <summary>
    /// Reads m_dbItemLib without opening the database, unlike AddItems; if GetInfoByItemId returns
    /// null for itemId, the m_num access throws.
    /// </summary>
    internal static int Items(int itemId) => Data.m_dbItemLib.GetInfoByItemId(itemId).m_num;

    internal static T Open<T>() where T : Component
    {
        // Returns an active loaded T or null when none exists, which is how the tests prove a
        // panel has closed (Assert.Null after a wait).
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Dereferences the hero record directly, so it is only used for owned heroes; the not-owned
    /// case is checked with GetInfoByHeroId returning null instead.
    /// </summary>
    static int Level(int heroId) => Data.m_dbHeroLib.GetInfoByHeroId(heroId).m_heroLevel;

    [Fact]
    public void HeroScreenShowsTheCentredHeroSwipesToTheNextAndGoesBackToMain()
    {
        Hub.Enter();
        OpenHeroScreen();
        HeroInfo screen = BaseSingleSceneSingleton<HeroInfo>.GetInstance();
        Assert.Equal("阿火", screen.m_heroScroll.m_tfName.text);
        Assert.Equal("火   元   素 : ", screen.m_tfElementName.text);
        // 100 is the same coin cost the level-up test sees deducted on its first click.
        Assert.Equal("100", screen.m_tfCost.text);
        Assert.True(screen.m_ctUnlockInfo.activeSelf);

        // The first hero shows m_ctUnlockInfo, the next one m_ctLockInfo; swiping back with -1
        // must restore the first name, proving the carousel moves exactly one hero each way.
        SwipeToNextHero();
        Assert.Equal("阿水", screen.m_heroScroll.m_tfName.text);
        Assert.True(screen.m_ctLockInfo.activeSelf);
        SwipeToNextHero(-1);
        Assert.Equal("阿火", screen.m_heroScroll.m_tfName.text);

        World.Do("click HeroInfo OnClickBtBack");
        Assert.True(World.RunUntil(() => World.Scene == "Main", 5));
    }

    [Fact]
    public void LevelUpSpendsCoinsAndStarUpSpendsCoinsAndMaterials()
    {
        Hub.Enter();
        OpenHeroScreen();
        int hero = Player.m_curFightingHeroId;
        int coins = Player.m_coin;
        // The count is read after adding, so the later badges - 2 check does not depend on how
        // many badges the save started with.
        AddItems(200005, 2);
        int badges = Items(200005);

        World.Do("click HeroInfo OnClickLevelUp");
        // No wait follows the click: level and coins must change within the click itself. Traced:
        // coins - 100 here, then coins - 400 after the star-up, so the star-up took 300.
        Assert.Equal(2, Level(hero));
        Assert.Equal(coins - 100, Player.m_coin);

        // Level 2 is a star-up level: 300 coins and two hero badges.
        World.Do("click HeroInfo OnClickBtJinHua");
        Assert.Equal(3, Level(hero));
        Assert.Equal(coins - 400, Player.m_coin);
        Assert.Equal(badges - 2, Items(200005));
        // The carousel label must already show the new level right after the star-up click, with
        // no wait.
        Assert.Equal("LV.3/4", BaseSingleSceneSingleton<HeroInfo>.GetInstance().m_heroScroll.m_tfLevel.text);
        // A hero at level 3 unlocks the hero waiting for another's level (100003).
        World.Do("wait 1");
        Assert.True(Player.IsHeroUnlock(100003));
    }

    /// <summary>Swipes the carousel one hero on (or back, with -1).</summary>
    internal static void SwipeToNextHero(int direction = 1)
    {
        // Pressing the carousel's mouse trigger comes first so the drag that follows is taken as a
        // swipe; a drag from x 600 to 100 moves forward, the reverse moves back.
        World.Do("click HSInHeroInfo OnClickDownMouseTrigger");
        // Any positive direction counts as forward; zero or a negative value drags back.
        World.Do(direction > 0 ? "drag 600 300 100 300 10" : "drag 100 300 600 300 10");
        // The wait lets the carousel settle, so m_curItem and the labels refer to the new centred
        // hero.
        World.Do("wait 1");
    }

    [Fact]
    public void HeroBoughtForDiamondsComesAtMaxLevelAndFights()
    {
        Hub.Enter();
        OpenHeroScreen();
        SwipeToNextHero();
        HeroInfo screen = BaseSingleSceneSingleton<HeroInfo>.GetInstance();
        Assert.Equal(100002, screen.m_curItem.m_heroInfo.m_id);
        // Diamonds are set to exactly this 300 price, so a successful buy leaves 0.
        Assert.Equal("300", screen.m_tfLockCost.text);

        Player.m_diamond = 300;
        World.Do("click HeroInfo OnClickBtLockBuy");
        World.Do("wait 3");
        Assert.Equal(0, Player.m_diamond);
        // A diamond-bought hero arrives at level 5, the max shown as Lv.5/5, and becomes the
        // fighter at once.
        Assert.Equal(5, Level(100002));
        Assert.Equal(100002, Player.m_curFightingHeroId);
        HeroGetPanel got = Open<HeroGetPanel>();
        Assert.Equal("阿水", got.m_tfName.text);
        Assert.Equal("Lv.5/5", got.m_tfLevel.text);

        // Sharing the new hero pays 5 diamonds once; OK, a button of its own, stays.
        Assert.NotSame(got.m_btShare, got.m_btOk);
        Assert.True(got.m_btShare.interactable && got.m_btOk.gameObject.activeSelf);
        World.Do("click m_btShare");
        World.Do("wait 1");
        // From 0 after the purchase to 5: sharing paid its reward.
        Assert.Equal(5, Player.m_diamond);
        Assert.True(got.m_btOk.interactable);
        World.Do("click m_btOk");
        World.Do("wait 1");
        Assert.Null(Open<HeroGetPanel>());
        // After OK the screen shows m_goDesMax and hides m_ctHaveHero, the state of a hero at its
        // top level.
        Assert.True(screen.m_ctHaveHero.activeSelf == false && screen.m_goDesMax.activeSelf);
    }

    [Fact]
    public void DetailPopupShowsTheHerosSkillsAndUnlockLevels()
    {
        Hub.Enter();
        OpenHeroScreen();
        World.Do("click HeroInfo OnClickBtInfo");
        // The popup is created after the click, so the wait comes before Open can find it.
        World.Do("wait 1");
        HeroInfoPanel panel = Open<HeroInfoPanel>();
        Assert.Equal("阿火", panel.m_tfName.text);
        // Level 1 of 5 for the starting hero; the two unlock labels name levels 1 and 3.
        Assert.Equal("LV.1/5", panel.m_tfLevel.text);
        Assert.Equal("聚宝", panel.m_tfTalentDes.text);
        Assert.Equal("二段跳", panel.m_tfUnlock1.text);
        Assert.Equal("LV.1解锁", panel.m_tfUnlockDes1.text);
        Assert.Equal("替身", panel.m_tfUnlock2.text);
        Assert.Equal("LV.3解锁", panel.m_tfUnlockDes2.text);
        World.Do("click HeroInfoPanel OnClickBtClose");
        World.Do("wait 1");
        Assert.Null(Open<HeroInfoPanel>());
    }

    [Fact]
    public void HeroUnlocksByItselfOnceTheCoinsAreThereAndIsThenBoughtForItsUnlockPrice()
    {
        Hub.Enter();
        OpenHeroScreen();
        SwipeToNextHero();
        HeroInfo screen = BaseSingleSceneSingleton<HeroInfo>.GetInstance();
        Assert.False(Player.IsHeroUnlock(100002));
        // Only the disabled unlock button shows while the hero is locked.
        Assert.True(screen.m_btUnlockDisable.gameObject.activeSelf);

        Player.m_coin = 3000;
        // No click is made: setting 3000 coins and waiting is enough for the screen to unlock the
        // hero, after which the unlock-buy button and its 1000 price appear.
        World.Do("wait 1");
        Assert.True(Player.IsHeroUnlock(100002));
        Assert.True(screen.m_btUnlockBuy.gameObject.activeSelf);
        Assert.Equal("1000", screen.m_tfUnlockCost.text);

        World.Do("click HeroInfo OnClickBtUnlockBuy");
        World.Do("wait 1");
        // 3000 - 1000 = 2000. An unlock-bought hero starts at level 1, unlike the diamond buy at
        // level 5, and also becomes the fighter.
        Assert.Equal(2000, Player.m_coin);
        Assert.Equal(1, Level(100002));
        Assert.Equal(100002, Player.m_curFightingHeroId);
    }

    [Fact]
    public void ShortMaterialsOpenTheTipThatBuysThemAndShortCoinsOpenTheQuickBuy()
    {
        Hub.Enter();
        OpenHeroScreen();
        int hero = Player.m_curFightingHeroId;
        World.Do("click HeroInfo OnClickLevelUp");
        // Coins are read after the level-up, so the later equality only covers the refused
        // star-up.
        int coins = Player.m_coin;

        // Star-up to level 3 needs two hero badges; the first day's sign-in gave one.
        Assert.Equal(1, Items(200005));
        World.Do("click HeroInfo OnClickBtJinHua");
        World.Do("wait 1");
        UnEnoughTipPanel tip = Open<UnEnoughTipPanel>();
        Assert.Equal("英雄徽章 x1", tip.m_tfList.text);
        Assert.Equal("200", tip.m_tfCost.text);
        Assert.Equal(2, Level(hero));
        // The refusal changes nothing: level stays 2 and coins stay as read, while the tip lists
        // the one missing badge and a price of 200.
        Assert.Equal(coins, Player.m_coin);

        // Buying it takes diamonds; without them the diamond quick-buy opens.
        World.Do("click UnEnoughTipPanel OnClickBtBuy");
        World.Do("wait 1");
        // With 0 diamonds the tip's buy opens the quick-buy and the badge count stays 1.
        Assert.NotNull(Open<FastBuyBox>());
        Assert.Equal(1, Items(200005));
        World.Do("click FastBuyBox OnClickBtClose");
        World.Do("wait 1");
        // Exactly the tip's price of 200, so the buy leaves 0 diamonds, brings badges to 2 and
        // closes the tip.
        Player.m_diamond = 200;
        World.Do("click UnEnoughTipPanel OnClickBtBuy");
        World.Do("wait 1");
        Assert.Equal(0, Player.m_diamond);
        Assert.Equal(2, Items(200005));
        Assert.Null(Open<UnEnoughTipPanel>());

        // Now the badges are there but the coins are not.
        Player.m_coin = 299;
        World.Do("click HeroInfo OnClickBtJinHua");
        World.Do("wait 1");
        Assert.NotNull(Open<FastBuyBox>());
        Assert.Equal(2, Level(hero));
        Assert.Equal(2, Items(200005));
    }

    [Fact]
    public void BuyingWithoutTheCurrencyOpensTheQuickBuyAndLeavingWithoutAnOwnedFighterIsRefused()
    {
        Hub.Enter();
        OpenHeroScreen();
        // As the level map's hero button leaves it.
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene = "SelectLevel";
        SwipeToNextHero();
        // Swiping alone makes the centred hero the fighter, even though 100002 is not owned.
        Assert.Equal(100002, Player.m_curFightingHeroId);

        World.Do("click HeroInfo OnClickBtLockBuy");
        World.Do("wait 1");
        Assert.NotNull(Open<FastBuyBox>());
        // The failed buy creates no hero record at all.
        Assert.Null(Data.m_dbHeroLib.GetInfoByHeroId(100002));
        World.Do("click FastBuyBox OnClickBtClose");
        World.Do("wait 1");

        // The centred hero fights, and it is not owned: the way back to the level map stays shut.
        World.Do("click HeroInfo OnClickBtBack");
        // The longer wait gives a scene load time to begin, so still being on HeroInfo shows a
        // refusal and not a slow load.
        World.Do("wait 2");
        Assert.Equal("HeroInfo", World.Scene);
        Assert.NotNull(Open<MsgBox>());
    }

    [Fact]
    public void CallingAHeroOpensItsGiftBoxOrItsLobbyWhereFragmentsClaimIt()
    {
        Hub.Enter();
        // Ten of item 200006 are seeded before the screen opens; the claim in the power lobby
        // spends all of them, leaving 0.
        AddItems(200006, 10);
        OpenHeroScreen();
        // The gift hero's call opens its gift box.
        for (int i = 0; i < 2; i++) SwipeToNextHero(-1);
        Assert.Equal(100007, BaseSingleSceneSingleton<HeroInfo>.GetInstance().m_curItem.m_heroInfo.m_id);
        World.Do("click HeroInfo OnClickBtCall");
        World.Do("wait 1");
        // The gift box opened for hero 100007 carries info id 6.
        Assert.Equal(6, Open<GiftBox>().m_info.m_id);
        World.Do("click GiftBox OnClickBtClose");
        World.Do("wait 1");

        // The clip hero's call leads to the power lobby.
        SwipeToNextHero(-1);
        Assert.Equal(100006, BaseSingleSceneSingleton<HeroInfo>.GetInstance().m_curItem.m_heroInfo.m_id);
        Assert.True(BaseSingleSceneSingleton<HeroInfo>.GetInstance().m_btHeroCall.gameObject.activeSelf);

        World.Do("click HeroInfo OnClickBtCall");
        // Calling hero 100006 loads the BattlePower scene, where NeedBar's get button claims it.
        Assert.True(World.RunUntil(() => World.Scene == "BattlePower", 5));
        World.Do("wait 1");
        World.Do("click NeedBar OnClickBtGet");
        DBSingleHero hero = Data.m_dbHeroLib.GetInfoByHeroId(100006);
        // A hero claimed this way starts at level 5 and has m_upStarNum set to HeroGetType.CLIP as
        // an int.
        Assert.Equal(5, hero.m_heroLevel);
        Assert.Equal((int)HeroGetType.CLIP, hero.m_upStarNum);
        Assert.Equal(0, Items(200006));
    }
}
