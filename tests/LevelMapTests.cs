/*
 * Covers the level map and what is reached from it or from the hub's mode buttons: the chapter
 * view with its points, stars and locks, chapter unlocks by coins, payment or stars, the per-level
 * popups, the ready panel's stamina, quick-equip and tool purchases, star chests, and the endless,
 * limit, boss and power lobbies. Helpers brought in with using static (Start, OpenLevelMap, Map,
 * Point, Do, Find, WaitForScene and others) give each test a fresh profile and short names for the
 * map and singletons. Many tests first build a save state, by passing levels with
 * StartWorld.PassLevel or by setting PlayerData fields and unlock flags, and only then open the
 * map so it is drawn from that state. Most end on stored outcomes such as coins, diamonds,
 * stamina, database rows or the battle model, not only on labels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelWorld;
using static Hub;

/// <summary>The level map, the level popups, chapters, the ready panel and the mode lobbies.</summary>
public class LevelMapTests
{
    // A08
    [Fact]
    public void LevelMapShowsTheCurrentChapterWithItsPointsStarsAndLocks()
    {
        Start();
        // Map is read after OpenLevelMap, so it reflects the first-login save.
        OpenLevelMap();
        Assert.Equal("第1章", Map.m_tfTitel.text);
        // 0 stars of the chapter's 30, ten points at up to three stars each, as the later 12/30
        // and 21/30 traces confirm.
        Assert.Equal("0/30", Map.m_bottomRegion.m_tfNum.text);
        Assert.Equal(10, Map.m_mapList[1].m_pointList.Count);
        Assert.True(Point(1).m_button.interactable);
        Assert.NotNull(Point(1).m_icon.GetComponentInChildren<LevelSign>());
        // Range(2, 9) yields points 2 to 10: every point after the first is locked, and all ten
        // have 0 stars.
        Assert.All(Enumerable.Range(2, 9), n => Assert.False(Point(n).m_button.interactable));
        Assert.All(Enumerable.Range(1, 10), n => Assert.Equal(0, Stars(Point(n))));
        // The next chapters wait behind, their points hidden.
        Assert.False(Map.m_mapList[2].m_ctPoint.activeSelf);
        // The chapter id is compared as a string here, while Player.m_curMapId is compared as the
        // int 900002 elsewhere.
        Assert.Equal("900002", Map.m_mapList[2].m_id);
    }

    // A08: the map's buttons.
    [Fact]
    public void LevelMapButtonsLeadToTheHubHeroesWeaponsAndGifts()
    {
        Start();
        OpenLevelMap();
        // Do takes several commands and runs them in order, here the click and then its wait.
        Do("click SelectLevel OnClickBtGift1", "wait 1");
        Assert.NotNull(UIMgr.GetInstance().GetUIByKe<GiftBox>("giftBox"));
        Do("click SelectLevel OnClickBtHero");
        WaitForScene("HeroInfo", 10);
        // Entering heroes from the map records SelectLevel as the root scene, the same value
        // HeroTests sets by hand to mimic this path.
        Assert.Equal("SelectLevel", SceneMgr.GetInstance().m_rootScene);
        // Each of these buttons leaves the map, so the helper rebuilds it before the next button.
        OpenLevelMapFromHub();
        Do("click SelectLevel OnClickBtWeapon");
        WaitForScene("WeaponSelect", 10);
        OpenLevelMapFromHub();
        Do("click SelectLevel OnClickBtBack");
        WaitForScene("Main", 10);
    }

    static void OpenLevelMapFromHub()
    {
        // Loads Main through SceneMgr rather than the UI, waits for it and one more second for the
        // hub to settle, then opens the map again.
        SceneMgr.GetInstance().LoadScene("Main");
        WaitForScene("Main", 10);
        Do("wait 1");
        OpenLevelMap();
    }

    // A08, G04: clearing a chapter's last level moves the map on to the next chapter.
    [Fact]
    public void ClearingTheLastLevelOfAChapterMovesTheMapToTheNext()
    {
        Start();
        // A save that cleared levels 1-9 at three stars, enough for chapter 2, and reached level 10.
        for (int n = 1; n <= 9; n++) StartWorld.PassLevel(n);
        Player.m_curPointId = 910010;
        WinLevel(10);
        // Winning chapter 1's last level moves both ids on, the map to 900002 and the point to
        // 910011, and sets m_canAutoMoveMap.
        Assert.Equal(900002, Player.m_curMapId);
        Assert.Equal(910011, Player.m_curPointId);
        Assert.True(Player.m_canAutoMoveMap);
        Do("click Win GotoMain");
        WaitForScene("SelectLevel");
        // The map first opens still on chapter 1; only the wait that follows lets the automatic
        // move show chapter 2.
        Assert.Equal("第1章", Map.m_tfTitel.text);
        Do("wait 5");
        Assert.Equal("第2章", Map.m_tfTitel.text);
        Assert.True(Point(11).m_button.interactable);
        Assert.False(Point(12).m_button.interactable);
        // Point 11 opens and 12 stays locked; no MapUnlock appears because 27 stars already meet
        // chapter 2's requirement.
        Assert.Null(Find<MapUnlock>());
    }

    // A08 (the chapter drawn after a drag) and A12
    [Fact]
    public void LockedChapterUnlocksForItsPriceAndIsRefusedWithoutIt()
    {
        Start();
        OpenLevelMap();
        // A drag down the screen brings the next chapter forward; it is locked (0 of 20 stars).
        Do("click SelectLevel OnClickDownMouseTrigger", "drag 300 1200 300 1100 10", "wait 3");
        Assert.Equal("第2章", Map.m_tfTitel.text);
        MapUnlock unlock = Find<MapUnlock>();
        Assert.NotNull(unlock);
        Assert.Equal("(0/20)", unlock.m_tfStarNum.text);
        Do("click MapUnlock OnClickSelf", "wait 1");
        TipUnlockChapterPanel tip = Find<TipUnlockChapterPanel>();
        // The tip shows 0 stars of the 20 needed and a coin price of 2000.
        Assert.Equal("0", tip.m_tfCurNum.text);
        Assert.Equal("20", tip.m_tfNeedNum.text);
        Assert.Equal("2000", tip.m_tfCost.text);

        // 1400 coins: refused, the quick-buy opens instead.
        Do("click TipUnlockChapterPanel OnClickBtUnlock", "wait 1");
        // 1400 is below 2000, so the coins are untouched and 900002 is not added.
        Assert.Equal(1400, Player.m_coin);
        Assert.DoesNotContain("900002", Player.m_unlockChapter);
        Assert.NotNull(UIMgr.GetInstance().GetUIByKe<FastBuyBox>("fastBuyBox"));
        Do("click FastBuyBox OnClickBtClose", "wait 1");

        Player.m_coin = 2500;
        Do("click TipUnlockChapterPanel OnClickBtUnlock", "wait 1");
        Assert.Null(Find<TipUnlockChapterPanel>());
        // 2500 - 2000 = 500; the chapter id is stored as a string in m_unlockChapter, and GameTool
        // reports the chapter unlocked.
        Assert.Equal(500, Player.m_coin);
        Assert.Contains("900002", Player.m_unlockChapter);
        Assert.True(GameTool.IsChapterUnlock(Config.libChapterInfo.GetInfoByID(900002)));
        // The MapUnlock overlay hides and the drawn map at index 1 reports unlocked.
        Assert.False(unlock.gameObject.activeSelf);
        Assert.True(Map.m_mapList[1].m_isMapUnlock);
    }

    // A12: money through the billing stand-in.
    [Fact]
    public void ChapterUnlocksForMoneyOnlyWhenThePaymentIsPaid()
    {
        Start();
        OpenLevelMap();
        // One Do call chains the drag, the settle wait, the tap on the overlay and the popup's
        // wait.
        Do("click SelectLevel OnClickDownMouseTrigger", "drag 300 1200 300 1100 10", "wait 3", "click MapUnlock OnClickSelf", "wait 1");
        Assert.Equal("¥ 6", Find<TipUnlockChapterPanel>().m_tfRMBCost.text);
        Do("click TipUnlockChapterPanel OnClickBtRmbUnlock", "wait 1");
        // The money tap sends pay id 17 to Billing; in this state the answer is unpaid, so nothing
        // is unlocked, the tip stays open and a MsgBox shows the failure text.
        Assert.Equal("17", Billing.LastPayId);
        Assert.DoesNotContain("900002", Player.m_unlockChapter);
        Assert.NotNull(Find<TipUnlockChapterPanel>());
        Assert.Equal("解锁失败！", Find<MsgBox>().m_txTip.text);
        Do("click MsgBox OnClickBtSure", "wait 1");

        // With AnswerPaid set, the same tap unlocks 900002, closes the tip and leaves the 1400
        // coins untouched.
        Billing.AnswerPaid = true;
        Do("click TipUnlockChapterPanel OnClickBtRmbUnlock", "wait 1");
        Assert.Contains("900002", Player.m_unlockChapter);
        Assert.Equal(1400, Player.m_coin);
        Assert.Null(Find<TipUnlockChapterPanel>());
        Assert.True(Map.m_mapList[1].m_isMapUnlock);
    }

    // A12: stars alone open a chapter.
    [Fact]
    public void ChapterWithEnoughStarsNeedsNoPrice()
    {
        Start();
        // A save that cleared levels 1-7 at three stars and reached level 8.
        for (int n = 1; n <= 7; n++) StartWorld.PassLevel(n);
        Player.m_curPointId = 910008;
        OpenLevelMap();
        // Seven three-star clears give 21 of 30 stars, over chapter 2's 20, so the drag reaches
        // chapter 2 with no overlay and the map already unlocked.
        Assert.Equal("21/30", Map.m_bottomRegion.m_tfNum.text);
        Do("click SelectLevel OnClickDownMouseTrigger", "drag 300 1200 300 1100 10", "wait 3");
        Assert.Equal("第2章", Map.m_tfTitel.text);
        Assert.Null(Find<MapUnlock>());
        Assert.True(Map.m_mapList[1].m_isMapUnlock);
    }

    // A09, A10
    [Fact]
    public void TappingAPointOpensItsPopupAndStartOpensTheReadyPanel()
    {
        Start();
        OpenLevelMap();
        // A locked level's button takes no tap.
        Assert.Equal("m_button is not interactable", World.Do("click point_102/m_button"));
        Do("wait 1");
        Assert.Null(Find<LevelNormalPanel>());
        Do("click point_101/m_button", "wait 1");
        LevelNormalPanel popup = Find<LevelNormalPanel>();
        Assert.Equal("第 1 关", popup.m_tfLevelNum.text);
        Assert.Equal("第1关", popup.m_tfDes.text);
        // Level 1's popup lists three score thresholds, 100, 200 and 230, and shows x1 for its
        // first listed item.
        Assert.Equal(new[] { "100", "200", "230" }, popup.m_starBar.m_tfScoreList.Select(t => t.text));
        Assert.Equal("x1", popup.m_showBar.m_tfList[0].text);
        // While the popup is open, map scrolling is off and a ScreenMask sits behind it; btBack
        // must undo both.
        Assert.False(Player.m_canScroll);
        Assert.NotNull(Find<ScreenMask>());
        Do("click btBack", "wait 0.5");
        Assert.Null(Find<LevelNormalPanel>());
        Assert.Null(Find<ScreenMask>());
        Assert.True(Player.m_canScroll);

        // Start closes the level popup, and the ready panel appears within the 1.5 wait.
        Do("click point_101/m_button", "wait 1", "click LevelNormalPanel OnClickBtStart", "wait 1.5");
        Assert.Null(Find<LevelNormalPanel>());
        FightReadyPanel ready = Find<FightReadyPanel>();
        Assert.NotNull(ready);
        // A stamina cost of 2 shows, matching the 20 to 18 drop when a level starts; backing out
        // spends nothing, so stamina stays 20.
        Assert.Equal("2", ready.m_tfPower.text);
        Assert.Equal(1, Player.m_curClickPointName);
        Do("click FightReadyPanel OnClickBtBack", "wait 1.5");
        Assert.Null(Find<FightReadyPanel>());
        Assert.True(Player.m_canScroll);
        Assert.Equal(20, Player.m_power);
    }

    // A09: the popup follows the level's kind.
    [Fact]
    public void BossAndHeroLevelsOpenTheirOwnPopups()
    {
        Start();
        // A save that has reached level 6.
        Player.m_curPointId = 910006;
        OpenLevelMap();
        // point_101 showed level 1, so point_105 and point_106 are levels 5 and 6, each opening
        // its own popup type.
        Do("click point_105/m_button", "wait 1");
        Assert.Equal("第 5 关", Find<LevelBossPanel>().m_tfLevelNum.text);
        Do("click btBack", "wait 0.5");
        // The mask must be gone before the next point can be tapped.
        Assert.Null(Find<ScreenMask>());
        Do("click point_106/m_button", "wait 1");
        LevelHeroPanel hero = Find<LevelHeroPanel>();
        Assert.Equal("第 6 关", hero.m_tfLevelNum.text);
        Do("click LevelHeroPanel OnClickBtStart", "wait 1.5");
        // The hero popup's Start also leads to the ready panel.
        Assert.NotNull(Find<FightReadyPanel>());
    }

    // A14
    [Fact]
    public void StartSpendsTheLevelsStaminaAndLoadsTheBattleAsALevel()
    {
        Start();
        OpenLevelMap();
        OpenReadyPanel(1);
        // Level 1's ready panel names its suggested weapon at level 3 of 5, the one the
        // quick-equip test buys.
        Assert.Equal("炎龙剑 LV.3/5", Find<FightReadyPanel>().m_tfName.text);
        Do("click FightReadyPanel OnClickBtGameStart");
        // Stamina is taken within the click, 20 to 18, before the battle scene, named test,
        // finishes loading; the model is then BATTLE_LEVEL.
        Assert.Equal(18, Player.m_power);
        WaitForScene("test", 10);
        Assert.Equal(BattleModel.BATTLE_LEVEL, Player.m_curBattleModel);
        Assert.Equal(1, Player.m_curClickPointName);
    }

    // A14: too little stamina.
    [Fact]
    public void TooLittleStaminaOpensTheQuickBuyAndStaysOnTheMap()
    {
        Start();
        // 1 is below the level's cost of 2.
        Player.m_power = 1;
        OpenLevelMap();
        OpenReadyPanel(1);
        Do("click FightReadyPanel OnClickBtGameStart", "wait 2");
        Assert.Equal(1, Player.m_power);
        // The refused start spends nothing and stays on SelectLevel with the quick-buy open.
        Assert.Equal("SelectLevel", World.Scene);
        Assert.NotNull(UIMgr.GetInstance().GetUIByKe<FastBuyBox>("fastBuyBox"));
        // Quick equip short of stamina too, then Start again: the stamina bought starts the plain level.
        Player.m_diamond = 60;
        int worn = Data.m_dbHeroLib.GetInfoByHeroId(Player.m_curFightingHeroId).m_wearWeaponId;
        Do("click FastBuyBox OnClickBtClose", "wait 1", "click FightReadyPanel OnClickBtWearStart", "wait 1");
        Do("click FastBuyBox OnClickBtClose", "wait 1", "click FightReadyPanel OnClickBtGameStart", "wait 1");
        Do("click FastBuyBox OnClickBtBuy");
        WaitForScene("test", 10);
        // Traced: with stamina short, quick equip is refused and opens the quick-buy again without
        // charging; Start opens it a third time, and its Buy takes 10 diamonds (60 to 50) and
        // starts the level with the worn weapon unchanged.
        Assert.Equal(50, Player.m_diamond);
        Assert.Equal(worn, Data.m_dbHeroLib.GetInfoByHeroId(Player.m_curFightingHeroId).m_wearWeaponId);
    }

    // A15
    [Fact]
    public void QuickEquipBuysTheSuggestedWeaponWearsItAndStarts()
    {
        Start();
        Player.m_diamond = 60;
        OpenLevelMap();
        OpenReadyPanel(1);
        Do("click FightReadyPanel OnClickBtWearStart");
        // 60 - 50 = 10 diamonds: quick equip charges 50, and the level start still takes 2
        // stamina.
        Assert.Equal(10, Player.m_diamond);
        Assert.Equal(18, Player.m_power);
        DBSingleHero hero = Data.m_dbHeroLib.GetInfoByHeroId(Player.m_curFightingHeroId);
        // m_wearWeaponId holds a weapon uid, so it is resolved with GetInfoByUid before its weapon
        // id and level are read.
        DBSingleWeapon worn = Data.m_dbWeaponLib.GetInfoByUid(hero.m_wearWeaponId);
        Assert.Equal(300006, worn.m_weaponId);
        Assert.Equal(3, worn.m_level);
        WaitForScene("test", 10);
        Assert.Equal(BattleModel.BATTLE_LEVEL, Player.m_curBattleModel);
    }

    // A16
    [Fact]
    public void AToolCostsItsPriceForTodaysBuyCount()
    {
        Start();
        OpenLevelMap();
        OpenReadyPanel(1);
        // itemBar_1 is the shield, 200/400/800 coins.
        Do("click itemBar_1 OnClickBtBuy");
        // 1400 - 200 = 1200 for the first shield; the label then shows the second price of 400,
        // and the second buy takes 1200 to 800.
        Assert.Equal(1200, Player.m_coin);
        DBSingleTool shield = Data.m_dbToolLib.GetInfoByToolId(500002);
        Assert.Equal(1, shield.m_num);
        Assert.Equal(1, shield.m_buyTimes);
        Assert.Equal("400", GameObject.Find("itemBar_1").GetComponent<ReadyBar>().m_tfPrice.text);
        Do("click itemBar_1 OnClickBtBuy");
        Assert.Equal(800, Player.m_coin);
        Assert.Equal(2, shield.m_buyTimes);
        // Rows reads the tool table's toolId, num and buyTimes columns as strings; the shield row
        // must show 2 and 2.
        Assert.Contains(new List<string> { "500002", "2", "2" }, Rows("tool", "toolId", "num", "buyTimes"));

        // The random buff (100 coins): a buff of the buff list, or a hired hero.
        Do("click itemBar_0 OnClickBtBuy");
        // 800 - 100 = 700 for the random buff.
        Assert.Equal(700, Player.m_coin);
        Assert.Equal(1, Data.m_dbToolLib.GetInfoByToolId(500001).m_buyTimes);
        ReadyBar buff = GameObject.Find("itemBar_0").GetComponent<ReadyBar>();
        Assert.True(buff.m_goBuf.activeSelf);
        int bufId = Data.m_dbToolLib.m_bufId;
        // m_bufId -1 means a hired hero, and the text must start with the hire prefix; any other
        // id must match that tool's m_name exactly.
        Assert.True(bufId == -1 ? buff.m_tfBuff.text.StartsWith("雇佣") : Config.libToolInfo.GetInfoByID(bufId).m_name == buff.m_tfBuff.text);

        // Short of coins: nothing bought, the quick-buy opens.
        Player.m_coin = 100;
        Do("click itemBar_2 OnClickBtBuy", "wait 1");
        // 100 coins is not enough for itemBar_2, so tool 500004's buy count stays 0.
        Assert.Equal(100, Player.m_coin);
        Assert.Equal(0, Data.m_dbToolLib.GetInfoByToolId(500004).m_buyTimes);
        Assert.NotNull(UIMgr.GetInstance().GetUIByKe<FastBuyBox>("fastBuyBox"));
    }

    // A13
    [Fact]
    public void AStarChestPaysOnceWhenItsStarsAreMet()
    {
        Start();
        // Four levels at three stars: 12 stars, past the first chest (10), short of the second (20).
        for (int n = 1; n <= 4; n++) StartWorld.PassLevel(n);
        // The material count is read before any reward, so the +1 can be checked.
        int material = ItemCount(200001);
        OpenLevelMap();
        // m_goNew is shown while a reached chest is unclaimed.
        Assert.True(Map.m_bottomRegion.m_goNew.activeSelf);
        Do("click BottomRegion OnClickBtBox", "wait 1");
        StarRewardPanel panel = Find<StarRewardPanel>();
        Assert.Equal("12/30", panel.m_tfStar.text);
        // The second chest's button stays off at 12 stars.
        Assert.False(panel.m_barList[1].m_btGet.interactable);
        Do("click m_barList[0] OnClickBtGet");
        // The first chest pays 200 coins (1400 to 1600), 5 diamonds and one 200001, marks
        // m_isGetted1 for chapter index 0, and hides its button and the new marker.
        Assert.Equal(1600, Player.m_coin);
        Assert.Equal(5, Player.m_diamond);
        Assert.Equal(material + 1, ItemCount(200001));
        Assert.True(Data.m_dbStarRewardLib.GetInfoByChapterIndex(0).m_isGetted1);
        Assert.False(panel.m_barList[0].m_btGet.gameObject.activeSelf);
        Assert.False(Map.m_bottomRegion.m_goNew.activeSelf);

        // Opened again: the chest is gone.
        Do("click StarRewardPanel OnClickBtClose", "wait 0.5", "click BottomRegion OnClickBtBox", "wait 1");
        Assert.False(Find<StarRewardPanel>().m_barList[0].m_btGet.gameObject.activeSelf);
        // Coins stay at 1600, so reopening paid nothing more.
        Assert.Equal(1600, Player.m_coin);
    }

    // A17
    [Fact]
    public void EndlessInfoPopupStartsTheEndlessBattle()
    {
        Start();
        // The unlock flag is stored before the hub button is tapped, so the endless mode is open.
        Player.SetData("unlockForEndless", 1);
        Do("click Main OnClickBtEndlessInfo", "wait 1");
        EndlessInfoPanel info = Find<EndlessInfoPanel>();
        // The info panel lists one item for each entry of m_toolInfoList.
        Assert.Equal(Player.m_toolInfoList.Count, info.m_barContent.m_sizeFit.m_goItemList.Count);
        Do("click EndlessInfoPanel OnClickBtGameStart");
        WaitForScene("test", 10);
        Assert.Equal(BattleModel.BATTLE_ENDLESS, Player.m_curBattleModel);
    }

    // A17: the endless ready panel from the hub.
    [Fact]
    public void EndlessReadyPanelShowsTheRecordsAndStartsTheEndlessBattle()
    {
        Start();
        Player.SetData("unlockForEndless", 1);
        Player.m_bestScoreEndless = 3210;
        Do("click Main OnClickBtEndless", "wait 1.5");
        FightReadyPanel ready = Find<FightReadyPanel>();
        Assert.True(ready.m_ctEndless.activeSelf);
        // The stored best score is shown, and the endless start also takes 2 stamina.
        Assert.Equal("3210", ready.m_tfBestScore.text);
        Do("click FightReadyPanel OnClickBtGameStart");
        Assert.Equal(18, Player.m_power);
        WaitForScene("test", 10);
        Assert.Equal(BattleModel.BATTLE_ENDLESS, Player.m_curBattleModel);
    }

    // A18
    [Fact]
    public void LimitLobbyShowsItsMaterialsRerollsForDiamondsAndFights()
    {
        Start();
        Player.SetData("unlockForLimit", 1);
        Do("click Main OnClickBtLimit");
        WaitForScene("BattleLimit");
        LimitModelInfoPanel lobby = BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance();
        Assert.Equal("英雄徽章", lobby.m_bar.m_gridList[0].m_tfName.text);
        Assert.Equal(new[] { 200005 }, Data.m_dbLimitRewardLib.GetRewardIdList());
        // Before any reroll the reward list is just 200005, and the reroll price shows 10, the
        // amount the paid reroll takes below.
        Assert.Equal("10", lobby.m_tfDiamond.text);
        Do("click LimitModelInfoPanel OnClickBtRule", "wait 1");
        Assert.Equal("限时模式", Find<RulePanel>().m_tfName.text);
        Do("click RulePanel OnClickBtClose", "wait 1");
        Assert.Null(Find<RulePanel>());

        // No diamonds: refused.
        Do("click LimitModelInfoPanel OnClickBtRefresh", "wait 1");
        Assert.Equal(new[] { 200005 }, Data.m_dbLimitRewardLib.GetRewardIdList());
        Player.m_diamond = 15;
        Do("click LimitModelInfoPanel OnClickBtRefresh");
        // 15 - 10 = 5. The rerolled list has three slots: the first from 200001 or 200002, the
        // second from 200003 or 200004, the third fixed at 200005, so membership is checked rather
        // than exact ids.
        Assert.Equal(5, Player.m_diamond);
        List<int> rolled = Data.m_dbLimitRewardLib.GetRewardIdList();
        Assert.Equal(3, rolled.Count);
        Assert.Contains(rolled[0], new[] { 200001, 200002 });
        Assert.Contains(rolled[1], new[] { 200003, 200004 });
        Assert.Equal(200005, rolled[2]);

        Do("click LimitModelInfoPanel OnClickBtFight", "wait 1.5", "click FightReadyPanel OnClickBtGameStart");
        // Fight opens the ready panel; its Start takes 2 stamina and sets BATTLE_LIMIT.
        Assert.Equal(18, Player.m_power);
        WaitForScene("test", 10);
        Assert.Equal(BattleModel.BATTLE_LIMIT, Player.m_curBattleModel);
    }

    // A19
    [Fact]
    public void BossLobbyRollsTheFirstBossAndFights()
    {
        Start();
        Player.SetData("unlockForBoss", 1);
        MSGCenter.GetInstance().RunListener("updateBoss", null);    // the unlock rolls the first boss, as a first clear does
        Do("click Main OnClickBtBoss");
        WaitForScene("BattleBoss");
        BossModelInfoPanel lobby = BaseSingleSceneSingleton<BossModelInfoPanel>.GetInstance();
        // The first boss has info id 1, level 1, full blood of 20/20, value labels 5, 12 and 20,
        // and three reward records.
        Assert.Equal(1, Player.m_battleBossCurInfoId);
        Assert.Equal("LV.1", lobby.m_tfLevel.text);
        Assert.Equal("20/20", lobby.m_tfBlood.text);
        Assert.Equal(new[] { "5", "12", "20" }, lobby.m_tfValueList.Select(t => t.text));
        Assert.Equal(3, Data.m_dbBossRewardLib.m_infoList.Count);

        Do("click BossModelInfoPanel OnClickBtFight", "wait 1.5", "click FightReadyPanel OnClickBtGameStart");
        // A boss fight costs 3 stamina (20 to 17), one more than a level, and sets
        // m_startFightBoss.
        Assert.Equal(17, Player.m_power);
        WaitForScene("test", 10);
        Assert.Equal(BattleModel.BATTLE_BOSS, Player.m_curBattleModel);
        Assert.True(Player.m_startFightBoss);
    }

    // A20
    [Fact]
    public void PowerLobbyShowsItsRecordRewardsAndFights()
    {
        Start();
        Do("click Main OnClickBtPower");
        WaitForScene("BattlePower");
        PowerModelInfoPanel lobby = BaseSingleSceneSingleton<PowerModelInfoPanel>.GetInstance();
        // The power lobby needs no unlock flag and holds one reward record.
        Assert.Single(Data.m_dbPowerRewardLib.m_infoList);
        Assert.Equal("英雄碎片", lobby.m_bar.m_gridList[0].m_tfName.text);
        // The need bar shows 0 of 10 in red markup with its get button off; HeroTests seeds ten of
        // item 200006 before claiming a hero through this bar.
        Assert.Equal("<color=red>0</color>/10", lobby.m_needBar.m_gridList[0].m_tfNum.text);
        Assert.False(lobby.m_needBar.m_btGet.interactable);

        Do("click PowerModelInfoPanel OnClickBtFight", "wait 1.5", "click FightReadyPanel OnClickBtGameStart");
        // Like the boss fight, the power fight costs 3 stamina (20 to 17).
        Assert.Equal(17, Player.m_power);
        WaitForScene("test", 10);
        Assert.Equal(BattleModel.BATTLE_POWER, Player.m_curBattleModel);
    }

    // A19, A18, A20: back to the hub.
    [Fact]
    public void LobbiesGoBackToTheHub()
    {
        Start();
        Player.SetData("unlockForBoss", 1);
        MSGCenter.GetInstance().RunListener("updateBoss", null);    // the unlock rolls the first boss, as a first clear does
        // Boss needs its unlock and first roll set above; power needs neither. Each pass goes into
        // the lobby and back to Main, so the next pass starts from the hub.
        foreach (string lobby in new[] { "Boss", "Power" })
        {
            Do("click Main OnClickBt" + lobby);
            WaitForScene("Battle" + lobby);
            Do("click " + lobby + "ModelInfoPanel OnClickBtBack");
            WaitForScene("Main", 10);
        }
    }
}
