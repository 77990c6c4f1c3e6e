/*
 * Parses one limited-battle record: a time limit, the reward condition with its threshold values,
 * a default reward id list, three further reward id lists, and refresh and power costs. Every list
 * is filled from a pipe-separated field, and the properties return the live lists.
 */
using System;
using System.Collections.Generic;
using MyJson;
using UnityEngine;

public class SingleBattleLimitInfo : BaseSingleInfo
{
    private int _time;
    public RewardAcceptType m_type{ get { return _condition; }}
    private RewardAcceptType _condition;
    public List<float> m_valueList { get { return _valueList; } }
    private List<float> _valueList = new List<float>();
    /// <summary>
    /// m_cdNum returns the diamond refresh cost read from refreshDiamond, not the refresh time,
    /// which m_cdTime holds.
    /// </summary>
    public int m_cdNum { get {return _cdDiamondNum;} }
    private int _cdTime;
    private int _cdDiamondNum;
    private List<int> _defaultIdList = new List<int>();

    private List<int> _randomIdList1 = new List<int>();
    private List<int> _randomIdList2 = new List<int>();
    private List<int> _randomIdList3 = new List<int>();
    private int _powerCost;

    public SingleBattleLimitInfo()
    {
        
    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
          return false;
        _id = record["id"].AsInt();

        _time = record["time"].AsInt();
        // Condition codes 1 to 4 map to distance, score, time and blood; other codes leave
        // _condition at its default value.
        switch (record["condition"].AsInt())
        {
            case 1:
                _condition = RewardAcceptType.DISTANCE;
                break;
            case 2:
                _condition = RewardAcceptType.SCORE;
                break;
            case 3:
                _condition = RewardAcceptType.TIME;
                break;
            case 4:
                _condition = RewardAcceptType.BLOOD;
                break;
        }
        // An empty conditionValue leaves the list empty. Otherwise each piece is parsed as a
        // float, so "100|250.5" gives [100, 250.5], and an empty piece such as a trailing bar
        // throws FormatException.
        string str_value = StrValue(record["conditionValue"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] value = str_value.Split('|');
            for(int i=0; i<value.Length; i++)
            {
                _valueList.Add(float.Parse(value[i]));
            }
        }
        // The default reward field and the three numbered reward fields share one pattern: an
        // empty value yields an empty list, and otherwise each pipe-separated piece becomes an int
        // id in field order.
        str_value = StrValue(record["defaultReward"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] defaultId = str_value.Split('|');
            for (int i = 0; i < defaultId.Length; i++)
            {
                _defaultIdList.Add(int.Parse(defaultId[i]));
            }
        }
        str_value = StrValue(record["reward1Id"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] defaultId = str_value.Split('|');
            for (int i = 0; i < defaultId.Length; i++)
            {
                _randomIdList1.Add(int.Parse(defaultId[i]));
            }
        }
        str_value = StrValue(record["reward2Id"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] defaultId = str_value.Split('|');
            for (int i = 0; i < defaultId.Length; i++)
            {
                _randomIdList2.Add(int.Parse(defaultId[i]));
            }
        }
        str_value = StrValue(record["reward3Id"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] defaultId = str_value.Split('|');
            for (int i = 0; i < defaultId.Length; i++)
            {
                _randomIdList3.Add(int.Parse(defaultId[i]));
            }
        }

        // Lists are appended to, not replaced, so calling Init twice on one instance doubles their
        // contents.
        _cdTime = record["refreshTime"].AsInt();
        _cdDiamondNum = record["refreshDiamond"].AsInt();
        _powerCost = record["power"].AsInt();
        return true;
    }

    public int m_time
    {
        get { return _time; }
    }

    public int m_cdTime
    {
        get { return _cdTime; }
    }

    public List<int> m_defaultIdList { get { return _defaultIdList; } }

    public List<int> m_randomIdList1
    {
        get { return _randomIdList1; }
    }

    public List<int> m_randomIdList2
    {
        get { return _randomIdList2; }
    }

    public List<int> m_randomIdList3
    {
        get { return _randomIdList3; }
    }

    public int m_powerCost { get { return _powerCost; } }

   
}
