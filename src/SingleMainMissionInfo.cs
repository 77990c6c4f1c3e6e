/*
 * Holds one main mission read from a config row: its type code, target number, name, description,
 * and a reward split across three parallel lists. Init fills everything from the row and returns
 * false when the id reads "null".
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 主线任务：任务类型、目标、名称、说明和奖励列表。
/// </summary>
public class SingleMainMissionInfo : BaseSingleInfo
{
    /// <summary>
    /// MissionType code; the mission table stores it plus 10.
    /// </summary>
    private int _type;
    public int m_type { get { return _type; } }

    private int _number;
    public int m_number { get { return _number; } }

    private string _name;
    public string m_name { get { return _name; } }

    private string _description;
    public string m_description { get { return _description; } }

    // The three reward lists are parallel.
    private List<MissionRewardType> _rewardTypeList = new List<MissionRewardType>();
    public List<MissionRewardType> m_rewardTypeList { get { return _rewardTypeList; } }

    private List<int> _rewardIdList = new List<int>();
    public List<int> m_rewardIdList { get { return _rewardIdList; } }

    private List<int> _rewardNumList = new List<int>();
    public List<int> m_rewardNumList { get { return _rewardNumList; } }

    public SingleMainMissionInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _type = record["type"].AsInt();
        // The target count for the mission type; the column must exist, since the dictionary
        // indexer throws on a missing key.
        _number = record["number"].AsInt();
        _name = StrValue(record["name"]);
        _description = StrValue(record["description"]);
        // Entry i of each of the three lists together describes reward i, so the three columns
        // need the same number of parts; each part goes through int.Parse, which throws on
        // non-numeric text.
        _rewardTypeList.AddRange(ListValue(record["rewardTypeList"], str => (MissionRewardType)int.Parse(str)));
        _rewardIdList.AddRange(ListValue(record["rewardIdList"], str => int.Parse(str)));
        _rewardNumList.AddRange(ListValue(record["rewardNumList"], str => int.Parse(str)));
        return true;
    }
}
