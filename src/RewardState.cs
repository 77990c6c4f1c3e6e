using UnityEngine;

/// <summary>
/// 奖励领取状态
/// </summary>
public enum RewardState
{
	/// <summary>
	/// default(RewardState) is UnGet, zero; the rest follow in order.
	/// </summary>
	UnGet = 0,
	Have,
	Getted,
};
