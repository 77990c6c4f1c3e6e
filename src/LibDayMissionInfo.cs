/*
 * Holds SingleDayMissionInfo rows; m_infoList hands callers the table's own list, not a copy.
 */
using System.Collections.Generic;

public class LibDayMissionInfo : BaseInfoLib<SingleDayMissionInfo>
{
    public List<SingleDayMissionInfo> m_infoList { get { return _singleInfoList; } }

    public LibDayMissionInfo()
    {

    }
}
