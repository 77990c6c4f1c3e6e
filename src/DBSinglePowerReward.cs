/*
 * Holds one powerReward row and exposes its integer isGet column as a RewardState; the setter maps
 * the state back to a number and writes it, keyed by rewardId.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBSinglePowerReward
{
    private int _id;
    private int _rewardId;
    private int _isGet;

    public DBSinglePowerReward(List<string> row)
    {
        _id = int.Parse(row[0]);
        _rewardId = int.Parse(row[1]);
        _isGet = int.Parse(row[2]);
    }

    public int m_rewardId
    {
        get
        {
            return _rewardId;
        }
    }

    public RewardState m_isGet
    {
        get
        {
            // 0 reads as UnGet, 1 as Have, and any other stored value as Getted.
            if (_isGet == 0)
                return RewardState.UnGet;
            else if (_isGet == 1)
                return RewardState.Have;
            else
                return RewardState.Getted;
        }
        set
        {
            // Every state other than UnGet and Have is written as 2.
            if (value == RewardState.UnGet)
                _isGet = 0;
            else if (value == RewardState.Have)
                _isGet = 1;
            else
                _isGet = 2;
            DataMgr.GetInstance().m_db.SQLUpdateInto("powerReward", new string[] { "isGet" }, new string[] { _isGet.ToString() },
                "rewardId", _rewardId.ToString());
        }
    }
}
