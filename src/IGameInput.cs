using UnityEngine;

/// <summary>
/// Pointer input abstraction: the four Left flags split a press into down, up, moving while down,
/// and held states.
/// </summary>
public interface IGameInput
{
	/// <summary>
	/// 是否点击下去
	/// </summary>
	/// <returns><c>true</c>, if click down left was ised, <c>false</c> otherwise.</returns>
	bool IsClickDownLeft
	{
		get;
	}

	/// <summary>
	/// 是否松开
	/// </summary>
	/// <returns><c>true</c>, if click up left was ised, <c>false</c> otherwise.</returns>
	bool IsClickUpLeft
	{
		get;
	}

	/// <summary>
	/// 是否按下去并移动
	/// </summary>
	/// <returns><c>true</c>, if moving and donw left was ised, <c>false</c> otherwise.</returns>
	bool IsMovingAndDonwLeft
	{
		get;
	}

	/// <summary>
	/// 是否按住
	/// </summary>
	/// <returns><c>true</c>, if clicking left was ised, <c>false</c> otherwise.</returns>
	bool IsClickingLeft
	{
		get;
	}

	Vector3 MousePosition
	{
		get;
	}

	bool IsTouch
	{
		get;
	}

	int TouchCount
	{
		get;
	}
}
