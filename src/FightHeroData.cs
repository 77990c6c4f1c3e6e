/*
 * Gathers the config and saved data one hero needs in a fight: base hero info, hero level info,
 * weapon info and weapon level info from ConfigMgr, plus the hero's saved row from DataMgr. The
 * constructor resolves all of these from the ids and levels passed in, and the properties read
 * from the cached objects. Weapon data may be absent, in which case the weapon properties fall
 * back to -1 or 0. The hero properties assume the hero lookups succeeded.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 角色数据
/// </summary>
public class FightHeroData
{
	private SingleHeroInfo _heroInfo; //英雄基础信息
	private SingleHeroLevelInfo _heroLevelInfo; //英雄等级信息
	private SingleWeaponInfo _weaponInfo; //武器基础信息
	private SingleWeaponLevelInfo _weaponLevelInfo; //武器等级信息
	private DBSingleHero _dbHeroInfo; //英雄的存储信息

	/// <summary>
	/// 初始化角色数据
	/// </summary>
	/// <param name="heroId">Hero identifier.</param>
	/// <param name="heroLevel">Hero level.</param>
	/// <param name="weaponId">Weapon identifier.</param>
	/// <param name="weaponLevel">Weapon level.</param>
	public FightHeroData (int heroId, int heroLevel, int weaponId, int weaponLevel)
	{
		// On a new instance every field starts null, so each of the four lookups below takes its
		// else branch and loads from the config.
		if (_heroInfo != null)
		{
			if (_heroInfo.m_id != heroId)
			{
				_heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libHeroInfo.GetInfoByID (heroId);
				_dbHeroInfo = BaseAllSceneSingleton<DataMgr>.GetInstance ().m_dbHeroLib.GetInfoByHeroId (_heroInfo.m_id);
			}
		}
		else
		{
			_heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libHeroInfo.GetInfoByID (heroId);
			// On first use, reading m_dbHeroLib may load the whole hero table from the database.
			_dbHeroInfo = BaseAllSceneSingleton<DataMgr>.GetInstance ().m_dbHeroLib.GetInfoByHeroId (_heroInfo.m_id);
		}

		if (_heroLevelInfo != null)
		{
			if (_heroLevelInfo.m_level != heroLevel)
			{
				_heroLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel (heroId, heroLevel);
			}
		}
		else
		{
			_heroLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel (heroId, heroLevel);
		}

		if (_weaponInfo != null)
		{
			if (_weaponInfo.m_id != weaponId)
			{
				_weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libWeaponInfo.GetInfoByID (weaponId);
			}
		}
		else
		{
			_weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libWeaponInfo.GetInfoByID (weaponId);
		}

		if (_weaponLevelInfo != null)
		{
			if (_weaponLevelInfo.m_level != weaponLevel)
			{
				_weaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel (weaponId, weaponLevel);
			}
		}
		else if (_weaponInfo == null)
		{
			// When the weapon id gave no weapon info, no level info is looked up either, so
			// m_weaponCri and m_weaponScoreBuf return 0.
			_weaponLevelInfo = null;
		}
		else
		{
			_weaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel (weaponId, weaponLevel);
		}
	}

	/// <summary>
	/// The m_hero identifier.
	/// </summary>
	public int m_heroId
	{
		get
		{
			return _heroInfo.m_id;
		}
	}

	/// <summary>
	/// The m_hp.
	/// </summary>
	public int m_hp
	{
		get
		{
			return _heroInfo.m_hp;
		}
	}

	/// <summary>
	/// The m_role skill identifier list.
	/// </summary>
	public List<int> m_roleSkillIdList
	{
		get
		{
			List<int> l_skillIdList = new List<int> ();
			// Walks the skill list and the unlock level list in parallel by index, including a
			// skill once the hero's level has reached its unlock level. For example, level 5 with
			// unlock levels 1, 5 and 10 returns the first two skills. The unlock list must be at
			// least as long as the skill list, and level info must be present.
			for (int i = 0; i < _heroInfo.m_skillList.Count; i++)
			{
				if (_heroLevelInfo.m_level >= _heroInfo.m_roleUnlockLevelList [i])
				{
					l_skillIdList.Add (_heroInfo.m_skillList [i]);
				}
			}

			return l_skillIdList;
		}
	}

	/// <summary>
	/// 获取战斗中的御魂技能
	/// </summary>
	/// <value>The m_tool skill identifier list.</value>
	public List<int> m_toolSkillIdList
	{
		get
		{
			// Without level info, a fixed pair of skill ids is returned, built fresh on each read.
			if (_heroLevelInfo == null)
			{
				List<int> l_toolSkillList = new List<int> ();
				l_toolSkillList.Add (460200);
				l_toolSkillList.Add (460001);
				return l_toolSkillList;
			}
			return _heroLevelInfo.m_additionSkillIdList;
		}
	}

	/// <summary>
	/// 武器技能Id
	/// </summary>
	/// <value>The m_weapon skill identifier.</value>
	public int m_weaponSkillId
	{
		get
		{
			if (_weaponInfo == null)
			{
				// -1 marks that there is no weapon skill because no weapon info was found.
				return -1;
			}
			return _weaponInfo.m_skillId;
		}
	}

	/// <summary>
	/// Gets the m_weapon cri.
	/// </summary>
	/// <value>The m_weapon cri.</value>
	public float m_weaponCri
	{
		get
		{
			if (_weaponLevelInfo == null)
			{
				return 0f;
			}
			return _weaponLevelInfo.m_criRatio;
		}
	}

	/// <summary>
	/// Gets the m_weapon score buf.
	/// </summary>
	/// <value>The m_weapon score buf.</value>
	public float m_weaponScoreBuf
	{
		get
		{
			if (_weaponLevelInfo == null)
			{
				return 0f;
			}
			return _weaponLevelInfo.m_scrBuff;
		}
	}
}
