public class LibHeroLevelInfo : BaseInfoLib<SingleHeroLevelInfo>
{
    public LibHeroLevelInfo()
    {

    }

    /// <summary>
    /// The row of that hero at that level, or null.
    /// </summary>
    public SingleHeroLevelInfo GetInfoByIdAndLevel(int id, int level)
    {
        foreach (SingleHeroLevelInfo info in _singleInfoList)
        {
            if (info.m_id == id && info.m_level == level)
            {
                return info;
            }
        }
        return null;
    }
}
