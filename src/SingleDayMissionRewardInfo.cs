/*
 * Reads one row of the daily activity chest table: the activity points the chest needs and its
 * rewards. Each reward column is a '|' list parsed into its own list, and Init returns false
 * without filling anything when the row's id is null.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 每日活跃度宝箱：所需活跃度和奖励列表。
/// </summary>
public class SingleDayMissionRewardInfo : BaseSingleInfo
{
    private int _activity;
    public int m_activity { get { return _activity; } }

    // The three reward lists are parallel.
    private List<MissionRewardType> _rewardTypeList = new List<MissionRewardType>();
    public List<MissionRewardType> m_rewardTypeList { get { return _rewardTypeList; } }

    private List<int> _rewardIdList = new List<int>();
    public List<int> m_rewardIdList { get { return _rewardIdList; } }

    private List<int> _rewardNumberList = new List<int>();
    public List<int> m_rewardNumberList { get { return _rewardNumberList; } }

    public SingleDayMissionRewardInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _activity = record["activity"].AsInt();
        // Each column is split and parsed on its own, so entry i lines up across the three lists
        // only when the row gives every list the same count; for example "1|2" yields two
        // MissionRewardType values cast from 1 and 2.
        _rewardTypeList.AddRange(ListValue(record["rewardTypeList"], str => (MissionRewardType)int.Parse(str)));
        _rewardIdList.AddRange(ListValue(record["rewardIdList"], str => int.Parse(str)));
        _rewardNumberList.AddRange(ListValue(record["rewardNumberList"], str => int.Parse(str)));
        return true;
    }
}
