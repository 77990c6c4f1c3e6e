/*
 * Keeps the tool table as DBSingleTool entries and builds id lists from their counts: owned tools,
 * and the set carried into a fight, which also consumes tools. Count changes go through
 * DBSingleTool.m_num, whose setter adds the given value and writes it back.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBToolLib
{
    private List<DBSingleTool> _infoList;

    /// <summary>
    /// -1 means no extra id; any other value is appended by GetIdListForFight.
    /// </summary>
    public int m_bufId=-1;

    public DBToolLib(List<List<string>> table)
    {
        _infoList = new List<DBSingleTool>();
        foreach (List<string> aRow in table)
        {
            _infoList.Add(new DBSingleTool(aRow));
        }
    }

    public DBSingleTool GetInfoByToolId(int toolId)
    {
        DBSingleTool info = null;
        foreach (DBSingleTool aInfo in _infoList)
        {
            if (aInfo.m_toolId == toolId)
            {
                info = aInfo;
                break;
            }
                
        }
        return info;
    }

    public List<int> GetOwnIdList()
    {
        List<int> idList = new List<int>();
        foreach (DBSingleTool aInfo in _infoList)
        {
            if (aInfo.m_num > 0)
                idList.Add(aInfo.m_toolId);
        }
        return idList;
    }

    public List<int> GetIdListForFight()
    {
        List<int> idList = new List<int>();
        #region  道具随主角走配置方法
        // The database is opened once around the loop, since each m_num assignment writes a row.
        DataMgr.GetInstance().m_db.OpenDB();
        foreach (DBSingleTool aInfo in _infoList)
        {
            // Tool 500001 is skipped entirely; 500026 is consumed but not listed; 500004 and
            // 500005 are listed but not consumed; other owned tools are both. Assigning -1 through
            // the adding setter lowers a count by one, so 2 becomes 1.
            if (aInfo.m_num > 0 && aInfo.m_toolId != 500001)
            {
                if (aInfo.m_toolId != 500026)
                {
                    idList.Add(aInfo.m_toolId);
                }

                if (aInfo.m_toolId != 500004 && aInfo.m_toolId != 500005)
                {
                    aInfo.m_num = -1;
                }
            }                
        }
        DataMgr.GetInstance().m_db.CloseDB();
        #endregion

        if (m_bufId != -1)
        {
            int newToolId = m_bufId;

            idList.Add(newToolId);
        }
        return idList;
    }

    public void UpdateToolNum(int id, int num)
    {
        // num is added to the current count, not assigned, and toolId 0 is ignored.
        if (id == 0)
            return;
        foreach (DBSingleTool aInfo in _infoList)
        {
            if (aInfo.m_toolId == id)
            {
                aInfo.m_num = num;
                break;
            }
        }
    }

    public void ResetAllToolBuyTimes()
    {
        foreach (DBSingleTool aTool in _infoList)
        {
            if (aTool.m_buyTimes != 0)
                aTool.m_buyTimes = 0;
        }
    }

}
