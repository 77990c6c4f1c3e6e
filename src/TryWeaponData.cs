/*
 * Gathers the config of one weapon at a given level, looked up once in the constructor. It exposes
 * the weapon's skill, critical and score values, with fixed fallbacks when no level entry is
 * found.
 */
using UnityEngine;

public class TryWeaponData {
	public TryWeaponData(int weaponId, int weaponLevel)
	{
		// On a new instance both fields are null, so each is loaded from config here.
		if(_weaponInfo!=null)
		{
			if(_weaponInfo.m_id!=weaponId)
			{
				_weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId);
			}
		}
		else
		{
			_weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId);
		}

		if(_weaponLevelInfo!=null)
		{
			if(_weaponLevelInfo.m_level!=weaponLevel)
			{
				_weaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(weaponId, weaponLevel);
			}
		}
		else
		{
			_weaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(weaponId, weaponLevel);
		}
	
	}
	private SingleWeaponInfo _weaponInfo;
	private SingleWeaponLevelInfo _weaponLevelInfo;

	public int m_weaponSkillId
	{
		get
		{
			return _weaponInfo.m_skillId;
		}
	}
	public float m_weaponCri
	{
		get
		{
			// A missing level entry gives 30 here and 60 for m_weaponScoreBuf; m_weaponSkillId and
			// m_weaponId have no such fallback.
			if(_weaponLevelInfo==null)
			{
				return 30f;
			}

			return _weaponLevelInfo.m_criRatio;
		}
	}

	public float m_weaponScoreBuf
	{
		get
		{
			if(_weaponLevelInfo==null)
			{
				return 60f;
			}

			return _weaponLevelInfo.m_scrBuff;
		}
	}

	public int m_weaponId
	{
		get
		{
			return _weaponInfo.m_id;
		}
	}
}
