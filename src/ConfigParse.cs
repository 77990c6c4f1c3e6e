/*
 * Groups every config table as one field each and fills them in one pass from the JSON arrays
 * keyed by table name. ConfigMgr.Init builds a fresh instance and hands it the dictionary ResMgr
 * has loaded, so callers reach rows through ConfigMgr's m_configParse; reading a table before Init
 * finds it constructed but unfilled.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 所有配置表。Each member is built from the JSON table stored under its own name
/// (e.g. the table "libHeroInfo" fills libHeroInfo).
/// </summary>
public class ConfigParse
{
    /// <summary>
    /// Each table object exists from construction, so a field is never null, only empty until Init
    /// has run.
    /// </summary>
    public LibActivityInfo libActivityInfo = new LibActivityInfo();
    public LibBattleBossInfo libBattleBossInfo = new LibBattleBossInfo();
    public LibBattleLimitInfo libBattleLimitInfo = new LibBattleLimitInfo();
    public LibBattlePowerInfo libBattlePowerInfo = new LibBattlePowerInfo();
    public LibBattleRewardInfo libBattleRewardInfo = new LibBattleRewardInfo();
    /// <summary>
    /// The field keeps the spelling libBelssHeroInfo, which is also the table key Init reads.
    /// </summary>
    public LibBelssHeroInfo libBelssHeroInfo = new LibBelssHeroInfo();
    public LibBossInfo libBossInfo = new LibBossInfo();
    public LibBoxRewardInfo libBoxRewardInfo = new LibBoxRewardInfo();
    public LibCardGroup libCardGroup = new LibCardGroup();
    public LibChapterInfo libChapterInfo = new LibChapterInfo();
    public LibDayMissionInfo libDayMissionInfo = new LibDayMissionInfo();
    public LibDayMissionRewardInfo libDayMissionRewardInfo = new LibDayMissionRewardInfo();
    public LibFuncUnlock libFuncUnlock = new LibFuncUnlock();
    public LibGiftInfo libGiftInfo = new LibGiftInfo();
    public LibHelpInfo libHelpInfo = new LibHelpInfo();
    public LibHeroInfo libHeroInfo = new LibHeroInfo();
    public LibHeroLevelInfo libHeroLevelInfo = new LibHeroLevelInfo();
    public LibHeroSound libHeroSound = new LibHeroSound();
    public LibItemInfo libItemInfo = new LibItemInfo();
    public LibLevelInfo libLevelInfo = new LibLevelInfo();
    public LibMainMissionInfo libMainMissionInfo = new LibMainMissionInfo();
    public LibMapInfo libMapInfo = new LibMapInfo();
    /// <summary>
    /// The key read for this field is its own name, libOtherProbability, not its type name; lookups
    /// follow field names throughout.
    /// </summary>
    public LibOtherProbabilityInfo libOtherProbability = new LibOtherProbabilityInfo();
    public LibPlotInfo libPlotInfo = new LibPlotInfo();
    public LibProbabilityInfo libProbabilityInfo = new LibProbabilityInfo();
    public LibRWStoreInfo libRWStoreInfo = new LibRWStoreInfo();
    public LibRankInfo libRankInfo = new LibRankInfo();
    public LibResourceInfo libResourceInfo = new LibResourceInfo();
    /// <summary>
    /// Spelled with a capital K, matching the key libSKillEffectInfo that Init reads, so renaming
    /// the field means renaming the table key too.
    /// </summary>
    public LibSkillEffectInfo libSKillEffectInfo = new LibSkillEffectInfo();
    public LibShopInfo libShopInfo = new LibShopInfo();
    public LibSignedMonthlyInfo libSignedMonthlyInfo = new LibSignedMonthlyInfo();
    public LibSignedRewardInfo libSignedRewardInfo = new LibSignedRewardInfo();
    public LibSignedWeeklyInfo libSignedWeeklyInfo = new LibSignedWeeklyInfo();
    public LibSkillInfo libSkillInfo = new LibSkillInfo();
    public LibStarBoxRewardInfo libStarBoxRewardInfo = new LibStarBoxRewardInfo();
    public LibTipInfo libTipInfo = new LibTipInfo();
    public LibToolInfo libToolInfo = new LibToolInfo();
    public LibToolStoreInfo libToolStoreInfo = new LibToolStoreInfo();
    public LibVersionInfo libVersionInfo = new LibVersionInfo();
    public LibWeaponInfo libWeaponInfo = new LibWeaponInfo();
    public LibWeaponLevelInfo libWeaponLevelInfo = new LibWeaponLevelInfo();

    /// <summary>
    /// Fills every table from dataDic; each table must be present.
    /// </summary>
    public void Init(Dictionary<string, JsonNode_Array> dataDic)
    {
        // A missing key makes the dictionary indexer throw KeyNotFoundException; tables above the
        // failing line are then filled and those below stay empty.
        libActivityInfo.Init(dataDic["libActivityInfo"]);
        // Holds the boss-mode rows whose m_valueList gives the damage thresholds the lobby shows
        // and draws one reward weapon for each.
        libBattleBossInfo.Init(dataDic["libBattleBossInfo"]);
        libBattleLimitInfo.Init(dataDic["libBattleLimitInfo"]);
        libBattlePowerInfo.Init(dataDic["libBattlePowerInfo"]);
        // Its weapon rows, with their three probability columns, feed the boss lobby's reward
        // draw.
        libBattleRewardInfo.Init(dataDic["libBattleRewardInfo"]);
        libBelssHeroInfo.Init(dataDic["libBelssHeroInfo"]);
        // Boss rows give each boss's level and, on a boss level, its starting blood.
        libBossInfo.Init(dataDic["libBossInfo"]);
        libBoxRewardInfo.Init(dataDic["libBoxRewardInfo"]);
        libCardGroup.Init(dataDic["libCardGroup"]);
        libChapterInfo.Init(dataDic["libChapterInfo"]);
        libDayMissionInfo.Init(dataDic["libDayMissionInfo"]);
        libDayMissionRewardInfo.Init(dataDic["libDayMissionRewardInfo"]);
        libFuncUnlock.Init(dataDic["libFuncUnlock"]);
        libGiftInfo.Init(dataDic["libGiftInfo"]);
        libHelpInfo.Init(dataDic["libHelpInfo"]);
        libHeroInfo.Init(dataDic["libHeroInfo"]);
        libHeroLevelInfo.Init(dataDic["libHeroLevelInfo"]);
        libHeroSound.Init(dataDic["libHeroSound"]);
        libItemInfo.Init(dataDic["libItemInfo"]);
        // Row id 1 is read for the boss mode's stamina cost.
        libLevelInfo.Init(dataDic["libLevelInfo"]);
        libMainMissionInfo.Init(dataDic["libMainMissionInfo"]);
        libMapInfo.Init(dataDic["libMapInfo"]);
        libOtherProbability.Init(dataDic["libOtherProbability"]);
        libPlotInfo.Init(dataDic["libPlotInfo"]);
        libProbabilityInfo.Init(dataDic["libProbabilityInfo"]);
        libRWStoreInfo.Init(dataDic["libRWStoreInfo"]);
        libRankInfo.Init(dataDic["libRankInfo"]);
        libResourceInfo.Init(dataDic["libResourceInfo"]);
        libSKillEffectInfo.Init(dataDic["libSKillEffectInfo"]);
        libShopInfo.Init(dataDic["libShopInfo"]);
        libSignedMonthlyInfo.Init(dataDic["libSignedMonthlyInfo"]);
        libSignedRewardInfo.Init(dataDic["libSignedRewardInfo"]);
        libSignedWeeklyInfo.Init(dataDic["libSignedWeeklyInfo"]);
        libSkillInfo.Init(dataDic["libSkillInfo"]);
        libStarBoxRewardInfo.Init(dataDic["libStarBoxRewardInfo"]);
        libTipInfo.Init(dataDic["libTipInfo"]);
        libToolInfo.Init(dataDic["libToolInfo"]);
        // Rows filtered by use range give the tools offered before a boss fight.
        libToolStoreInfo.Init(dataDic["libToolStoreInfo"]);
        libVersionInfo.Init(dataDic["libVersionInfo"]);
        // Maps weapon ids to the resource ids used to load weapon prefabs and icons.
        libWeaponInfo.Init(dataDic["libWeaponInfo"]);
        // The last table filled; once Init returns without throwing, all forty-one tables hold
        // their rows.
        libWeaponLevelInfo.Init(dataDic["libWeaponLevelInfo"]);
    }
}
