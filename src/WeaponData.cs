/*
 * Pairs a weapon's config entry with its unique id. The static values come straight from the
 * config, while critical and score are looked up from the weapon's current level on each read.
 */
using UnityEngine;

public class WeaponData  {
	public WeaponData(SingleWeaponInfo info,int uid)
	{
		m_info = info;
		_uid = uid;
	}

	public SingleWeaponInfo m_info;

	private int _uid;

	public int m_uid
	{

		set
		{
			_uid = value;
		}

		get
		{
			return _uid;
		}
	}

	public string m_resId
	{
		get
		{
			return m_info.m_resId;
		}
	}

	public string m_name
	{
		get
		{
			return m_info.m_name;
		}
	}

	public int m_eStar
	{
		get
		{
			return m_info.m_eStar;
		}
	}

	public int m_id
	{
		get
		{
			return m_info.m_id;
		}
	}

	public float m_critical
	{
		get
		{
			// The uid must exist in the weapon DB. The level is read fresh every time, so a level
			// change shows up on the next read.
			int wLevel = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(_uid).m_level;
			SingleWeaponLevelInfo weaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(m_info.m_id,wLevel);
			return weaponLevelInfo.m_criRatio;
		}
	}

	public float m_score
	{
		get
		{
			int wLevel = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(_uid).m_level;
			SingleWeaponLevelInfo weaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(m_info.m_id,wLevel);
			return weaponLevelInfo.m_scrBuff;
		}
	}

	public int m_elevel
	{
		get
		{
			return m_info.m_eLevel;
		}
	}
}
