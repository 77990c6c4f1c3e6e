using System.Collections.Generic;
using MyJson;

/// <summary>
/// 商店商品：类型、价格、获得数量（实得+赠送）、图标，材料商品对应的材料ID。
/// </summary>
public class SingleShopInfo : BaseSingleInfo
{
    private ShopType _type;
    public ShopType m_type { get { return _type; } }

    /// <summary>
    /// BaseItemBar.CostType code: 1 real money, 2 diamonds, 3 coins.
    /// </summary>
    private int _costType;
    public int m_costType { get { return _costType; } }

    private int _cost;
    public int m_cost { get { return _cost; } }

    /// <summary>
    /// Total amount received; trueNumber and plusNumber are the bought and bonus parts shown.
    /// </summary>
    private int _number;
    public int m_number { get { return _number; } }

    private int _trueNumber;
    public int m_trueNumber { get { return _trueNumber; } }

    /// <summary>
    /// Bonus amount; 0 means no bonus.
    /// </summary>
    private int _plusNumber;
    public int m_plusNumber { get { return _plusNumber; } }

    /// <summary>
    /// Icon and label names under Prefab/shop/; an empty label means none.
    /// </summary>
    private string _icon;
    public string m_icon { get { return _icon; } }

    private string _label;
    public string m_label { get { return _label; } }

    /// <summary>
    /// Item id of a material pack; 0 for other packs.
    /// </summary>
    private int _itemid;
    public int m_itemid { get { return _itemid; } }

    /// <summary>
    /// The recommended pack of its shop type, offered by the quick-buy box.
    /// </summary>
    private bool _isBest;
    public bool m_isBest { get { return _isBest; } }

    public SingleShopInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // type codes are the ShopType values (1 diamond, 2 coin, 3 power, 4 material).
        _type = (ShopType)record["type"].AsInt();
        _costType = record["costType"].AsInt();
        _cost = record["cost"].AsInt();
        _number = record["number"].AsInt();
        _trueNumber = record["trueNumber"].AsInt();
        _plusNumber = InitValue(record["plusNumber"], 0);
        _icon = StrValue(record["icon"]);
        _label = StrValue(record["label"], string.Empty);
        _itemid = InitValue(record["itemid"], 0);
        _isBest = InitValue(record["isBest"], 0) == 1;
        return true;
    }
}
