/*
 * Keeps an in-memory list of point rows built from a table of string rows and answers lookups and
 * star totals from it without touching the database. AddSingleInfo is the one member that writes.
 * It inserts the row through DataMgr's db, reads it back by pointId and appends the result, so the
 * list and the table gain the same row.
 */
using System.Collections.Generic;
using UnityEngine;

public class DBPointLib
{
    private List<DBSinglePoint> _infoList;

    public DBPointLib(List<List<string>> table)
    {
        _infoList = new List<DBSinglePoint>();
        foreach (List<string> aRow in table)
        {
            _infoList.Add(new DBSinglePoint(aRow));
        }
    }

    public DBSinglePoint GetInfoByPointName(int name)
    {
        DBSinglePoint info = null;
        foreach (DBSinglePoint info2 in _infoList)
        {
            if (info2.m_pointId == name)
            {
                info = info2;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Sums m_curStar over rows whose m_mapId equals id and stops at the first larger map id, so it
    /// counts on rows ordered by ascending map id. Example: maps 1, 1, 2 with stars 3, 2, 1 and id
    /// 1 give 5, and the loop stops at the 2.
    /// </summary>
    public int GetCurStarById(int id)
    {
        int star = 0;
        foreach (var info in _infoList)
        {
            if (info.m_mapId == id)
            {
                star += info.m_curStar;
            }
            else if (info.m_mapId > id)
            {
                break;
            }
        }
        return star;
    }

    public void AddSingleInfo(int pointId, int curStar, float curScore, int mapId)
    {
        DataMgr.GetInstance().m_db.SQLInsertIntoByName("point", new string[]{ "pointId", "curStar", "curScore", "mapId" },
            new string[] { pointId.ToString(), curStar.ToString(), curScore.ToString(), mapId.ToString() });
        List<string> newRow = DataMgr.GetInstance().m_db.SQLReadSingle("point", new string[] { "pointId" }, new string[] { pointId.ToString() });
        _infoList.Add(new DBSinglePoint(newRow));
    }

    public int GetAllStar()
    {
        int star = 0;
        foreach (DBSinglePoint info in _infoList)
        {
            star += info.m_curStar;
        }
        return star;
    }

    /// <summary>
    /// Any stored row with this pointId counts as passed, whatever its stars.
    /// </summary>
    public bool IsPassLevelByName(int levelName)
    {
        bool isPass = false;
        foreach (DBSinglePoint info in _infoList)
        {
            if (info.m_pointId == levelName)
            {
                isPass = true;
                break;
            }
        }
        return isPass;
    }
}
