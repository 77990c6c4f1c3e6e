/*
 * Holds one tool store record: a name, a sort order, the use range it belongs to, and a ratio.
 * Init maps the numeric shop column onto useRangeType, and LibToolStoreInfo filters on that value.
 */
using MyJson;
using System.Collections.Generic;

public class SingleToolStoreInfo : BaseSingleInfo
{
    private string _name;

    /// <summary>
    /// 名字
    /// </summary>
    public string m_name
    {
        get { return _name; }
    }

    private int _sort;

    /// <summary>
    /// 排序
    /// </summary>
    public int m_sort
    {
        get { return _sort; }
    }

    private useRangeType _useRange;
    /// <summary>
    /// 使用范围
    /// </summary>
    public useRangeType m_type
    {
        get { return _useRange; }
    }

    private int _ratio;

    /// <summary>
    /// 比例
    /// </summary>
    public int m_ratio
    {
        get { return _ratio; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="record"></param>
    /// <returns></returns>
    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        // A row whose id prints as "null" is rejected before any field is set, so the object keeps
        // its default values.
        if (record["id"].ToString() == "null")
        {
            return false;
        }
        _id = record["id"].AsInt();
        _name = record["name"].ToString();
        _sort = record["sort"].AsInt();
        // Codes 0 to 9 map in order to buff, level, endless, boss, limit, power, fogLevel,
        // bossLevel, boxLevel and fogAndBox; any other code leaves _useRange at its enum default.
        switch (record["shop"].AsInt())
        {
            case 0:
                _useRange = useRangeType.buff;
                break;
            case 1:
                _useRange = useRangeType.level;
                break;
            case 2:
                _useRange = useRangeType.endless;
                break;
            case 3:
                _useRange = useRangeType.boss;
                break;
            case 4:
                _useRange = useRangeType.limit;
                break;

            case 5:
                _useRange = useRangeType.power;
                break;
            case 6:
                _useRange = useRangeType.fogLevel;
                break;
            case 7:
                _useRange = useRangeType.bossLevel;
                break;
            case 8:
                _useRange = useRangeType.boxLevel;
                break;
            case 9:
                _useRange = useRangeType.fogAndBox;
                break;
        }
        // -1 is passed to InitValue as the second argument and the result is stored unchanged, the
        // same -1 that SingleToolInfo treats as an absent costType.
        int temp = InitValue(record["ratio"], -1);
        _ratio = temp;
        return true;
    }
}
