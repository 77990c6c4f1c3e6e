using System.Collections.Generic;
using MyJson;

/// <summary>
/// 礼包：显示用的名字、图片和说明，价格，限时，以及奖励列表。
/// </summary>
public class SingleGiftInfo : BaseSingleInfo
{
    private string _name;
    public string m_name { get { return _name; } }

    private string _title;
    public string m_title { get { return _title; } }

    private string _describe;
    public string m_describe { get { return _describe; } }

    /// <summary>
    /// Icon and picture names under Prefab/gift/.
    /// </summary>
    private string _icon;
    public string m_icon { get { return _icon; } }

    private string _picture;
    public string m_picture { get { return _picture; } }

    /// <summary>
    /// Label name under Prefab/shop/; empty means no label.
    /// </summary>
    private string _label;
    public string m_label { get { return _label; } }

    private GiftType _type;
    public GiftType m_type { get { return _type; } }

    /// <summary>
    /// 1 real money, 2 diamonds.
    /// </summary>
    private int _costType;
    public int m_costType { get { return _costType; } }

    private int _cost;
    public int m_cost { get { return _cost; } }

    /// <summary>
    /// Seconds a time-limited gift stays on sale after it is activated.
    /// </summary>
    private int _timeLimit;
    public int m_timeLimit { get { return _timeLimit; } }

    /// <summary>
    /// True for a gift that can be bought only once.
    /// </summary>
    private bool _buyTime;
    public bool m_buyTime { get { return _buyTime; } }

    /// <summary>
    /// True for the gift the quit box offers.
    /// </summary>
    private bool _isQuitShow;
    public bool m_isQuitShow { get { return _isQuitShow; } }

    /// <summary>
    /// True for a gift listed in the shop's gift tab.
    /// </summary>
    private bool _isShopShow;
    public bool m_isShopShow { get { return _isShopShow; } }

    // Runtime flags set by the callers that open the gift box; not read from the table.
    public bool m_isHidePrePanel { get; set; }
    public bool m_isQuitBoxCall { get; set; }

    // The three reward lists are parallel.
    private List<GiftRewardType> _rewardTypeList = new List<GiftRewardType>();
    public List<GiftRewardType> m_rewardTypeList { get { return _rewardTypeList; } }

    private List<int> _rewardIdList = new List<int>();
    public List<int> m_rewardIdList { get { return _rewardIdList; } }

    private List<int> _rewardNumberList = new List<int>();
    public List<int> m_rewardNumberList { get { return _rewardNumberList; } }

    public SingleGiftInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _name = StrValue(record["name"]);
        _title = StrValue(record["title"]);
        _describe = StrValue(record["describe"]);
        _icon = StrValue(record["icon"]);
        _picture = StrValue(record["picture"]);
        _label = StrValue(record["label"], string.Empty);
        // type codes are the GiftType values (1 tool ... 7 weapon).
        _type = (GiftType)record["type"].AsInt();
        _costType = record["costType"].AsInt();
        _cost = record["cost"].AsInt();
        _timeLimit = InitValue(record["timeLimit"], 0);
        // The flags are 1 for yes and 0 for no.
        _buyTime = InitValue(record["buyTime"], 0) == 1;
        _isQuitShow = InitValue(record["isQuitShow"], 0) == 1;
        _isShopShow = InitValue(record["isShopShow"], 0) == 1;

        // '|' lists: GiftRewardType codes, reward ids (0 where the type needs none) and numbers.
        _rewardTypeList.AddRange(ListValue(record["rewardTypeList"], str => (GiftRewardType)int.Parse(str)));
        _rewardIdList.AddRange(ListValue(record["rewardIdList"], str => int.Parse(str)));
        _rewardNumberList.AddRange(ListValue(record["rewardNumberList"], str => int.Parse(str)));
        return true;
    }
}
