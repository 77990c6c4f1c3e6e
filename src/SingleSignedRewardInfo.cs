using System.Collections.Generic;
using MyJson;

/// <summary>
/// 月签到累计奖励：累计签到多少天可领。
/// </summary>
public class SingleSignedRewardInfo : BaseSingleInfo
{
    private int _dayCount;
    public int m_dayCount { get { return _dayCount; } }

    public SingleSignedRewardInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _dayCount = record["dayCount"].AsInt();
        return true;
    }
}
