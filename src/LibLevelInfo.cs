using System.Collections.Generic;

public class LibLevelInfo : BaseInfoLib<SingleLevelInfo>
{
    public LibLevelInfo()
    {

    }

    /// <summary>
    /// The number of normal levels: the rows whose level name is a number (the mode rows are not).
    /// </summary>
    public int m_levelNum
    {
        get
        {
            int num = 0;
            int name;
            foreach (SingleLevelInfo info in _singleInfoList)
            {
                if (int.TryParse(info.m_levelName, out name))
                {
                    num++;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// The level with that level name, or null.
    /// </summary>
    public SingleLevelInfo GetInfoByName(string levelName)
    {
        foreach (SingleLevelInfo info in _singleInfoList)
        {
            if (info.m_levelName == levelName)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// The id of the level with that level name, or -1.
    /// </summary>
    public int GetIdByLevelName(string levelName)
    {
        SingleLevelInfo info = GetInfoByName(levelName);
        if (info == null)
        {
            return -1;
        }
        return info.m_id;
    }

    /// <summary>
    /// The levels for the ids, in the order of idList.
    /// </summary>
    public List<SingleLevelInfo> GetInfoListByLevelIdList(List<int> idList)
    {
        List<SingleLevelInfo> list = new List<SingleLevelInfo>();
        foreach (int id in idList)
        {
            list.Add(GetInfoByID(id));
        }
        return list;
    }
}
