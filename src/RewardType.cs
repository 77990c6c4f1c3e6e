/// <summary>
/// Reward source kinds numbered implicitly from 0 to 5.
/// </summary>
public enum RewardType : int
{
	MISSION_MAIN = 0,
	MISSION_DAY,
	MISSION_DAY_ACTIVE,
	BOSS_MODEL,
	ACTIVITY,
	REDEEM_CODE,
}
