/*
 * Loads the shipped config tables through the game's own load path and checks the lookups on them:
 * weapon levels, heroes by unlock type, preload resources by scene, version names, and the
 * defaults for empty chapter cells.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job G05: the shipped tables, loaded through the game's own path, and the lookups callers rely on.</summary>
public class ConfigTests
{
    /// <summary>
    /// The load callback must fire before LoadTable returns, because the flag is asserted right
    /// after the call; ConfigMgr is initialised only after that.
    /// </summary>
    static ConfigParse LoadShippedTables()
    {
        World.Start();
        bool loaded = false;
        BaseAllSceneSingleton<ResMgr>.GetInstance().LoadTable("Config", () => loaded = true);
        Assert.True(loaded);
        ConfigMgr.GetInstance().Init();
        return ConfigMgr.GetInstance().m_configParse;
    }

    [Fact]
    public void TablesLoadAndLookupsFollowTheRulesCallersRelyOn()
    {
        ConfigParse config = LoadShippedTables();
        // Level tables repeat the weapon id on every level row: the first row is level 1.
        SingleWeaponLevelInfo first = config.libWeaponLevelInfo.GetInfoByID(300005);
        Assert.Equal(1, first.m_level);
        // Both keys select the row, so level 2 is found even though the id repeats on every level
        // row.
        Assert.Equal(2, config.libWeaponLevelInfo.GetInfoByIdAndLevel(300005, 2).m_level);
        Assert.Equal(HeroUnlockType.unlock_sumeCoin, config.libHeroInfo.GetInfoByUnlockType(HeroUnlockType.unlock_sumeCoin).m_unlockType);
        Assert.Equal(new[] { "levelMap000", "levelMap001", "levelMap002" },
            config.libResourceInfo.GetPreloadInfoListByBelong("SelectLevel").Select(r => r.m_resId).ToArray());
        // An unknown scene gives an empty list, not null, since Assert.Empty rejects null.
        Assert.Empty(config.libResourceInfo.GetPreloadInfoListByBelong("NoSuchScene"));
        Assert.Equal("1.0.0", config.libVersionInfo.GetVersionByName("gamedb"));
    }

    [Fact]
    public void NullCellsGiveTheDefaults()
    {
        ConfigParse config = LoadShippedTables();
        SingleChapterInfo free = config.libChapterInfo.GetInfoByID(900001);
        // Empty cost cells read as cost_null with -1 for both amounts.
        Assert.Equal(costType.cost_null, free.m_costType);
        Assert.Equal(-1, free.m_costValue);
        Assert.Equal(-1, free.m_rmbCostValue);
        SingleChapterInfo paid = config.libChapterInfo.GetInfoByID(900002);
        Assert.Equal(costType.coin, paid.m_costType);
        Assert.Equal(2000, paid.m_costValue);
    }
}
