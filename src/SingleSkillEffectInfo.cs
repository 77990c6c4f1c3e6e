using System.Collections.Generic;
using MyJson;

/// <summary>
/// 技能效果：效果类型、触发时机、持续时间和参数。
/// </summary>
public class SingleSkillEffectInfo : BaseSingleInfo
{
    private SkillEffectType _type;
    public SkillEffectType m_type { get { return _type; } }

    private ActionEventType _eventType;
    public ActionEventType m_eventType { get { return _eventType; } }

    /// <summary>
    /// Duration in seconds; -1 means it lasts the whole run.
    /// </summary>
    private float _time;
    public float m_time { get { return _time; } }

    /// <summary>
    /// Parameters as text, read per effect type, mostly "name:value[,name:value]".
    /// </summary>
    private string _value;
    public string m_value { get { return _value; } }

    public SingleSkillEffectInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // Codes are the SkillEffectType and ActionEventType values.
        _type = (SkillEffectType)InitValue(record["type"], 0);
        _eventType = (ActionEventType)InitValue(record["eventType"], 0);
        string str_value = StrValue(record["time"], string.Empty);
        if (str_value != string.Empty)
        {
            _time = float.Parse(str_value);
        }
        else
        {
            _time = -1;
        }
        _value = StrValue(record["value"], string.Empty);
        return true;
    }
}
