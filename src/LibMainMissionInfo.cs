/*
 * Holds SingleMainMissionInfo rows; m_infoList hands callers the table's own list, not a copy.
 */
using System.Collections.Generic;

public class LibMainMissionInfo : BaseInfoLib<SingleMainMissionInfo>
{
    public List<SingleMainMissionInfo> m_infoList { get { return _singleInfoList; } }

    public LibMainMissionInfo()
    {

    }
}
