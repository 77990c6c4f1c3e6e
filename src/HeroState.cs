/*
 * Hero movement states numbered implicitly from 0 to 6.
 */
using UnityEngine;
public enum HeroState
{
	RunLeft = 0,
	Jump1,
	Jump2,
	Jump3,
	RunRight,
	Land,
	Blink
};
