/*
 * Keeps an in-memory list of weapon records, one DBSingleWeapon per table row, and answers lookups
 * by scanning it in order. Adding and deleting write to the "weapon" database table through
 * DataMgr and then update the list to match. Adding also sets flags on TipMgr and PlayerData and
 * has PlayerData refresh its weapon data.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBWeaponLib {
    public List<DBSingleWeapon> m_infoList;

    public DBWeaponLib(List<List<string>> table)
    {
        m_infoList = new List<DBSingleWeapon>();
        foreach (List<string> aRow in table)
        {
            m_infoList.Add(new DBSingleWeapon(aRow));
        }
    }

    /// <summary>
    /// Gives one m_id per entry in list order, keeping duplicates; GetAllWeaponIdList does the same
    /// with m_weaponId.
    /// </summary>
    public List<int> GetAllWeaponUIdList()
    {
        List<int> idList = new List<int>();
        foreach (DBSingleWeapon aInfo in m_infoList)
        {
            idList.Add(aInfo.m_id);
        }
        return idList;
    }

    public List<int> GetAllWeaponIdList()
    {
        List<int> idList = new List<int>();
        foreach (DBSingleWeapon aInfo in m_infoList)
        {
            idList.Add(aInfo.m_weaponId);
        }
        return idList;
    }

    /// <summary>
    /// Returns the first entry whose m_id equals uid, or null when none matches.
    /// </summary>
    public DBSingleWeapon GetInfoByUid(int uid)
    {
        DBSingleWeapon info = null;
        foreach (DBSingleWeapon aInfo in m_infoList)
        {
            if (aInfo.m_id == uid)
            { 
                info = aInfo;
                break;
            }
        }
        return info;
    }

    public void AddSingleInfo(int weaponId, int level, int curStar, float curExp)
    {
        TipMgr.GetInstance().m_needTipForWeapon = true;
        PlayerData.GetInstance().m_needSeeNewWeapon = true;
        DataMgr.GetInstance().m_db.SQLInsertIntoByName("weapon", new string[] { "weaponId", "level", "curStar", "curExp" },
            new string[] { weaponId.ToString(), level.ToString(), curStar.ToString(), curExp.ToString() });
        // The cached entry is built from the row read back from the table, not from the arguments.
        List<string> newRow = DataMgr.GetInstance().m_db.SQLReadTopSingle("weapon");
        m_infoList.Add(new DBSingleWeapon(newRow));
        PlayerData.GetInstance().RefreshWeaponDataList();
    }

    /// <summary>
    /// Weapons 300001 through 300004 are always excluded. A weapon is added when the last uid is
    /// checked without a match, or at once when wearUidList is empty.
    /// </summary>
    public List<DBSingleWeapon> GetUnWearInfoList(List<int> wearUidList)
    {
        List<DBSingleWeapon> tempList = new List<DBSingleWeapon>();
        for (int i = 0; i < m_infoList.Count; i++)
        {
            DBSingleWeapon info = m_infoList[i];
            switch (info.m_weaponId)
            {
                case 300001:
                case 300002:
                case 300003:
                case 300004:
                    continue;
                default:
                    break;
            }
            if (wearUidList.Count == 0) tempList.Add(info);
            // With wearUidList [5, 9], an entry with m_id 9 breaks at j=1 and is skipped, while
            // m_id 7 misses twice and is added when j reaches Count-1.
            for (int j = 0; j < wearUidList.Count; j++)
            {
                if (info.m_id == wearUidList[j])
                {
                    break;
                }
                else
                {
                    if (j == wearUidList.Count - 1)
                    {
                        tempList.Add(info);
                    }
                }
            }
        }
        return tempList;
    }

    public void DeletInfo(int uid)
    {
        // Only the first match is removed, and break ends the foreach at once after Remove, so the
        // enumerator is never advanced over the changed list.
        foreach (DBSingleWeapon aInfo in m_infoList)
        {
            if (aInfo.m_id == uid)
            {
                DataMgr.GetInstance().m_db.SQLDelete("weapon", new string[] { "id" }, new string[] { uid.ToString() });
                m_infoList.Remove(aInfo);
                break;
            }
        }
    }

    public DBSingleWeapon GetLaseInfo()
    {
        // On an empty list the index is -1 and this throws ArgumentOutOfRangeException.
        return m_infoList[m_infoList.Count - 1];
    }
}
