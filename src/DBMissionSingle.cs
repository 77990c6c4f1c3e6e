using System.Collections.Generic;

#if DUPLICATE_DEFINITIONS // the copy built is in MissionType.cs
/// <summary>
/// These values are stored as integers in the mission table column, so the numbering must stay
/// fixed.
/// </summary>
public enum MissionTable
{
    MAIN = 0,
    DAY = 1,
    GROWTH = 2,
    DAY_ACTIVE = 3,
}
#endif

public class DBSingleMission
{
    public DBSingleMission(List<string> row)
    {
        // Column order is id, table, missionId, missionType, advance, isGet. isGet must read back
        // as True or False text for bool.Parse.
        int idx = 0;
        _id = int.Parse(row[idx++]);
        _table = int.Parse(row[idx++]);
        _missionId = int.Parse(row[idx++]);
        _missionType = int.Parse(row[idx++]);
        _advance = int.Parse(row[idx++]);
        _isGet = bool.Parse(row[idx++]);
    }

    /// <summary>
    /// Returns progress and claim state to their starting values, writing each field only when it
    /// changes.
    /// </summary>
    public void ResetData()
    {
        if(_advance != 0)
        {
            _advance = 0;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("mission", new string[] { "advance" }, new string[] { _advance.ToString() }, "id", _id.ToString());
        }

        if(_isGet)
        {
            _isGet = false;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("mission", new string[] { "isGet" }, new string[] { System.Convert.ToByte(_isGet).ToString() }, "id", _id.ToString());
        }
    }

    private int _id;
    public int m_id
    {
        get { return _id; }
    }

    private int _table;
    public MissionTable m_table
    {
        get { return (MissionTable)_table; }
    }

    private int _missionId;
    public int m_missionId
    {
        get { return _missionId; }
    }

    private int _missionType;
    public MissionType m_missionType
    {
        get { return (MissionType)_missionType; }
    }

    private int _advance;
    public int m_advance
    {
        // Every assignment writes to the database, even when the value is unchanged.
        set
        {
            _advance = value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("mission", new string[] { "advance" }, new string[] { value.ToString() }, "id", _id.ToString());
        }
        get { return _advance; }
    }

    private bool _isGet;
    public bool m_isGet
    {
        set 
        {
            // Unchanged values skip the write. The stored form is 0 or 1.
            if (_isGet == value)
            {
                return;
            }

            _isGet = value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("mission", new string[] { "isGet" }, new string[] { System.Convert.ToByte(value).ToString() }, "id", _id.ToString());
        }
        get { return _isGet; }
    }
}
