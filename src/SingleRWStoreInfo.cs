/*
 * Holds one recommended pre-battle weapon offer: the use range it is shown for, the weapon id and
 * level, and its price and currency. Init reads a config row into the fields and casts the type
 * and costType codes to their enums.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 战前推荐武器：在某个使用范围里推荐购买的武器、等级和价格。
/// </summary>
public class SingleRWStoreInfo : BaseSingleInfo
{
    private useRangeType _type;
    public useRangeType m_type { get { return _type; } }

    private string _name;
    public string m_name { get { return _name; } }

    private int _weaponId;
    public int m_weaponId { get { return _weaponId; } }

    private int _level;
    public int m_level { get { return _level; } }

    private costType _costType;
    public costType m_costType { get { return _costType; } }

    private int _price;
    public int m_price { get { return _price; } }

    public SingleRWStoreInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // type uses the tool-store codes 0 to 9 (1 = level).
        _type = (useRangeType)record["type"].AsInt();
        _name = StrValue(record["name"]);
        _weaponId = record["weaponId"].AsInt();
        _level = record["level"].AsInt();
        // costType: 1 coin, 2 diamond, empty for none (-1).
        _costType = (costType)InitValue(record["costType"], -1);
        _price = record["price"].AsInt();
        return true;
    }
}
