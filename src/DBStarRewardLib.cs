/*
 * Loads the starReward table into DBSingleStarReward entries and finds one by chapter index.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBStarRewardLib
{
    private List<DBSingleStarReward> _infoList;

    public DBStarRewardLib(List<List<string>> table)
    {
        _infoList = new List<DBSingleStarReward>();
        foreach (List<string> aRow in table)
        {
            _infoList.Add(new DBSingleStarReward(aRow));
        }
    }

    public DBSingleStarReward GetInfoByChapterIndex(int index)
    {
        DBSingleStarReward info = null;
        // The loop has no break, so with duplicate chapter indexes the last match wins; no match
        // returns null.
        foreach (DBSingleStarReward info2 in _infoList)
        {
            if (info2.m_chapterIndex == index)
                info = info2;
        }
        return info;
    }
}
