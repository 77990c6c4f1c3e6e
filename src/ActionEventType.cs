/*
 * Lists action event kinds; Hurt has no explicit number, so it takes the value 7.
 */
using UnityEngine;

public enum ActionEventType
{
	NONE = 0,
	Start = 1, 
	Die = 2, 
	Get = 3,
	Trig = 4,
	End = 5,
	FlowHero = 6,
	Hurt
}
