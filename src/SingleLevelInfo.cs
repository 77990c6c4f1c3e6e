using System.Collections.Generic;
using MyJson;

/// <summary>
/// 关卡：关卡名（数字）、地图、限定英雄、说明、体力消耗、剧情、奖励、星级分数线和试用武器。
/// Rows 1 to 4 hold only the stamina cost of the boss, limit, power and endless modes.
/// </summary>
public class SingleLevelInfo : BaseSingleInfo
{
    /// <summary>
    /// The level number as text, for example "12".
    /// </summary>
    private string _levelName;
    public string m_levelName { get { return _levelName; } }

    /// <summary>
    /// Map id (above 10) in the map table.
    /// </summary>
    private int _mapId;
    public int m_mapId { get { return _mapId; } }

    /// <summary>
    /// Hero the level must be played with; -1 means no restriction.
    /// </summary>
    private int _restrict;
    public int m_restrict { get { return _restrict; } }

    private string _des;
    public string m_des { get { return _des; } }

    /// <summary>
    /// Stamina cost.
    /// </summary>
    private int _power;
    public int m_power { get { return _power; } }

    /// <summary>
    /// Plot ids played before the level; null when the level has none.
    /// </summary>
    private List<int> _plotIdList;
    public List<int> m_plotIdList { get { return _plotIdList; } }

    /// <summary>
    /// Rewards as [itemId, number] pairs, and the same as two parallel lists.
    /// </summary>
    private List<List<int>> _rewardList = new List<List<int>>();
    public List<List<int>> m_rewardList { get { return _rewardList; } }

    private List<int> _rewardIdList = new List<int>();
    public List<int> m_rewardIdList { get { return _rewardIdList; } }

    private List<int> _rewardNumList = new List<int>();
    public List<int> m_rewardNumList { get { return _rewardNumList; } }

    /// <summary>
    /// Scores for one, two and three stars.
    /// </summary>
    private List<float> _scoreList = new List<float>();
    public List<float> m_scoreList { get { return _scoreList; } }

    /// <summary>
    /// Trial weapon found in the level and its level; -1 means none.
    /// </summary>
    private int _weaponTestId;
    public int m_weaponTestId { get { return _weaponTestId; } }

    private int _weaponTestLevel;
    public int m_weaponTestLevel { get { return _weaponTestLevel; } }

    public SingleLevelInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _levelName = record["levelName"].ToString();
        _mapId = InitValue(record["mapId"], 0);
        _restrict = InitValue(record["restrict"], -1);
        _des = StrValue(record["des"]);
        _power = record["power"].AsInt();

        // A '|' list of plot ids; an empty cell leaves the list null.
        string str_value = StrValue(record["plotIdList"], string.Empty);
        if (str_value != string.Empty)
        {
            _plotIdList = new List<int>();
            foreach (string str in str_value.Split('|'))
            {
                _plotIdList.Add(int.Parse(str));
            }
        }
        // A '|' list of itemId:number, for example "200001:2|200002:1".
        str_value = StrValue(record["rewardList"], string.Empty);
        if (str_value != string.Empty)
        {
            foreach (string str in str_value.Split('|'))
            {
                string[] reward = str.Split(':');
                List<int> pair = new List<int>();
                pair.Add(int.Parse(reward[0]));
                pair.Add(int.Parse(reward[1]));
                _rewardList.Add(pair);
                _rewardIdList.Add(pair[0]);
                _rewardNumList.Add(pair[1]);
            }
        }
        // A '|' list of star scores, for example "1000|2000|3000".
        _scoreList.AddRange(ListValue(record["scoreList"], str => float.Parse(str)));
        _weaponTestId = InitValue(record["weaponTestId"], -1);
        _weaponTestLevel = InitValue(record["weaponTestLevel"], 1);
        return true;
    }
}
