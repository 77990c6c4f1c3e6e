/*
 * Parses one power-battle record. It holds the hero to play with its default level, star and
 * weapon, a reward condition with threshold values, default reward ids, up to three material
 * costs, and refresh and power costs. LibBattlePowerInfo adds nothing to its base. Each material
 * becomes a small dictionary keyed "id" and "num".
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using MyJson;

public class LibBattlePowerInfo : BaseInfoLib<SingleBattlePowerInfo>
{
       

}

public class SingleBattlePowerInfo : BaseSingleInfo
{
    public int m_heroId { get { return _heroId; } }
    private int _heroId;

    public List<float> m_valueList { get { return _valueList; } }
    private List<float> _valueList = new List<float>();

    public List<int> m_defaultIdList { get { return _defaultIdList; } }
    private List<int> _defaultIdList = new List<int>();

    public int m_heroLevel { get { return _heroLevel; } }

    public int m_heroStar { get { return _heroStar; } }

    public int m_weaponId { get { return _weaponId; } }

    public RewardAcceptType m_condition { get { return _condition; } }

    /// <summary>
    /// Callers must check for the "id" and "num" keys, because an empty material field leaves the
    /// dictionary with no entries.
    /// </summary>
    public Dictionary<string, int> m_mat1 { get { return _dicMat1; } }

    public Dictionary<string, int> m_mat2 { get { return _dicMat2; } }

    public Dictionary<string, int> m_mat3 { get { return _dicMat3; } }


    private int _heroLevel;
    private int _heroStar;
    private int _weaponId;
    private RewardAcceptType _condition;
    private int _cdTime;
    private int _cdDiamondNum;
    private int _costPower;
    private Dictionary<string, int> _dicMat1 = new Dictionary<string, int>();
    private Dictionary<string, int> _dicMat2 = new Dictionary<string, int>();
    private Dictionary<string, int> _dicMat3 = new Dictionary<string, int>();

    public int m_cdTime { get { return _cdTime; } }

    public int m_cdDiamondNum { get { return _cdDiamondNum; } }

    public int m_costPower { get { return _costPower; } }

   

    public SingleBattlePowerInfo()
    {
        
    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
          return false;
        _id = record["id"].AsInt();

        _heroId = record["heroId"].AsInt();
        //condition : 1为奖励多少米，2为奖励积分，3为奖励生存的秒数，4为奖励血量
        switch (record["condition"].AsInt())
        {
            // Codes outside 1 to 4 leave _condition at its default value.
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
        // Threshold values split on '|' and parse as floats, so "500|1000" gives [500, 1000]; an
        // empty field gives an empty list.
        string str_value = StrValue(record["conditionValue"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] value = str_value.Split('|');
            for (int i = 0; i < value.Length; i++)
            {
                _valueList.Add(float.Parse(value[i]));
            }
        }
        // Default reward ids parse the same way, as ints, kept in field order.
        str_value = StrValue(record["defaultReward"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] defaultId = str_value.Split('|');
            for (int i = 0; i < defaultId.Length; i++)
            {
                _defaultIdList.Add(int.Parse(defaultId[i]));
            }
        }
        _heroLevel = record["defaultLevel"].AsInt();
        _heroStar = record["defaultStar"].AsInt();
        _weaponId = record["defaultWeapon"].AsInt();

        // Only the first two pieces are read, as id then count: "3005|20" gives id 3005 and num
        // 20. Extra pieces are ignored, and a single piece throws IndexOutOfRangeException.
        str_value = StrValue(record["material1"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] value = str_value.Split('|');
            // Add throws on a duplicate key, so Init must run only once per instance; a second run
            // would also append duplicate entries to the lists.
            _dicMat1.Add("id", int.Parse(value[0]));
            _dicMat1.Add("num", int.Parse(value[1]));
        }
        str_value = StrValue(record["material2"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] value = str_value.Split('|');
            _dicMat2.Add("id", int.Parse(value[0]));
            _dicMat2.Add("num", int.Parse(value[1]));
        }
        str_value = StrValue(record["material3"], string.Empty);
        if (str_value != string.Empty)
        {
            string[] value = str_value.Split('|');
            _dicMat3.Add("id", int.Parse(value[0]));
            _dicMat3.Add("num", int.Parse(value[1]));
        }

        // refreshTime, refreshDiamond and power fill m_cdTime, m_cdDiamondNum and m_costPower.
        _cdTime= record["refreshTime"].AsInt();
        _cdDiamondNum= record["refreshDiamond"].AsInt();
        _costPower = record["power"].AsInt();
        return true;
    }
}
