/*
 * Reads one help table row into a title and a body text, both taken through StrValue; Init returns
 * false and fills nothing when the row's id is null.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 帮助说明：标题和正文（正文中的"nn"表示分段）。
/// </summary>
public class SingleHelpInfo : BaseSingleInfo
{
    private string _title;
    public string m_title { get { return _title; } }

    private string _des;
    public string m_des { get { return _des; } }

    public SingleHelpInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _title = StrValue(record["title"]);
        _des = StrValue(record["des"]);
        return true;
    }
}
