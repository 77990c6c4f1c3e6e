/*
 * Holds SingleDayMissionRewardInfo rows; m_infoList hands callers the table's own list, not a
 * copy.
 */
using System.Collections.Generic;

public class LibDayMissionRewardInfo : BaseInfoLib<SingleDayMissionRewardInfo>
{
    public List<SingleDayMissionRewardInfo> m_infoList { get { return _singleInfoList; } }

    public LibDayMissionRewardInfo()
    {

    }
}
