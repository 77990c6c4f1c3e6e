/*
 * Keeps the player's saved state and applies changes to it. Simple values such as coins, power,
 * timers, the level pointer and unlock flags live in PlayerPrefs through SetData and the GetData
 * methods, whose defaults define a fresh save. Items, weapons, heroes and reward rows go through
 * DataMgr tables and are written between m_db.OpenDB and CloseDB. InitData runs after Awake and
 * once TimeMgr holds the server and offline times; it loads config lists, catches up power, boss
 * and timers from offline time, and registers the MSGCenter handlers that grant rewards and unlock
 * heroes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Other code reaches this object through BaseAllSceneSingleton&lt;PlayerData&gt;.GetInstance(),
/// and the class also uses that call on its own type in many places instead of this.
/// </summary>
public class PlayerData : BaseAllSceneSingleton<PlayerData>
{
    public bool m_canScroll = true;
    /// <summary>
    /// Created empty in Awake and filled by InitData with one MapData per chapter, in config order;
    /// GetMapDataByID and GetMapIndexById scan it linearly.
    /// </summary>
    public List<MapData> m_mapDataList;
    public bool m_tempLoadByMain = true;
    /// <summary>
    /// Built by libWeaponInfo.SortWeapon from the weapon DB's id and uid lists.
    /// RefreshWeaponDataList rebuilds it whole after weapons are added, and GetWeaponDataByUid
    /// searches it.
    /// </summary>
    public List<WeaponData> m_weaponDataList;

    /// <summary>
    /// Loaded from the tool config in InitData; HideInInspector keeps this public list out of the
    /// Unity inspector.
    /// </summary>
    [HideInInspector]
    public List<SingleToolInfo> m_toolInfoList;

    /// <summary>
    /// Backing field of m_curClickPointName. Unlike m_curPointName it is held only in memory, so it
    /// starts at 0 after a restart until a level is clicked.
    /// </summary>
    private int _curClickPointName;
    private BattleModel _curBattleModel;
    public bool m_canClickHero = true;

    /// <summary>
    /// Cached fight hero. The m_FightHeroData getter uses m_useTempHero and m_isCacheTempHero to
    /// choose between this copy and a fresh build from the hero and weapon DBs.
    /// </summary>
    private FightHeroData _fightHeroData;
    public bool m_canScrollByMouse;
    /// <summary>
    /// m_useTempHero and m_isCacheTempHero are consumed by the m_FightHeroData getter. The first is
    /// cleared on the next read, and the second is cleared when it is read without the first.
    /// </summary>
    public bool m_useTempHero;
    public bool m_isCacheTempHero;

    public bool m_openInfoForLevel;

    public bool m_openInfoForCurLevel;
    public bool m_startMoveLevelSign;
    public bool m_openReadyForModel;


    public bool m_canMoveLevelSign;
    public bool m_canAutoMoveMap;

    /// <summary>
    /// Map that the level-select view should jump to. UpdateCurPointId, SetJumpToNextLevel and
    /// SetJumpToCurLevel set it.
    /// </summary>
    public int m_jumpMapId;

    /// <summary>
    /// m_autoMoveMapId is the map the player leaves when UpdateCurPointId raises m_canAutoMoveMap.
    /// </summary>
    public int m_autoMoveMapId;
    public int m_curClickMapId;

    /// <summary>
    /// Boss snapshot for a running boss fight. SetTempBossData fills it, the blood properties read
    /// and write it while m_startFightBoss is true, and ResetTmpBossData clears it.
    /// </summary>
    public TempBossData m_tempBossData;
    /// <summary>
    /// Raised when a boss or material refresh happens while that mode's battle runs. Settlement
    /// then leaves the freshly refreshed persisted rows and blood alone.
    /// </summary>
    public bool m_refreshBossInFight;
    public bool m_refreshLimitInFight;
    public bool m_startFightBoss;
    /// <summary>
    /// Weapon ids granted by the latest RefreshBattleBossRewardState; each settlement clears the
    /// list before filling it.
    /// </summary>
    public List<int> m_rewardIdListAfterBoss = new List<int>();


    public List<int> m_uniWeaponIdList;
    public bool m_isShareSuccessful;
    /// <summary>
    /// The four heroes with special unlock rules, looked up by unlock type in InitData.
    /// InitListener, the coin setter, UpdateCurPointId and the unlock handlers read their m_id and
    /// m_unlockValue.
    /// </summary>
    public SingleHeroInfo m_heroInfoByLevel;
    public SingleHeroInfo m_heroInfoBySomeCoin;
    public SingleHeroInfo m_heroInfoByPassLevel;
    public SingleHeroInfo m_heroInfoByHeroStar;
    /// <summary>
    /// InitData parses both from m_heroInfoByHeroStar.m_unlockValue: the first is the number of
    /// '|'-separated parts, the second is the integer value of the first part.
    /// </summary>
    public int m_heroNumForUnlockByHeroSatr;
    public int m_starNumForUnlockByHeroStar;

    public override void Awake()
    {
        // base.Awake runs first, and the map list is then created here so that InitData can append
        // to it.
        base.Awake();
        m_mapDataList = new List<MapData>();
    }

    public void InitData()
    {
        GameLog.Glog(this, "初始化PlayerData");
        // On first login, coins, diamonds and power start at fixed values. Power 20 is above
        // m_powerLimit of 10, so SetPowerByOfflineTime adds nothing until power falls below 10.
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isFirstLogin)
        {
            // The coin setter runs here while m_heroInfoBySomeCoin is still null; its null check
            // skips the coin-unlock test for this write.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin = 1400;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond = 0;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = 20;
        }

        BaseAllSceneSingleton<TimeMgr>.GetInstance().StartGameTimer();
        QuitGameRecord();
        // The results are discarded; only the GetInstance calls themselves are made here.
        BaseAllSceneSingleton<GiftMgr>.GetInstance();
        BaseAllSceneSingleton<MissionMgr>.GetInstance();
        BaseAllSceneSingleton<ActivityMgr>.GetInstance();
        BaseAllSceneSingleton<ShopMgr>.GetInstance();
        // A non-zero m_costDiamondInBattle is reported to activities as one EXPEND_DIAMOND event
        // and then zeroed, so a later InitData does not report the same amount again.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle != 0)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.EXPEND_DIAMOND, BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle));
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle = 0;
        }
        // The config's default hero is marked unlocked on every start. SetHeroIsUnlock only writes
        // the flag 1, so repeating it changes nothing.
        SingleHeroInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetDefaultUnlockHeroInfo();
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetHeroIsUnlock(info.m_id, true);
        // These four lookups must come before InitListener, which reads their m_id to decide which
        // unlock handlers to register.
        m_heroInfoByLevel = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByUnlockType(HeroUnlockType.unlock_otherHeroLevel);
        m_heroInfoBySomeCoin = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByUnlockType(HeroUnlockType.unlock_sumeCoin);
        m_heroInfoByPassLevel = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByUnlockType(HeroUnlockType.unlock_passLevel);
        m_heroInfoByHeroStar = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByUnlockType(HeroUnlockType.unlock_heroStar);
        InitListener();
        m_toolInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetIdListWithValue();

        List<SingleChapterInfo> chapterInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetInfoList();
        for (int i = 0; i < chapterInfoList.Count; i++)
        {
            MapData mapData = new MapData(chapterInfoList[i]);
            m_mapDataList.Add(mapData);
        }

        // Both lists come from the weapon DB and are handed together to SortWeapon, the same way
        // RefreshWeaponDataList rebuilds the list later.
        List<int> uidList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetAllWeaponUIdList();
        List<int> infoList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetAllWeaponIdList();
        m_weaponDataList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.SortWeapon(infoList, uidList);
        // SetOnlineTime stores the timestamp that SetPowerByOfflineTime, SetBossByOfflineTime and
        // RecoverTimer subtract the offline time from, so it has to run before them.
        SetOnlineTime();
        PlayerData data = BaseAllSceneSingleton<PlayerData>.GetInstance();
        // The last share date is kept as text. When it falls on a different calendar day from the
        // server time, the share count returns to the SDK limit and the date is cleared, which
        // gives a daily reset.
        string shareDateStr = data.GetDataString("shareTime");
        if (shareDateStr != string.Empty)
        {
            DateTime shareDate = System.Convert.ToDateTime(shareDateStr);
            if (shareDate.Date != BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.Date)
            {
                data.SetData("shareCount", SDKManager.GetSDKManager().ShareLimit);
                data.SetData("shareTime", string.Empty);
            }
        }
        SetPowerByOfflineTime();
        // The boss catch-up is skipped until UpdateCurPointId has set unlockForBoss.
        if (GetDataInt("unlockForBoss") != 0)
        {
            SetBossByOfflineTime();
        }
        RecoverTimer();
        // Timer updates are switched on only after the catch-up above has written the TimeMgr
        // timers.
        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_canUpdateTimer = true;
        // Example: the value "3|3|3" gives m_heroNumForUnlockByHeroSatr 3 and
        // m_starNumForUnlockByHeroStar 3. An empty or non-numeric first part makes int.Parse
        // throw.
        string str = m_heroInfoByHeroStar.m_unlockValue;
        string[] strArray = str.Split('|');
        m_heroNumForUnlockByHeroSatr = strArray.Length;
        m_starNumForUnlockByHeroStar = int.Parse(strArray[0]);
        if (m_needSeeNewWeapon)
        {
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForWeapon = true;
        }
        m_uniWeaponIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetWeaponIdListByMax(1);
    }

    /// <summary>
    /// Registers the reward, refresh and share-reset handlers with MSGCenter. The four hero-unlock
    /// handlers are registered only for heroes still locked at this point, so a hero unlocked in an
    /// earlier session never receives those events again.
    /// </summary>
    private void InitListener()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateBoss", HandleRefreshBoss);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateMaterial", HandleRefreshMaterial);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateFree", HandleRefreshFree);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateReset", HandleRefreshResetFree);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("resetShareForW", HandleUpdateResetSharForW);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("giftReward", HandleGiftRewardEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("signedWeeklyReward", HandleSignWeeklyEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("signedMonthlyReward", HandleSignMonthlyEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("signedMonthlyCountReward", HandleSignMonthlyCountEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("missionMainReward", HandleMissionMainRewardEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("missionDayRewardNormal", HandleMissionDayRewardNormal);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("missionDayRewardActive", HandleMissionDayRewardActive);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("activityReward", HandleActivityRewardEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("redeemCodeReward", HandleCodeRewardEvent);
        if (!IsHeroUnlock(m_heroInfoByLevel.m_id))
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("unlockHeroByLevel", HandleUnlockHeroByLevel);
        }
        if (!IsHeroUnlock(m_heroInfoBySomeCoin.m_id))
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("unlockHeroBySomeCoin", HandleUnlockHeroBySomeCoin);
        }
        if (!IsHeroUnlock(m_heroInfoByPassLevel.m_id))
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("unlockHeroByPassLevel", HandleUnlockHeroByPassLevel);
        }
        if (!IsHeroUnlock(m_heroInfoByHeroStar.m_id))
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("unlockHeroByHeroStar", HandleUnlockHeroByHeroStar);
        }
    }

    /// <summary>
    /// Sends one analytics event that describes where the player was when the previous session
    /// ended. It fires only when more than 30 seconds passed between the stored offline time and
    /// now. With no stored offline time both values are the current server time, the gap is 0, and
    /// nothing is sent.
    /// </summary>
    private void QuitGameRecord()
    {
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        DateTime now = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
        DateTime offTime;
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_offlineTime == string.Empty)
        {
            offTime = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
        }
        else
        {
            offTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_offlineTime);
        }

        double totalSeconds = (now - offTime).TotalSeconds;
        if (totalSeconds > 30f)
        {
            // firstLogon only goes from 0 to 1 and is never reset here.
            if (playerData.GetDataInt("firstLogon")== 0)
            {
                playerData.SetData("firstLogon", 1);
            }
            
            ConfigParse parse = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;
            // Weapon and hero config are looked up only when the fighting hero has a DB row.
            // Otherwise both stay null, and the labels below print placeholder text instead of
            // names.
            DBSingleHero heroDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(m_curFightingHeroId);
            SingleWeaponInfo weaponInfo = null;
            SingleHeroInfo heroInfo = null;
            if (heroDB != null)
            {
                weaponInfo = parse.libWeaponInfo.GetInfoByID(playerData.GetCurWeaponId());
                heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(m_curFightingHeroId);
            }
            try
            {
                // The event carries a single dictionary entry. Its key joins the field labels with
                // '-', and its value joins the matching values in the same order, so seven labels
                // line up with seven values. Both strings must gain a field together.
                string flagStr = string.Empty;
                string valueStr = string.Empty;

                flagStr += "账号ID";
                valueStr += TalkingDataGA.GetDeviceId();
                flagStr += "-";
                valueStr += "-";

                flagStr += "平台ID";
                valueStr += "咪咕".ToString();
                flagStr += "-";
                valueStr += "-";

                flagStr += "关卡ID";
                valueStr += playerData.m_curPointId.ToString();
                flagStr += "-";
                valueStr += "-";

                flagStr += "英雄ID";
                valueStr += heroDB == null ? "没有英雄" : heroInfo.m_name;
                flagStr += "-";
                valueStr += "-";

                flagStr += "武器ID";
                valueStr += weaponInfo == null ? "未装备武器" : weaponInfo.m_name;
                flagStr += "-";
                valueStr += "-";

                flagStr += "界面ID";
                // The screen position is read straight from PlayerPrefs; an absent key yields an
                // empty segment between the separators.
                valueStr += PlayerPrefs.GetString("quitPos");
                flagStr += "-";
                valueStr += "-";

                flagStr += "新手引导步数ID";
                valueStr += GuideManager.GetInstance().GetCurStep().ToString();
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(flagStr, valueStr);
                TalkingDataGA.OnEvent("玩家退出游戏", dic);
            }
            catch (Exception ex)
            {
                GameLog.Glog(this, "QuitGameRecord:" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Removes every listener that InitListener may have registered, including hero-unlock handlers
    /// it skipped because the hero was already unlocked.
    /// </summary>
    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateBoss", HandleRefreshBoss);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateMaterial", HandleRefreshMaterial);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateFree", HandleRefreshFree);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateReset", HandleRefreshResetFree);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("resetShareForW", HandleUpdateResetSharForW);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("giftReward", HandleGiftRewardEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("signedWeeklyReward", HandleSignWeeklyEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("signedMonthlyReward", HandleSignMonthlyEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("signedMonthlyCountReward", HandleSignMonthlyCountEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("missionMainReward", HandleMissionMainRewardEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("missionDayRewardNormal", HandleMissionDayRewardNormal);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("missionDayRewardActive", HandleMissionDayRewardActive);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("activityReward", HandleActivityRewardEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("redeemCodeReward", HandleCodeRewardEvent);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("unlockHeroByLevel", HandleUnlockHeroByLevel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("unlockHeroBySomeCoin", HandleUnlockHeroBySomeCoin);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("unlockHeroByPassLevel", HandleUnlockHeroByPassLevel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("unlockHeroByHeroStar", HandleUnlockHeroByHeroStar);
    }

    /// <summary>
    /// Persisted under signedWeeklyDayCount; a save that never wrote it reads 0.
    /// </summary>
    public int m_signedWeeklyDayCount
    {
        set
        {
            SetData("signedWeeklyDayCount", value);
        }
        get
        {
            return GetDataInt("signedWeeklyDayCount");
        }
    }

    /// <summary>
    /// Thin PlayerPrefs writers chosen by the value's static type. A key must be read back with the
    /// matching getter, for example GetDataFloat for a float written here, or the read falls back
    /// to its default.
    /// </summary>
    public void SetData(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public void SetData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public void SetData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public float GetDataFloat(string key)
    {
        float defaultValue = 0;
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    /// <summary>
    /// Reads an int with a per-key default for saves that never wrote the key: 910001 for the level
    /// point, 900001 for the map, the SDK share limit for shareCount, and -1 for
    /// perShareWeaponToZero. Every other key defaults to 0.
    /// </summary>
    public int GetDataInt(string key)
    {
        int defaultValue = 0;
        switch (key)
        {
            case "curLevelPoint":
                {
                    defaultValue = 910001;
                    break;
                }
            case "curLevelMap":
                {
                    defaultValue = 900001;
                    break;
                }
            case "battleBossCurInfoId":
                {
                    defaultValue = 0;
                    break;
                }
            case "shareCount":
                {
                    defaultValue = SDKManager.GetSDKManager().ShareLimit;
                    break;
                }
            case "perShareWeaponToZero":
                {
                    defaultValue = -1;
                    break;
                }
        }

        return PlayerPrefs.GetInt(key, defaultValue);
    }

    /// <summary>
    /// Only unlockChapterIdList has a non-empty default, "900001|", the same id that curLevelMap
    /// defaults to, so a fresh save lists the first chapter as unlocked.
    /// </summary>
    public string GetDataString(string key)
    {
        string defaultValue = string.Empty;
        switch (key)
        {
            case "unlockChapterIdList":
                {
                    defaultValue = "900001|";
                    break;
                }
        }

        return PlayerPrefs.GetString(key, defaultValue);
    }

    /// <summary>
    /// Computes the player's 1-based rank among the config's rank entries. A temporary entry for
    /// the player is appended to libRankInfo's own list, the list is sorted in place, and the entry
    /// is found by reference and removed. The shared list keeps its members but is left in the
    /// sorted order.
    /// </summary>
    public int GetRankByType(RankType type)
    {
        List<SingleRankInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libRankInfo.m_infoList;
        // Boss damage counts only once boss mode is unlocked. It is total blood minus current
        // blood, for example 5000 - 1800 = 3200; before the unlock it is 0.
        int hurtValue = m_isBossModelUnlock ? (int)(m_battleBossTotalBlood - m_battleBossCurBlood) : 0;
        // Level progress is passed as m_curPointId minus 910001, the default level point, so a
        // fresh save gives 0 and point 910006 gives 5.
        SingleRankInfo info = new SingleRankInfo(string.Empty, m_curPointId - 910001, m_totalLevelStar, (int)m_bestScoreEndless, hurtValue);
        infoList.Add(info);
        // Any other RankType leaves the list unsorted, and the rank is then the appended entry's
        // position at the end.
        switch (type)
        {
            case RankType.ENDLESS:
                // Sorts descending by score, with ties broken by star value, also descending. With
                // other scores of 900 and 700 and the player at 800, the rank is 2. List.Sort is
                // not stable, so entries tied on both keys may come out in any order.
                infoList.Sort(delegate (SingleRankInfo min, SingleRankInfo max)
                {
                    if (max.m_scoreValue == min.m_scoreValue)
                    {
                        return max.m_starValue - min.m_starValue;
                    }
                    else
                    {
                        return max.m_scoreValue - min.m_scoreValue;
                    }
                });
                break;
            case RankType.BOSS:
                // Same ordering as the endless case, but by boss damage instead of score.
                infoList.Sort(delegate (SingleRankInfo min, SingleRankInfo max)
                {
                    if (max.m_hurtValue == min.m_hurtValue)
                    {
                        return max.m_starValue - min.m_starValue;
                    }
                    else
                    {
                        return max.m_hurtValue - min.m_hurtValue;
                    }
                });
                break;
        }
        // The entry was added above, so it is always found; adding 1 turns the zero-based index
        // into the rank.
        int curIndex = infoList.FindIndex(delegate (SingleRankInfo temp) { return temp == info; }) + 1;
        infoList.Remove(info);
        return curIndex;
    }

    public BattleModel m_curBattleModel
    {
        get
        {
            return _curBattleModel;
        }
        set
        {
            _curBattleModel = value;
        }
    }

    /// <summary>
    /// Persisted counter that InitData reports to activities and zeroes on the next start.
    /// </summary>
    public int m_costDiamondInBattle
    {
        set
        {
            SetData("costDiamondInBattle", value);
        }
        get
        {
            return GetDataInt("costDiamondInBattle");
        }
    }

    public int m_reviveTimes
    {
        set
        {
            SetData("reviveTimes", value);
        }
        get
        {
            return GetDataInt("reviveTimes");
        }
    }

    /// <summary>
    /// Clears the active buff selection by setting m_dbToolLib.m_bufId to -1 in both branches. When
    /// tool 500001 has a positive count, its m_num is also set to -1 inside an OpenDB/CloseDB pair.
    /// The m_toolIdList getter calls this on every read.
    /// </summary>
    public void UpdateBuffDB()
    {

        DBSingleTool tool = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(500001);
        if (tool.m_num > 0)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            tool.m_num = -1;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.m_bufId = -1;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        }
        else
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.m_bufId = -1;
        }

    }

    private SingleBattleRewardInfo GetRandomRewardInfo(List<int> idList)
    {
        SingleBattleRewardInfo battleRewardInfo = null;
        // Random.Range with int bounds excludes the upper bound, so each index from 0 to Count-1
        // is equally likely; an empty list leaves no valid index to read.
        int result = UnityEngine.Random.Range(0, idList.Count);
        battleRewardInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleRewardInfo.GetInfoByRewardId(idList[result]);
        return battleRewardInfo;
    }

    /// <summary>
    /// Recomputed by the point DB on every read rather than stored.
    /// </summary>
    public int m_totalLevelStar
    {
        get
        {
            return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetAllStar();
        }
    }

    /// <summary>
    /// Returns the first map with a matching id, or null when none matches.
    /// </summary>
    public MapData GetMapDataByID(int id)
    {
        foreach (MapData temp in m_mapDataList)
        {
            if (temp.m_id == id)
            {
                return temp;
            }
        }
        return null;
    }

    public string m_unlockChapter
    {
        get
        {
            return GetDataString("unlockChapterIdList");
        }
        set
        {
            SetData("unlockChapterIdList", value);
        }
    }

    /// <summary>
    /// Scans the whole list and keeps the last match's m_index; returns -1 when nothing matches.
    /// </summary>
    public int GetMapIndexById(int id)
    {
        int index = -1;
        foreach (MapData temp in m_mapDataList)
        {
            if (temp.m_id == id)
            {
                index = temp.m_index;
            }
        }
        return index;
    }

    /// <summary>
    /// Moves the level pointer to the next chapter's first level only when three things hold: the
    /// current point is the last level of the current map, that level counts as passed, and the
    /// next chapter is unlocked. It clears the marker on the last point of the map SelectLevel
    /// returns for info.m_id - 1, then sets m_curPointId before m_curMapId.
    /// </summary>
    public void UpdateByUnlockChapter(SingleChapterInfo info)
    {
        bool result = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.IsLevelLastForMapById(m_curMapId, m_curPointId);
        if (result)
        {
            SingleLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(m_curPointId);
            if (GameTool.IsLvelPass(int.Parse(levelInfo.m_levelName)))
            {
                SingleChapterInfo nextChapter = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetNextChanpterInfo(m_curMapId);
                if (GameTool.IsChapterUnlock(nextChapter))
                {
                    LevelMap map = BaseSingleSceneSingleton<SelectLevel>.GetInstance().GetMapFromList(info.m_id - 1);
                    map.m_pointList[map.m_pointList.Count - 1].ClearSign();
                    m_curPointId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetFirstLevelId(nextChapter.m_id);
                    m_curMapId = nextChapter.m_id;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the chapter's m_unlockStar is at most 30, the fixed star value
    /// compared here; the one-element list is then checked in the loop.
    /// </summary>
    public bool isChapterUnlockedByMapId(int mapId)
    {
        bool result = true;
        SingleChapterInfo mapInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetInfoByID(mapId);
        List<bool> unlockSign = new List<bool>();
        int star = 30;
        unlockSign.Add(star >= mapInfo.m_unlockStar);
        foreach (bool temp in unlockSign)
        {
            if (!temp)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    private bool IsMapAutoMoved(int nextMapId)
    {
        // Matches by substring of the '|'-joined autoMoveIdList text. UpdateCurPointId appends
        // each chapter id after it has requested the auto-move for that chapter.
        string idList = GetDataString("autoMoveIdList");
        return idList.Contains(nextMapId.ToString());
    }

    /// <summary>
    /// Persisted current map; a fresh save reads 900001 through GetDataInt's default.
    /// </summary>
    public int m_curMapId
    {
        get
        {
            return GetDataInt("curLevelMap");
        }
        set
        {
            SetData("curLevelMap", value);
        }
    }

    /// <summary>
    /// Maps a score onto 0 to 3 stars, using scoreList as ascending thresholds. The method reads
    /// three entries, so the list needs at least three. With thresholds 100, 200 and 300: 50 gives
    /// 0, 150 gives 1, 250 gives 2, and 300 or more gives 3.
    /// </summary>
    public int GetLevelStarByScore(float score, List<float> scoreList)
    {
        int result = 0;
        if (score >= scoreList[0] && score < scoreList[1])
        {
            result = 1;
        }
        else if (score >= scoreList[1] && score < scoreList[2])
        {
            result = 2;
        }
        else if (score >= scoreList[2])
        {
            result = 3;
        }
        return result;
    }

    public bool m_needHeroTry
    {
        get
        {
            // A clicked level needs a hero trial whenever its m_restrict is anything other than
            // -1.
            SingleLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByName(m_curClickPointName.ToString());
            if (levelInfo.m_restrict == -1)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Records the result of the clicked level and advances the progress pointer. A level with no
    /// database row is a first clear and is stored with its stars. A replay with fewer than 3 stars
    /// keeps the best score, and its stars are recomputed from that best score.
    /// </summary>
    public void UpdateCurPointId()
    {
        // The clicked level is what gets recorded; m_curPointId is the progress frontier and is
        // only advanced further down.
        SingleLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByName(m_curClickPointName.ToString());
        bool isCleared = false;
        DBSinglePoint pointDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetInfoByPointName(m_curClickPointName);
        // No DB row means the level was never cleared before. isCleared then gates the one-time
        // mode unlocks below, and the level name is kept as passLevelName.
        if (pointDB == null)
        {
            isCleared = true;
            m_passLevelName = m_curClickPointName;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            float totalScore = BattleData.GetInstance().GetTotalScoreWithRatio();
            List<float> scoreList = levelInfo.m_scoreList;
            int star = GetLevelStarByScore(totalScore, scoreList);
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.AddSingleInfo(m_curClickPointName, star, totalScore, m_curMapId);
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        }
        else
        {
            int curStar = pointDB.m_curStar;
            // A level already at 3 stars is left alone. Otherwise the stored score is raised only
            // when this run scored higher, and stars are recomputed from the stored best, so a
            // weaker run never lowers them. Best 220, new 180 and thresholds 100/200/300 keep 220
            // and 2 stars.
            if (curStar < 3)
            {
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
                float totalScore = BattleData.GetInstance().GetTotalScoreWithRatio();
                List<float> scoreList = levelInfo.m_scoreList;
                float bestScore = pointDB.m_curScore;
                if (bestScore < totalScore)
                {
                    pointDB.m_curScore = totalScore;
                }
                pointDB.m_curStar = GetLevelStarByScore(pointDB.m_curScore, scoreList);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
            }
        }
        // Boss mode unlocks the first time the configured unlock level is cleared. The flag is
        // saved, the boss timer restarts at 0, and HandleRefreshBoss is called directly, so the
        // first boss is set up without waiting for a timer event.
        if (isCleared && GetDataInt("unlockForBoss") == 0)
        {
            SingleFuncUnlockInfo unlockInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_BOSS);
            if (m_curClickPointName == unlockInfo.m_unlockLevel)
            {
                SetData("unlockForBoss", 1);
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_bossTimer = 0;
                HandleRefreshBoss(null);
            }
        }
        // Limit mode unlocks the same way: the flag is set, the material timer restarts, and
        // HandleRefreshMaterial runs at once.
        if (isCleared && GetDataInt("unlockForLimit") == 0)
        {
            SingleFuncUnlockInfo unlockInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_LIMIT);
            if (m_curClickPointName == unlockInfo.m_unlockLevel)
            {
                SetData("unlockForLimit", 1);
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_materialTimer = 0;
                HandleRefreshMaterial(null);
            }
        }
        int totalNum = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.m_levelNum;
        // Nothing advances past the last level. The clicked level name is compared as a number
        // with the configured level count.
        if (m_curClickPointName < totalNum)
        {
            // nextId is the config id after the clicked level's id, so a clicked level with id
            // 910005 gives 910006.
            int nextId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetIdByLevelName((m_curClickPointName).ToString()) + 1;
            // Only a clear at or past the frontier moves the pointer, because nextId then exceeds
            // m_curPointId; replays of earlier levels take the else branch.
            if (nextId > m_curPointId)
            {
                // At the last level of a map, moving on depends on the next chapter. If it is
                // unlocked, the pointer, the map and the auto-move source change together and
                // main-level mission progress is reported.
                bool lastCheck = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.IsLevelLastForMapById(m_curMapId, m_curPointId);
                if (lastCheck)
                {
                    SingleChapterInfo nextChapterInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetNextChanpterInfo(m_curMapId);
                    int nextMapId = nextChapterInfo.m_id;
                    if (GameTool.IsChapterUnlock(nextChapterInfo))
                    {
                        m_curPointId = nextId;
                        m_autoMoveMapId = m_curMapId;
                        m_curMapId = nextMapId;
                        m_canAutoMoveMap = true;
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.MAIN_LEVEL, 1));
                    }
                    else
                    {
                        // With the next chapter still locked, the pointer stays put. The map
                        // auto-move is requested only once per chapter, tracked in autoMoveIdList,
                        // while mission progress is reported every time.
                        if (!IsMapAutoMoved(nextChapterInfo.m_id))
                        {
                            m_autoMoveMapId = m_curMapId;
                            m_canAutoMoveMap = true;
                        }
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.MAIN_LEVEL, 1));
                    }
                    // The pass-level hero unlocks once the level name at the pointer is greater
                    // than its m_unlockValue. A pointer at level 21 with unlock value 20 raises
                    // unlockHeroByPassLevel.
                    if (!IsHeroUnlock(m_heroInfoByPassLevel.m_id))
                    {
                        SingleLevelInfo tempInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(m_curPointId);
                        if (int.Parse(tempInfo.m_levelName) > int.Parse(m_heroInfoByPassLevel.m_unlockValue))
                        {
                            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByPassLevel", null);
                        }
                    }
                    // The chapter id is recorded after both branches have read the list, so from
                    // the next call on, the once-per-chapter check sees it.
                    if (!IsMapAutoMoved(nextChapterInfo.m_id))
                    {
                        SetData("autoMoveIdList", GetDataString("autoMoveIdList") + "|" + nextChapterInfo.m_id);
                    }

                }
                else
                {
                    // Inside a map the pointer simply moves to nextId, and the level marker is
                    // allowed to move on the map view.
                    m_canMoveLevelSign = true;
                    m_curPointId = nextId;
                    if (!IsHeroUnlock(m_heroInfoByPassLevel.m_id))
                    {
                        SingleLevelInfo tempInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(m_curPointId);
                        if (int.Parse(tempInfo.m_levelName) > int.Parse(m_heroInfoByPassLevel.m_unlockValue))
                        {
                            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByPassLevel", null);
                        }
                    }
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.MAIN_LEVEL, 1));
                }
            }
            else
            {
                // For a replay, the pointer enters the next chapter of the clicked map only when
                // four things hold: the chapter is unlocked, IsUnlockChapterInString does not list
                // it, the pointer is on that map's last level, and that level already has a DB
                // row.
                SingleChapterInfo nextChapterInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetNextChanpterInfo(m_curClickMapId);
                if (GameTool.IsChapterUnlock(nextChapterInfo) && !GameTool.IsUnlockChapterInString(nextChapterInfo))
                {
                    bool lastCheck = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.IsLevelLastForMapById(m_curClickMapId, m_curPointId);
                    if (lastCheck)
                    {
                        DBSinglePoint emptyPointDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetInfoByPointName(m_curPointName);
                        if (emptyPointDB != null)
                        {
                            m_curMapId = nextChapterInfo.m_id;
                            m_curPointId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetFirstLevelId(m_curMapId);
                        }
                    }
                }
                // m_jumpMapId follows the clicked map unless a level info view has already been
                // requested.
                if (!m_openInfoForLevel)
                {
                    m_jumpMapId = m_curClickMapId;
                }
            }
        }
        // Level rewards are applied to the item DB in one OpenDB/CloseDB session, pairing each
        // m_rewardIdList entry with the m_rewardNumList entry at the same index.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        SingleLevelInfo curLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByName(m_curClickPointName.ToString());
        for (int i = 0; i < curLevelInfo.m_rewardList.Count; i++)
        {
            int itemId = curLevelInfo.m_rewardIdList[i];
            int num = curLevelInfo.m_rewardNumList[i];
            DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(itemId);
            itemDB.m_num = num;
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Reads the stored frontier; a fresh save gives 910001.
    /// </summary>
    public int m_curPointId
    {
        get
        {
            return GetDataInt("curLevelPoint");
        }
        set
        {
            // The setter also stores the new level's numeric name under curLevelPointName. That
            // name is read back through the getter after saving, so both keys stay in step.
            SetData("curLevelPoint", value);
            SingleLevelInfo tempInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(m_curPointId);
            m_curPointName = int.Parse(tempInfo.m_levelName);
        }
    }

    public int m_curPointName
    {
        get
        {
            return GetDataInt("curLevelPointName");
        }
        set
        {
            SetData("curLevelPointName", value);
        }
    }

    public int m_curClickPointName
    {
        get
        {
            return _curClickPointName;
        }
        set
        {
            _curClickPointName = value;
        }
    }

    /// <summary>
    /// Written by UpdateCurPointId on a level's first clear.
    /// </summary>
    public int m_passLevelName
    {
        get
        {
            return GetDataInt("passLevelName");
        }
        set
        {
            SetData("passLevelName", value);
        }
    }

    /// <summary>
    /// Prepares the level-select view to open the level after the clicked one. Nothing happens at
    /// the last level or while an automatic map move is pending. When the clicked level ends its
    /// map and the next chapter is unlocked, the clicked map becomes that chapter. A resulting map
    /// id of 0 leaves the view flags unchanged.
    /// </summary>
    public void SetJumpToNextLevel()
    {
        if (m_curClickPointName >= BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.m_levelNum)
        {
            return;
        }
        if (!m_canAutoMoveMap)
        {
            if (BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.IsLevelLastForMap(m_curClickMapId, m_curClickPointName))
            {
                SingleChapterInfo nextChapterInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetNextChanpterInfo(m_curClickMapId);
                if (GameTool.IsChapterUnlock(nextChapterInfo))
                {
                    m_curClickMapId = nextChapterInfo.m_id;
                }
            }
            m_jumpMapId = m_curClickMapId;
            if (m_jumpMapId != 0)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign = false;
                m_openInfoForLevel = true;
            }
        }
    }

    /// <summary>
    /// Sets up the same view as SetJumpToNextLevel for the clicked map, without any checks.
    /// </summary>
    public void SetJumpToCurLevel()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign = false;
        m_openInfoForLevel = true;
        m_jumpMapId = m_curClickMapId;
    }

    /// <summary>
    /// Returns the numeric name of the stored level point; a fresh save gives the name of level
    /// 910001.
    /// </summary>
    public int GetCurLevel()
    {
        int levelName;
        int levelId = GetDataInt("curLevelPoint");
        levelName = int.Parse(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(levelId).m_levelName);
        return levelName;
    }

    /// <summary>
    /// Counts the event in a persisted counter and unlocks on the first count, since the threshold
    /// is 1. An already unlocked hero is ignored, so repeated events change nothing.
    /// </summary>
    private void HandleUnlockHeroByLevel(object obj)
    {
        if (!IsHeroUnlock(m_heroInfoByLevel.m_id))
        {
            m_hero20Num++;
            if (m_hero20Num >= 1)
            {
                SetHeroIsUnlock(m_heroInfoByLevel.m_id, true);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateHeroItem", null);
            }
        }
    }

    /// <summary>
    /// Unlocks without checks; the m_coin setter decides when to raise this event.
    /// </summary>
    private void HandleUnlockHeroBySomeCoin(object obj)
    {
        SetHeroIsUnlock(m_heroInfoBySomeCoin.m_id, true);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateHeroItem", null);
    }

    private void HandleUnlockHeroByPassLevel(object obj)
    {
        // Only the flag is written here; unlike the other unlock handlers, no updateHeroItem
        // refresh follows.
        SetHeroIsUnlock(m_heroInfoByPassLevel.m_id, true);
    }

    /// <summary>
    /// Each event adds one to the persisted m_hero3StarNum. The hero unlocks when the count reaches
    /// m_heroNumForUnlockByHeroSatr, for example on the third event when the unlock value has three
    /// parts.
    /// </summary>
    private void HandleUnlockHeroByHeroStar(object obj)
    {
        if (!IsHeroUnlock(m_heroInfoByHeroStar.m_id))
        {
            m_hero3StarNum++;
            if (m_hero3StarNum >= m_heroNumForUnlockByHeroSatr)
            {
                SetHeroIsUnlock(m_heroInfoByHeroStar.m_id, true);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateHeroItem", null);
            }
        }
    }

    /// <summary>
    /// The payload must be a boxed int gift id. Each reward is applied by index across the id,
    /// number and type lists, all within one DB session.
    /// </summary>
    private void HandleGiftRewardEvent(object obj)
    {
        int id = (int)obj;
        SingleGiftInfo giftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id);
        List<int> rewardIdList = giftInfo.m_rewardIdList;
        List<GiftRewardType> rewardTypeList = giftInfo.m_rewardTypeList;
        List<int> rewardNumList = giftInfo.m_rewardNumberList;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        for (int i = 0; i < rewardIdList.Count; i++)
        {
            RefreshDBForGift(rewardIdList[i], rewardNumList[i], rewardTypeList[i]);
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Weekly, monthly and monthly-count sign rewards all go through RefreshDBForSignWeekly; only
    /// the weekly path plays the tool sound afterwards.
    /// </summary>
    private void HandleSignWeeklyEvent(object obj)
    {
        int id = (int)obj;
        SingleSignedWeeklyInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedWeeklyInfo.GetInfoByID(id);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        RefreshDBForSignWeekly(info.m_typeId, info.m_number, info.m_type);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
    }

    private void HandleSignMonthlyEvent(object obj)
    {
        SingleSignedMonthlyInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedMonthlyInfo.GetInfoByID((int)obj);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        RefreshDBForSignWeekly(info.m_typeId, info.m_number, info.m_type);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    private void HandleSignMonthlyCountEvent(object obj)
    {
        SingleSignedRewardInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedRewardInfo.GetInfoByID((int)obj);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        RefreshDBForSignWeekly(info.m_typeId, info.m_number, info.m_type);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// The mission row is fetched before OpenDB and flagged m_isGet in the same session as the
    /// rewards. Listeners then refresh mission status, show the reward, and analytics logs the
    /// mission name.
    /// </summary>
    private void HandleMissionMainRewardEvent(object obj)
    {
        int id = (int)obj;

        SingleMainMissionInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libMainMissionInfo.GetInfoByID(id);
        List<int> rewardIdList = info.m_rewardIdList;
        List<int> rewardNumList = info.m_rewardNumList;
        List<MissionRewardType> rewardTypeList = info.m_rewardTypeList;
        DBSingleMission missionDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.GetInfoById(MissionTable.MAIN, info.m_id);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        for (int i = 0; i < rewardIdList.Count; i++)
        {
            RefreshDBForMission(rewardIdList[i], rewardNumList[i], rewardTypeList[i], info);
        }
        missionDB.m_isGet = true;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionStatus", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("getRewardCallback", new RewardData(RewardType.MISSION_MAIN, info));
        SDKManager.GetSDKManager().TDGAAddEvent("领取主线任务奖励", "奖励ID", info.m_name);
    }

    /// <summary>
    /// A daily mission has a single reward. Its m_activity value is then reported through
    /// updateMissionDB with MissionType.NULL.
    /// </summary>
    private void HandleMissionDayRewardNormal(object obj)
    {
        int id = (int)obj;

        SingleDayMissionInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libDayMissionInfo.GetInfoByID(id);
        MissionRewardType type = info.m_rewardType;
        DBSingleMission missionDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.GetInfoById(MissionTable.DAY, info.m_id);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        RefreshDBForDayMission(info.m_rewardId, info.m_rewardNumber, type, info);
        missionDB.m_isGet = true;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.NULL, info.m_activity));
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("getRewardCallback", new RewardData(RewardType.MISSION_DAY, info));
        SDKManager.GetSDKManager().TDGAAddEvent("领取每日任务奖励", "奖励ID", info.m_describe);
    }

    /// <summary>
    /// Daily active rewards follow the main-mission pattern against the DAY_ACTIVE table, without
    /// an analytics event.
    /// </summary>
    private void HandleMissionDayRewardActive(object obj)
    {
        int id = (int)obj;
        SingleDayMissionRewardInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libDayMissionRewardInfo.GetInfoByID(id);
        List<int> rewardIdList = info.m_rewardIdList;
        List<int> rewardNumList = info.m_rewardNumberList;
        List<MissionRewardType> rewardTypeList = info.m_rewardTypeList;
        DBSingleMission missionDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.GetInfoById(MissionTable.DAY_ACTIVE, info.m_id);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        for (int i = 0; i < rewardIdList.Count; i++)
        {
            RefreshDBForDayActive(rewardIdList[i], rewardNumList[i], rewardTypeList[i], info);
        }
        missionDB.m_isGet = true;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionStatus", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("getRewardCallback", new RewardData(RewardType.MISSION_DAY_ACTIVE, info));
    }

    /// <summary>
    /// The activity row is flagged m_isGet in the same DB session that applies its rewards, before
    /// the status and reward listeners run.
    /// </summary>
    private void HandleActivityRewardEvent(object obj)
    {
        int id = (int)obj;

        SingleActivityInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.GetInfoByID(id);
        List<int> rewardIdList = info.m_rewardId;
        List<int> rewardNumList = info.m_rewardNumber;
        List<ActivityRewardType> rewardTypeList = info.m_rewardType;
        DBSingleActivity activityDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbActivityLib.GetDBById(info.m_id);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        for (int i = 0; i < rewardIdList.Count; i++)
        {
            RefreshDBForActivity(rewardIdList[i], rewardNumList[i], rewardTypeList[i], info);
        }
        activityDB.m_isGet = true;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateActivityStatus", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("getRewardCallback", new RewardData(RewardType.ACTIVITY, info));
    }

    private void HandleCodeRewardEvent(object obj)
    {
        // Redeem-code rewards arrive as a RedeemCodeData payload whose int type values are cast to
        // ActivityRewardType. No DB row is flagged on this path.
        RedeemCodeData info = (RedeemCodeData)obj;
        List<int> rewardIdList = info.rewardId;
        List<int> rewardNumList = info.rewardNumber;
        List<int> rewardTypeList = info.rewardType;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        for (int i = 0; i < rewardIdList.Count; i++)
        {
            RefreshDBForCodeReward(rewardIdList[i], rewardNumList[i], (ActivityRewardType)(rewardTypeList[i]));
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Applies one gift reward; callers wrap it in OpenDB/CloseDB, and types without a case are
    /// ignored. Currency goes through the m_coin, m_diamond and m_power setters, so their
    /// guide-step skips, listeners and unlock checks apply. A gifted hero is also unlocked and
    /// becomes the fighting hero.
    /// </summary>
    private void RefreshDBForGift(int rewardId, int num, GiftRewardType type)
    {
        switch (type)
        {
            case GiftRewardType.TOOL:
                DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(rewardId);
                toolDB.m_num = num;
                break;
            case GiftRewardType.WEAPON:
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(rewardId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(rewardId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
                break;
            case GiftRewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("礼包", num);
                break;
            case GiftRewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("礼包", num);
                break;
            case GiftRewardType.HERO:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(rewardId, 1, 0);
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetHeroIsUnlock(rewardId, true);
                m_curFightingHeroId = rewardId;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateHeroItem", null);
                break;
            case GiftRewardType.MATERIAL:
                DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(rewardId);
                itemDB.m_num = num;
                break;
            case GiftRewardType.POWER:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_power += num;
                break;
        }
    }

    /// <summary>
    /// Works like the gift path, except that a hero reward only adds the DB row without unlocking
    /// or selecting the hero, and there is no power case.
    /// </summary>
    private void RefreshDBForSignWeekly(int rewardId, int num, SignRewardType type)
    {
        switch (type)
        {
            case SignRewardType.TOOL:
                DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(rewardId);
                toolDB.m_num = num;
                break;
            case SignRewardType.WEAPON:
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(rewardId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(rewardId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
                break;
            case SignRewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("签到", num);
                break;
            case SignRewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("签到", num);
                break;
            case SignRewardType.HERO:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(rewardId, 1, 0);
                break;
            case SignRewardType.MATERIAL:
                DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(rewardId);
                itemDB.m_num = num;
                break;
        }
    }

    /// <summary>
    /// The mission, daily mission, daily active, activity and code reward paths share this shape
    /// and differ only in their analytics source label. Their weapon case rebuilds m_weaponDataList
    /// at once, and the info parameter is not read.
    /// </summary>
    private void RefreshDBForMission(int rewardId, int num, MissionRewardType type, BaseSingleInfo info)
    {
        switch (type)
        {
            case MissionRewardType.TOOL:
                DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(rewardId);
                toolDB.m_num = num;
                break;
            case MissionRewardType.WEAPON:
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(rewardId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(rewardId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
                RefreshWeaponDataList();
                break;
            case MissionRewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("主线任务", num);
                break;
            case MissionRewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("主线任务", num);
                break;
            case MissionRewardType.HERO:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(rewardId, 1, 0);
                break;
            case MissionRewardType.MATERIAL:
                DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(rewardId);
                itemDB.m_num = num;
                break;
        }
    }

    /// <summary>
    /// Same handling as RefreshDBForMission, logged under the daily mission label.
    /// </summary>
    private void RefreshDBForDayMission(int rewardId, int num, MissionRewardType type, BaseSingleInfo info)
    {
        switch (type)
        {
            case MissionRewardType.TOOL:
                DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(rewardId);
                toolDB.m_num = num;
                break;
            case MissionRewardType.WEAPON:
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(rewardId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(rewardId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
                RefreshWeaponDataList();
                break;
            case MissionRewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("每日任务", num);
                break;
            case MissionRewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("每日任务", num);
                break;
            case MissionRewardType.HERO:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(rewardId, 1, 0);
                break;
            case MissionRewardType.MATERIAL:
                DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(rewardId);
                itemDB.m_num = num;
                break;
        }
    }

    /// <summary>
    /// Same handling as RefreshDBForMission, logged under the daily activity label.
    /// </summary>
    private void RefreshDBForDayActive(int rewardId, int num, MissionRewardType type, BaseSingleInfo info)
    {
        switch (type)
        {
            case MissionRewardType.TOOL:
                DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(rewardId);
                toolDB.m_num = num;
                break;
            case MissionRewardType.WEAPON:
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(rewardId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(rewardId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
                RefreshWeaponDataList();
                break;
            case MissionRewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("每日任务活跃度", num);
                break;
            case MissionRewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("每日任务活跃度", num);
                break;
            case MissionRewardType.HERO:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(rewardId, 1, 0);
                break;
            case MissionRewardType.MATERIAL:
                DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(rewardId);
                itemDB.m_num = num;
                break;
        }
    }

    /// <summary>
    /// Same handling as RefreshDBForMission, logged under the activity label.
    /// </summary>
    private void RefreshDBForActivity(int rewardId, int num, ActivityRewardType type, BaseSingleInfo info)
    {
        switch (type)
        {
            case ActivityRewardType.TOOL:
                DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(rewardId);
                toolDB.m_num = num;
                break;
            case ActivityRewardType.WEAPON:
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(rewardId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(rewardId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
                RefreshWeaponDataList();
                break;
            case ActivityRewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("活动", num);
                break;
            case ActivityRewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("活动", num);
                break;
            case ActivityRewardType.HERO:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(rewardId, 1, 0);
                break;
            case ActivityRewardType.MATERIAL:
                DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(rewardId);
                itemDB.m_num = num;
                break;
        }
    }

    /// <summary>
    /// Same handling as RefreshDBForActivity, logged under the redeem-code label and without the
    /// unused info parameter.
    /// </summary>
    private void RefreshDBForCodeReward(int rewardId, int num, ActivityRewardType type)
    {
        switch (type)
        {
            case ActivityRewardType.TOOL:
                DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(rewardId);
                toolDB.m_num = num;
                break;
            case ActivityRewardType.WEAPON:
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(rewardId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(rewardId, weaponInfo.m_sLevel, weaponInfo.m_eStar, 0);
                RefreshWeaponDataList();
                break;
            case ActivityRewardType.GOLD:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("兑换礼包", num);
                break;
            case ActivityRewardType.DIAMOND:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("兑换礼包", num);
                break;
            case ActivityRewardType.HERO:
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(rewardId, 1, 0);
                break;
            case ActivityRewardType.MATERIAL:
                DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(rewardId);
                itemDB.m_num = num;
                break;
        }
    }

    /// <summary>
    /// Persisted counter used by HandleUnlockHeroByLevel; an absent key reads 0.
    /// </summary>
    public int m_hero20Num
    {
        set
        {
            SetData("unlockHeroBy20Level", value);
        }
        get
        {
            return GetDataInt("unlockHeroBy20Level");
        }
    }

    /// <summary>
    /// Persisted counter compared against m_heroNumForUnlockByHeroSatr by
    /// HandleUnlockHeroByHeroStar.
    /// </summary>
    public int m_hero3StarNum
    {
        set
        {
            SetData("unlockHeroBy3Star", value);
        }
        get
        {
            return GetDataInt("unlockHeroBy3Star");
        }
    }

    public string m_hero3StarIdList
    {
        set
        {
            SetData("hero3StarIdList", value);
        }
        get
        {
            return GetDataString("hero3StarIdList");
        }
    }

    /// <summary>
    /// Adds the hero at level 1 in its own DB session; it does not set the unlock flag.
    /// </summary>
    public void AddHeroToDB(int id)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(id, 1, 0);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    public FightHeroData m_FightHeroData
    {
        get
        {
            // m_useTempHero works once and is cleared on this read. If m_isCacheTempHero is also
            // set, a fresh value is built from the DB and returned without replacing the cache;
            // otherwise the value stored through the setter is returned.
            if (m_useTempHero)
            {
                m_useTempHero = false;
                if (m_isCacheTempHero)
                {
                    int heroId = m_curFightingHeroId;
                    DBSingleHero heroDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(heroId);
                    DBSingleWeapon weaponDB;
                    int weaponId;
                    int weaponLevel;
                    // A worn weapon uid of -1 means no weapon, and the weapon id and level are
                    // then both passed as -1.
                    if (heroDB.m_wearWeaponId == -1)
                    {
                        weaponDB = null;
                        weaponId = -1;
                        weaponLevel = -1;
                    }
                    else
                    {
                        weaponDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(heroDB.m_wearWeaponId);
                        weaponId = weaponDB.m_weaponId;
                        weaponLevel = weaponDB.m_level;
                    }
                    int heroLevel = heroDB.m_heroLevel;
                    FightHeroData result = new FightHeroData(heroId, heroLevel, weaponId, weaponLevel);
                    return result;
                }
                else
                {
                    return _fightHeroData;
                }
            }
            else if (!m_isCacheTempHero)
            {
                int heroId = m_curFightingHeroId;
                DBSingleHero heroDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(heroId);
                DBSingleWeapon weaponDB;
                int weaponId;
                int weaponLevel;
                if (heroDB.m_wearWeaponId == -1)
                {
                    weaponDB = null;
                    weaponId = -1;
                    weaponLevel = -1;
                }
                else
                {
                    weaponDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(heroDB.m_wearWeaponId);
                    weaponId = weaponDB.m_weaponId;
                    weaponLevel = weaponDB.m_level;
                }
                int heroLevel = heroDB.m_heroLevel;
                _fightHeroData = new FightHeroData(heroId, heroLevel, weaponId, weaponLevel);
                return _fightHeroData;
            }
            else
            {
                // When only m_isCacheTempHero is set, the cached value is returned once and the
                // flag is cleared, so the next read rebuilds from the DB.
                m_isCacheTempHero = false;
                return _fightHeroData;
            }
        }
        set
        {
            _fightHeroData = value;
        }
    }

    /// <summary>
    /// Crit ratio of the fighting hero's weapon. With no worn weapon it uses the hero's configured
    /// default weapon at level 1; otherwise it uses the worn weapon's id and level.
    /// </summary>
    public float m_wearWeaponCrit
    {
        get
        {
            DBSingleHero heroDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(m_curFightingHeroId);
            int wearWeaponId = heroDB.m_wearWeaponId;
            int weaponId;
            int weaponLevel;
            if (wearWeaponId == -1)
            {
                SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(m_curFightingHeroId);
                weaponId = heroInfo.m_weaponId;
                weaponLevel = 1;
            }
            else
            {
                DBSingleWeapon weaponDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(wearWeaponId);
                weaponId = weaponDB.m_weaponId;
                weaponLevel = weaponDB.m_level;
            }
            SingleWeaponLevelInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(weaponId, weaponLevel);
            return weaponInfo.m_criRatio;
        }
    }

    /// <summary>
    /// Stores 1 or 0 under "&lt;id&gt;_unlock", so hero 100 uses "100_unlock".
    /// </summary>
    public void SetHeroIsUnlock(int id, bool isUnlock)
    {
        if (isUnlock)
        {
            SetData(id + "_unlock", 1);
        }
        else
        {
            SetData(id + "_unlock", 0);
        }
    }

    /// <summary>
    /// Only a stored 1 counts as unlocked, and an absent key reads 0.
    /// </summary>
    public bool IsHeroUnlock(int id)
    {
        if (GetDataInt(id + "_unlock") == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Persisted fighting hero id; many lookups in this class start from it.
    /// </summary>
    public int m_curFightingHeroId
    {
        get
        {
            return GetDataInt("curFightingHeroId");
        }
        set
        {
            SetData("curFightingHeroId", value);
        }
    }

    /// <summary>
    /// Runs only when TimeMgr reports that midnight has passed. It resets tool buy counts, the free
    /// weapon state and timer, and the share state and timer, and sets perShareWeaponToZero back to
    /// -1. It then raises the updateReset and resetShareForW events that zero their use counters.
    /// </summary>
    public void ResetDataAtZeroTime()
    {
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isPassZero)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.ResetAllToolBuyTimes();
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateFightReadyPanel", null);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_hasGetFreeWeapon = false;
            m_resetFreeTimer = 0;
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer = false;
            BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = true;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTip", ButtonType.bt_lucky);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateReset", null);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_hasShareForW = false;
            m_resetShareTimerForW = 0;
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW = false;
            m_perShareWeaponToZero = -1;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("resetShareForW", null);
        }
    }

    /// <summary>
    /// Catches up the material, free-weapon and share timers after a logout, using the gap between
    /// the stored online and offline times. Results go into TimeMgr's timers, and a refresh event
    /// fires when a period has elapsed.
    /// </summary>
    public void RecoverTimer()
    {
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_haveLogOuted)
        {
            DateTime onlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime);
            DateTime offlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_offlineTime);
            TimeSpan timeByOfflineToOnline = (onlineTime - offlineTime);
            // Elapsed seconds plus the saved timer are compared with 43200. Example: 50000 s
            // offline plus a stored 1000 gives 51000, so 7800 is kept and one updateMaterial
            // fires, even if several periods passed.
            int time = (int)(timeByOfflineToOnline.TotalSeconds) + m_materialTimer;
            if (time >= m_perMaterialRefreshTime)
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_materialTimer = (time % m_perMaterialRefreshTime);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMaterial", null);
            }
            else
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_materialTimer = time;
            }
            if (m_hasGetFreeWeapon)
            {
                // The free weapon timer applies while fewer than 3 free uses were taken. Once 3
                // are used, the longer reset period m_perResetFreeToZero is tracked instead.
                if (m_curFreeTimes < 3)
                {
                    time = (int)(timeByOfflineToOnline.TotalSeconds) + m_freeTimer;
                    if (time >= m_perFreeRefreshTime)
                    {
                        m_hasGetFreeWeapon = false;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer = false;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_freeTimer = 0;
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateFree", null);
                    }
                    else
                    {
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer = true;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_freeTimer = time;
                    }
                }
                else
                {
                    time = (int)(timeByOfflineToOnline.TotalSeconds) + m_resetFreeTimer;
                    if (time >= m_perResetFreeToZero)
                    {
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_hasGetFreeWeapon = false;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer = false;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_resetFreeTimer = 0;
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateReset", null);
                    }
                    else
                    {
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer = true;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_resetFreeTimer = time;
                    }
                }
            }
            // The share reset is tracked only after all m_sharForWLimit shares (3) are used.
            if (m_hasShareForW)
            {
                if (m_curShareForWTimes >= m_sharForWLimit)
                {
                    time = (int)(timeByOfflineToOnline.TotalSeconds) + m_resetShareTimerForW;
                    if (time >= m_perShareWeaponToZero)
                    {
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_hasShareForW = false;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW = false;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_resetShareTimerForW = 0;
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("resetShareForW", null);
                    }
                    else
                    {
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW = true;
                        BaseAllSceneSingleton<TimeMgr>.GetInstance().m_resetShareTimerForW = time;
                    }
                }
            }
            // CheckZeroTime runs last, after every timer has been caught up.
            BaseAllSceneSingleton<TimeMgr>.GetInstance().CheckZeroTime();
        }
    }

    /// <summary>
    /// Repeats InitData's offline catch-up when the game resumes during a session, and adds the
    /// midnight reset. The boss step reads the same unlockForBoss key that InitData checks.
    /// </summary>
    public void SetDataByOnline()
    {
        SetOnlineTime();
        SetPowerByOfflineTime();
        if (m_isBossModelUnlock)
        {
            SetBossByOfflineTime();
        }
        ResetDataAtZeroTime();
        RecoverTimer();
    }

    /// <summary>
    /// Both branches format the server time as "yyyy-MM-dd HH:mm:ss". After a previous session, the
    /// online time is kept no earlier than the offline time, so later online-minus-offline gaps are
    /// never negative.
    /// </summary>
    private void SetOnlineTime()
    {
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isFirstLogin)
        {
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime onlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime);
            DateTime offlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_offlineTime);
            if (onlineTime < offlineTime)
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_offlineTime;
            }
            else
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
    }

    /// <summary>
    /// Scans the whole list and returns the last weapon with that uid, or null when none matches.
    /// </summary>
    public WeaponData GetWeaponDataByUid(int id)
    {
        WeaponData weaponData = null;
        foreach (WeaponData temp in m_weaponDataList)
        {
            if (temp.m_uid == id)
            {
                weaponData = temp;
            }
        }
        return weaponData;
    }

    public void RefreshWeaponDataList()
    {
        List<int> uidList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetAllWeaponUIdList();
        List<int> infoList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetAllWeaponIdList();
        m_weaponDataList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.SortWeapon(infoList, uidList);
    }

    /// <summary>
    /// Adds the weapon with its configured starting level and star in its own DB session; it does
    /// not rebuild m_weaponDataList.
    /// </summary>
    public void AddWeaponToDB(int id)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(id, weaponInfo.m_sLevel, weaponInfo.m_sStar, 0);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Returns null when the clicked level has no test weapon (id -1); otherwise returns its test
    /// weapon id and level.
    /// </summary>
    public TryWeaponData m_tryWeaponData
    {
        get
        {
            SingleLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByName(m_curClickPointName.ToString());
            int id = levelInfo.m_weaponTestId;
            if (id == -1)
            {
                return null;
            }
            int level = levelInfo.m_weaponTestLevel;
            TryWeaponData result = new TryWeaponData(id, level);
            return result;
        }
    }

    public bool m_needSeeNewWeapon
    {
        get
        {
            if (GetDataInt("needSeeNewWeapon") == 1)
            {
                return true;
            }
            return false;
        }
        set
        {
            if (value)
            {
                SetData("needSeeNewWeapon", 1);
            }
            else
            {
                SetData("needSeeNewWeapon", 0);
            }
        }
    }

    /// <summary>
    /// The setter appends rather than replaces: assigning "5" to a stored "3|" gives "3|5|".
    /// </summary>
    public string m_gettedUniWeaponList
    {
        set
        {
            SetData("gettedUniWeaponList", m_gettedUniWeaponList + value + "|");
        }
        get
        {
            return GetDataString("gettedUniWeaponList");
        }
    }

    public List<DBSingleItem> m_weaponUpItemList
    {
        get
        {
            List<DBSingleItem> dbItemList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetWeaponUpItemList();
            return dbItemList;
        }
    }

    /// <summary>
    /// The uids worn by heroes, plus selfWeaponUId when it is not -1, are passed together to
    /// GetUnWearInfoList.
    /// </summary>
    public List<DBSingleWeapon> GetweaponUpWeaponList(int selfWeaponUId = -1)
    {
        List<DBSingleWeapon> weaponInfoList;
        List<int> weaponUidList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetWeaponUidList();
        if (selfWeaponUId != -1)
        {
            weaponUidList.Add(selfWeaponUId);
        }
        weaponInfoList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetUnWearInfoList(weaponUidList);
        return weaponInfoList;
    }

    /// <summary>
    /// Returns the worn weapon's config id, or the hero's configured default weapon when nothing is
    /// worn.
    /// </summary>
    public int GetCurWeaponId()
    {
        DBSingleHero heroDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(m_curFightingHeroId);
        int weaponUid;
        if (heroDB.m_wearWeaponId == -1)
        {
            SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(heroDB.m_id);
            int weaponId = heroInfo.m_weaponId;
            return weaponId;
        }
        else
        {
            weaponUid = heroDB.m_wearWeaponId;
        }
        DBSingleWeapon weaponDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(weaponUid);
        return weaponDB.m_weaponId;
    }

    public int m_sharForWLimit
    {
        get
        {
            return 3;
        }
    }

    /// <summary>
    /// Negative values are stored as 0, as in the other timer setters of this class.
    /// </summary>
    public int m_resetShareTimerForW
    {
        set
        {
            if (value < 0)
            {
                SetData("resetShareTimerForW", 0);
            }
            else
            {
                SetData("resetShareTimerForW", value);
            }
        }
        get
        {
            return GetDataInt("resetShareTimerForW");
        }
    }

    public int m_perShareWeaponToZero
    {
        set
        {
            SetData("perShareWeaponToZero", value);
        }
        get
        {
            return GetDataInt("perShareWeaponToZero");
        }
    }

    public int m_curShareForWTimes
    {
        set
        {
            SetData("curShareForWTimes", value);
        }
        get
        {
            return GetDataInt("curShareForWTimes");
        }
    }

    public bool m_hasShareForW
    {
        set
        {
            if (value)
            {
                SetData("hasShareForW", 1);
            }
            else
            {
                SetData("hasShareForW", 0);
            }
        }
        get
        {
            if (GetDataInt("hasShareForW") == 0)
            {
                return false;
            }
            return true;
        }
    }

    private void HandleUpdateShareForW(object obj)
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateWeaponGetPanelForShare", null);
    }

    private void HandleUpdateResetSharForW(object obj)
    {
        m_curShareForWTimes = 0;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateWeaponGetPanelForReset", null);
    }

    /// <summary>
    /// Negative values are stored as 0.
    /// </summary>
    public int m_freeTimer
    {
        set
        {
            if (value < 0)
            {
                SetData("freeTimer", 0);
            }
            else
            {
                SetData("freeTimer", value);
            }
        }
        get
        {
            return GetDataInt("freeTimer");
        }
    }

    /// <summary>
    /// Free weapon period in seconds (300 = 5 minutes).
    /// </summary>
    public int m_perFreeRefreshTime
    {
        get
        {
            return 300;
        }
    }

    /// <summary>
    /// Free uses taken today; HandleRefreshResetFree sets it back to 0.
    /// </summary>
    public int m_curFreeTimes
    {
        set
        {
            SetData("curFreeTimes", value);
        }
        get
        {
            return GetDataInt("curFreeTimes");
        }
    }

    public int m_perResetFreeToZero
    {
        set
        {
            SetData("perResetFreeToZero", value);
        }
        get
        {
            return GetDataInt("perResetFreeToZero");
        }
    }

    /// <summary>
    /// Negative values are stored as 0.
    /// </summary>
    public int m_resetFreeTimer
    {
        set
        {
            if (value < 0)
            {
                SetData("resetFreeTimer", 0);
            }
            else
            {
                SetData("resetFreeTimer", value);
            }
        }
        get
        {
            return GetDataInt("resetFreeTimer");
        }
    }

    public bool m_hasGetFreeWeapon
    {
        set
        {
            if (value)
            {
                SetData("hasGetFreeWeapon", 1);
            }
            else
            {
                SetData("hasGetFreeWeapon", 0);
            }
        }
        get
        {
            if (GetDataInt("hasGetFreeWeapon") == 0)
            {
                return false;
            }
            return true;
        }
    }

    private void HandleRefreshFree(object obj)
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateLuckyBoxPanelForFree", null);
    }

    /// <summary>
    /// Raised as updateReset, including from ResetDataAtZeroTime; it zeroes today's free uses
    /// before telling the lucky box panel.
    /// </summary>
    private void HandleRefreshResetFree(object obj)
    {
        m_curFreeTimes = 0;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateLuckyBoxPanelForResetFree", null);
    }

    /// <summary>
    /// Negative values are stored as 0.
    /// </summary>
    public int m_materialTimer
    {
        set
        {
            if (value < 0)
            {
                SetData("materialTimer", 0);
            }
            else
            {
                SetData("materialTimer", value);
            }
        }
        get
        {
            return GetDataInt("materialTimer");
        }
    }

    /// <summary>
    /// Material and boss refresh period in seconds (43200 = 12 hours).
    /// </summary>
    public int m_perMaterialRefreshTime
    {
        get
        {
            return 43200;
        }
    }

    /// <summary>
    /// Sets the item count without touching limit reward rows; AddMaterialToDB is the variant that
    /// also flags the row.
    /// </summary>
    public void AddMateralToDB(int id, int num)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(id);
        itemDB.m_num = num;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Raises the limit tip and the persisted refresh flag. If a limit battle is running, it also
    /// marks the refresh as in-fight so settlement does not flag the new rows. The tip event is
    /// sent only when the next scene is Main.
    /// </summary>
    private void HandleRefreshMaterial(object obj)
    {
        BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = true;
        if (m_isInFightingLimit)
        {
            m_refreshLimitInFight = true;
        }
        m_needRefreshMaterial = true;
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTip", ButtonType.bt_material);
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateLimitPanelForMaterial", null);
    }

    public int m_coin
    {
        set
        {
            // During guide steps 19, 21, 36, 63 and 65 the write is dropped entirely: nothing is
            // saved and no event fires.
            if (GuideManager.GetInstance().IsGuideActive())
            {
                if (GuideManager.GetInstance().GetCurStep() == 19 || GuideManager.GetInstance().GetCurStep() == 21 || GuideManager.GetInstance().GetCurStep() == 36 || GuideManager.GetInstance().GetCurStep() == 63 || GuideManager.GetInstance().GetCurStep() == 65)
                {
                    return;
                }
            }
            SetData("coin", value);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTopRegion", null);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateCoin", null);
            // After saving, the coin hero unlock is raised once coins reach its m_unlockValue, for
            // example 5200 coins against "5000". The null check covers writes made before InitData
            // looked the hero up.
            if (m_heroInfoBySomeCoin != null && !IsHeroUnlock(m_heroInfoBySomeCoin.m_id) && m_coin >= int.Parse(m_heroInfoBySomeCoin.m_unlockValue))
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroBySomeCoin", null);
            }
        }
        get
        {
            return GetDataInt("coin");
        }
    }

    public int m_diamond
    {
        set
        {
            // During guide steps 54, 24, 34, 36, 63 and 65 the write is dropped entirely.
            if (GuideManager.GetInstance().IsGuideActive())
            {
                if (GuideManager.GetInstance().GetCurStep() == 54 || GuideManager.GetInstance().GetCurStep() == 24 || GuideManager.GetInstance().GetCurStep() == 34 || GuideManager.GetInstance().GetCurStep() == 36 || GuideManager.GetInstance().GetCurStep() == 63 || GuideManager.GetInstance().GetCurStep() == 65)
                {
                    return;
                }
            }
            // Outside the scene named test, a drop is reported as diamond spending, so 100 to 70
            // reports 30. Writes inside that scene are not reported here.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "test")
            {
                int num = m_diamond - value;
                if (num > 0)
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.EXPEND_DIAMOND, num));
                }
            }
            SetData("diamond", value);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTopRegion", null);
        }
        get
        {
            return GetDataInt("diamond");
        }
    }

    public int m_power
    {
        set
        {
            // Negative values are not saved, but the zero check and the top-bar refresh still run.
            // The analytics event fires on every write that leaves power at 0.
            if (value >= 0)
            {
                SetData("power", value);
            }
            if (m_power == 0)
            {
                SDKManager.GetSDKManager().TDGAAddEventWithAccountInfo("第一次体力消耗殆尽", "在线时间(秒)", BaseAllSceneSingleton<TimeMgr>.GetInstance().m_gameRunTimer.ToString("0"));
            }
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTopRegion", null);
        }
        get
        {
            return GetDataInt("power");
        }
    }

    public int m_powerTimer
    {
        set
        {
            if (value < 0)
            {
                SetData("powerTimer", 0);
            }
            else
            {
                SetData("powerTimer", value);
            }
        }
        get
        {
            return GetDataInt("powerTimer");
        }
    }

    /// <summary>
    /// Power cap (10) for offline recovery only; other writes to m_power can exceed it.
    /// </summary>
    public int m_powerLimit
    {
        get
        {
            return 10;
        }
    }

    public int m_perPowerRecoverTime
    {
        get
        {
            return 300;
        }
    }

    /// <summary>
    /// Recovers one power per 300 s spent offline, carrying the remainder in TimeMgr's power timer.
    /// Example: 1000 s plus a stored 200 gives 1200, which is 4 power with 0 left over. Power 8
    /// then becomes 10, not 12, and power already at 10 or more is left unchanged.
    /// </summary>
    public void SetPowerByOfflineTime()
    {
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_haveLogOuted)
        {
            DateTime onlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime);
            DateTime offlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_offlineTime);
            TimeSpan timeByOfflineToOnline = onlineTime - offlineTime;
            int time = (int)(timeByOfflineToOnline.TotalSeconds) + m_powerTimer;
            int numByOffline = 0;
            if (time >= m_perPowerRecoverTime)
            {
                numByOffline = time / m_perPowerRecoverTime;
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_powerTimer = time % m_perPowerRecoverTime;
            }
            else
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_powerTimer = time;
            }
            if (m_power < m_powerLimit)
            {
                if (m_power + numByOffline > m_powerLimit)
                {
                    m_power = m_powerLimit;
                }
                else
                {
                    m_power += numByOffline;
                }
            }
        }
    }

    public bool m_isBossModelUnlock
    {
        get
        {
            if (GetDataInt("unlockForBoss") != 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Same catch-up as the material timer, with a single HandleRefreshBoss call however many
    /// 12-hour periods have elapsed.
    /// </summary>
    public void SetBossByOfflineTime()
    {
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_haveLogOuted)
        {
            DateTime onlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_onlineTime);
            DateTime offlineTime = System.Convert.ToDateTime(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_offlineTime);
            TimeSpan timeByOfflineToOnline = onlineTime - offlineTime;
            int time = (int)(timeByOfflineToOnline.TotalSeconds) + m_bossTimer;
            if (time >= m_perBossRefreshTime)
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_bossTimer = time % m_perBossRefreshTime;
                HandleRefreshBoss(null);
            }
            else
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_bossTimer = time;
            }
        }
    }


    /// <summary>
    /// Negative values are stored as 0.
    /// </summary>
    public int m_bossTimer
    {
        set
        {
            if (value < 0)
            {
                SetData("bossTimer", 0);
            }
            else
            {
                SetData("bossTimer", value);
            }
        }
        get
        {
            return GetDataInt("bossTimer");
        }
    }

    public int m_perBossRefreshTime
    {
        get
        {
            return 43200;
        }
    }

    /// <summary>
    /// While a boss fight runs, blood is read and written on m_tempBossData. A value of 0 or less
    /// clamps to 0 and adds one to m_bossBeatNum. Outside a fight, the value is persisted, and the
    /// boss tip is switched off at 0 and on otherwise.
    /// </summary>
    public float m_battleBossCurBlood
    {
        set
        {
            if (m_startFightBoss)
            {
                if (value <= 0)
                {
                    m_tempBossData.m_tempBossCurBlood = 0;
                    m_bossBeatNum = 1;
                }
                else
                {
                    m_tempBossData.m_tempBossCurBlood = value;
                }
            }
            else
            {
                if (value <= 0)
                {
                    BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = false;
                    SetData("battleBossBlood", 0);
                }
                else
                {
                    BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = true;
                    SetData("battleBossBlood", value);
                }
            }
        }
        get
        {
            if (m_startFightBoss)
            {
                return m_tempBossData.m_tempBossCurBlood;
            }
            float result = GetDataFloat("battleBossBlood");
            return result;
        }
    }

    /// <summary>
    /// During a fight this is the snapshot total; otherwise it is the config blood of the boss
    /// named by the current battle-boss entry.
    /// </summary>
    public float m_battleBossTotalBlood
    {
        get
        {
            if (m_startFightBoss)
            {
                return m_tempBossData.m_tempBossTotalBlood;
            }
            SingleBossInfo bossInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBossInfo.GetInfoByID(m_battleBosCurBossId);
            return bossInfo.m_blood;
        }
    }

    public int m_battleBosCurBossId
    {
        get
        {
            SingleBattleBossInfo infoBoss = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleBossInfo.GetInfoByID(m_battleBossCurInfoId);
            return infoBoss.m_bossId;
        }
    }

    public int m_battleBossCurInfoId
    {
        set
        {
            SetData("battleBossCurInfoId", value);
        }
        get
        {
            return GetDataInt("battleBossCurInfoId");
        }
    }

    /// <summary>
    /// The setter adds to the stored count, so assigning 1 increments it by one.
    /// </summary>
    public int m_bossBeatNum
    {
        set
        {
            SetData("bossBeatNum", m_bossBeatNum + value);
        }
        get
        {
            return GetDataInt("bossBeatNum");
        }
    }

    /// <summary>
    /// Settles a boss fight from the snapshot. Damage is snapshot total minus current blood. Each
    /// reward whose threshold that damage reaches is granted, and the weapon list is rebuilt before
    /// the snapshot is cleared. Persisted blood and reward rows are updated only when no boss
    /// refresh happened mid-fight.
    /// </summary>
    public void RefreshBattleBossRewardState()
    {
        m_startFightBoss = false;
        SingleBattleBossInfo bossInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleBossInfo.GetInfoByID(m_tempBossData.m_tempInfoId);
        float totalHurt = m_tempBossData.m_tempBossTotalBlood - m_tempBossData.m_tempBossCurBlood;
        if (!m_refreshBossInFight)
        {
            m_battleBossCurBlood = m_tempBossData.m_tempBossCurBlood;
        }
        m_rewardIdListAfterBoss.Clear();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        // The snapshot lists only rewards still UnGet, and they are matched to the last
        // thresholds. With 4 thresholds and 2 snapshot rewards, rewardIndex is 2, and thresholds 2
        // and 3 pair with snapshot rewards 0 and 1.
        int rewardIndex = bossInfo.m_valueList.Count - m_tempBossData.m_tempBossRewardIdList.Count;
        for (int i = rewardIndex; i < bossInfo.m_valueList.Count; i++)
        {
            float value = bossInfo.m_valueList[i];
            if (totalHurt >= value)
            {
                int weaponId = m_tempBossData.m_tempBossRewardIdList[i - rewardIndex];
                m_rewardIdListAfterBoss.Add(weaponId);
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId);
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(weaponId, weaponInfo.m_sLevel, weaponInfo.m_sStar, 0);
                if (!m_refreshBossInFight)
                {
                    DBSingleBossReward bossDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbBossRewardLib.m_infoList[i];
                    bossDB.m_isGet = RewardState.Getted;
                }
            }
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();
        BaseAllSceneSingleton<PlayerData>.GetInstance().ResetTmpBossData();
    }

    /// <summary>
    /// Settles a power run: each record reward of the power lobby (row 1 of the power table, reward
    /// i with threshold i) whose threshold the run reached becomes Have, to be claimed in the lobby.
    /// A reward already earned or claimed stays as it is.
    /// </summary>
    public void RefreshBattlePowerRewardState()
    {
        SingleBattlePowerInfo powerInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattlePowerInfo.GetInfoByID(1);
        float reached = BattleData.GetInstance().GetReached(powerInfo.m_condition);
        List<DBSinglePowerReward> dbList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPowerRewardLib.m_infoList;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        // The loop stops at the shorter of the DB rows and the thresholds, so an extra row or
        // threshold is skipped rather than read past the end.
        for (int i = 0; i < dbList.Count && i < powerInfo.m_valueList.Count; i++)
        {
            if (dbList[i].m_isGet == RewardState.UnGet && reached >= powerInfo.m_valueList[i])
            {
                dbList[i].m_isGet = RewardState.Have;
            }
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Clears the snapshot and both fight flags, but only when a boss fight or an in-fight refresh
    /// is pending.
    /// </summary>
    public void ResetTmpBossData()
    {
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_startFightBoss || BaseAllSceneSingleton<PlayerData>.GetInstance().m_refreshBossInFight)
        {
            m_tempBossData.m_tempBossCurBlood = 0;
            m_tempBossData.m_tempBossTotalBlood = 0;
            m_tempBossData.m_tempBossId = 0;
            m_tempBossData.m_tempInfoId = 0;
            m_tempBossData.m_tempBossRewardIdList.Clear();
            m_startFightBoss = false;
            m_refreshBossInFight = false;
        }
    }

    /// <summary>
    /// A boss battle counts as running when the next scene is test and the battle model is
    /// BATTLE_BOSS.
    /// </summary>
    public bool m_isInFightingBoss
    {
        get
        {
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test" && m_curBattleModel == BattleModel.BATTLE_BOSS)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Copies the persisted boss state into the snapshot before m_startFightBoss is set. Once the
    /// flag is true, the blood getters read the snapshot itself, so the copies must come first.
    /// </summary>
    public void SetTempBossData()
    {
        m_tempBossData.m_tempInfoId = m_battleBossCurInfoId;
        m_tempBossData.m_tempBossId = m_battleBosCurBossId;
        m_tempBossData.m_tempBossCurBlood = m_battleBossCurBlood;
        m_tempBossData.m_tempBossTotalBlood = m_battleBossTotalBlood;
        m_tempBossData.m_tempBossRewardIdList = new List<int>();
        List<DBSingleBossReward> dbList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbBossRewardLib.m_infoList;
        foreach (DBSingleBossReward temp in dbList)
        {
            if (temp.m_isGet == RewardState.UnGet)
            {
                m_tempBossData.m_tempBossRewardIdList.Add(temp.m_rewardId);
            }
        }
        m_startFightBoss = true;
    }

    public bool m_needRefreshWeapon
    {
        set
        {
            if (value)
            {
                SetData("needRefreshWeapon", 1);
            }
            else
            {
                SetData("needRefreshWeapon", 0);
            }
        }
        get
        {
            if (GetDataInt("needRefreshWeapon") == 0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Advances to the next battle-boss entry (0 goes to 1) and resets persisted blood to that
    /// boss's full blood. The write goes through SetData, so a running fight's snapshot is
    /// untouched; m_refreshBossInFight records that a fight was running.
    /// </summary>
    private void HandleRefreshBoss(object obj)
    {
        BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = true;
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTip", ButtonType.bt_boss);
        }
        int curInfoId = m_battleBossCurInfoId;
        int nextInfoId;
        if (curInfoId == 0)
        {
            nextInfoId = 1;
        }
        else
        {
            nextInfoId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleBossInfo.GetNextInfoIdByCurInfoId(curInfoId);
        }
        m_battleBossCurInfoId = nextInfoId;
        SingleBattleBossInfo nextBossInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleBossInfo.GetInfoByID(nextInfoId);
        if (m_isInFightingBoss)
        {
            m_refreshBossInFight = true;
        }
        // m_battleBosCurBossId is read after m_battleBossCurInfoId was updated, so it names the
        // new boss.
        SingleBossInfo bossInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBossInfo.GetInfoByID(m_battleBosCurBossId);
        SetData("battleBossBlood", bossInfo.m_blood);
        m_needRefreshWeapon = true;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateBossPanelForBoss", null);
    }

    /// <summary>
    /// Replaces every boss reward row with the given ids, each written with false.
    /// </summary>
    private void RefreshDBForBoss(List<int> idList)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbBossRewardLib.DeleteAllInfo();
        foreach (int id in idList)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbBossRewardLib.AddInfo(id, false);
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Replaces every limit reward row with the given ids, each written with false.
    /// </summary>
    private void RefreshDBForLimit(List<int> idList)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.DeleteAllInfo();
        foreach (int id in idList)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.AddInfo(id, false);
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    public float m_battleLimitCurScore
    {
        set
        {
            SetData("battleLimitScore", value);
        }
        get
        {
            return GetDataFloat("battleLimitScore");
        }
    }

    /// <summary>
    /// Sets the item count and, unless the material refreshed during the fight, marks the matching
    /// limit reward row as Getted in the same DB session.
    /// </summary>
    public void AddMaterialToDB(int id, int num)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        DBSingleItem itemDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(id);
        itemDB.m_num = num;
        if (!m_refreshLimitInFight)
        {
            DBSingleLimitReward limitDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.GetInfoByRewardId(id);
            limitDB.m_isGet = RewardState.Getted;
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    public void ResetTempLimitData()
    {
        m_refreshLimitInFight = false;
    }

    /// <summary>
    /// Returns one id per limit reward row, with 0 for rows already Have or Getted, so positions
    /// still line up with the DB rows.
    /// </summary>
    public List<int> m_limitRewardIdList
    {
        get
        {
            List<int> idList = new List<int>();
            List<DBSingleLimitReward> limitList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.m_infoList;
            foreach (DBSingleLimitReward temp in limitList)
            {
                if (temp.m_isGet == RewardState.Have || temp.m_isGet == RewardState.Getted)
                {
                    idList.Add(0);
                }
                else
                {
                    idList.Add(temp.m_rewardId);
                }
            }
            return idList;
        }
    }

    /// <summary>
    /// A limit battle counts as running when the next scene is test and the battle model is
    /// BATTLE_LIMIT.
    /// </summary>
    public bool m_isInFightingLimit
    {
        get
        {
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test" && m_curBattleModel == BattleModel.BATTLE_LIMIT)
            {
                return true;
            }
            return false;
        }
    }

    public bool m_needRefreshMaterial
    {
        set
        {
            if (value)
            {
                SetData("needRefreshMaterial", 1);
            }
            else
            {
                SetData("needRefreshMaterial", 0);
            }
        }
        get
        {
            if (GetDataInt("needRefreshMaterial") == 0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Stored under the key held in KeyDefine.m_bestScoreLimite; the other best values use literal
    /// keys.
    /// </summary>
    public float m_bestScoreLimite
    {
        set
        {
            SetData(KeyDefine.m_bestScoreLimite, value);
        }
        get
        {
            return GetDataFloat(KeyDefine.m_bestScoreLimite);
        }
    }

    public float m_bestDisLimite
    {
        set
        {
            SetData("bestDisLimite", value);
        }
        get
        {
            return GetDataFloat("bestDisLimite");
        }
    }

    public float m_bestScoreEndless
    {
        set
        {
            SetData("bestScoreEndless", value);
        }
        get
        {
            return GetDataFloat("bestScoreEndless");
        }
    }

    public float m_bestDisEndless
    {
        set
        {
            SetData("bestDisEndless", value);
        }
        get
        {
            return GetDataFloat("bestDisEndless");
        }
    }

    public void AddToolToDB(int id, int num)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        DBSingleTool toolDB = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(id);
        toolDB.m_num = num;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// Each read also calls UpdateBuffDB, which resets the buff selection, so reading this property
    /// has side effects.
    /// </summary>
    public List<int> m_toolIdList
    {
        get
        {
            List<int> toolIdList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetIdListForFight();
            BaseAllSceneSingleton<PlayerData>.GetInstance().UpdateBuffDB();
            return toolIdList;
        }
    }
}
