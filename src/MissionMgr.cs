using System.Collections.Generic;

/// <summary>
/// 任务管理器. Keeps the progress of the mission table (main tab 1, daily tab 2, daily activity
/// chests tab 3) from the "updateMissionDB" messages, resets the daily rows on a new day, and
/// keeps the red-mark state the mission buttons read every frame.
/// </summary>
public class MissionMgr : BaseAllSceneSingleton<MissionMgr>
{
    private bool _mainCompleted;
    private bool _dayCompleted;
    private bool _dayRewardCompleted;

    /// <summary>
    /// Created by PlayerData.InitData right after TimeMgr.StartGameTimer, so m_isPassZero here
    /// tells whether a new day began since the last session; the daily rows are then cleared the
    /// same way PlayerData.ResetDataAtZeroTime clears the daily tool counts.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateMissionDB", UpdateMissionDB);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateMissionStatus", UpdateMissionCompletedStatus);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("zeroClean", HandleZeroClean);
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isPassZero)
        {
            ResetDayMission();
        }
        UpdateMissionCompletedStatus();
    }

    /// <summary>
    /// Adds the posted amount to every unclaimed row of the posted type. Main rows are stored with
    /// their type plus 10 (MAIN_LEVEL is 11), daily rows with their own type and activity-chest
    /// rows with 0, so one comparison covers all three tabs: MissionType.NULL feeds the chests.
    /// </summary>
    private void UpdateMissionDB(object data)
    {
        MissionData missionData = (MissionData)data;
        List<DBSingleMission> dbList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.m_infoList;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        foreach (DBSingleMission db in dbList)
        {
            if (db.m_missionType == missionData.m_type && !db.m_isGet)
            {
                db.m_advance += missionData.m_num;
            }
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        UpdateMissionCompletedStatus();
    }

    private void HandleZeroClean(object data)
    {
        ResetDayMission();
        UpdateMissionCompletedStatus();
    }

    /// <summary>
    /// Daily missions and their activity chests start again from zero and unclaimed; main missions
    /// keep their progress.
    /// </summary>
    private void ResetDayMission()
    {
        DBMissionLib lib = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        foreach (DBSingleMission db in lib.m_dayInfoList)
        {
            db.ResetData();
        }
        foreach (DBSingleMission db in lib.m_dayRewardInfoList)
        {
            db.ResetData();
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    /// <summary>
    /// A mission counts as completed when its progress reached the target and it is not claimed.
    /// For the main tab only the current mission counts, as that is the only one the panel offers.
    /// </summary>
    private void UpdateMissionCompletedStatus(object data = null)
    {
        DBMissionLib lib = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib;

        SingleMainMissionInfo mainInfo = GetCurMainInfo();
        _mainCompleted = false;
        if (mainInfo != null)
        {
            DBSingleMission mainDB = lib.GetInfoById(MissionTable.MAIN, mainInfo.m_id);
            _mainCompleted = mainDB.m_advance >= mainInfo.m_number;
        }

        _dayCompleted = false;
        foreach (DBSingleMission db in lib.m_dayInfoList)
        {
            SingleDayMissionInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libDayMissionInfo.GetInfoByID(db.m_missionId);
            if (!db.m_isGet && db.m_advance >= info.m_number)
            {
                _dayCompleted = true;
                break;
            }
        }

        _dayRewardCompleted = false;
        foreach (DBSingleMission db in lib.m_dayRewardInfoList)
        {
            SingleDayMissionRewardInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libDayMissionRewardInfo.GetInfoByID(db.m_missionId);
            if (!db.m_isGet && db.m_advance >= info.m_activity)
            {
                _dayRewardCompleted = true;
                break;
            }
        }

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("refreshMissionPanel", null);
    }

    /// <summary>
    /// The current main mission: the first one in config order that is not claimed yet, or null
    /// once all are claimed.
    /// </summary>
    public SingleMainMissionInfo GetCurMainInfo()
    {
        List<SingleMainMissionInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libMainMissionInfo.m_infoList;
        foreach (SingleMainMissionInfo info in infoList)
        {
            DBSingleMission db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.GetInfoById(MissionTable.MAIN, info.m_id);
            if (!db.m_isGet)
            {
                return info;
            }
        }
        return null;
    }

    public bool HasAnyMainMissionCompleted()
    {
        return _mainCompleted;
    }

    public bool HasAnyDayMissionCompleted()
    {
        return _dayCompleted;
    }

    public bool HasAnyDayRewardCompleted()
    {
        return _dayRewardCompleted;
    }

    public bool HasAnyMissionCompleted()
    {
        return _mainCompleted || _dayCompleted || _dayRewardCompleted;
    }
}
