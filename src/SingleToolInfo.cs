/*
 * Holds one tool record read from a JSON row: name, icon, skill ids, use cap, cost currency,
 * per-level costs and description. Init checks the id first and then converts each text column;
 * some fields keep their defaults when their column is blank.
 */
using MyJson;
using System;
using System.Collections.Generic;

public class SingleToolInfo : BaseSingleInfo
{

    private string _name;

    /// <summary>
    /// 名字
    /// </summary>
    public string m_name
    {
        get { return _name; }
    }

    private string _icon;

    /// <summary>
    /// 对应图标
    /// </summary>
    public string m_icon
    {
        get { return _icon; }
    }

    /// <summary>
    /// This is null when the record has no skills, so code that reads m_skillIdList must check for
    /// null.
    /// </summary>
    private List<int> _skillIdList;

    /// <summary>
    /// 道具Buff列表
    /// </summary>
    public List<int> m_skillIdList
    {
        get { return _skillIdList; }
    }

    private int _max;

    /// <summary>
    /// 最高使用次数
    /// </summary>
    public int m_max
    {
        get { return _max; }
    }

    private costType _costType;

    /// <summary>
    /// 花费类型
    /// </summary>
    public costType m_costType
    {
        get { return _costType; }
    }

    private List<int> _costList = new List<int>();

    /// <summary>
    /// 花费每一级的个数
    /// </summary>
    public List<int> m_costValueList
    {
        get { return _costList; }
    }

    private string _des;

    /// <summary>
    /// 描述
    /// </summary>
    public string m_des
    {
        get { return _des; }
    }

    /// <summary>
    /// 道具初始化
    /// </summary>
    /// <param name="record"> 从数据库读出的数据 </param>        
    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
        {
            return false;
        }
        _id = record["id"].AsInt();
        _name = record["name"].ToString();
        _icon = record["icon"].ToString();
        // skills is separated by commas, so "3,8" gives [3,8]; empty text or the literal "null"
        // leaves the list null.
        string temp = record["skills"].ToString();
        if (temp != string.Empty && temp != "null")
        {
            _skillIdList = new List<int>();
            string[] ids = temp.Split(',');
            foreach (string id in ids)
            {
                _skillIdList.Add(int.Parse(id));
            }
        }
        else
        {
            _skillIdList = null;
        }

        // When max is blank or "null", _max keeps the int default of 0.
        if (record["max"].ToString() != "null" && record["max"].ToString() != string.Empty)
        {
            _max = record["max"].AsInt();
        }
        // -1 marks a missing costType; 1 means coin and 2 means diamond, and any other value
        // leaves _costType at its enum default.
        int intResult = InitValue(record["costType"], -1);
        if (intResult != -1)
        {
            switch (intResult)
            {
                case 1:
                    _costType = costType.coin;
                    break;
                case 2:
                    _costType = costType.diamond;
                    break;
            }
        }
        // costValue uses ':' between levels, not the ',' that skills uses, so "10:20:30" gives
        // [10,20,30], one entry per level.
        temp = StrValue(record["costValue"]);
        if (temp != string.Empty)
        {
            string[] costList = temp.Split(':');
            foreach (string cost in costList)
            {
                _costList.Add(int.Parse(cost));
            }
        }
        _des = record["desc"].ToString();
        return true;
    }
}
