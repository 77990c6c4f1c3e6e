/*
 * Selects the tool store records whose use range equals the given useRangeType, in stored order,
 * into a new list that is empty when nothing matches.
 */
using System.Collections.Generic;

public class LibToolStoreInfo : BaseInfoLib<SingleToolStoreInfo>
{
    /// <summary>
    /// 通过使用范围类型获得道具商店信息
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<SingleToolStoreInfo> GetInfoListByUseRange(useRangeType type)
    {
        List<SingleToolStoreInfo> list = new List<SingleToolStoreInfo>();
        foreach (SingleToolStoreInfo info in _singleInfoList)
        {
            if (info.m_type == type)
            {
                list.Add(info);
            }
        }
        return list;
    }
}
