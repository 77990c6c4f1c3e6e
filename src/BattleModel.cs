/*
 * Battle modes numbered implicitly from 0, with NULL set explicitly to -1.
 */
using UnityEngine;

public enum BattleModel
{
	BATTLE_LEVEL = 0,
	BATTLE_ENDLESS,
	BATTLE_BOSS,
	BATTLE_LIMIT,
	BATTLE_POWER,
	NULL = -1,
}
