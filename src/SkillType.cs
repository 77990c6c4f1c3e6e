/*
 * Skill categories, with NONE as 0 and the rest numbered 1 to 6.
 */
using UnityEngine;

public enum SkillType : int
{
	NONE = 0,
	ToolSkill,
	WeaponSKill,
	NativeSkill,
	TalentSkill,
	AdditionSkill,
	ToolHeighten,
};
