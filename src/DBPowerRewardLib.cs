/*
 * Wraps the powerReward table as a list of DBSinglePowerReward entries loaded from string rows,
 * with lookup by reward id, an insert that also appends the read-back row, and a bulk delete. The
 * m_infoList property hands out the live list, so AddInfo appends through it and callers see the
 * same entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBPowerRewardLib
{
    private List<DBSinglePowerReward> _infoList;

    public DBPowerRewardLib(List<List<string>> table)
    {
        _infoList = new List<DBSinglePowerReward>();
        foreach (List<string> aRow in table)
        {
            _infoList.Add(new DBSinglePowerReward(aRow));
        }
    }

    public DBSinglePowerReward GetInfoByRewardId(int id)
    {
        DBSinglePowerReward info = null;
        foreach (DBSinglePowerReward info2 in _infoList)
        {
            if (info2.m_rewardId == id)
            {
                info = info2;
                break;
            }
        }
        return info;
    }

    public void AddInfo(int rewardId, bool isGet)
    {
        // isGet is stored as 0 or 1, which DBSinglePowerReward reads as UnGet or Have.
        int newIsGet = 0;
        if (isGet)
            newIsGet = 1;
        DataMgr.GetInstance().m_db.SQLInsertIntoByName("powerReward", new string[] { "rewardId", "isGet" },
            new string[] { rewardId.ToString(), newIsGet.ToString() });
        List<string> newInfo = DataMgr.GetInstance().m_db.SQLReadSingle("powerReward", new string[] { "rewardId" },
            new string[] { rewardId.ToString() });
        m_infoList.Add(new DBSinglePowerReward(newInfo));
    }

    public List<int> GetRewardIdList()
    {
        List<int> rewardIdList = new List<int>();
        foreach (DBSinglePowerReward aInfo in _infoList)
        {
            rewardIdList.Add(aInfo.m_rewardId);
        }
        return rewardIdList;
    }

    public List<DBSinglePowerReward> m_infoList
    {
        get
        {
            return _infoList;
        }
    }

    public void DeleteAllInfo()
    {
        // Deletes each row by rewardId first, then empties the list by removing index 0 count
        // times; count is read once so both loops cover the same entries.
        int count = _infoList.Count;
        for (int i = 0; i < count; i++)
        {
            DBSinglePowerReward aInfo = _infoList[i];
            DataMgr.GetInstance().m_db.SQLDelete("powerReward", new string[] { "rewardId" }, new string[] { aInfo.m_rewardId.ToString() });
        }
        for (int i = 0; i < count; i++)
            _infoList.RemoveAt(0);
    }
}
