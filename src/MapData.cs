/*
 * Builds one PointData for each level id the chapter config lists. Every point shares the player's
 * tool list and carries this chapter's id.
 */
using System.Collections.Generic;

public class MapData
{
    public SingleChapterInfo m_map;//关卡区域

	//一个关卡区域中的关卡点数据列表
	public List<PointData> m_pointDataList;

	//构造函数、初始化信息 SingleMapInfo
	public MapData(SingleChapterInfo info)
	{
		// m_map must be set first, because the m_id property passed to each point reads through
		// it.
		m_map = info;
		m_pointDataList = new List<PointData>();
		List<SingleLevelInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoListByLevelIdList(m_map.m_levelIdList);

		List<SingleToolInfo> toolInfoList = BaseAllSceneSingleton<PlayerData>.GetInstance().m_toolInfoList;
		for (int i = 0; i < infoList.Count; i++)
		{
			//关卡点——任务索引
			PointData data = new PointData(infoList[i], m_id, toolInfoList);
			// Points are added in the order infoList holds them.
			m_pointDataList.Add(data);
		}
	}

    //关卡区域索引
	public int m_id
	{
		get
		{
			return m_map.m_id;
		}
	}

    //关卡索引
	public int m_index
	{
		get
		{
			return m_map.m_index;
		}
	}
}
