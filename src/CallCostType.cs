using UnityEngine;

public enum CallCostType : int
{
	/// <summary>
	/// Zero is unlock_null here, unlike costType, which uses -1 for none.
	/// </summary>
	unlock_null = 0,
	unlock_coin,
	unlock_diamond,
	/// <summary>
	/// The hero is obtained through its unlock route (gift, power mode, boss mode), not bought.
	/// </summary>
	call,
}
