/*
 * Requirement kinds, with None as 0 for no requirement.
 */
using UnityEngine;

public enum RequireType
{
	None = 0,
	CompeleteLevel,
	CurLevel,
}
