using UnityEngine;

/// <summary>
/// 整个关卡战斗状态
/// </summary>
public enum BattleState
{
	/// <summary>
	/// Zero is Running, so a default BattleState reads as running.
	/// </summary>
	Running = 0,
	Pause,
	Over,
};
/// <summary>
/// 整个关卡退出战斗原因
/// </summary>
public enum ExitBattleReason
{
	WIN = 0,
	FAILED,
	EXIT,
};

/// <summary>
/// 结算翻牌时候，奖励类型
/// </summary>
public enum EndReward
{
	CoinReward = 0,
	SourceReward,
}

/// <summary>
/// 追踪类型
/// </summary>
public enum TrackType
{
	Tracker,
	NoneTracker,
}
