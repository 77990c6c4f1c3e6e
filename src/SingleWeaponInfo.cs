/*
 * Holds one weapon definition read from a JSON row: display data, sort weight, element, star and
 * level bounds, crit cap, the evolution target, and the gold, level and materials that evolution
 * needs. Init reads the columns in a fixed layout, and int.Parse throws if a numeric piece is
 * malformed. LibWeaponInfo sorts on m_sort and filters on m_maxNum.
 */
using MyJson;
using System;
using System.Collections.Generic;

public class SingleWeaponInfo : BaseSingleInfo
{

    private string _name;

    public string m_name
    {
        get { return _name; }
    }

    /// <summary>
    /// 排序
    /// </summary>
    private int _sort;

    /// <summary>
    /// 权重
    /// </summary>
    public int m_sort
    {
        get { return _sort; }
    }

    private int _maxCritical;

    /// <summary>
    /// 暴击上限
    /// </summary>
    public int m_maxCritical
    {
        get { return _maxCritical; }
    }

    private string _resId;

    /// <summary>
    /// 资源ID
    /// </summary>
    public string m_resId
    {
        get { return _resId; }
    }

    private Attr _element;

    /// <summary>
    /// 属性
    /// </summary>
    public Attr m_element
    {
        get { return _element; }
    }

    /// <summary>
    /// 基础星级
    /// </summary>
    private int _sstar;
    /// <summary>
    /// 初始星级
    /// </summary>
    public int m_sStar
    {
        get { return _sstar; }
    }

    /// <summary>
    /// 最大星级
    /// </summary>
    private int _estar;
    /// <summary>
    /// 最大星级
    /// </summary>
    public int m_eStar
    {
        get { return _estar; }
    }

    /// <summary>
    /// 最大发射速度
    /// </summary>
    private int _maxScrBuff;

    /// <summary>
    /// 进化的目标
    /// </summary>
    private int _evolveTargetId;

    public int m_evolveTargetId
    {
        get { return _evolveTargetId; }
    }

    /// <summary>
    /// 进化到目标的等级
    /// </summary>
    private int _evolveTargetLevel;

    public int m_evolveTargetLevel
    {
        get { return _evolveTargetLevel; }
    }

    /// <summary>
    /// 进化消耗金钱
    /// </summary>
    private int _evolveCost;

    /// <summary>
    /// 进化到下一个武器时的消耗
    /// </summary>
    public int m_evolveCost
    {
        get { return _evolveCost; }
    }

    /// <summary>
    /// 进化消耗材料
    /// </summary>
    private List<int> _itemList = new List<int>();

    /// <summary>
    /// 进化材料种类
    /// </summary>
    public List<int> m_itemList
    {
        get { return _itemList; }
    }

    private List<int> _numList = new List<int>();

    /// <summary>
    /// 进化材料个数
    /// </summary>
    public List<int> m_numList
    {
        get { return _numList; }
    }

    /// <summary>
    /// 进化需求等级
    /// </summary>
    private int _eveloveNeedLevel;

    public int m_evolveNeedLevel
    {
        get { return _eveloveNeedLevel; }
    }

    /// <summary>
    /// 初始等级
    /// </summary>
    private int _slevel;

    /// <summary>
    /// 初始等级
    /// </summary>
    public int m_sLevel
    {
        get { return _slevel; }
    }

    /// <summary>
    /// 最终等级
    /// </summary>
    private int _elevel;

    /// <summary>
    /// 最终等级
    /// </summary>
    public int m_eLevel
    {
        get { return _elevel; }
    }

    /// <summary>
    /// 技能ID列表
    /// </summary>
    private string _skillIdList;

    /// <summary>
    /// 技能ID
    /// </summary>
    public int m_skillId
    {
        // The field holds the raw skills text and is parsed on every read, so any text that is not
        // a single integer, such as a list or "null", makes this getter throw FormatException.
        get { return int.Parse(_skillIdList); }
    }

    private int _max;

    /// <summary>
    /// 最大数量
    /// </summary>
    public int m_maxNum
    {
        get { return _max; }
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
    /// 武器初始化
    /// </summary>
    /// <param name="data"> 从数据库读出的数据 </param>
    public override bool Init(IDictionary<string, IJsonNode> data)
    {
        // Returns false before any field is set, so the evolution lists stay empty and every other
        // field keeps its default.
        if (data["id"].ToString() == "null")
        {
            return false;
        }
        _id = data["id"].AsInt();
        _name = data["name"].AsString();
        _sort = data["sort"].AsInt();
        _resId = data["icon"].AsString();
        // Element codes 0 to 4 map to NONE, FIRE, WATER, RAY and WIND; any other code leaves
        // _element at its enum default.
        switch (data["element"].AsInt())
        {
            case 0:
                _element = Attr.NONE;
                break;
            case 1:
                _element = Attr.FIRE;
                break;
            case 2:
                _element = Attr.WATER;
                break;
            case 3:
                _element = Attr.RAY;
                break;
            case 4:
                _element = Attr.WIND;
                break;
        }
        _maxScrBuff = data["maxScrBuff"].AsInt();

        _maxCritical = data["maxCriRatio"].AsInt();

        // sstar and estar go through int.Parse on their text rather than AsInt, so a blank or
        // "null" column throws here.
        _sstar = int.Parse(data["sstar"].ToString());

        _estar = int.Parse(data["estar"].ToString());

        // evolve holds "targetId:targetLevel", so "12:30" gives target 12 at level 30; when it is
        // blank the target id becomes -1 and _evolveTargetLevel stays 0.
        string temp = StrValue(data["evolve"]);
        if (temp != string.Empty)
        {
            string[] evolve = temp.Split(':');
            _evolveTargetId = int.Parse(evolve[0]);
            _evolveTargetLevel = int.Parse(evolve[1]);
        }
        else
        {
            _evolveTargetId = -1;
        }

        temp = StrValue(data["evolveCost"]);
        if (temp != string.Empty)
        {
            // evolveCost uses a fixed layout separated by '|'. The first two pieces carry the gold
            // cost and the needed level after their ':', and the text before the ':' is ignored.
            // Every later piece is itemId:count. Example: "a:500|b:10|3:2|4:1" gives cost 500,
            // level 10, items [3,4] and counts [2,1]. Fewer than two pieces throw
            // IndexOutOfRangeException.
            string[] evolveCosts = temp.Split('|');
            string[] eveloveCost0 = evolveCosts[0].Split(':');
            _evolveCost = int.Parse(eveloveCost0[1]);
            string[] eveloveCost1 = evolveCosts[1].Split(':');
            _eveloveNeedLevel = int.Parse(eveloveCost1[1]);
            for (int i = 2; i < evolveCosts.Length; i++)
            {
                string item = evolveCosts[i];
                string[] itemCosts = item.Split(':');
                // _itemList and _numList are appended together, so the same index pairs a material
                // id with its count.
                _itemList.Add(int.Parse(itemCosts[0]));
                _numList.Add(int.Parse(itemCosts[1]));
            }
        }
        // Unlike sstar and estar, the level bounds go through InitValue, with 1 and 100 as the
        // second arguments.
        _slevel = InitValue(data["slevel"], 1);
        _elevel = InitValue(data["elevel"], 100);
        // Stored as raw text; m_skillId does the parsing when it is read.
        _skillIdList = data["skills"].ToString();
        // GetWeaponIdListByMax in LibWeaponInfo matches this value exactly.
        _max = data["max"].AsInt();
        _des = data["desc"].ToString();
        return true;
    }
}
