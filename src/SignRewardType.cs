using UnityEngine;

/// <summary>
/// 签到奖励类型
/// </summary>
public enum SignRewardType : int
{
	/// <summary>
	/// Starts at 1, so zero is not a valid sign reward type.
	/// </summary>
	DIAMOND = 1,
	GOLD,
	WEAPON,
	MATERIAL,
	HERO,
	TOOL
};

/// <summary>
/// 关卡奖励类型
/// </summary>
public enum BattleRewardType : int
{
	WEAPON = 1,
	MATERIAL,
	CHIP
};
