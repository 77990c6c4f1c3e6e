using System.Collections.Generic;
using MyJson;

/// <summary>
/// 配置表基类：一张表的所有行，按表中顺序保存。
/// </summary>
public class BaseInfoLib<T> where T : BaseSingleInfo, new()
{
    /// <summary>
    /// Rows in table order; lookups and "next row" logic rely on that order.
    /// </summary>
    protected List<T> _singleInfoList = new List<T>();

    public BaseInfoLib()
    {

    }

    /// <summary>
    /// Builds one row object per table row; rows whose Init returns false are skipped.
    /// </summary>
    public void Init(JsonNode_Array rows)
    {
        foreach (IJsonNode row in rows)
        {
            T info = new T();
            if (info.Init((IDictionary<string, IJsonNode>)row))
            {
                _singleInfoList.Add(info);
            }
        }
    }

    /// <summary>
    /// The first row with that id, or null. Level tables repeat ids, so this gives the first
    /// level of that weapon or hero.
    /// </summary>
    public T GetInfoByID(int id)
    {
        foreach (T info in _singleInfoList)
        {
            if (info.m_id == id)
            {
                return info;
            }
        }
        return null;
    }
}
