using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

#if DUPLICATE_DEFINITIONS // the copy built is in ActivityType.cs
public enum ActivityType
{
    /// <summary>
    /// Values start at 1; the status array uses value minus 1 as its index, so new types must stay
    /// contiguous.
    /// </summary>
    CHARGE_DIAMOND = 1,     //累计充值钻石
    EXPEND_DIAMOND,         //累计消耗钻石
    HERO_MODEL_DISTANCE,    //单次飞行距离
    HERO_MODEL_ROUND,      //累计使用的次数
}
#endif

public struct ActivityData {
    public ActivityType type;
    public int num;
    public int heroId;
    public BattleModel model;

    public ActivityData(ActivityType t, int n, int id = -1, BattleModel m = BattleModel.NULL)
    {
        type = t;
        num = n;
        heroId = id;
        model = m;
    }
}


public class ActivityMgr : BaseAllSceneSingleton<ActivityMgr>
{
    /// <summary>
    /// The status array is sized to the number of enum names, one slot per type.
    /// </summary>
    static int ACTIVITY_TYPE_COUNT = Enum.GetNames(typeof(ActivityType)).Length;
    private bool[] activityCompletedStatus = new bool[ACTIVITY_TYPE_COUNT];

    public override void Awake()
    {
        base.Awake();
        Init();
        UpdateActivityCompletedStatus();
    }

    void Init() {
        // Completion status is recomputed on the daily reset message as well as on request.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("zeroClean", UpdateActivityCompletedStatus);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateActivityDB", UpdateActivityDB);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateActivityStatus", UpdateActivityCompletedStatus);
    }

    private void UpdateActivityDB(object data)
    {
        // Assumes at least one DB row for the type; the first row's config supplies the activity's
        // start and end times.
        ActivityData actData = (ActivityData)data;
        List<DBSingleActivity> dbAttr = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbActivityLib.GetDBListByType(actData.type);
        //开服时间
        SingleActivityInfo ownerInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.GetInfoByID(dbAttr[0].m_id);
        // Minutes elapsed since the activity start; if it exceeds the activity's length the
        // diamond totals stop accumulating.
        int start = (int)BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.Subtract(ownerInfo.m_starTime).TotalMinutes;
        int end = (int)ownerInfo.m_endTime.Subtract(ownerInfo.m_starTime).TotalMinutes;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        switch (actData.type) {
            case ActivityType.CHARGE_DIAMOND:
            case ActivityType.EXPEND_DIAMOND:
                if (start > end) break;
                foreach (DBSingleActivity attr in dbAttr) {
                    if (attr.m_type == actData.type)
                        attr.m_advance += actData.num;
                }
                break;
            case ActivityType.HERO_MODEL_DISTANCE:
                // Whole days since start select the day's row, e.g. 2.7 days picks index 2; days
                // beyond the list are ignored.
                int sel1 = (int)BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.Subtract(ownerInfo.m_starTime).TotalDays;
                if (sel1 >= dbAttr.Count) break;
                ownerInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.GetInfoByID(dbAttr[sel1].m_id);
                if (actData.model == ownerInfo.m_battleModel && actData.heroId == ownerInfo.m_heroId) { 
                    // Distance keeps the longest run, while the round count below adds to it.
                    if (actData.num > dbAttr[sel1].m_advance)
                        dbAttr[sel1].m_advance = actData.num;
                }
                break;
            case ActivityType.HERO_MODEL_ROUND:
                int sel2 = (int)BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.Subtract(ownerInfo.m_starTime).TotalDays;
                if (sel2 >= dbAttr.Count) break;
                ownerInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.GetInfoByID(dbAttr[sel2].m_id);
                if (actData.model == ownerInfo.m_battleModel && actData.heroId == ownerInfo.m_heroId) { 
                    dbAttr[sel2].m_advance += actData.num;
                }
                break;
            default:
                break;
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        //更新任务状态
        UpdateActivityCompletedStatus();
    }

    private void UpdateActivityCompletedStatus(object data = null)
    {
        for (int i = 0; i < ACTIVITY_TYPE_COUNT; i++) {
            activityCompletedStatus[i] = false;
        }

        List<DBSingleActivity> dbList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbActivityLib.m_infoList;
        for(int i = dbList.Count, j = 0; j < i; ++j)
        {
            DBSingleActivity singleMissionInfo = dbList[j];
            SingleActivityInfo missionInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.GetInfoByID(singleMissionInfo.m_id);
            // A value of -1 marks an activity with no target; claimed activities never count as
            // completed.
            if(missionInfo.m_activityValue != -1 && singleMissionInfo.m_advance >= missionInfo.m_activityValue && !singleMissionInfo.m_isGet)
            {
                activityCompletedStatus[(int)singleMissionInfo.m_type - 1] = true;
            }
        }

        //活动UI设置状态
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("refreshActivityPanel", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTip", ButtonType.bt_activity);
    }

    public bool HasActivityCompletedByType(ActivityType type) {
        // Enum values start at 1, so this shifts them to 0-based indices.
        return activityCompletedStatus[(int)type - 1];
    }

    public bool HasAnyActivityCompleted()
    {
        for (int i = 0; i < ACTIVITY_TYPE_COUNT; i++) {
            if (activityCompletedStatus[i]) {
                return true;
            }
        }
        return false;
    }
}
