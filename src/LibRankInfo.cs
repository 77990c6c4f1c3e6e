using System.Collections.Generic;

public class LibRankInfo : BaseInfoLib<SingleRankInfo>
{
    /// <summary>
    /// The live row list itself: callers add, sort and remove rows on it.
    /// </summary>
    public List<SingleRankInfo> m_infoList { get { return _singleInfoList; } }

    public LibRankInfo()
    {

    }
}
