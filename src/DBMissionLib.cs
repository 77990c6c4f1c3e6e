/*
 * Keeps mission rows as DBSingleMission objects and serves views of them by mission table. There
 * is the whole list, one filtered list each for MAIN, DAY and DAY_ACTIVE, and a single lookup by
 * table and mission id. Nothing here writes to the database.
 */
using System.Collections.Generic;

public class DBMissionLib
{
    private List<DBSingleMission> _infoList;

    public DBMissionLib(List<List<string>> table)
    {
        _infoList = new List<DBSingleMission>();
        foreach (List<string> row in table)
        {
            _infoList.Add(new DBSingleMission(row));
        }
    }

    public List<DBSingleMission> m_infoList
    {
        get { return _infoList; }
    }

    public List<DBSingleMission> m_mainInfoList
    {
        get 
        {
            // Each read builds a new list, so adding to or removing from it leaves _infoList as it
            // is; the entries are the same objects.
            List<DBSingleMission> resultList = new List<DBSingleMission>();
            foreach(DBSingleMission single in _infoList)
            {
                if (single.m_table == MissionTable.MAIN)
                {
                    resultList.Add(single);
                }
            }
            return resultList; 
        }
    }

    public List<DBSingleMission> m_dayInfoList
    {
        get 
        {
            List<DBSingleMission> resultList = new List<DBSingleMission>();
            foreach (DBSingleMission single in _infoList)
            {
                if (single.m_table == MissionTable.DAY)
                {
                    resultList.Add(single); 
                }
            }
            return resultList; 
        }
    }

    public List<DBSingleMission> m_dayRewardInfoList
    {
        get
        {
            List<DBSingleMission> resultList = new List<DBSingleMission>();
            foreach (DBSingleMission single in _infoList)
            {
                if (single.m_table == MissionTable.DAY_ACTIVE)
                {
                    resultList.Add(single);
                }
            }
            return resultList;
        }
    }

    public DBSingleMission GetInfoById(MissionTable type, int id)
    {
        DBSingleMission result = null;
        foreach (DBSingleMission single in _infoList)
        {
            // Both the table and the mission id must match, so entries in different tables that
            // share a missionId are told apart. The first match is returned, or null if none.
            if (single.m_table == type && single.m_missionId == id)
            {
                result = single;
                break;
            }
        }
        return result;
    } 
}
