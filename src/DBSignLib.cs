/*
 * Holds the signed table rows as DBSingleSign entries and filters them by SignTable type;
 * GetInfoById returns the first entry matching both type and tableId, or null if none does.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBSignLib
{
    private List<DBSingleSign> _dbList;
    public DBSignLib(List<List<string>> table)
    {
        _dbList = new List<DBSingleSign>();
        foreach (var aRow in table)
        {
            _dbList.Add(new DBSingleSign(aRow));
        }
    }

    public DBSingleSign GetInfoById(SignTable type, int id)
    {
        DBSingleSign info = null;
        foreach (var dbInfo in _dbList)
        {
            if (dbInfo.m_table == type && dbInfo.m_tableId == id)
            {
                info = dbInfo;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Builds a new list holding the matching entries, empty when no row has the type.
    /// </summary>
    public List<DBSingleSign> GetDBListByType(SignTable type)
    {
        List<DBSingleSign> infoList = new List<DBSingleSign>();
        foreach(var dbInfo in _dbList)
        {
            if (dbInfo.m_table == type)
                infoList.Add(dbInfo);
        }
        return infoList;
    }
}
