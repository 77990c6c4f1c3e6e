// Stand-in for the TalkingData analytics SDK's namespace TDTalingData, which BattleManager imports; the game uses no type from it, so it holds only this marker.
namespace TDTalingData
{
    internal static class TDTalingDataNamespace
    {
    }
}
