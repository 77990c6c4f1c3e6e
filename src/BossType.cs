/*
 * Boss kinds start at 1, so the default value 0 names no member.
 */
using UnityEngine;

public enum BossType
{
	Fox = 1,
	Mouse = 2
};
