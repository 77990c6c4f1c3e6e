/*
 * Holds one activity row, parsed from the columns id, type, advance and isGet in that order.
 * Changes to advance or isGet are written back to the activity table by id.
 */
using System.Collections.Generic;

public class DBSingleActivity
{
    public DBSingleActivity(List<string> row)
    {
        int idx = 0;
        _id = int.Parse(row[idx++]);
        _type = int.Parse(row[idx++]);
        _advance = int.Parse(row[idx++]);
        // bool.Parse accepts only True or False text, in any case; other text throws.
        _isGet = bool.Parse(row[idx++]);
    }

    private int _id;
    public int m_id
    {
        get { return _id; }
    }

    private int _type;
    public ActivityType m_type
    {
        get { return (ActivityType)_type; }
    }

    private int _advance;
    public int m_advance
    {
        set
        {
            // Every assignment writes, even an unchanged value. The isGet setter below skips
            // unchanged values and stores 0 or 1.
            _advance = value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("activity", new string[] { "advance" }, new string[] { value.ToString()}, "id", _id.ToString());
        }
        get { return _advance; }
    }

    private bool _isGet;
    public bool m_isGet
    {
        set 
        {
            if(_isGet == value)
            {
                return;
            }
                
            _isGet = value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("activity", new string[] { "isGet" }, new string[] { System.Convert.ToByte(value).ToString()}, "id", _id.ToString());
        }
        get { return _isGet; }
    }
}
