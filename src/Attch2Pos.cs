/*
 * Names four attachment points, implicitly numbered 0 through 3.
 */
using UnityEngine;

public enum Attch2Pos
{
	CENTER,
	FOOT,
	WEAPON,
	ATTACK,
}
