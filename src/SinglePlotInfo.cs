/*
 * Holds one line of plot dialogue, the speaking hero's id and the text, filled from a config row
 * by Init.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 剧情对话的一句：说话的英雄和内容。
/// </summary>
public class SinglePlotInfo : BaseSingleInfo
{
    private int _heroId;
    public int m_heroId { get { return _heroId; } }

    private string _content;
    public string m_content { get { return _content; } }

    public SinglePlotInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // Rows with a "null" id return false before heroId or content is read.
        _heroId = record["heroId"].AsInt();
        _content = StrValue(record["content"]);
        return true;
    }
}
