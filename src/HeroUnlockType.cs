/*
 * Hero unlock conditions; unlock_null is -1, so the default value 0 is unlock_default.
 */
using UnityEngine;

public enum HeroUnlockType : int
{
	unlock_null = -1,
	unlock_default = 0,
	unlock_sumeCoin,
	unlock_gift,
	unlock_otherHeroLevel,
	unlock_heroStar,
	unlock_passLevel, //关卡上星数量限制
	unlock_levelStar,
	unlock_signWeekly,
	unlock_heroClips, //碎片数量限制
	unlock_beatBoss
};
