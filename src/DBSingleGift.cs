/*
 * Holds a gift's id and start time. One constructor reads a table row; the other also inserts a
 * new gift row.
 */
using System.Collections.Generic;

public class DBSingleGift
{
    public DBSingleGift(List<string> row)
    {
        int index = 0;
        _id = int.Parse(row[index++]);
        _startTime = row[index++];
    }

    public DBSingleGift(int id, string startTime)
    {
        _id = id;
        _startTime = startTime;

        GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
        // If the connection was already open, OpenDB does nothing but CloseDB still closes it.
        db.OpenDB();
        db.SQLInsertIntoByName("gift", new string[] { "id", "startTime" }, new string[] { id.ToString(), startTime });
        db.CloseDB();
    }

    private int _id;
    public int m_id
    {
        get { return _id; }
    }

    private string _startTime;
    public System.DateTime m_startTime
    {
        get 
        {
            // Double quotes are removed before the text is parsed.
            return System.Convert.ToDateTime(_startTime.Replace("\"",string.Empty));
        }
    }
}
