// Stand-in for the TalkingData game analytics SDK's entry class: records nothing.
using System.Collections.Generic;

public static class TalkingDataGA
{
    /// <summary>The device id the SDK reports; the same on every run of this stand-in.</summary>
    public const string DeviceId = "stand-in-device";

    public static void OnStart(string appId, string channelId)
    {
    }

    public static void OnEnd()
    {
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
    }

    public static string GetDeviceId()
    {
        return DeviceId;
    }
}
