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
        string str_value = StrValue(record["rewardTypeList"], string.Empty);
        if (str_value != string.Empty)
        {
            foreach (string str in str_value.Split('|'))
            {
                _rewardTypeList.Add((MissionRewardType)int.Parse(str));
            }
        }
        str_value = StrValue(record["rewardIdList"], string.Empty);
        if (str_value != string.Empty)
        {
            foreach (string str in str_value.Split('|'))
            {
                _rewardIdList.Add(int.Parse(str));
            }
        }
        str_value = StrValue(record["rewardNumberList"], string.Empty);
        if (str_value != string.Empty)
        {
            foreach (string str in str_value.Split('|'))
            {
                _rewardNumberList.Add(int.Parse(str));
            }
        }
        return true;
    }
}
