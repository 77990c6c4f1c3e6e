/*
 * Keeps the limitReward rows as DBSingleLimitReward objects and keeps that list in step with the
 * table. AddInfo writes a row and then reads it back; DeleteAllInfo removes each row from the
 * table before clearing the list. Lookups go by rewardId.
 */
using System.Collections.Generic;

public class DBLimitRewardLib
{
    private List<DBSingleLimitReward> _infoList;

    public DBLimitRewardLib(List<List<string>> table)
    {
        _infoList = new List<DBSingleLimitReward>();
        foreach (List<string> row in table)
        {
            _infoList.Add(new DBSingleLimitReward(row));
        }
    }

    public DBSingleLimitReward GetInfoByRewardId(int id)
    {
        DBSingleLimitReward result = null;
        foreach (DBSingleLimitReward singleDB in _infoList)
        {
            if (singleDB.m_rewardId == id)
            {
                result = singleDB;
                break;
            }
        }

        return result;
    }

    public void AddInfo(int rewardId, bool isGet)
    {
        // isGet true is stored as 1, which DBSingleLimitReward reads as RewardState.Have; false is
        // stored as 0, which it reads as UnGet.
        int get = 0;
        if (isGet)
            get = 1;

        // 插入本地DB
        GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
        db.SQLInsertIntoByName("limitReward", new string[] { "rewardId", "isGet" }
, new string[] { rewardId.ToString(), get.ToString() });

        // Reading the row back gives the object every column the table holds, not only the two
        // written. If several rows share the rewardId, their columns come back in one list and the
        // new object takes the first row's.
        List<string> items = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.SQLReadSingle("limitReward", new string[] { "rewardId" }, new string[] { rewardId.ToString() });
        m_infoList.Add(new DBSingleLimitReward(items));
    }

    public List<int> GetRewardIdList()
    {
        List<int> result = new List<int>();
        foreach (DBSingleLimitReward item in _infoList)
        {
            result.Add(item.m_rewardId);
        }
        return result;
    }

    public List<DBSingleLimitReward> m_infoList
    {
        get { return _infoList; }
    }

    public void DeleteAllInfo()
    {
        // Count is captured first; the second loop then removes from the front that many times,
        // which empties the list.
        int length = _infoList.Count;

        for (int i = 0; i < length; i++)
        {
            DBSingleLimitReward single = _infoList[i];
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.SQLDelete("limitReward", new string[] { "rewardId" }, new string[] { single.m_rewardId.ToString() });
        }

        for (int i = 0; i < length; i++)
        {
            _infoList.RemoveAt(0);
        }
    }

}
