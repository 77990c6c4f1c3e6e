using UnityEngine;

/// <summary>
/// Spawn弹出类型定义
/// </summary>
public enum PopType
{
	/// <summary>
	/// Explicit zero start; the other values follow in declaration order.
	/// </summary>
	BoneHand = 0,
	IronHand,
	Banboo
};
