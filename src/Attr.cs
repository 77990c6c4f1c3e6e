/*
 * Element attributes, with NONE as 0 for no element.
 */
using UnityEngine;

public enum Attr
{
	NONE = 0,
	FIRE = 1,
	WATER = 2,
	RAY = 3,
	WIND = 4,
	REAL = 5,
}
