/*
 * Two attachment kinds; Effect follows Around and so has the value 1.
 */
using UnityEngine;

public enum AttchType
{
	Around = 0,
	Effect,
}
