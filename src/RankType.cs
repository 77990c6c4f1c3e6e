/*
 * Ranking categories numbered implicitly from 0 to 3.
 */
using UnityEngine;

public enum RankType
{
	LEVEL,
	STAR,
	ENDLESS,
	BOSS
}
