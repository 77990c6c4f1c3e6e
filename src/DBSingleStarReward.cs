/*
 * Holds one starReward row: a chapter index and three reward flags stored as integers. Each
 * m_isGettedN property reads its flag as true when nonzero. When set, it stores 1 or 0 and writes
 * only that rewardN column, matched by chapterIndex rather than by row id.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBSingleStarReward
{
    private int _id;
    private int _chapterIndex;

    private int _reward1;

    private int _reward2;

    private int _reward3;

    /// <summary>
    /// Columns are read in order id, chapterIndex, reward1, reward2, reward3; a non-numeric cell
    /// makes int.Parse throw.
    /// </summary>
    public DBSingleStarReward(List<string> row)
    {
        _id = int.Parse(row[0]);
        _chapterIndex = int.Parse(row[1]);
        _reward1 = int.Parse(row[2]);
        _reward2 = int.Parse(row[3]);
        _reward3 = int.Parse(row[4]);
    }

    public int m_chapterIndex
    {
        get
        {
            return _chapterIndex;
        }
    }

    public bool m_isGetted1
    {
        get
        {
            // A stored 2 or -1 also reads as true; only 0 is false.
            if (_reward1 == 0)
                return false;
            else
                return true;
        }
        set
        {
            // Assigning true to a flag that read true from a value such as 2 rewrites it as 1.
            if (value == true)
                _reward1 = 1;
            else
                _reward1 = 0;
            DataMgr.GetInstance().m_db.SQLUpdateInto("starReward", new string[] { "reward1" }, new string[] { _reward1.ToString() }, 
                "chapterIndex", _chapterIndex.ToString());
        }
    }

    public bool m_isGetted2
    {
        get
        {
            if (_reward2 == 0)
                return false;
            else
                return true;
        }
        set
        {
            if (value == true)
                _reward2 = 1;
            else
                _reward2 = 0;
            DataMgr.GetInstance().m_db.SQLUpdateInto("starReward", new string[] { "reward2" }, new string[] { _reward2.ToString() },
                "chapterIndex", _chapterIndex.ToString());
        }
    }

    public bool m_isGetted3
    {
        get
        {
            if (_reward3 == 0)
                return false;
            else
                return true;
        }
        set
        {
            if (value == true)
                _reward3 = 1;
            else
                _reward3 = 0;
            DataMgr.GetInstance().m_db.SQLUpdateInto("starReward", new string[] { "reward3" }, new string[] { _reward3.ToString() },
                "chapterIndex", _chapterIndex.ToString());
        }
    }
}
