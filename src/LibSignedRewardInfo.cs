/*
 * Holds SingleSignedRewardInfo rows; m_infoList hands callers the table's own list, not a copy.
 */
using System.Collections.Generic;

public class LibSignedRewardInfo : BaseInfoLib<SingleSignedRewardInfo>
{
    public List<SingleSignedRewardInfo> m_infoList { get { return _singleInfoList; } }

    public LibSignedRewardInfo()
    {

    }
}
