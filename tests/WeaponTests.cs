using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The weapon screen (WeaponSelect): wearing, upgrading and evolving weapons, the collection and the lucky box.</summary>
public class WeaponTests
{
    static PlayerData Player => BaseAllSceneSingleton<PlayerData>.GetInstance();
    static DataMgr Data => BaseAllSceneSingleton<DataMgr>.GetInstance();
    static WeaponSelectPanel Screen => BaseSingleSceneSingleton<WeaponSelectPanel>.GetInstance();

    /// <summary>The hero screen's add-weapon button, then the weapon screen with its first row chosen.</summary>
    internal static void OpenWeaponScreen()
    {
        HeroTests.OpenHeroScreen();
        World.Do("click HSInHeroInfo OnClikcBtAddWeapon");
        Assert.True(World.RunUntil(() => World.Scene == "WeaponSelect" && Screen != null && Screen.m_curSelectItem != null, 10));
    }

    static DBSingleHero Fighter => Data.m_dbHeroLib.GetInfoByHeroId(Player.m_curFightingHeroId);

    [Fact]
    public void WeaponIsWornByTheFighterAndUnequipped()
    {
        World.StartGame();
        Player.AddWeaponToDB(300005);
        int uid = Data.m_dbWeaponLib.GetLaseInfo().m_id;
        OpenWeaponScreen();
        Assert.Equal("烈焰剑", Screen.m_panelTitle.text);
        Assert.Equal(-1, Fighter.m_wearWeaponId);

        World.Do("click WeaponSelectPanel OnClickBtWear");
        Assert.Equal(uid, Fighter.m_wearWeaponId);
        Assert.True(Screen.m_goUnInstall.activeSelf);

        World.Do("click WeaponSelectPanel OnClickBtUnInstall");
        Assert.Equal(-1, Fighter.m_wearWeaponId);
        Assert.True(Screen.m_goWear.activeSelf);
    }

    [Fact]
    public void UpgradeAddsTheMaterialsExpRaisesTheLevelAndSpendsThem()
    {
        World.StartGame();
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
        Assert.Equal("200", panel.m_bar.m_tfExp.text);

        World.Do("click WeaponIntensifyPanel OnClickBtUp");
        Assert.Equal(2, weapon.m_level);
        Assert.Equal(100f, weapon.m_curExp);
        Assert.Equal(1, Data.m_dbItemLib.GetInfoByItemId(200001).m_num);
        Assert.Equal("Lv.2/5", panel.m_tfLevel.text);
    }

    /// <summary>A weapon already at that level, as upgrades would have left it.</summary>
    internal static DBSingleWeapon AddWeapon(int weaponId, int level)
    {
        SingleWeaponInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId);
        Data.m_db.OpenDB();
        Data.m_dbWeaponLib.AddSingleInfo(weaponId, level, info.m_sStar, 0);
        Data.m_db.CloseDB();
        return Data.m_dbWeaponLib.GetLaseInfo();
    }

    [Fact]
    public void EvolveAtMaxLevelTurnsTheWeaponIntoItsConfiguredTarget()
    {
        World.StartGame();
        DBSingleWeapon weapon = AddWeapon(300005, 5);
        HeroTests.AddItems(200001, 2);
        HeroTests.AddItems(200005, 1);
        int coins = Player.m_coin;
        OpenWeaponScreen();
        Assert.True(Screen.m_goBtJinHua.activeSelf);

        World.Do("click WeaponSelectPanel OnClickBtJinHua");
        World.Do("wait 1");
        WeaponUpPanel up = HeroTests.Open<WeaponUpPanel>();
        Assert.Equal("炎龙剑", up.m_tfNewName.text);
        Assert.Equal("500", up.m_tfEvolveCost.text);

        World.Do("click WeaponUpPanel OnClickBtUp");
        World.Do("wait 1");
        Assert.Equal(300006, weapon.m_weaponId);
        Assert.Equal(1, weapon.m_level);
        Assert.Equal(3, weapon.m_curStar);
        Assert.Equal(coins - 500, Player.m_coin);
        Assert.Equal(0, Data.m_dbItemLib.GetInfoByItemId(200001).m_num);
        Assert.Equal(0, Data.m_dbItemLib.GetInfoByItemId(200005).m_num);
        Assert.Null(HeroTests.Open<WeaponUpPanel>());
        Assert.Equal("炎龙剑", Screen.m_panelTitle.text);
        Assert.True(Screen.m_goBtUp.activeSelf);
    }
}
