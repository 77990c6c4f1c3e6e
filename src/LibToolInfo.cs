/*
 * Serves the shop side of the tool table. Three queries keep the tools whose cost list is non-null
 * and return ids paired with icons, whole records, or icons alone. m_infoList exposes the backing
 * list itself.
 */
using System.Collections.Generic;

public class LibToolInfo : BaseInfoLib<SingleToolInfo>
{
    /// <summary>
    /// 获得有价格的工具ID列表
    /// </summary>
    /// <param name="idList"> id列表 </param>
    /// <param name="resIdList"> 图标列表 </param>
    public void GetIdListWithValue(out List<int> idList, out List<string> resIdList)
    {
        idList = new List<int>();
        resIdList = new List<string>();
        foreach (SingleToolInfo info in _singleInfoList)
        {
            // The two methods below use the same filter; changing it here alone would make the
            // three queries disagree.
            if (info.m_costValueList != null)
            {
                idList.Add(info.m_id);
                resIdList.Add(info.m_icon);
            }
        }
    }

    /// <summary>
    /// 获得有价格的工具信息列表
    /// </summary>
    /// <returns></returns>
    public List<SingleToolInfo> GetIdListWithValue()
    {
        List<SingleToolInfo> idList = new List<SingleToolInfo>();
        foreach (SingleToolInfo info in _singleInfoList)
        {
            if (info.m_costValueList != null)
            {
                idList.Add(info);
            }
        }
        return idList;
    }

    /// <summary>
    /// 获得有价格的工具图标列表
    /// </summary>
    /// <returns> 图标列表 </returns>
    public List<string> GetResIdListWithValue()
    {
        List<string> resIdList = new List<string>();
        foreach (SingleToolInfo info in _singleInfoList)
        {
            if (info.m_costValueList != null)
            {
                resIdList.Add(info.m_icon);
            }
        }
        return resIdList;
    }

    /// <summary>
    /// Returns the live backing list, not a copy, so a caller's edits change what every query here
    /// sees.
    /// </summary>
    public List<SingleToolInfo> m_infoList
    {
        get { return _singleInfoList; }
    }
}
