/*
 * Holds one row of the daily mission table: Init copies the JSON record's cells into read-only
 * fields and returns true, or returns false when the id cell reads "null".
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 每日任务：任务类型、目标次数、完成后的活跃度和一项奖励。
/// </summary>
public class SingleDayMissionInfo : BaseSingleInfo
{
    /// <summary>
    /// MissionType code; kept as an int because it is written into the mission table as text.
    /// </summary>
    private int _type;
    public int m_type { get { return _type; } }

    private int _number;
    public int m_number { get { return _number; } }

    private int _activity;
    public int m_activity { get { return _activity; } }

    private string _describe;
    public string m_describe { get { return _describe; } }

    private MissionRewardType _rewardType;
    public MissionRewardType m_rewardType { get { return _rewardType; } }

    private int _rewardId;
    public int m_rewardId { get { return _rewardId; } }

    private int _rewardNumber;
    public int m_rewardNumber { get { return _rewardNumber; } }

    public SingleDayMissionInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        // A row whose id cell is the text "null" is rejected before any field is set, so its
        // fields keep their defaults.
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _type = record["type"].AsInt();
        _number = record["number"].AsInt();
        _activity = record["activity"].AsInt();
        _describe = StrValue(record["describe"]);
        // rewardType codes are the MissionRewardType values (1 material ... 6 tool).
        _rewardType = (MissionRewardType)record["rewardType"].AsInt();
        // Each row holds exactly one reward as plain ints, not the '|' lists that the activity and
        // gift rows use.
        _rewardId = record["rewardId"].AsInt();
        _rewardNumber = record["rewardNumber"].AsInt();
        return true;
    }
}
