/*
 * Reward acceptance criteria start at 1, so the default value 0 matches no member.
 */
using UnityEngine;

public enum RewardAcceptType
{
	DISTANCE = 1,
	SCORE,
	TIME,
	BLOOD,
}
