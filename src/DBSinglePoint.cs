/*
 * Holds one row of the point table, parsed from strings in column order id, pointId, curStar,
 * curScore, mapId. Setting m_curStar or m_curScore updates the field and writes that one column
 * back through DataMgr's db, matching on pointId.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBSinglePoint
{
    private int _id;
    private int _pointId;
    private int _curStar;
    private float _curScore;
    private int _mapId;

    /// <summary>
    /// A cell that int.Parse or float.Parse rejects throws, and a row with fewer than five cells
    /// throws on indexing.
    /// </summary>
    public DBSinglePoint(List<string> row)
    {
        _id = int.Parse(row[0]);
        _pointId = int.Parse(row[1]);
        _curStar = int.Parse(row[2]);
        _curScore = float.Parse(row[3]);
        _mapId = int.Parse(row[4]);
    }

    public int m_id
    {
        get
        {
            return _id;
        }
    }

    public int m_pointId
    {
        get
        {
            return _pointId;
        }
    }

    public int m_curStar
    {
        get
        {
            return _curStar;
        }
        set
        {
            _curStar = value;
            DataMgr.GetInstance().m_db.SQLUpdateInto("point", new string[] { "curStar" }, new string[] { _curStar.ToString() },
                "pointId", _pointId.ToString());
        }
    }

    public float m_curScore
    {
        get
        {
            return _curScore;
        }
        set
        {
            _curScore = value;
            DataMgr.GetInstance().m_db.SQLUpdateInto("point", new string[] { "curScore" }, new string[] { _curScore.ToString() },
                "pointId", _pointId.ToString());
        }
    }

    public int m_mapId
    {
        get
        {
            return _mapId;
        }
    }
}
