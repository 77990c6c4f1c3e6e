/*
 * Wraps a list of plot lines and, for an index, returns either the line's text or the head
 * resource id of its hero from hero config.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlotData {
    public List<SinglePlotInfo> m_infoList;

    public PlotData(List<SinglePlotInfo> infoList)
    {
        m_infoList = infoList;
    }

    public string GetHeadResIdByIndex(int index)
    {
        // index must lie within m_infoList.
        int heroId = m_infoList[index].m_heroId;
        string resId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(heroId).m_headId;
        return resId;
    }

    public string GetContentByIndex(int index)
    {
        string content = m_infoList[index].m_content;
        return content;
    }
}
