using System.Collections.Generic;

public class LibActivityInfo : BaseInfoLib<SingleActivityInfo>
{
    public List<SingleActivityInfo> m_infoList { get { return _singleInfoList; } }

    public LibActivityInfo()
    {

    }

    /// <summary>
    /// Every activity of that type, in table order; empty when there is none.
    /// </summary>
    public List<SingleActivityInfo> GetInfoListByType(ActivityType type)
    {
        List<SingleActivityInfo> list = new List<SingleActivityInfo>();
        foreach (SingleActivityInfo info in _singleInfoList)
        {
            if (info.m_activityType == type)
            {
                list.Add(info);
            }
        }
        return list;
    }
}
