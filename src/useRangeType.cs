using UnityEngine;

/// <summary>
/// 道具的使用范围。Codes 0 to 9 of the tool-store "shop" column map to these in order.
/// </summary>
public enum useRangeType
{
	buff = 0,
	level,
	endless,
	boss,
	limit,
	power,
	fogLevel,
	bossLevel,
	boxLevel,
	fogAndBox,
};
