/*
 * Turns each row of an activity table into a DBSingleActivity once, in the constructor. Lookups by
 * id or by activity type then run against that in-memory list, and nothing here touches the
 * database.
 */
using System.Collections.Generic;

public class DBActivityLib
{
    private List<DBSingleActivity> _infoList;

    public DBActivityLib(List<List<string>> table)
    {
        _infoList = new List<DBSingleActivity>();
        foreach (List<string> row in table)
        {
            _infoList.Add(new DBSingleActivity(row));
        }
    }

    public List<DBSingleActivity> m_infoList
    {
        get { return _infoList; }
    }

    public DBSingleActivity GetDBById(int id)
    {
        DBSingleActivity result = null;
        // The loop does not stop at a match, so with duplicate ids the last one wins; null when
        // none match.
        foreach(DBSingleActivity singleDB in _infoList)
        {
            if(singleDB.m_id == id)
            {
                result = singleDB;
            }
        }

        return result;
    }

    public List<DBSingleActivity> GetDBListByType(ActivityType type)
    {
        List<DBSingleActivity> resultList = new List<DBSingleActivity>();
        foreach (DBSingleActivity singleDB in _infoList)
        {
            if (singleDB.m_type == type)
            {
                resultList.Add(singleDB);
            }
        }

        return resultList;
    }

}
