/*
 * Holds gift rows as DBSingleGift objects, built from a table in the constructor, and finds one by
 * id.
 */
using System.Collections.Generic;

public class DBGiftLib
{
    private List<DBSingleGift> _infoList = new List<DBSingleGift>();

    public DBGiftLib(List<List<string>> table)
    {
        foreach (List<string> row in table)
        {
            _infoList.Add(new DBSingleGift(row));
        }
    }

    public List<DBSingleGift> m_infoList
    {
        get
        {
            // Replaces a null field with an empty list, so this getter never returns null.
            if (_infoList == null)
            {
                _infoList = new List<DBSingleGift>();
            }
            return _infoList;
        }
    }

    public DBSingleGift GetDBById(int id)
    {
        DBSingleGift result = null;
        // Scans all entries; the last duplicate id wins, and null comes back if none match.
        for (int infoCount = _infoList.Count, i = 0; i < infoCount; i++)
        {
            if (_infoList[i].m_id == id)
            {
                result = _infoList[i];
            }
        }

        return result;
    }
}
