using System.Collections.Generic;
using MyJson;

/// <summary>
/// 关卡地图配置：地图的特殊类型（Boss、迷雾、宝箱，可组合），跑速、长度、Boss类型、背景、通关金币，
/// 以及通关后礼包/翻牌/无奖励的抽取权重。
/// </summary>
public class SingleMapInfo : BaseSingleInfo
{
    private LevelSpecial _config;
    public LevelSpecial m_config { get { return _config; } }

    /// <summary>
    /// Run speed, pixels per second, and level length, meters.
    /// </summary>
    private float _speed;
    public float m_speed { get { return _speed; } }

    private float _length;
    public float m_length { get { return _length; } }

    /// <summary>
    /// BossType code of the level's boss; 0 for none.
    /// </summary>
    private int _bossType;
    public int m_bossType { get { return _bossType; } }

    /// <summary>
    /// Gift offered and card group drawn at the end of the level (0 for none), and the weights of
    /// gift, card group and nothing.
    /// </summary>
    private int _giftId;
    public int m_giftId { get { return _giftId; } }

    private int _cardId;
    public int m_cardId { get { return _cardId; } }

    private int _giftWeight;
    public int m_giftWeight { get { return _giftWeight; } }

    private int _cardWeight;
    public int m_cardWeight { get { return _cardWeight; } }

    private int _noneWeight;
    public int m_noneWeight { get { return _noneWeight; } }

    /// <summary>
    /// Coins for clearing the level.
    /// </summary>
    private int _coin;
    public int m_coin { get { return _coin; } }

    /// <summary>
    /// Background name; empty means the default one.
    /// </summary>
    private string _bg;
    public string m_bg { get { return _bg; } }

    public SingleMapInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // LevelSpecial flags as a number: 0 none, 1 boss, 2 fog, 4 transparent (box), sums combine.
        _config = (LevelSpecial)InitValue(record["config"], 0);
        string temp = StrValue(record["speed"], string.Empty);
        _speed = temp != string.Empty ? float.Parse(temp) : 0;
        temp = StrValue(record["length"], string.Empty);
        _length = temp != string.Empty ? float.Parse(temp) : 0;
        _bossType = InitValue(record["bossType"], 0);
        _giftId = InitValue(record["giftId"], 0);
        _cardId = InitValue(record["cardId"], 0);
        _giftWeight = InitValue(record["giftWeight"], 0);
        _cardWeight = InitValue(record["cardWeight"], 0);
        _noneWeight = InitValue(record["noneWeight"], 0);
        _coin = InitValue(record["coin"], 0);
        _bg = StrValue(record["bg"], string.Empty);
        return true;
    }
}
