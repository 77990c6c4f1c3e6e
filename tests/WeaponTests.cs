/*
 * Each test drives the weapon screens the way a player would. It enters the hub on a fresh save,
 * seeds weapons, items or currency, and then walks through screens with typed click and wait
 * commands. The openers build on each other: OpenLuckyBox calls OpenCollection, which calls
 * OpenWeaponScreen, which starts from the hero screen. Results are checked in two places: the
 * stored records (weapon and hero libraries, item counts) and the texts and active flags on the
 * open panels. Direct record writes are wrapped in OpenDB and CloseDB, as in AddWeapon.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The weapon screen (WeaponSelect): wearing, upgrading and evolving weapons, the collection and the lucky box.</summary>
public class WeaponTests
{
    /// <summary>
    /// Expression-bodied, so GetInstance runs on every read and each test sees whatever instance
    /// its current world holds.
    /// </summary>
    static PlayerData Player => BaseAllSceneSingleton<PlayerData>.GetInstance();
    static DataMgr Data => BaseAllSceneSingleton<DataMgr>.GetInstance();
    /// <summary>
    /// Null until the WeaponSelect scene has loaded its panel, which is why the wait in
    /// OpenWeaponScreen checks it for null.
    /// </summary>
    static WeaponSelectPanel Screen => BaseSingleSceneSingleton<WeaponSelectPanel>.GetInstance();

    /// <summary>The hero screen's add-weapon button, then the weapon screen with its first row chosen.</summary>
    internal static void OpenWeaponScreen()
    {
        HeroTests.OpenHeroScreen();
        World.Do("click HSInHeroInfo OnClikcBtAddWeapon");
        // Polls every tenth of a second for up to 10 s. With no weapons owned no row can be
        // selected, so the wait only needs the scene and the panel; otherwise it also waits for
        // the first row's selection.
        Assert.True(World.RunUntil(() => World.Scene == "WeaponSelect" && Screen != null && (Player.m_weaponDataList.Count == 0 || Screen.m_curSelectItem != null), 10));
    }

    /// <summary>
    /// The hero record of the current fighter; its m_wearWeaponId is -1 while it wears nothing, as
    /// the asserts below show.
    /// </summary>
    static DBSingleHero Fighter => Data.m_dbHeroLib.GetInfoByHeroId(Player.m_curFightingHeroId);

    [Fact]
    public void WeaponIsWornByTheFighterAndUnequipped()
    {
        Hub.Enter();
        Player.AddWeaponToDB(300005);
        // The stored record's own id, not the weapon's config id 300005; wearing stores this id on
        // the hero.
        int uid = Data.m_dbWeaponLib.GetLaseInfo().m_id;
        OpenWeaponScreen();
        Assert.Equal("烈焰剑", Screen.m_panelTitle.text);
        Assert.Equal(-1, Fighter.m_wearWeaponId);

        World.Do("click WeaponSelectPanel OnClickBtWear");
        Assert.Equal(uid, Fighter.m_wearWeaponId);
        // After wearing, the screen swaps the wear button for the unequip button, and back again
        // after unequipping.
        Assert.True(Screen.m_goUnInstall.activeSelf);

        World.Do("click WeaponSelectPanel OnClickBtUnInstall");
        Assert.Equal(-1, Fighter.m_wearWeaponId);
        Assert.True(Screen.m_goWear.activeSelf);

        // Back to the hero screen it came from.
        World.Do("click WeaponSelectPanel OnClickBtBack");
        // Back returns to HeroInfo, the screen OpenWeaponScreen started from.
        Assert.True(World.RunUntil(() => World.Scene == "HeroInfo", 5));
    }

    [Fact]
    public void UpgradeAddsTheMaterialsExpRaisesTheLevelAndSpendsThem()
    {
        Hub.Enter();
        Player.AddWeaponToDB(300005);
        DBSingleWeapon weapon = Data.m_dbWeaponLib.GetLaseInfo();
        HeroTests.AddItems(200001, 3);
        OpenWeaponScreen();

        World.Do("click WeaponSelectPanel OnClickBtUp");
        World.Do("wait 1");
        Assert.NotNull(HeroTests.Open<WeaponIntensifyPanel>());
        // A slot opens the bag; two fire stones (100 exp each on a fire weapon) go into the slot.
        World.Do("click m_bar/m_gridList[0] OnClickBtGrid");
        World.Do("wait 1");
        World.Do("click m_barList[0]/m_gridList[0] OnClickBtGrid");
        World.Do("click m_barList[0]/m_gridList[0] OnClickBtGrid");
        World.Do("click BagPanel OnClickBtOk");
        World.Do("wait 1");
        WeaponIntensifyPanel panel = HeroTests.Open<WeaponIntensifyPanel>();
        // Two stones at 100 exp each: 200.
        Assert.Equal("200", panel.m_bar.m_tfExp.text);

        World.Do("click WeaponIntensifyPanel OnClickBtUp");
        // Worked example: the 200 exp take the weapon from level 1 to 2, with 100 left as
        // m_curExp, and only the two stones used are spent (3 − 2 = 1).
        Assert.Equal(2, weapon.m_level);
        Assert.Equal(100f, weapon.m_curExp);
        Assert.Equal(1, HeroTests.Items(200001));
        Assert.Equal("Lv.2/5", panel.m_tfLevel.text);
    }

    /// <summary>A weapon already at that level, as upgrades would have left it.</summary>
    internal static DBSingleWeapon AddWeapon(int weaponId, int level)
    {
        SingleWeaponInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId);
        Data.m_db.OpenDB();
        // The star comes from the config, so the record matches what an upgraded weapon would
        // hold.
        Data.m_dbWeaponLib.AddSingleInfo(weaponId, level, info.m_sStar, 0);
        Data.m_db.CloseDB();
        // Relies on GetLaseInfo returning the record just added.
        return Data.m_dbWeaponLib.GetLaseInfo();
    }

    [Fact]
    public void EvolveAtMaxLevelTurnsTheWeaponIntoItsConfiguredTarget()
    {
        Hub.Enter();
        DBSingleWeapon weapon = AddWeapon(300005, 5);
        HeroTests.AddItems(200001, 2);
        // Badge and coin counts are taken before evolving, so the asserts can check the exact
        // amount spent.
        int badges = HeroTests.Items(200005);
        int coins = Player.m_coin;
        OpenWeaponScreen();
        // At level 5 of 5 the weapon screen offers the evolve button.
        Assert.True(Screen.m_goBtJinHua.activeSelf);

        World.Do("click WeaponSelectPanel OnClickBtJinHua");
        World.Do("wait 1");
        WeaponUpPanel up = HeroTests.Open<WeaponUpPanel>();
        Assert.Equal("炎龙剑", up.m_tfNewName.text);
        Assert.Equal("500", up.m_tfEvolveCost.text);

        World.Do("click WeaponUpPanel OnClickBtUp");
        World.Do("wait 1");
        // The same record object is changed in place: it becomes 300006 at level 1 and three
        // stars. The cost was 500 coins, both fire stones and one badge (200005).
        Assert.Equal(300006, weapon.m_weaponId);
        Assert.Equal(1, weapon.m_level);
        Assert.Equal(3, weapon.m_curStar);
        Assert.Equal(coins - 500, Player.m_coin);
        Assert.Equal(0, HeroTests.Items(200001));
        Assert.Equal(badges - 1, HeroTests.Items(200005));
        // The evolve panel closes itself, and the weapon screen shows the new weapon with its
        // upgrade button back.
        Assert.Null(HeroTests.Open<WeaponUpPanel>());
        Assert.Equal("炎龙剑", Screen.m_panelTitle.text);
        Assert.True(Screen.m_goBtUp.activeSelf);
    }

    /// <summary>The weapon screen's collect button: the collection behind the door.</summary>
    internal static CollectionPanel OpenCollection()
    {
        OpenWeaponScreen();
        World.Do("click WeaponSelectPanel OnClickBtCollect");
        Assert.True(World.RunUntil(() => HeroTests.Open<CollectionPanel>() != null, 5));
        World.Do("wait 1");
        return HeroTests.Open<CollectionPanel>();
    }

    [Fact]
    public void CollectionListsEveryConfiguredWeapon()
    {
        Hub.Enter();
        Player.AddWeaponToDB(300005);
        CollectionPanel panel = OpenCollection();
        // One grid per configured weapon, owned or not.
        Assert.Equal(8, panel.m_bar.m_ctGrid.childCount);
        Assert.Equal("火焰手套", panel.m_tfWeaponName.text);

        World.Do("click CGridBar OnClickGrid 7");
        Assert.Equal("风神弓", panel.m_tfWeaponName.text);
        Assert.Equal("Lv.5/5", panel.m_tfLevel.text);
        Assert.Equal("50%", panel.m_tfValue2.text);
    }

    /// <summary>The collection's collect button: the lucky box.</summary>
    internal static LuckyBoxPanel OpenLuckyBox()
    {
        OpenCollection();
        World.Do("click CollectionPanel OnClickBtCollect");
        Assert.True(World.RunUntil(() => HeroTests.Open<LuckyBoxPanel>() != null, 5));
        World.Do("wait 1");
        return HeroTests.Open<LuckyBoxPanel>();
    }

    /// <summary>
    /// Counts stored records, so each duplicate draw adds one.
    /// </summary>
    static int WeaponCount => Data.m_dbWeaponLib.m_infoList.Count;

    [Fact]
    public void PaidDrawSpendsItsPriceAndAddsTheDrawnWeapons()
    {
        Hub.Enter();
        LuckyBoxPanel box = OpenLuckyBox();
        Assert.Equal("60", box.m_luckyBar.m_tfOnceCost.text);
        // The ten-draw costs nine single draws: 9 × 60 = 540.
        Assert.Equal("540", box.m_luckyBar.m_tfTenCost.text);
        Assert.Equal("70%", box.m_luckyBar.m_tfProbabilityList[2].text);
        Assert.Equal("30%", box.m_luckyBar.m_tfProbabilityList[4].text);
        Player.m_diamond = 600;
        int before = WeaponCount;

        World.Do("click LuckyBar OnClickBtTen");
        World.Do("wait 1");
        // 600 − 540 = 60.
        Assert.Equal(60, Player.m_diamond);
        Assert.Equal(before + 10, WeaponCount);
        // Only the lucky box's own weapons: three and five stars.
        Assert.All(Data.m_dbWeaponLib.m_infoList, w => Assert.Contains(w.m_weaponId, new[] { 300006, 300007, 300008 }));
        Assert.Equal(10, Player.m_weaponDataList.Count);
        // The ten are revealed one slot after the other; the panel names the last one shown.
        World.Do("wait 6");
        WeaponGetPanel got = HeroTests.Open<WeaponGetPanel>();
        SingleWeaponInfo last = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(Data.m_dbWeaponLib.GetLaseInfo().m_weaponId);
        Assert.Equal(last.m_name, got.m_tfName.text);
        Assert.True(got.m_btOk.gameObject.activeSelf);
    }

    [Fact]
    public void FreeDrawIsFreeOncePerItsTimer()
    {
        Hub.Enter();
        LuckyBoxPanel box = OpenLuckyBox();
        // A fresh save starts with the free draw available.
        Assert.True(box.m_threeBar.m_goFree.activeSelf);
        Player.m_diamond = 100;

        World.Do("click ThreeStarBar OnClickBtOnce");
        World.Do("wait 1");
        // The free draw spends nothing and hides the free marker.
        Assert.Equal(100, Player.m_diamond);
        Assert.Equal(1, WeaponCount);
        World.Do("click WeaponGetPanel OnClickBtSure");
        World.Do("wait 1");
        Assert.False(box.m_threeBar.m_goFree.activeSelf);

        // Until the free timer runs out the same button charges the single-draw price.
        World.Do("click ThreeStarBar OnClickBtOnce");
        World.Do("wait 1");
        // The same button now charges the three-star single price: 100 − 30 = 70.
        Assert.Equal(70, Player.m_diamond);
        Assert.Equal(2, WeaponCount);
        World.Do("click WeaponGetPanel OnClickBtSure");

        // 300 s later the free timer has run out, the marker is back, and the draw is free again.
        World.Do("wait 300");
        Assert.True(box.m_threeBar.m_goFree.activeSelf);
        World.Do("click ThreeStarBar OnClickBtOnce");
        World.Do("wait 1");
        Assert.Equal(70, Player.m_diamond);
        Assert.Equal(3, WeaponCount);
    }

    [Fact]
    public void DrawnWeaponIsRevealedAndTheFirstSharePaysFiveDiamonds()
    {
        Hub.Enter();
        OpenLuckyBox();
        World.Do("click ThreeStarBar OnClickBtOnce");
        World.Do("wait 3");
        WeaponGetPanel got = HeroTests.Open<WeaponGetPanel>();
        SingleWeaponInfo drawn = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(Data.m_dbWeaponLib.GetLaseInfo().m_weaponId);
        Assert.Equal(drawn.m_name, got.m_tfName.text);
        // A fresh reveal starts with three shares left.
        Assert.Equal("分享次数：3/3", got.m_tfResidueNum.text);

        Assert.NotSame(got.m_btShare, got.m_btOk);
        Assert.True(got.m_btShare.interactable && got.m_btOk.gameObject.activeSelf);
        World.Do("click m_btShare");
        World.Do("wait 1");
        // The fresh save held no diamonds, so 5 is exactly the share reward.
        Assert.Equal(5, Player.m_diamond);
        Assert.Equal("分享次数：2/3", got.m_tfResidueNum.text);
        Assert.True(got.m_btOk.interactable);
        World.Do("click m_btOk");
        World.Do("wait 1");
        Assert.Null(HeroTests.Open<WeaponGetPanel>());
        // The static flag that blocks draws is cleared again once the reveal is closed.
        Assert.True(LuckyBoxPanel.m_canClickBt);
    }

    [Fact]
    public void DrawsAreRefusedWithoutDiamondsOrWhileTheRevealIsOpen()
    {
        Hub.Enter();
        OpenLuckyBox();
        World.Do("click FiveStarBar OnClickBtOnce");
        World.Do("wait 1");
        // With no diamonds the draw opens the quick-buy box and adds nothing.
        Assert.NotNull(HeroTests.Open<FastBuyBox>());
        Assert.Equal(0, WeaponCount);
        World.Do("click FastBuyBox OnClickBtClose");
        World.Do("wait 1");

        Player.m_diamond = 200;
        World.Do("click FiveStarBar OnClickBtOnce");
        // This second click comes while the first reveal is still open and is ignored, so only one
        // 100-diamond draw happens: 200 − 100 = 100.
        World.Do("click FiveStarBar OnClickBtOnce");
        World.Do("wait 3");
        Assert.Equal(100, Player.m_diamond);
        Assert.Equal(1, WeaponCount);
        // The five-star box gives 300008.
        Assert.Equal(300008, Data.m_dbWeaponLib.GetLaseInfo().m_weaponId);
    }

    [Fact]
    public void AnOwnedUniqueWeaponIsNotDrawnAgain()
    {
        Hub.Enter();
        Player.AddWeaponToDB(300008);
        OpenLuckyBox();
        Player.m_diamond = 640;
        World.Do("click LuckyBar OnClickBtTen");
        World.Do("wait 1");
        // 640 − 540 = 100. That makes eleven records, the owned one plus ten drawn, and 300008
        // appears only once, so the draws never repeated the unique weapon.
        Assert.Equal(100, Player.m_diamond);
        Assert.Equal(11, WeaponCount);
        Assert.Single(Data.m_dbWeaponLib.m_infoList, w => w.m_weaponId == 300008);
        World.Do("click WeaponGetPanel OnClickBtSure");
        World.Do("wait 1");

        // The five-star box holds nothing else: it takes nothing and gives nothing.
        World.Do("click FiveStarBar OnClickBtOnce");
        World.Do("wait 1");
        // Nothing is charged, and a fly tip explains why.
        Assert.True(Hub.FlyTipSays("唯一武器已拥有！"));
        Assert.Equal(100, Player.m_diamond);
        Assert.Equal(11, WeaponCount);
    }

    [Fact]
    public void UpgradeAndEvolveRefuseWhatIsMissingOrNoLongerNeeded()
    {
        Hub.Enter();
        DBSingleWeapon weapon = AddWeapon(300005, 4);
        HeroTests.AddItems(200001, 5);
        OpenWeaponScreen();
        World.Do("click WeaponSelectPanel OnClickBtUp");
        World.Do("wait 1");

        // Nothing in the slots: a message, no upgrade.
        World.Do("click WeaponIntensifyPanel OnClickBtUp");
        World.Do("wait 1");
        // With empty slots the upgrade shows a message box and leaves the level at 4.
        Assert.Equal("请点击材料框添加强化材料", HeroTests.Open<MsgBox>().m_txTip.text);
        World.Do("click MsgBox OnClickBtSure");
        World.Do("wait 1");
        Assert.Equal(4, weapon.m_level);

        // Four fire stones (400 exp) reach the last level; a fifth is refused.
        World.Do("click m_bar/m_gridList[0] OnClickBtGrid");
        World.Do("wait 1");
        for (int i = 0; i < 5; i++) World.Do("click m_barList[0]/m_gridList[0] OnClickBtGrid");
        World.Do("wait 1");
        WeaponIntensifyPanel panel = HeroTests.Open<WeaponIntensifyPanel>();
        // Only four of the five clicks are taken, because 400 exp already reach the last level;
        // the fifth brings up the message.
        Assert.Equal(4, panel.m_bar.m_gridList[0].m_num);
        Assert.Equal("已可强化至最高等级，无需继续添加材料", HeroTests.Open<MsgBox>().m_txTip.text);
        World.Do("click MsgBox OnClickBtSure");
        World.Do("click BagPanel OnClickBtOk");
        World.Do("wait 1");
        World.Do("click WeaponIntensifyPanel OnClickBtUp");
        Assert.Equal(5, weapon.m_level);
        // Four of the five stones are spent, leaving one, which is one short of the two that
        // evolving needs.
        Assert.Equal(1, HeroTests.Items(200001));
        Assert.True(panel.m_btEvolve.gameObject.activeSelf);

        // Evolving needs two fire stones (and a hero badge, which the first sign-in gave), and 500 coins.
        World.Do("click WeaponIntensifyPanel OnClickBtEvolve");
        World.Do("wait 1");
        World.Do("click WeaponUpPanel OnClickBtUp");
        World.Do("wait 1");
        // The shortfall lists the missing stone count: two needed, one held.
        Assert.Equal("火之石 x1", HeroTests.Open<UnEnoughTipPanel>().m_tfList.text);
        World.Do("click UnEnoughTipPanel OnClickBtClose");
        World.Do("wait 1");
        Player.m_coin = 499;
        World.Do("click WeaponUpPanel OnClickBtUp");
        World.Do("wait 1");
        // With both the coins (499 < 500) and a stone short, the quick-buy box opens. The weapon
        // stays 300005 and the stone is kept.
        Assert.NotNull(HeroTests.Open<FastBuyBox>());
        Assert.Equal(300005, weapon.m_weaponId);
        Assert.Equal(1, HeroTests.Items(200001));
    }
}
