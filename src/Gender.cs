using UnityEngine;

/// <summary>
/// 性别 男、女
/// </summary>
public enum Gender
{
	/// <summary>
	/// UNKNOW is zero, so an unset gender defaults to unknown.
	/// </summary>
	UNKNOW = 0,
	MALE,
	FEMALE,
}
