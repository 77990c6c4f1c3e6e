/*
 * Names the string keys under which player data is saved and looked up, for example through
 * PlayerData.GetDataString in DataMgr. The stored key is each constant's value, not its name, so
 * changing a value leaves data saved under the old key unreachable. The keys cover currency, best
 * scores per mode, the current level position, first-time flags, sign-in counters, timers, free
 * and share counters, battle state, hero weapons and unlock flags.
 */
using UnityEngine;
/// <summary>
/// 健值定义类，记录表中的key值
/// </summary>
public class KeyDefine
{
	public const string m_coin = "coin";
	public const string m_diamond = "diamond";
	public const string m_costDiamondInBattle = "costDiamondInBattle";
	public const string m_power = "power";
	public const string m_reviveTimes = "reviveTimes";

	/// <summary>
	/// Best score and best distance are kept separately for each mode, under the Endless, Limite
	/// and Power keys.
	/// </summary>
	public const string m_bestScoreEndless = "bestScoreEndless"; //无尽最好分数
	public const string m_bestDisEndless = "bestDisEndless"; //无尽最好距离
	public const string m_bestScoreLimite = "bestScoreLimite";
	public const string m_bestDisLimite = "bestDisLimite";
	public const string m_bestScorePower = "bestScorePower";
	public const string m_bestDisPower = "bestDisPower";

	public const string m_curLevelMap = "curLevelMap";
	public const string m_curLevelPoint = "curLevelPoint";
	public const string m_curLevelPointName = "curLevelPointName";
	public const string m_passLevelName = "passLevelName";

	public const string m_firstPay = "firstPay"; //首次支付
	public const string m_firstLogon = "firstLogon"; //首次登入
	public const string m_firstFlyBox = "firstFlyBox";

	public const string m_quitPos = "quitPos"; //推出位置
	public const string m_signedWeeklyFirstDay = "signedWeeklyFirstDay"; //周签到上次签到的日期
	public const string m_signedWeeklyDayCount = "signedWeeklyDayCount"; //周签到的天数
	public const string m_signedWeeklyWeekCount = "signedWeeklyWeekCount"; //周签到的周数
	public const string m_signedMonthlyDayCount = "signedMonthlyDayCount"; //月签到的天数
	public const string m_resignedMonthlyDayCount = "resignedMonthlyDayCount"; //这个月补签过的次数
	public const string m_lastSignDate = "lastSignDate"; //记录上次签到的时间
	public const string m_shareCount = "shareCount";

	public const string m_shareTime = "shareTime";
	public const string m_firstLogonTime = "firstLogonTime";
	public const string m_missionDayTime = "missionDayTime";
	public const string m_offlineTime = "offlineTime";
	/// <summary>
	/// The stored key is spelled onelineTime, which differs from the constant name; saved data
	/// depends on the value.
	/// </summary>
	public const string m_onlineTime = "onelineTime";
	public const string m_loginDay = "loginDay";
	public const string m_lastLoginYear = "lastLoginYear";

	public const string m_powerTimer = "powerTimer";
	public const string m_bossTimer = "bossTimer";
	public const string m_weaponTimer = "weaponTimer";
	public const string m_materialTimer = "materialTimer";
	public const string m_clipTimer = "clipTimer";

	public const string m_freeTimer = "freeTimer";
	public const string m_curFreeTimes = "curFreeTimes";
	public const string m_resetFreeTimer = "resetFreeTimer";
	public const string m_perResetFreeToZero = "perResetFreeToZero";
	public const string m_resetShareTimerForW = "resetShareTimerForW";
	public const string m_perShareWeaponToZero = "perShareWeaponToZero";
	public const string m_hasGetFreeWeapon = "hasGetFreeWeapon";
	public const string m_hasShareForW = "hasShareForW";
	public const string m_curShareForWTimes = "curShareForWTimes";
	public const string m_needRefreshWeapon = "needRefreshWeapon";
	public const string m_needRefreshMaterial = "needRefreshMaterial";

	public const string m_battleBossBlood = "battleBossBlood";
	public const string m_battlePowerDistance = "battlePowerDistance";
	public const string m_battlePowerScore = "battlePowerScore";
	public const string m_battleLimitScore = "battleLimitScore";
	public const string m_battleBossCurInfoId = "battleBossCurInfoId";
	public const string m_bossBeatNum = "bossBeatNum";

	public const string m_gettedUniWeaponList = "gettedUniWeaponList";

	/// <summary>
	/// DataMgr uses this both as the player-data key for the recorded database version and as the
	/// name looked up in the config's version info.
	/// </summary>
	public const string m_verGameDB = "gamedb";


	//英雄武器
	public const string m_curFightingHeroId = "curFightingHeroId"; //默认的角色id
	/// <summary>
	/// The constant name is spelled Weaopn, while the key value reads curOwnWeaponId; code refers
	/// to the name, storage to the value.
	/// </summary>
	public const string m_curOwnWeaopnId = "curOwnWeaponId"; //武器台的武器
	public const string m_nekoWeaopn = "nekoWeapon"; //猫哥的武器
	/// <summary>
	/// Unlike the other keys, this value keeps the m_ prefix of the constant name.
	/// </summary>
	public const string m_kotarouWeapon = "m_kotarouWeapon";
	public const string m_chiyokoWeapon = "chiyokoWeapon";
	public const string m_unlockHeroBy20Level = "unlockHeroBy20Level";
	public const string m_unlockHeroBy3Star = "unlockHeroBy3Star";
	public const string m_hero3StarIdList = "hero3StarIdList";

	public const string m_unlockForEndless = "unlockForEndless";
	public const string m_unlockForBoss = "unlockForBoss";
	public const string m_unlockForLimit = "unlockForLimit";

	public const string m_allFunUnlock = "allFunUnlock";

	public const string m_tipForBossOpened = "tipForBossOpened";
	public const string m_tipForLimitOpened = "tipForLimitOpened";

	public const string m_needSeeNewWeapon = "needSeeNewWeapon";

	public const string m_unlockChapterIdList = "unlockChapterIdList";

	public const string m_autoMoveIdList = "autoMoveIdList"; //得到还没有领取的列表



}
