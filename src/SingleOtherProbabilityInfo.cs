/*
 * Holds three related tables: per-star probability triples, per-weapon probability triples with a
 * star rating, and lucky-box reward definitions. Each library wraps its record list with
 * linear-scan lookups, and the weapon library can also list every weapon id at a given star.
 * Probabilities are parsed from the node's text, so a non-numeric value throws FormatException.
 */
using System;
using System.Collections.Generic;
using MyJson;

public class LibOtherProbabilityInfo : BaseInfoLib<SingleOtherProbabilityInfo>
{
    /// <summary>
    /// Returns the first record for star in load order, or null; later records with the same star
    /// are never reached.
    /// </summary>
    public SingleOtherProbabilityInfo GetInfoByStar(int star)
    {
        SingleOtherProbabilityInfo info = null;
        foreach (SingleOtherProbabilityInfo tmpInfo in _singleInfoList)
        {
            if (tmpInfo.m_sStar == star)
            {
                info = tmpInfo;
                break;
            }
        }
        return info;
    }
}

public class SingleOtherProbabilityInfo : BaseSingleInfo
{
    public int m_sStar
    {
        get { return _sStar; }
    }

    public double m_probability1
    {
        get { return _probability1; }
    }
    public double m_probability2
    {
        get { return _probability2; }
    }
    public double m_probability3
    {
        get { return _probability3; }
    }

    private int _sStar;
    private double _probability1;
    private double _probability2;
    private double _probability3;
    public SingleOtherProbabilityInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _sStar = record["star"].AsInt();
        // These three values are stored as double, unlike the float probabilities of the weapon
        // records below.
        _probability1 = Double.Parse(record["probability1"].ToString());
        _probability2 = Double.Parse(record["probability2"].ToString());
        _probability3 = Double.Parse(record["probability3"].ToString());
        return true;
    }
}

public class LibProbabilityInfo : BaseInfoLib<SingleProbabilityInfo>
{
    /// <summary>
    /// Returns the first record for the weapon id, or null when the weapon has no probability
    /// entry.
    /// </summary>
    public SingleProbabilityInfo GetInfoByWeaponId(int id)
    {
        SingleProbabilityInfo info = null;
        foreach (SingleProbabilityInfo tmpInfo in _singleInfoList)
        {
            if (tmpInfo.m_weaponId == id)
            {
                info = tmpInfo;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Collects the weapon ids whose sstar is 1, in load order; duplicates are kept, and an empty
    /// list means there are none. The four methods below repeat this for stars 2 to 5, and stars
    /// outside 1 to 5 have no such method.
    /// </summary>
    public List<int> GetOneStarWeaponIdList()
    {
        List<int> list = new List<int>();
        foreach (SingleProbabilityInfo info in _singleInfoList)
        {
            if (info.m_sStar == 1)
            {
                list.Add(info.m_weaponId);
            }
        }
        return list;
    }

    public List<int> GetTwoStarWeaponIdList()
    {
        List<int> list = new List<int>();
        foreach (SingleProbabilityInfo info in _singleInfoList)
        {
            if (info.m_sStar == 2)
            {
                list.Add(info.m_weaponId);
            }
        }
        return list;
    }

    public List<int> GetThreeStarWeaponIdList()
    {
        List<int> list = new List<int>();
        foreach (SingleProbabilityInfo info in _singleInfoList)
        {
            if (info.m_sStar == 3)
            {
                list.Add(info.m_weaponId);
            }
        }
        return list;
    }

    public List<int> GetFourStarWeaponIdList()
    {
        List<int> list = new List<int>();
        foreach (SingleProbabilityInfo info in _singleInfoList)
        {
            if (info.m_sStar == 4)
            {
                list.Add(info.m_weaponId);
            }
        }
        return list;
    }

    public List<int> GetFiveStarWeaponIdList()
    {
        List<int> list = new List<int>();
        foreach (SingleProbabilityInfo info in _singleInfoList)
        {
            if (info.m_sStar == 5)
            {
                list.Add(info.m_weaponId);
            }
        }
        return list;
    }
}

public class SingleProbabilityInfo : BaseSingleInfo
{
    /// <summary>
    /// Exposes the record's weaponid, which is the key GetInfoByWeaponId matches.
    /// </summary>
    public int m_weaponId
    {
        get { return _weaponid; }
    }

    public float m_probability1
    {
        get { return _probability1; }
    }
    public float m_probability2
    {
        get { return _probability2; }
    }
    public float m_probability3
    {
        get { return _probability3; }
    }
    public int m_sStar
    {
        get { return _sStar; }
    }

    private int _weaponid;
    private float _probability1;
    private float _probability2;
    private float _probability3;
    private int _sStar;
    public SingleProbabilityInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _weaponid = record["weaponid"].AsInt();
        // float.Parse on the text form throws FormatException for an empty or non-numeric field,
        // with no fallback like the -1 used for battle rewards.
        _probability1 = float.Parse(record["probability1"].ToString());
        _probability2 = float.Parse(record["probability2"].ToString());
        _probability3 = float.Parse(record["probability3"].ToString());
        // sstar is the star rating that the star-list methods of LibProbabilityInfo filter on.
        _sStar = record["sstar"].AsInt();
        return true;
    }
}

public class LibBoxRewardInfo : BaseInfoLib<SingleBoxRewardInfo>
{
    /// <summary>
    /// The loop has no break, so when several records share a type the last one loaded is returned;
    /// null when none matches.
    /// </summary>
    public SingleBoxRewardInfo GetInfoByType(LuckyBoxType type)
    {
        SingleBoxRewardInfo info = null;
        foreach (SingleBoxRewardInfo tmpInfo in _singleInfoList)
        {
            if (tmpInfo.m_type == type)
            {
                info = tmpInfo;
            }
        }
        return info;
    }
}

public class SingleBoxRewardInfo : BaseSingleInfo
{
    public List<int> m_rewardIdList { get { return _rewardIdList; } }
    List<int> _rewardIdList = new List<int>();

    public LuckyBoxType m_type { get { return _type; } }
    LuckyBoxType _type;

    private int _num;

    public int m_onceCost { get { return _onceCost; } }
    private int _onceCost;

    public int m_tenCost { get { return _tenCost; } }
    private int _tenCost;

    public int m_freeTimes { get { return _freeTimes; } }
    private int _freeTimes;

    private int _freeCD;

    private int _resetFreeCD;
    public SingleBoxRewardInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        // Type codes 1, 2 and 3 map to three-star, lucky-star and five-star boxes; other codes
        // leave _type at its default value.
        switch (record["type"].AsInt())
        {
            case 1:
                _type = LuckyBoxType.threeStarBox;
                break;
            case 2:
                _type = LuckyBoxType.luckyStarBox;
                break;
            case 3:
                _type = LuckyBoxType.fiveStarBox;
                break;
        }
        // Reward ids are a pipe-separated int list, e.g. "11|12|13" gives [11, 12, 13]; an empty
        // field leaves the list empty.
        string str_value = StrValue(record["rewardid"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] strIdList = str_value.Split('|');
            foreach (string str in strIdList)
            {
                _rewardIdList.Add(int.Parse(str));
            }
        }
        _num = record["rewardnumber"].AsInt();
        // once and tentimes give the single and ten-times costs, and freetimes gives the free
        // count exposed as m_freeTimes.
        _onceCost = record["once"].AsInt();
        _tenCost = record["tentimes"].AsInt();
        _freeTimes = record["freetimes"].AsInt();
        _freeCD = record["timescd"].AsInt();
        _resetFreeCD = record["cd"].AsInt();
        return true;
    }
}
