using System.Collections.Generic;
using MyJson;

/// <summary>
/// 技能：名字、描述、图标、类型、属性和它包含的技能效果。
/// </summary>
public class SingleSkillInfo : BaseSingleInfo
{
    private string _name;
    public string m_name { get { return _name; } }

    private string _desc;
    public string m_desc { get { return _desc; } }

    /// <summary>
    /// Icon name under Prefab/skill/.
    /// </summary>
    private string _icon;
    public string m_icon { get { return _icon; } }

    private SkillType _type;
    public SkillType m_type { get { return _type; } }

    private Attr _element;
    public Attr m_element { get { return _element; } }

    /// <summary>
    /// Skill-effect ids; the first one is the skill's main effect.
    /// </summary>
    private List<int> _effects = new List<int>();
    public List<int> m_effects { get { return _effects; } }

    public SingleSkillInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _name = StrValue(record["name"]);
        _desc = StrValue(record["desc"]);
        _icon = StrValue(record["icon"]);
        // type codes are the SkillType values (1 tool ... 6 tool heighten), element the Attr values.
        _type = (SkillType)InitValue(record["type"], 0);
        _element = (Attr)InitValue(record["element"], 0);
        // A '|' list of skill-effect ids, for example "410001|410002".
        _effects.AddRange(ListValue(record["effects"], str => int.Parse(str)));
        return true;
    }
}
