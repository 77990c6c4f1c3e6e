using UnityEngine;

public enum CallCostType : int
{
	/// <summary>
	/// Zero is unlock_null here, unlike costType, which uses -1 for none.
	/// </summary>
	unlock_null = 0,
	unlock_coin,
	unlock_diamond,
}
