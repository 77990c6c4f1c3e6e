using UnityEngine;


/// <summary>
/// 显示类型
/// </summary>
public enum ShowType : int
{
	/// <summary>
	/// NORMAL is zero, so an unset ShowType reads as NORMAL.
	/// </summary>
	NORMAL = 0,
	SMALL_TO_BIG,
	RIGHT_TO_LEFT,
}

/// <summary>
/// 故事界面动画枚举
/// </summary>
public enum MoveType : int
{
	Liner = 0,
	Curve
}
