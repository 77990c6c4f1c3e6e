/// <summary>
/// Holds scene name strings as constants in a struct with no instance data. Because they are const,
/// each value is copied into the code that uses it at compile time. Renaming a scene therefore
/// means changing the string here and rebuilding every caller.
/// </summary>
public struct SceneName
{
	public const string SCENE_MAIN = "Main";
	public const string SCENE_BATTLE_LIMIT = "BattleLimit";
	public const string SCENE_BATTLE_BOSS = "BattleBoss";
	public const string SCENE_BATTLE_POWER = "BattlePower";
	public const string SCENE_HEROINFO = "HeroInfo";
	public const string SCENE_WEAPON_SELECT = "WeaponSelect";
	public const string SCENE_START = "GameStart";
	public const string SCENE_SELECT_LEVEL = "SelectLevel";
	public const string SCENE_LOADING = "Loading";
	public const string SCENE_BATTLE = "Battle";
	public const string SCENE_TEST = "test";
	public const string SCENE_WIN = "Win";
	public const string SCENE_LOSE = "Lose";
	public const string SCENE_ENDLESS_END = "EndEndless";
	public const string SCENE_LIMITE_END = "EndLimite";
	public const string SCENE_POWER_END = "EndPower";
	public const string SCENE_BOSS_END = "EndBoss";
}
