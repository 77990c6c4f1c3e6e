/*
 * Holds one signed-table row (id, a table number cast to SignTable, an id within that table, a
 * signed flag) and writes isSigned back, matched by row id, when it changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DBSingleSign
{
    private int _id;
    private int _table;
    private int _tableId;
    private bool _isSigned;

    public DBSingleSign(List<string> row)
    {
        int count = 0;
        _id = int.Parse(row[count++]);
        _table = int.Parse(row[count++]);
        _tableId = int.Parse(row[count++]);
        // bool.Parse needs the cell to be text such as True or False; other text throws.
        _isSigned = bool.Parse(row[count++]);
    }

    public int m_id
    {
        get
        {
            return _id;
        }
    }

    public SignTable m_table
    {
        get
        {
            return (SignTable)_table;
        }
    }

    public int m_tableId
    {
        get
        {
            return _tableId;
        }
    }

    public bool m_isSigned
    {
        get
        {
            return _isSigned;
        }
        set
        {
            // Assigning the current value returns early, so no database write happens.
            if (_isSigned == value)
                return;
            _isSigned = value;
            DataMgr.GetInstance().m_db.SQLUpdateInto("signed", new string[] { "isSigned" },
                new string[] { Convert.ToByte(value).ToString() }, "id", _id.ToString());
        }
    }
}
