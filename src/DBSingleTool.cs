/*
 * Holds one tool row (id, toolId, num, buyTimes) and writes num or buyTimes back, matched by
 * toolId, whenever they are set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBSingleTool
{
    private int _id;
    private int _toolId;
    private int _num;
    private int _buyTimes;

    public DBSingleTool(List<string> row)
    {
        _id = int.Parse(row[0]);
        _toolId = int.Parse(row[1]);
        _num = int.Parse(row[2]);
        _buyTimes = int.Parse(row[3]);
    }

    public int m_id
    {
        get
        {
            return _id;
        }
    }

    public int m_toolId
    {
        get
        {
            return _toolId;
        }
    }

    public int m_num
    {
        get
        {
            return _num;
        }
        // The setter adds value to the count instead of replacing it: with _num 3, assigning -1
        // stores 2 and assigning 5 stores 8.
        set
        {
            _num += value;
            DataMgr.GetInstance().m_db.SQLUpdateInto("tool", new string[] { "num" }, new string[] { _num.ToString() }, "toolId", _toolId.ToString());
        }
    }

    public int m_buyTimes
    {
        get
        {
            return _buyTimes;
        }
        // Unlike m_num, buyTimes is replaced by the assigned value.
        set
        {
            _buyTimes = value;
            DataMgr.GetInstance().m_db.SQLUpdateInto("tool", new string[] { "buyTimes" }, new string[] { _buyTimes.ToString() },
                "toolId", _toolId.ToString());
        }
    }
}
