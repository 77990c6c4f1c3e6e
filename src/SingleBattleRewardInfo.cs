/*
 * Loads battle reward records, each naming a reward kind, a reward id, a count and three
 * probabilities. Callers can find a record by reward id or gather all records of one kind. A
 * probability reads -1 when its field is empty, so -1 marks an absent chance rather than a zero
 * one.
 */
using System.Collections.Generic;
using MyJson;

public class LibBattleRewardInfo : BaseInfoLib<SingleBattleRewardInfo>
{
    /// <summary>
    /// A linear scan that returns the first record whose reward id, not its record id, equals id,
    /// and null when none does.
    /// </summary>
    public SingleBattleRewardInfo GetInfoByRewardId(int id)
    {
        SingleBattleRewardInfo info = null;
        SingleBattleRewardInfo tmpInfo = null;
        for (int i = 0; i < _singleInfoList.Count; i++)
        {
            tmpInfo = _singleInfoList[i];
            if (tmpInfo.m_rewardId == id)
            {
                info = tmpInfo;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Always returns a new list, empty when nothing matches, that holds the matching records in
    /// load order.
    /// </summary>
    public List<SingleBattleRewardInfo> GetInfoListByType(BattleRewardType type)
    {
        List<SingleBattleRewardInfo> list = new List<SingleBattleRewardInfo>();
        SingleBattleRewardInfo tmpInfo = null;
        for (int i = 0; i < _singleInfoList.Count; i++)
        {
            tmpInfo = _singleInfoList[i];
            if (tmpInfo.m_type == type)
            {
                list.Add(tmpInfo);
            }
        }
        return list;
    }
}

public class SingleBattleRewardInfo : BaseSingleInfo
{
    public BattleRewardType m_type { get { return _type; } }
    private BattleRewardType _type;

    public int m_rewardId { get { return _rewardId; } }
    private int _rewardId;

    public int m_num { get { return _num; } }
    private int _num;

    public float m_probability1 { get { return _probability1; } }
    private float _probability1;
    public float m_probability2 { get { return _probability2; } }
    private float _probability2;
    public float m_probability3 { get { return _probability3; } }
    private float _probability3;

    public SingleBattleRewardInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // Codes 1, 2 and 3 become weapon, material and chip; other codes leave _type at its
        // default value.
        switch (record["rewardType"].AsInt())
        {
            case 1:
                _type = BattleRewardType.WEAPON;
                break;
            case 2:
                _type = BattleRewardType.MATERIAL;
                break;
            case 3:
                _type = BattleRewardType.CHIP;
                break;
        }
        _rewardId = record["rewardId"].AsInt();
        _num = record["rewardNumber"].AsInt();

        // Each probability is parsed as a float, e.g. "0.35" gives 0.35f, while an empty field
        // stores -1. A non-numeric value throws FormatException.
        string str_value = StrValue(record["probability1"], string.Empty);
        if (str_value != string.Empty)
        {
            _probability1 = float.Parse(str_value);
        }
        else
        {
            _probability1 = -1;
        }
        str_value = StrValue(record["probability2"], string.Empty);
        if (str_value != string.Empty)
        {
            _probability2 = float.Parse(str_value);
        }
        else
        {
            _probability2 = -1;
        }
        str_value = StrValue(record["probability3"], string.Empty);
        if (str_value != string.Empty)
        {
            _probability3 = float.Parse(str_value);
        }
        else
        {
            _probability3 = -1;
        }
        return true;
    }
}
