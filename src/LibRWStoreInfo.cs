public class LibRWStoreInfo : BaseInfoLib<SingleRWStoreInfo>
{
    public LibRWStoreInfo()
    {

    }

    /// <summary>
    /// The first row for that use range, or null.
    /// </summary>
    public SingleRWStoreInfo GetInfoByUseRange(useRangeType type)
    {
        foreach (SingleRWStoreInfo info in _singleInfoList)
        {
            if (info.m_type == type)
            {
                return info;
            }
        }
        return null;
    }
}
