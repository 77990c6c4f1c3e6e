/*
 * Holds SingleSignedMonthlyInfo rows; m_infoList hands callers the table's own list, not a copy.
 */
using System.Collections.Generic;

public class LibSignedMonthlyInfo : BaseInfoLib<SingleSignedMonthlyInfo>
{
    public List<SingleSignedMonthlyInfo> m_infoList { get { return _singleInfoList; } }

    public LibSignedMonthlyInfo()
    {

    }
}
