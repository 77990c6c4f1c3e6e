/*
 * Loads chapter records and answers chapter and level queries over them. Each chapter keeps its
 * level ids as a pipe-separated string that m_levelIdList re-parses on every read. The library's
 * lookups scan the loaded list in order, so list position decides which chapter comes next and
 * which match wins.
 */
using System;
using System.Collections.Generic;
using MyJson;

public class LibChapterInfo : BaseInfoLib<SingleChapterInfo>
{
    /// <summary>
    /// Returns the configured index of the first chapter with the given id, not its position in the
    /// list, and -1 when no chapter matches.
    /// </summary>
    public int GetMapIndexById(int id)
    {
        int mapId = -1;
        foreach (SingleChapterInfo info in _singleInfoList)
        {
            if (info.m_id == id)
            {
                mapId = info.m_index;
                break;
            }
        }
        return mapId;
    }

    public List<SingleChapterInfo> GetInfoList()
    {
        return _singleInfoList;
    }

    /// <summary>
    /// 通过关卡ID查找出对应章节ID。
    /// </summary>
    /// <param name="pointId">关卡ID</param>
    /// <returns>章节ID</returns>
    public int GetChapterIdByPointId(int pointId)
    {
        // Chapters are searched in list order, and the first one whose level list contains pointId
        // wins, so a level listed in two chapters resolves to the earlier one.
        foreach (SingleChapterInfo tmpInfo in _singleInfoList)
        {
            foreach (int levelId in tmpInfo.m_levelIdList)
            {
                if (levelId == pointId)
                {
                    return tmpInfo.m_id;
                }
            }
        }
        return -1;
    }

    public bool IsLevelLastForMap(int chapterId,int levelName)
    {
        // levelName is turned into text and resolved to a level id through the level library of
        // the ConfigMgr singleton, e.g. 12 is looked up as "12", so that configuration must
        // already be loaded. The rest matches IsLevelLastForMapById.
        int levelId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetIdByLevelName(levelName.ToString());
        foreach (SingleChapterInfo info in _singleInfoList)
        {
            if (chapterId == info.m_id)
            {
                int count = info.m_levelIdList.Count;
                // Only the final entry of the chapter's level list counts, e.g. levelList "5|6|7"
                // makes 7 the last level, while 5 or 6 return false.
                if (info.m_levelIdList[count - 1] == levelId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsLevelLastForMapById(int chapterId, int levelId)
    {
        foreach (SingleChapterInfo info in _singleInfoList)
        {
            if (chapterId == info.m_id)
            {
                int count = info.m_levelIdList.Count;
                if (info.m_levelIdList[count - 1] == levelId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    
    /// <summary>
    /// 根据章节获得下一章节ID
    /// </summary>
    /// <param name="chapterId">当前章节ID</param>
    /// <returns>下一章节ID</returns>
    public int GetNextChanpterId(int chapterId)
    {
        // With chapters 101, 102 and 103 loaded in that order, passing 102 gives 103, while
        // passing 103 or an unknown id gives 0.
        for(int i=0; i<_singleInfoList.Count; i++)
        {
            SingleChapterInfo info = _singleInfoList[i];
            if(info.m_id == chapterId && i + 1 < _singleInfoList.Count)
            {
                return _singleInfoList[i + 1].m_id;
            }
        }
        return 0;
    }

    /// <summary>
    /// 根据章节获得下一章节的信息
    /// </summary>
    /// <param name="chapterId">当前章节ID</param>
    /// <returns>下一章节的信息</returns>
    public SingleChapterInfo GetNextChanpterInfo(int chapterId)
    {
        for (int i = 0; i < _singleInfoList.Count; i++)
        {
            SingleChapterInfo info = _singleInfoList[i];
            if (info.m_id == chapterId && i + 1 < _singleInfoList.Count)
            {
                return _singleInfoList[i + 1];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据章节获得该章节对应的第一关卡ID
    /// </summary>
    /// <param name="chapterId">章节ID</param>
    /// <returns>第一关卡ID</returns>
    public int GetFirstLevelId(int chapterId)
    {
        foreach (SingleChapterInfo info in _singleInfoList)
        {
            if (chapterId == info.m_id)
            {
                // The first level is the first id in levelList, e.g. 5 for "5|6|7"; -1 means the
                // chapter id was not found.
                return info.m_levelIdList[0];
            }
        }
        return -1;
    }
}

public class SingleChapterInfo : BaseSingleInfo
{
    public string m_name { get { return _name; } }
    public int m_index { get { return _index; } }
    public string m_alias { get { return _alias; } }
    private string _name;
    private int _index;
    private string _alias;

    private string _levelList;
    /// <summary>
    /// Parsed afresh on every access, so each read allocates a new list and edits to it are not
    /// kept. Pieces are not trimmed, so a space or an empty piece makes int.Parse throw
    /// FormatException.
    /// </summary>
    public List<int> m_levelIdList
    {
        get
        {
            List<int> list = new List<int>();
            string[] idList = _levelList.Split('|');
            foreach (string str in idList)
            {
                list.Add(int.Parse(str));
            }
            return list;
        }
    }
    public int m_sumeLevel { get { return _sumeLevel; } }
    public int m_sumeStar { get { return _sumeStar; } }
    private int _sumeLevel;
    private int _sumeStar;

    public int m_unlockStar { get { return _unlockStar; } }
    private int _unlockStar;
    private string _rewards;
    public costType m_costType { get { return _costType; } }
    private costType _costType;

    public int m_costValue { get { return _costValue; } }
    private int _costValue;

    public int m_rmbCostValue { get { return _rmbCostValue; } }
    private int _rmbCostValue;
	
	public string m_des { get { return _des; } }
    private string _des;
    public SingleChapterInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();
        _name = record["name"].ToString();
        _index = record["index"].AsInt();
        _alias = record["alias"].ToString();
        _levelList = record["levelList"].ToString();
        _sumeLevel = record["sumeLevel"].AsInt();
        _sumeStar = record["sumeStar"].AsInt();
        _unlockStar = record["unlockStar"].AsInt();
        _rewards = record["rewards"].ToString();
        // pricetype -1, 1 and 2 become cost_null, coin and diamond, with -1 also passed to
        // InitValue as the fallback. Any other value leaves _costType at its default value.
        switch(InitValue(record["pricetype"],-1))
        {
            case -1:
                _costType = costType.cost_null;
                break;
            case 1:
                _costType = costType.coin;
                break;
            case 2:
                _costType = costType.diamond;
                break;
        }

        _costValue = InitValue(record["pricevalue"], -1);
        _rmbCostValue = InitValue(record["rmbvalue"], -1);
		
		_des = record["desc"].ToString();
        return true;
    }
}
