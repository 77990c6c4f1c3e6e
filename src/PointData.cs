/*
 * Wraps one level's config row as a map point and exposes its fields through properties. Some
 * values are resolved on read: m_levelName parses the name as an int, and m_type comes from a map
 * config row. m_remardResIdList looks up an icon name for each reward item id. The chapter id and
 * tool list are stored exactly as the caller passes them.
 */
using System.Collections.Generic;
using System;

public class PointData
{
	//关卡点索引信息
	SingleLevelInfo _info;
	SingleMapInfo _mapInfo;
    int _belongId;

	//关卡配置表信息
	public List<SingleToolInfo> m_toolInfoList;//表中所有道具
    public List<SingleToolStoreInfo> m_toolStoreList;//商店界面显示的道具
    
    //构造函数、初始化信息
    // 静态配置
	public PointData(SingleLevelInfo info, int belongId, List<SingleToolInfo> toolList)
	{
		_info = info;

		// Map config is loaded only for map ids above 10. For ids of 10 or less, _mapInfo stays
		// null and m_type cannot be read.
		if (_info.m_mapId > 10) {
			_mapInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libMapInfo.GetInfoByID (_info.m_mapId);
		}
		//关卡点——任务归属
		_belongId = belongId;
		m_toolInfoList = toolList;
  }
    
    //关卡点索引
	public int m_id
	{
		get
		{
			return _info.m_id;
		}
	}

    //关卡名称信息
	public int m_levelName
	{
		get
		{
			// Int32.Parse throws when the name is not a whole number; m_name returns the raw
			// string instead.
			return Int32.Parse(_info.m_levelName);
		}
	}

    //关卡解锁条件（已通关关卡数）
	public int m_restrict
	{
		get
		{
			return _info.m_restrict;
		}
	}

    //本关卡点所属关卡区域
	public int m_mapId
	{
		get
		{
			// This is the chapter id from the constructor, not the level config's m_mapId.
			return _belongId;
		}
	}

    //关卡名称信息
	public string m_name
	{
		get
		{
			return _info.m_levelName;
		}
	}

    //关卡点挑战类型
	public LevelSpecial m_type
	{
		get
		{
			return _mapInfo.m_config;
        }
	}

    //剧情id列表
	public List<int> m_plotIdList
    {
        get{ return _info.m_plotIdList; }
    }

    //关卡描述
	public string m_des
    {
        get { return _info.m_des; }
    }

    //关卡能力值
	public int m_power
    {
        get { return _info.m_power; }
    }

    //关卡奖励资源名称列表
	public List<string> m_remardResIdList
    {
		get {
            // The list is rebuilt on every read, with one item config lookup per reward.
            List<int> itemIdList = new List<int>();//item类型 ItemMgr.ITEM_TYPE_GOLD
			for (int i = 0; i < _info.m_rewardList.Count; i++)
            {
                // The first element of each reward entry is taken as the item id; counts come from
                // m_rewardNumList.
                itemIdList.Add(_info.m_rewardList[i][0]);
            }

            List<string> nameList = new List<string>();
            for (int i = 0; i < itemIdList.Count; i++)
            {
                SingleItemInfo infoItem = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(itemIdList[i]);
                string resId = infoItem.m_icon;
                nameList.Add(resId);
            }
            return nameList;
        }
    }

    //关卡奖励 item 数量列表
	public List<int> m_rewardNumList {
        get { return _info.m_rewardNumList; }
    }
    //关卡奖励 评分列表
	public List<float> m_scoreList {
        get { return _info.m_scoreList; }
    }
}
