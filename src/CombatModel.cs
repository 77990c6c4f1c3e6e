/// <summary>
/// 战斗模式别名。NORMAL is the normal level mode (the main line), the only mode whose level has an
/// end marker.
/// </summary>
public static class CombatModel
{
    public const BattleModel NORMAL = BattleModel.BATTLE_LEVEL;
}
