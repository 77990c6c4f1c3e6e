using System.Collections.Generic;

/// <summary>
/// 退出战斗的数据包：为什么离开、哪个模式，以及退出时要上报的参数（可以为 null）。
/// SDKManager.EndMission reads it to close the analytics mission.
/// </summary>
public struct PassData
{
    public ExitBattleReason reason;
    public BattleModel model;
    public Dictionary<string, object> dic;

    public PassData(ExitBattleReason r, BattleModel m, Dictionary<string, object> d)
    {
        reason = r;
        model = m;
        dic = d;
    }
}
