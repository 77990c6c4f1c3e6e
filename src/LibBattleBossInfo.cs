public class LibBattleBossInfo : BaseInfoLib<SingleBattleBossInfo>
{
    public LibBattleBossInfo()
    {

    }

    /// <summary>
    /// The id of the row after curInfoId in table order. The rotation wraps: after the last row
    /// comes the first again, and an unknown id also gives the first.
    /// </summary>
    public int GetNextInfoIdByCurInfoId(int curInfoId)
    {
        for (int i = 0; i < _singleInfoList.Count; i++)
        {
            if (_singleInfoList[i].m_id == curInfoId && i + 1 < _singleInfoList.Count)
            {
                return _singleInfoList[i + 1].m_id;
            }
        }
        return _singleInfoList[0].m_id;
    }
}
