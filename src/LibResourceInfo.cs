using System.Collections.Generic;

public class LibResourceInfo : BaseInfoLib<SingleResourceInfo>
{
    public LibResourceInfo()
    {

    }

    /// <summary>
    /// The first row with that resource id, or null.
    /// </summary>
    public SingleResourceInfo GetInfoByResId(string resId)
    {
        foreach (SingleResourceInfo info in _singleInfoList)
        {
            if (info.m_resId == resId)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Every row marked preload whose belong is the scene name, in table order.
    /// </summary>
    public List<SingleResourceInfo> GetPreloadInfoListByBelong(string belong)
    {
        List<SingleResourceInfo> list = new List<SingleResourceInfo>();
        foreach (SingleResourceInfo info in _singleInfoList)
        {
            if (info.m_preload && info.m_belong == belong)
            {
                list.Add(info);
            }
        }
        return list;
    }
}
