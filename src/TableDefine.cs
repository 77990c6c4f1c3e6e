/// <summary>
/// Keeps table names as string constants. Because they are const, each value is compiled into the
/// code that reads it, so changing a name here requires rebuilding those callers.
/// </summary>
public struct TableDefine
{
	public const string TABLE_ACTIVITY = "activity";
	public const string TABLE_HERO = "hero";
	public const string TABLE_WEAPON = "weapon";
	public const string TABLE_MAP = "map";
	public const string TABLE_POINT = "point";
	public const string TABLE_TOOL = "tool";
	public const string TABLE_ITEM = "item";
	public const string TABLE_MISSION = "mission";
	public const string TABLE_SIGNED = "signed";
	public const string TABLE_GIFT = "gift";
	public const string TABLE_LIMIT_REWARD = "limitReward";
	public const string TABLE_BOSS_REWARD = "bossReward";
	public const string TABLE_POWER_REWARD="powerReward";
	public const string TABLE_STAR_REWARD="starReward";
};
