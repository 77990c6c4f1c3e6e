/*
 * Holds one cumulative monthly sign-in reward: how many signed days unlock it and the reward's
 * type, id and number, read from a config row by Init.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 月签到累计奖励：累计签到多少天可领，奖励类型/ID/数量。
/// </summary>
public class SingleSignedRewardInfo : BaseSingleInfo
{
    private int _dayCount;
    public int m_dayCount { get { return _dayCount; } }

    private SignRewardType _type;
    public SignRewardType m_type { get { return _type; } }

    private int _typeId;
    public int m_typeId { get { return _typeId; } }

    private int _number;
    public int m_number { get { return _number; } }

    public SingleSignedRewardInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _dayCount = record["dayCount"].AsInt();
        _type = (SignRewardType)record["type"].AsInt();
        // typeId is read with InitValue and a 0 default, as in the monthly table where the id is
        // unused for coins and diamonds; the other columns are read directly.
        _typeId = InitValue(record["typeId"], 0);
        _number = record["number"].AsInt();
        return true;
    }
}
