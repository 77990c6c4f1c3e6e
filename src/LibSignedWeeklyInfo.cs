/*
 * Exposes BaseInfoLib's own SingleSignedWeeklyInfo list as m_infoList; callers share that list
 * uncopied.
 */
using System.Collections.Generic;

public class LibSignedWeeklyInfo : BaseInfoLib<SingleSignedWeeklyInfo>
{
    public List<SingleSignedWeeklyInfo> m_infoList { get { return _singleInfoList; } }

    public LibSignedWeeklyInfo()
    {

    }
}
