using System;
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 活动配置：一个活动的类型、目标值、时间段、说明和奖励。
/// </summary>
public class SingleActivityInfo : BaseSingleInfo
{
    private ActivityType _activityType;
    public ActivityType m_activityType { get { return _activityType; } }

    /// <summary>
    /// Target value; -1 means the activity has no target.
    /// </summary>
    private int _activityValue;
    public int m_activityValue { get { return _activityValue; } }

    private BattleModel _battleModel;
    public BattleModel m_battleModel { get { return _battleModel; } }

    /// <summary>
    /// The hero the activity is for; -1 means any hero.
    /// </summary>
    private int _heroId;
    public int m_heroId { get { return _heroId; } }

    private DateTime _starTime;
    public DateTime m_starTime { get { return _starTime; } }

    private DateTime _endTime;
    public DateTime m_endTime { get { return _endTime; } }

    /// <summary>
    /// Name of the title prefab under Prefab/activity/.
    /// </summary>
    private string _taskTitle;
    public string m_taskTitle { get { return _taskTitle; } }

    private string _taskDesc;
    public string m_taskDesc { get { return _taskDesc; } }

    private string _activityDesc;
    public string m_activityDesc { get { return _activityDesc; } }

    // The three reward lists are parallel: entry i of each describes reward i.
    private List<ActivityRewardType> _rewardType = new List<ActivityRewardType>();
    public List<ActivityRewardType> m_rewardType { get { return _rewardType; } }

    private List<int> _rewardId = new List<int>();
    public List<int> m_rewardId { get { return _rewardId; } }

    private List<int> _rewardNumber = new List<int>();
    public List<int> m_rewardNumber { get { return _rewardNumber; } }

    public SingleActivityInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // Codes are the enum values: activityType 1 to 5, battleModel 0 to 4 (-1 none).
        _activityType = (ActivityType)record["activityType"].AsInt();
        _activityValue = InitValue(record["activityValue"], -1);
        _battleModel = (BattleModel)InitValue(record["battleModel"], -1);
        _heroId = InitValue(record["heroId"], -1);
        // Times are date-time text, for example "2020-01-01 00:00:00".
        _starTime = Convert.ToDateTime(record["starTime"].ToString());
        _endTime = Convert.ToDateTime(record["endTime"].ToString());
        _taskTitle = record["taskTitle"].ToString();
        _taskDesc = StrValue(record["taskDesc"]);
        _activityDesc = StrValue(record["activityDesc"]);

        // '|' lists, for example rewardType "4|1", rewardId "0|200001", rewardNumber "100|2".
        _rewardType.AddRange(ListValue(record["rewardType"], str => (ActivityRewardType)int.Parse(str)));
        _rewardId.AddRange(ListValue(record["rewardId"], str => int.Parse(str)));
        _rewardNumber.AddRange(ListValue(record["rewardNumber"], str => int.Parse(str)));
        return true;
    }
}
