/*
 * Holds one tip record with a loading-screen tip and a ready-screen tip, both filled by Init from
 * a JSON row.
 */
using MyJson;
using System.Collections.Generic;

public class SingleTipInfo : BaseSingleInfo
{
    private string _loadingTip;

    /// <summary>
    /// 加载提示
    /// </summary>
    public string m_loadingTip
    {
        get { return _loadingTip; }
    }

    private string _readyTip;

    /// <summary>
    /// 准备界面提示
    /// </summary>
    public string m_readyTip
    {
        get { return _readyTip; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="record"></param>
    /// <returns></returns>
    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
        {
            return false;
        }
        // Unlike the other records here, the id is parsed from its text with int.Parse, which
        // throws on text that is not a number.
        _id = int.Parse(record["id"].ToString());
        _loadingTip = StrValue(record["loadingtips"]);
        _readyTip = StrValue(record["readytips"]);
        return true;
    }
}
