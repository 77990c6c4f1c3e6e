/*
 * Holds item rows as DBSingleItem objects and finds, changes or filters them by item id and type,
 * all in memory. Count changes reach the database through DBSingleItem.
 */
using System.Collections.Generic;


// 道具（金币、钻石、武器强化材料等等）注意：英雄、武器无堆叠，不属于道具
public class DBItemLib 
{
    private List<DBSingleItem> _infoList;

    
    public DBItemLib(List<List<string>> table)
    {
        _infoList = new List<DBSingleItem>();
        foreach(List<string> row in table)
        {
            _infoList.Add(new DBSingleItem(row));
        }
    }

    public DBSingleItem GetInfoByItemId(int itemId)
    {
        DBSingleItem result = null;
        foreach(DBSingleItem single in _infoList)
        {
            if(single.m_itemId == itemId){
                result  = single;
                return result;
            }
        }
        return result;
    }

    public void UpdateItemNum(int id, int num)
    {
        foreach(DBSingleItem single in _infoList)
        {
            if(single.m_itemId == id){
                // m_num adds what it is given, so num is a change: with 10 held, num 5 gives 15.
                // Only the first matching item changes.
                single.m_num  = num;    
                break;
            }
        }
    }

    public List<DBSingleItem> GetWeaponUpItemList()
    {
        List<DBSingleItem> result = new List<DBSingleItem>();
        foreach(DBSingleItem single in _infoList)
        {
            // Only entries of type 2 with a positive count are returned.
            if (single.m_type == 2 && single.m_num > 0)
            {
                result.Add(single);
            }
        }
        return result;
    }

}
