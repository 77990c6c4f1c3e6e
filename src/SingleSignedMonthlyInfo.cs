using System.Collections.Generic;
using MyJson;

/// <summary>
/// 月签到的一天：第几天、奖励类型/ID/数量、补签价格和角标。
/// </summary>
public class SingleSignedMonthlyInfo : BaseSingleInfo
{
    private int _day;
    public int m_day { get { return _day; } }

    private SignRewardType _type;
    public SignRewardType m_type { get { return _type; } }

    /// <summary>
    /// Id of the reward in its own table (weapon, item, hero or tool); unused for coins and diamonds.
    /// </summary>
    private int _typeId;
    public int m_typeId { get { return _typeId; } }

    private int _number;
    public int m_number { get { return _number; } }

    /// <summary>
    /// Diamonds for the make-up signing whose number is this row's id.
    /// </summary>
    private int _resign;
    public int m_resign { get { return _resign; } }

    /// <summary>
    /// Name of a corner mark to show on the day; empty means none.
    /// </summary>
    private string _mark;
    public string m_mark { get { return _mark; } }

    public SingleSignedMonthlyInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _day = record["day"].AsInt();
        // type codes are the SignRewardType values (1 diamond ... 6 tool).
        _type = (SignRewardType)record["type"].AsInt();
        _typeId = InitValue(record["typeId"], 0);
        _number = record["number"].AsInt();
        _resign = record["resign"].AsInt();
        _mark = StrValue(record["mark"], string.Empty);
        return true;
    }
}
