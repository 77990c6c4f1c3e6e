using System.Collections.Generic;
using MyJson;

/// <summary>
/// 材料：名字、图标、类型、属性，以及用于武器强化时给的经验。
/// </summary>
public class SingleItemInfo : BaseSingleInfo
{
    private string _name;
    public string m_name { get { return _name; } }

    /// <summary>
    /// Icon name under Prefab/material/.
    /// </summary>
    private string _icon;
    public string m_icon { get { return _icon; } }

    /// <summary>
    /// Item type code, written into the item table as text; 2 is a weapon-upgrade material.
    /// </summary>
    private int _type;
    public int m_type { get { return _type; } }

    private Attr _element;
    public Attr m_element { get { return _element; } }

    /// <summary>
    /// Exp the material gives a weapon of another element.
    /// </summary>
    private float _normalExp;
    public float m_normalExp { get { return _normalExp; } }

    /// <summary>
    /// Exp the material gives a weapon of its own element.
    /// </summary>
    private float _sameExp;
    public float m_sameExp { get { return _sameExp; } }

    public SingleItemInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _name = StrValue(record["name"]);
        _icon = StrValue(record["icon"]);
        _type = record["type"].AsInt();
        // element codes are the Attr values (0 none ... 4 wind).
        _element = (Attr)InitValue(record["element"], 0);
        // Empty exp cells give -1, as in the weapon level table.
        string temp = StrValue(record["normalExp"], string.Empty);
        _normalExp = temp != string.Empty ? float.Parse(temp) : -1;
        temp = StrValue(record["sameExp"], string.Empty);
        _sameExp = temp != string.Empty ? float.Parse(temp) : -1;
        return true;
    }
}
