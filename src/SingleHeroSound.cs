/*
 * Holds one hero's jump, hurt and die sound names, filled from a config row by Init with the hero
 * id as the row id.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 英雄音效：跳跃、受伤、死亡的声音名（Resources/Audio/下）。id为英雄ID。
/// </summary>
public class SingleHeroSound : BaseSingleInfo
{
    private string _jump;
    public string m_jump { get { return _jump; } }

    private string _hurt;
    public string m_hurt { get { return _hurt; } }

    private string _die;
    public string m_die { get { return _die; } }

    public SingleHeroSound()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        // A "null" id returns false before any other column is read, leaving all three names null.
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _jump = StrValue(record["jump"]);
        _hurt = StrValue(record["hurt"]);
        _die = StrValue(record["die"]);
        return true;
    }
}
