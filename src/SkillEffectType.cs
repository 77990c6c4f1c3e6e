/*
 * Skill effect kinds; unnumbered members follow their predecessor, so OverEnergy is 8, ExtraGold
 * 19, JumpLevel 21, BeatBack 22 and AddHp 24.
 */
using UnityEngine;

public enum SkillEffectType
{
	NONE = 0,
	BulletAttcak = 1,
	TeleportAtk = 2,
	AllAtk = 3,
	Shield = 4,
	Rush = 5,
	Super = 6,
	GetEnergy = 7,
	OverEnergy,
	GetEnergyByTime = 9,
	Silver2Gold = 10,
	Magnet = 11,
	CreaseBuff = 12,
	DefElement = 13,
	NoHazy = 14,
	NoWall = 15,
	NoAll = 16,
	DefendExtraSpeed = 17,
	ExtraScore = 18,
	ExtraGold,
	Substitu = 20,
	JumpLevel,
	BeatBack,
	ForBoss = 23,
	AddHp,
};
