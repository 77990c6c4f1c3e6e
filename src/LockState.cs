/*
 * Lock states numbered 0 to 4, running from BEGIN to DIE.
 */
using UnityEngine;

public enum LockState
{
	BEGIN = 0,
	LOCK = 1,
	DELAY = 2,
	FIRE = 3,
	DIE = 4
}
