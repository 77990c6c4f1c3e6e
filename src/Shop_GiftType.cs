/*
 * Gift kinds and gift reward kinds both start at 1, but they order their members differently.
 */
using UnityEngine;

public enum GiftType : int
{
	TOOL = 1,
	POWER,
	GOLD,
	DIAMOND,
	HERO,
	TIME_LIMIT,
	WEAPON,
};

public enum GiftRewardType : int
{
	TOOL = 1,
	WEAPON,
	MATERIAL,
	DIAMOND,
	GOLD,
	HERO,
	POWER,
	CARD_FLIP,
	REVIVE,
};
