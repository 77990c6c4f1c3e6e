/*
 * Holds one rank-list entry: a name with level, star, endless-score and boss-damage values. Config
 * rows are loaded through Init, while the second constructor builds an entry directly from values.
 */
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 排行榜的一行：名字，关卡、星数、无尽分数、Boss伤害。
/// The config rows are the other players of the local rank list; the player's own row is built
/// with the second constructor.
/// </summary>
public class SingleRankInfo : BaseSingleInfo
{
    private string _name;
    public string m_name { get { return _name; } }

    private int _levelValue;
    public int m_levelValue { get { return _levelValue; } }

    private int _starValue;
    public int m_starValue { get { return _starValue; } }

    private int _scoreValue;
    public int m_scoreValue { get { return _scoreValue; } }

    private int _hurtValue;
    public int m_hurtValue { get { return _hurtValue; } }

    public SingleRankInfo()
    {

    }

    /// <summary>
    /// Builds an entry without a config row; _id is not assigned here, so it keeps whatever the
    /// base class gives it.
    /// </summary>
    public SingleRankInfo(string name, int level, int star, int score, int hurt)
    {
        _name = name;
        _levelValue = level;
        _starValue = star;
        _scoreValue = score;
        _hurtValue = hurt;
    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _name = StrValue(record["name"]);
        // All four values must be whole numbers present in the row, as they are read with AsInt
        // and no default.
        _levelValue = record["levelValue"].AsInt();
        _starValue = record["starValue"].AsInt();
        _scoreValue = record["scoreValue"].AsInt();
        _hurtValue = record["hurtValue"].AsInt();
        return true;
    }
}
