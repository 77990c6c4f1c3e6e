/*
 * Defines mission table, mission kind and mission reward enums. MissionType skips 10, jumping from
 * GET_FLY_GOLD at 9 to MAIN_LEVEL at 11.
 */
using UnityEngine;

public enum MissionTable : int
{
	NULL = 0,
	MAIN = 1,
	DAY = 2,
	DAY_ACTIVE = 3,
};

public enum MissionType : int
{
	NULL = 0,
	LEVEL = 1,
	BUY_GOLD = 2,
	CHARGE = 3,
	ENDLESS = 4,
	BOSS  = 5,
	CHAKRA = 6,
	LIMIT = 7,
	GET_GOLD = 8,
	GET_FLY_GOLD = 9,
	MAIN_LEVEL = 11,
};

public enum MissionRewardType : int
{
	NULL = 0,
	MATERIAL = 1,
	WEAPON = 2,
	HERO = 3,
	GOLD = 4,
	DIAMOND = 5,
	TOOL = 6,
};
