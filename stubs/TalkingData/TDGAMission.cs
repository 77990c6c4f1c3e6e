// Stand-in for the TalkingData analytics SDK's mission (level) tracking: records nothing.
public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
    }

    public static void OnCompleted(string missionId)
    {
    }

    public static void OnFailed(string missionId, string cause)
    {
    }
}
