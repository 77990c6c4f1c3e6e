/*
 * Level features valued 0, 1, 2 and 4, powers of two, so any sum of them stays distinct.
 */
using UnityEngine;
public enum LevelSpecial
{
	None = 0,
	Boss = 1,
	Fog = 2,
	Transparent = 4,
};
