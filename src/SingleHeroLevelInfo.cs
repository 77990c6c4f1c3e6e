using System.Collections.Generic;
using MyJson;

/// <summary>
/// 英雄等级表的一行：id为英雄ID，每个等级一行。升到下一级的花费，以及该等级的附加技能。
/// </summary>
public class SingleHeroLevelInfo : BaseSingleInfo
{
    private int _level;
    public int m_level { get { return _level; } }

    private int _star;
    public int m_star { get { return _star; } }

    /// <summary>
    /// Cost of the next step, one single-entry map per part: {"gold": coins}, {"max": n}, or
    /// {"itemId": count} for a material.
    /// </summary>
    private List<Dictionary<string, int>> _costList = new List<Dictionary<string, int>>();
    public List<Dictionary<string, int>> m_costList { get { return _costList; } }

    /// <summary>
    /// Skills the hero adds at this level, and the tool-heighten skills shown for it.
    /// </summary>
    private List<int> _additionSkillIdList = new List<int>();
    public List<int> m_additionSkillIdList { get { return _additionSkillIdList; } }

    private List<int> _tooleHeightenSkillIdList = new List<int>();
    public List<int> m_tooleHeightenSkillIdList { get { return _tooleHeightenSkillIdList; } }

    public SingleHeroLevelInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _level = record["level"].AsInt();
        _star = record["star"].AsInt();
        // A '|' list of key:value parts, for example "gold:200|200001:2".
        string str_value = StrValue(record["costList"], string.Empty);
        if (str_value != string.Empty)
        {
            foreach (string str in str_value.Split('|'))
            {
                string[] cost = str.Split(':');
                Dictionary<string, int> dic = new Dictionary<string, int>();
                dic.Add(cost[0], int.Parse(cost[1]));
                _costList.Add(dic);
            }
        }
        _additionSkillIdList.AddRange(ListValue(record["additionSkillIdList"], str => int.Parse(str)));
        _tooleHeightenSkillIdList.AddRange(ListValue(record["tooleHeightenSkillIdList"], str => int.Parse(str)));
        return true;
    }
}
