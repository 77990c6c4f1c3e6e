using System.Collections.Generic;
using MyJson;

/// <summary>
/// Boss模式轮换表的一行：出场的Boss和各档奖励所需的伤害值。
/// </summary>
public class SingleBattleBossInfo : BaseSingleInfo
{
    /// <summary>
    /// Id in the boss table; it is also the BossType code.
    /// </summary>
    private int _bossId;
    public int m_bossId { get { return _bossId; } }

    /// <summary>
    /// Damage thresholds in ascending order, one per reward.
    /// </summary>
    private List<float> _valueList = new List<float>();
    public List<float> m_valueList { get { return _valueList; } }

    public SingleBattleBossInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _bossId = record["bossId"].AsInt();
        // A '|' list of damage values, for example "500|1500|3000".
        _valueList.AddRange(ListValue(record["valueList"], str => float.Parse(str)));
        return true;
    }
}
