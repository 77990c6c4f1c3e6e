/*
 * Defines activity kinds and activity reward kinds. The reward values 1 to 6 use the same
 * numbering as MissionRewardType.
 */
using UnityEngine;

public enum ActivityType : int
{
	CHARGE_DIAMOND = 1,
	EXPEND_DIAMOND = 2,
	HERO_MODEL_DISTANCE = 3,
	HERO_MODEL_ROUND = 4,
	REDEEM_CODE = 5,
};

public enum ActivityRewardType : int
{
	NULL = 0,
	MATERIAL = 1,
	WEAPON = 2,
	HERO = 3,
	GOLD = 4,
	DIAMOND = 5,
	TOOL = 6,
};
