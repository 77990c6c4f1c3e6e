/*
 * Holds one item row with the columns id, itemId, num and type, and writes count changes to the
 * item table keyed by itemId.
 */
using System.Collections.Generic;

// 道具（金币、钻石、武器强化材料等等）注意：英雄、武器无堆叠，不属于道具
public class DBSingleItem  {

    public DBSingleItem(List<string> row)
    {
        _id = int.Parse( row[0] );
        _itemId = int.Parse (row[1] );
        _num = int.Parse(row[2] );
        _type = int.Parse( row[3] );
    }

    private int _id;
    public int m_id{
        get{return _id;}
    }

    private int _itemId;
    public int m_itemId{
        get{return _itemId;}
    }

    private int _num;
    public int m_num{
        get{return _num;}
        set{
			// Assigning adds: with 10 held, assigning -3 leaves 7. The total is written and then
			// announced through the updateItem message.
			_num += value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
			db.SQLUpdateInto("item", new string[]{"num"}, new string[]{_num.ToString()}, "itemId", _itemId.ToString());
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateItem", null);
        }
    }

    private int _type;
    public int m_type{
        get{return _type;}
    }
}
