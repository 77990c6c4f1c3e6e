/*
 * Holds SingleItemInfo rows; m_infoList hands callers the table's own list, not a copy.
 */
using System.Collections.Generic;

public class LibItemInfo : BaseInfoLib<SingleItemInfo>
{
    public List<SingleItemInfo> m_infoList { get { return _singleInfoList; } }

    public LibItemInfo()
    {

    }
}
