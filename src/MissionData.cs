/// <summary>
/// What is posted on "updateMissionDB": which kind of mission moved and by how much. MissionMgr
/// adds m_num to every unclaimed mission row whose stored type is m_type. MissionType.NULL is the
/// type of the daily activity-chest rows, so the activity points of a claimed daily mission travel
/// as (NULL, points).
/// </summary>
public struct MissionData
{
    public MissionType m_type;
    public int m_num;

    public MissionData(MissionType type, int num)
    {
        m_type = type;
        m_num = num;
    }
}
