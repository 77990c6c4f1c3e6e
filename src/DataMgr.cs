/*
 * Keeps the player's save data in a local database file and hands it out as one object per table.
 * InitDBTable must run first. When no database version is recorded for the player, it places the
 * packaged game.db in the persistent data folder, then creates the connection in m_db. Under the
 * CREATE_DB macro it also rebuilds every table and seeds it from the config libraries. After that,
 * each m_db...Lib property reads its whole table on first access and keeps the result. The
 * properties share m_db's open state, opening and closing the connection themselves only when no
 * caller already has it open.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数据管理类
/// </summary>
public class DataMgr:BaseAllSceneSingleton<DataMgr>
{
	/// <summary>
	/// Full path of the writable database file. InitDBTable sets it and uses it both as the copy
	/// target and in the connection string.
	/// </summary>
	private string _dbPath; //数据库地址
	/// <summary>
	/// Read by InitDBTable: when a version is already recorded, the packaged database replaces the
	/// local one only if this is true and the versions differ.
	/// </summary>
	private bool _changeData; //数据是否被篡改
	private DBActivityLib _dbActivityLib; //活动表
	private DBHeroLib _dbHeroLib; //英雄表
	private DBWeaponLib _dbWeaponLib; //武器表
	private DBPointLib _dbPointLib; //关卡信息表
	private DBToolLib _dbToolLib; //道具表
	private DBItemLib _dbItemLib; //物品表
	private DBMissionLib _dbMissionLib; //任务表
	private DBSignLib _dbSignLib; //签到表
	private DBGiftLib _dbGiftLib; //商店表
	private DBLimitRewardLib _dbLimitRewardLib; //无尽奖励领取表
	private DBBossRewardLib _dbBossRewardLib; //Boss奖励领取表
	private DBPowerRewardLib _dbPowerRewardLib;	//极速奖励领取表
	/// <summary>
	/// Star reward table: one row per chapter with three reward columns.
	/// </summary>
	private DBStarRewardLib _dbStarRewardLib;

	/// <summary>
	/// Created by InitDBTable. Every table property dereferences it, so reading a property before
	/// InitDBTable has run throws a NullReferenceException.
	/// </summary>
	public GameDB m_db; //游戏数据库

	#region 获取其他信息

	/// <summary>
	/// Loads the activity table on first read and returns the same object on every later read. The
	/// column list must match the one passed to CreateDBTable in InitDBTable.
	/// </summary>
	public DBActivityLib m_dbActivityLib
	{
		get
		{
			if (_dbActivityLib == null)
			{
				//数据库操作
				if (!m_db.m_opening)
				{
					// The connection was closed, so it is opened just for this read and closed
					// again, leaving m_db in the state it was found.
					m_db.OpenDB ();
					_dbActivityLib = new DBActivityLib (m_db.GetAllTable ("activity", new string[]{"id", "type", "advance", "isGet"}));
					m_db.CloseDB ();
				}
				else
				{
					// A caller already holds the connection open, so the read reuses it and leaves
					// closing to that caller; closing here would cut off that caller's later
					// queries.
					_dbActivityLib = new DBActivityLib (m_db.GetAllTable ("activity", new string[]{"id", "type", "advance", "isGet"}));
				}
			}
			return _dbActivityLib;
		}
	}

	/// <summary>
	/// Same lazy load for heroes. Rows hold the hero id, worn weapon, level and star count;
	/// InitDBTable seeds them with weapon -1, level 1 and 0 stars.
	/// </summary>
	public DBHeroLib m_dbHeroLib
	{
		get
		{
			if (_dbHeroLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbHeroLib = new DBHeroLib (m_db.GetAllTable ("hero", new string[]{"id", "wearWeaponId", "heroLevel", "upStarNum"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbHeroLib = new DBHeroLib (m_db.GetAllTable ("hero", new string[]{"id", "wearWeaponId", "heroLevel", "upStarNum"}));
				}
			}
			return _dbHeroLib;
		}
	}

	/// <summary>
	/// Under CREATE_DB the weapon table is created with no rows, so on a rebuilt database this lib
	/// starts from an empty table.
	/// </summary>
	public DBWeaponLib m_dbWeaponLib
	{
		get
		{
			if (_dbWeaponLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbWeaponLib = new DBWeaponLib (m_db.GetAllTable ("weapon", new string[]{"id", "weaponId", "level", "curStar", "curExp"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbWeaponLib = new DBWeaponLib (m_db.GetAllTable ("weapon", new string[]{"id", "weaponId", "level", "curStar", "curExp"}));
				}
			}
			return _dbWeaponLib;
		}
	}

	/// <summary>
	/// Level point progress; like the weapon table, it gets no rows from the CREATE_DB seeding.
	/// </summary>
	public DBPointLib m_dbPointLib
	{
		get
		{
			if (_dbPointLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbPointLib = new DBPointLib (m_db.GetAllTable ("point", new string[]{"id", "pointId", "curStar", "curScore", "mapId"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbPointLib = new DBPointLib (m_db.GetAllTable ("point", new string[]{"id", "pointId", "curStar", "curScore", "mapId"}));
				}
			}
			return _dbPointLib;
		}
	}

	/// <summary>
	/// InitDBTable seeds one row per configured tool, with num and buyTimes at 0.
	/// </summary>
	public DBToolLib m_dbToolLib
	{
		get
		{
			//数据库操作
			if (_dbToolLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbToolLib = new DBToolLib (m_db.GetAllTable ("tool", new string[]{"id", "toolId", "num", "buyTimes"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbToolLib = new DBToolLib (m_db.GetAllTable ("tool", new string[]{"id", "toolId", "num", "buyTimes"}));
				}
			}
			return _dbToolLib;
		}
	}

	public DBItemLib m_dbItemLib
	{
		get
		{
			if (_dbItemLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbItemLib = new DBItemLib (m_db.GetAllTable ("item", new string[]{"id", "itemId", "num", "type"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbItemLib = new DBItemLib (m_db.GetAllTable ("item", new string[]{"id", "itemId", "num", "type"}));
				}
			}
			return _dbItemLib;
		}
	}

	/// <summary>
	/// Mission rows mix three groups that the tab column tells apart (1, 2 and 3), as seeded in
	/// InitDBTable.
	/// </summary>
	public DBMissionLib m_dbMissionLib
	{
		get
		{
			if (_dbMissionLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbMissionLib = new DBMissionLib (m_db.GetAllTable ("mission", new string[]{"id", "tab", "missionId", "missionType", "advance", "isGet"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbMissionLib = new DBMissionLib (m_db.GetAllTable ("mission", new string[]{"id", "tab", "missionId", "missionType", "advance", "isGet"}));
				}
			}
			return _dbMissionLib;
		}
	}

	/// <summary>
	/// Besides monthly and weekly sign-in rows, this table also holds limited-purchase gift rows
	/// under tab 2.
	/// </summary>
	public DBSignLib m_dbSignLib
	{
		get
		{
			if (_dbSignLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbSignLib = new DBSignLib (m_db.GetAllTable ("signed", new string[]{"id", "tab", "tabId", "isSigned"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbSignLib = new DBSignLib (m_db.GetAllTable ("signed", new string[]{"id", "tab", "tabId", "isSigned"}));
				}
			}
			return _dbSignLib;
		}
	}

	/// <summary>
	/// Under CREATE_DB the gift table is created but given no rows; its startTime column is
	/// declared as string.
	/// </summary>
	public DBGiftLib m_dbGiftLib
	{
		get
		{
			if (_dbGiftLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbGiftLib = new DBGiftLib (m_db.GetAllTable ("gift", new string[]{"id", "startTime"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbGiftLib = new DBGiftLib (m_db.GetAllTable ("gift", new string[]{"id", "startTime"}));
				}
			}
			return _dbGiftLib;
		}
	}

	/// <summary>
	/// The limit, boss and power reward tables share one layout: an autoincrement id, a rewardId
	/// and an isGet flag.
	/// </summary>
	public DBLimitRewardLib m_dbLimitRewardLib
	{
		get
		{
			if (_dbLimitRewardLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbLimitRewardLib = new DBLimitRewardLib (m_db.GetAllTable ("limitReward", new string[]{"id", "rewardId", "isGet"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbLimitRewardLib = new DBLimitRewardLib (m_db.GetAllTable ("limitReward", new string[]{"id", "rewardId", "isGet"}));
				}
			}
			return _dbLimitRewardLib;
		}
	}

	public DBBossRewardLib m_dbBossRewardLib
	{
		get
		{
			if (_dbBossRewardLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbBossRewardLib = new DBBossRewardLib (m_db.GetAllTable ("bossReward", new string[]{"id", "rewardId", "isGet"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbBossRewardLib = new DBBossRewardLib (m_db.GetAllTable ("bossReward", new string[]{"id", "rewardId", "isGet"}));
				}
			}
			return _dbBossRewardLib;
		}
	}

	public DBPowerRewardLib m_dbPowerRewardLib
	{
		get
		{
			if (_dbPowerRewardLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbPowerRewardLib = new DBPowerRewardLib (m_db.GetAllTable ("powerReward", new string[]{"id", "rewardId", "isGet"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbPowerRewardLib = new DBPowerRewardLib (m_db.GetAllTable ("powerReward", new string[]{"id", "rewardId", "isGet"}));
				}
			}
			return _dbPowerRewardLib;
		}
	}

	/// <summary>
	/// Seeded with one row per chapter: chapterIndex plus three reward flags starting at 0.
	/// </summary>
	public DBStarRewardLib m_dbStarRewardLib
	{
		get
		{
			if (_dbStarRewardLib == null)
			{
				if (!m_db.m_opening)
				{
					m_db.OpenDB ();
					_dbStarRewardLib = new DBStarRewardLib (m_db.GetAllTable ("starReward", new string[]{"id", "chapterIndex", "reward1", "reward2", "reward3"}));
					m_db.CloseDB ();
				}
				else
				{
					_dbStarRewardLib = new DBStarRewardLib (m_db.GetAllTable ("starReward", new string[]{"id", "chapterIndex", "reward1", "reward2", "reward3"}));
				}
			}
			return _dbStarRewardLib;
		}
	}

	#endregion

	/// <summary>
	/// Prepares the database before any table property is used. The order of steps matters: the
	/// file copy must finish before the connection is built and opened, and each table is dropped
	/// before it is created again.
	/// </summary>
	public void InitDBTable ()
	{
		//本机数据库地址
		_dbPath = Application.persistentDataPath + "/game.db";

		// Version recorded for the player's current database file. It is empty when none has been
		// stored yet, which triggers the first copy.
		string l_gamedbVer = BaseAllSceneSingleton<PlayerData>.GetInstance ().GetDataString (KeyDefine.m_verGameDB);
		// Version the config expects under the same key. The two are compared below, and the
		// config value is the one stored after a copy.
		string l_gamedbCfgVer = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libVersionInfo.GetVersionByName (KeyDefine.m_verGameDB);
		
		if (l_gamedbVer == string.Empty)
		{
			GameLog.Glog (this, "开始复制数据库");
			// All PlayerPrefs are cleared whenever the database file is replaced.
			PlayerPrefs.DeleteAll ();
			// Reads game.db from inside the application package through a jar:file URL, the form
			// Unity uses for files in an Android APK's assets folder.
			WWW l_localDB = new WWW ("jar:file://" + Application.dataPath + "!/assets/game.db");
			// Blocks the calling thread until the download finishes, because the bytes are needed
			// right below.
			while (!l_localDB.isDone)
			{

			}
			GameLog.Glog (this, "开始粘贴数据库");
			// Overwrites any existing local file. The version is recorded only after this write,
			// so if the write throws, the stored version stays as it was and the copy is tried
			// again on the next run.
			File.WriteAllBytes (_dbPath, l_localDB.bytes);
			GameLog.Glog (this, "数据库复制完毕");
			BaseAllSceneSingleton<PlayerData>.GetInstance ().SetData (KeyDefine.m_verGameDB, l_gamedbCfgVer);
		}
		else
		{
			// With a version already recorded, the file is replaced only when the versions differ
			// and _changeData is true; if either condition fails, the existing database is kept.
			if (l_gamedbVer != l_gamedbCfgVer && _changeData)
			{
				GameLog.Glog (this, "开始复制数据库");
				PlayerPrefs.DeleteAll ();
				WWW l_localDB = new WWW ("jar:file://" + Application.dataPath + "!/assets/game.db");
				while (!l_localDB.isDone)
				{
					
				}
				GameLog.Glog (this, "开始粘贴数据库");
				File.WriteAllBytes (_dbPath, l_localDB.bytes);
				GameLog.Glog (this, "数据库复制完毕");
				BaseAllSceneSingleton<PlayerData>.GetInstance ().SetData (KeyDefine.m_verGameDB, l_gamedbCfgVer);
			}
		}

		// The connection string points at the local copy. The connection stays open through the
		// whole CREATE_DB block and is closed at the end.
		m_db = new GameDB ("URI=file:" + _dbPath);
		m_db.OpenDB ();
		//测试模式下，重置数据表
		if (Macros.GetInstance ().HasMacroDefine ("CREATE_DB"))
		{
			// Drops all thirteen tables so they can be rebuilt from the config; any player
			// progress stored in them is lost.
			m_db.DoQueryForReader ("drop table if exists activity");
			m_db.DoQueryForReader ("drop table if exists hero");
			m_db.DoQueryForReader ("drop table if exists weapon");
			m_db.DoQueryForReader ("drop table if exists point");
			m_db.DoQueryForReader ("drop table if exists tool");
			m_db.DoQueryForReader ("drop table if exists item");
			m_db.DoQueryForReader ("drop table if exists mission");
			m_db.DoQueryForReader ("drop table if exists signed");
			m_db.DoQueryForReader ("drop table if exists gift");
			m_db.DoQueryForReader ("drop table if exists limitReward");
			m_db.DoQueryForReader ("drop table if exists bossReward");
			m_db.DoQueryForReader ("drop table if exists powerReward");
			m_db.DoQueryForReader ("drop table if exists starReward");

			GameLog.Glog (this, "初始化数据库默认配置");

			// Each type array lines up by position with its column list below. Activity, hero and
			// gift ids have no autoincrement because their ids come from the config. The other
			// tables use an autoincrement id and are filled with inserts that name every column
			// except id.
			string[] l_dbActivityType = new string[4]{"integer", "integer", "integer", "boolean"};
			string[] l_dbHeroType = new string[4]{"integer", "integer", "integer", "integer"};
			string[] l_dbWeaponType = new string[5]{"integer primary key autoincrement", "integer", "integer", "integer", "integer"};
			string[] l_dbPointType = new string[5]{"integer primary key autoincrement", "integer", "integer", "integer", "integer"};
			string[] l_dbToolType = new string[4]{"integer primary key autoincrement", "integer", "integer", "integer"};
			string[] l_dbItemType = new string[4]{"integer primary key autoincrement", "integer", "integer", "integer"};
			string[] l_dbMissionType = new string[6]{"integer primary key autoincrement", "integer", "integer", "integer", "integer", "boolean"};
			string[] l_dbSignedType = new string[4]{"integer primary key autoincrement", "integer", "integer", "boolean"};
			string[] l_dbGiftType = new string[2]{"integer", "string"};
			string[] l_dbLimitRewardType = new string[3]{"integer primary key autoincrement", "integer", "integer"};
			string[] l_dbBossRewardType = new string[3]{"integer primary key autoincrement", "integer", "integer"};
			string[] l_dbPowerRewardType = new string[3]{"integer primary key autoincrement", "integer", "integer"};
			string[] l_dbStarRewardType = new string[5]{"integer primary key autoincrement", "integer", "integer", "integer", "integer"};

			// CreateDBTable only logs a failed create, so seeding continues even if a table is
			// missing.
			CreateDBTable ("activity", new string[]{"id", "type", "advance", "isGet"}, l_dbActivityType);
			CreateDBTable ("hero", new string[]{"id", "wearWeaponId", "heroLevel", "upStarNum"}, l_dbHeroType);
			CreateDBTable ("weapon", new string[]{"id", "weaponId", "level", "curStar", "curExp"}, l_dbWeaponType);
			CreateDBTable ("point", new string[]{"id", "pointId", "curStar", "curScore", "mapId"}, l_dbPointType);
			CreateDBTable ("tool", new string[]{"id", "toolId", "num", "buyTimes"}, l_dbToolType);
			CreateDBTable ("item", new string[]{"id", "itemId", "num", "type"}, l_dbItemType);
			CreateDBTable ("mission", new string[]{"id", "tab", "missionId", "missionType", "advance", "isGet"}, l_dbMissionType);
			CreateDBTable ("signed", new string[]{"id", "tab", "tabId", "isSigned"}, l_dbSignedType);
			CreateDBTable ("gift", new string[]{"id", "startTime"}, l_dbGiftType);
			CreateDBTable ("limitReward", new string[]{"id", "rewardId", "isGet"}, l_dbLimitRewardType);
			CreateDBTable ("bossReward", new string[]{"id", "rewardId", "isGet"}, l_dbBossRewardType);
			CreateDBTable ("powerReward", new string[]{"id", "rewardId", "isGet"}, l_dbPowerRewardType);
			CreateDBTable ("starReward", new string[]{"id", "chapterIndex", "reward1", "reward2", "reward3"}, l_dbStarRewardType);

			List<SingleActivityInfo> l_activityInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libActivityInfo.m_infoList;
			foreach (SingleActivityInfo item in l_activityInfoList)
			{
				// Positional insert of the id, the activity type as an integer, advance 0 and
				// isGet 0.
				m_db.SQLInsertInto ("activity", new string[]{item.m_id.ToString (), ((int)item.m_activityType).ToString (), "0", "0"});
			}

			//对角色功能
			List<SingleHeroInfo> l_heroInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libHeroInfo.GetInfoListByUnlockType (HeroUnlockType.unlock_default);
			foreach (SingleHeroInfo item in l_heroInfoList)
			{
				// Only heroes with the default unlock type get a row: no worn weapon (-1), level 1
				// and no extra stars.
				m_db.SQLInsertInto ("hero", new string[]{item.m_id.ToString (), (-1).ToString (), 1.ToString (), 0.ToString ()});
			}

			//对道具功能
			List<SingleToolInfo> l_toolInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libToolInfo.m_infoList;
			foreach (SingleToolInfo item in l_toolInfoList)
			{
				int l_id = item.m_id;
				m_db.SQLInsertIntoByName ("tool", new string[]{"toolId", "num", "buyTimes"}, new string[]{l_id.ToString (), 0.ToString (), 0.ToString ()});
			}

			//对物品功能
			List<SingleItemInfo> l_itemInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libItemInfo.m_infoList;
			foreach (SingleItemInfo item in l_itemInfoList)
			{
				int l_id = item.m_id;
				m_db.SQLInsertIntoByName ("item", new string[]{"itemId", "num", "type"}, new string[]{l_id.ToString (), 0.ToString (), item.m_type.ToString ()});
			}

			//章节奖励
			List<SingleChapterInfo> l_chapterInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libChapterInfo.GetInfoList ();
			foreach (SingleChapterInfo item in l_chapterInfoList)
			{
				m_db.SQLInsertIntoByName ("starReward", new string[]{"chapterIndex", "reward1", "reward2", "reward3"}, new string[]{item.m_index.ToString (), 0.ToString (), 0.ToString (), 0.ToString ()});
			}

			//挑战目标类型的任务
			List<SingleMainMissionInfo> l_mainMissionInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libMainMissionInfo.m_infoList;
			foreach (SingleMainMissionInfo item in l_mainMissionInfoList)
			{
				// Main missions go under tab 1 with 10 added to their type, so a main mission of
				// type 3 is stored as 13.
				m_db.SQLInsertIntoByName ("mission", new string[]{"tab", "missionId", "missionType", "advance", "isGet"}, new string[]{1.ToString (), item.m_id.ToString (), (item.m_type + 10).ToString (), 0.ToString (), 0.ToString ()});
			}
		
			//每日任务
			List<SingleDayMissionInfo> l_dayMissionInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libDayMissionInfo.m_infoList;
			foreach (SingleDayMissionInfo item in l_dayMissionInfoList)
			{
				// Daily missions use tab 2 and keep their configured type.
				m_db.SQLInsertIntoByName ("mission", new string[]{"tab", "missionId", "missionType", "advance", "isGet"}, new string[]{2.ToString (), item.m_id.ToString (), item.m_type.ToString (), 0.ToString (), 0.ToString ()});
			}

			//每日任务奖励
			List<SingleDayMissionRewardInfo> l_dayMissionRewardInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libDayMissionRewardInfo.m_infoList;
			foreach (SingleDayMissionRewardInfo item in l_dayMissionRewardInfoList)
			{
				// Daily mission reward entries use tab 3 with missionType 0.
				m_db.SQLInsertIntoByName ("mission", new string[]{"tab", "missionId", "missionType", "advance", "isGet"}, new string[]{3.ToString (), item.m_id.ToString (), 0.ToString (), 0.ToString (), 0.ToString ()});
			}

			//月签到
			List<SingleSignedMonthlyInfo> l_signedMonthlyInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libSignedMonthlyInfo.m_infoList;
			foreach (SingleSignedMonthlyInfo item in l_signedMonthlyInfoList)
			{
				// Monthly sign-in entries take tab 0.
				m_db.SQLInsertIntoByName ("signed", new string[]{"tab", "tabId", "isSigned"}, new string[]{0.ToString (), item.m_id.ToString (), 0.ToString ()});
			}

			//周签到
			List<SingleSignedRewardInfo> l_signedRewardInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libSignedRewardInfo.m_infoList;
			foreach (SingleSignedRewardInfo item in l_signedRewardInfoList)
			{
				// Weekly sign-in entries take tab 1.
				m_db.SQLInsertIntoByName ("signed", new string[]{"tab", "tabId", "isSigned"}, new string[]{1.ToString (), item.m_id.ToString (), 0.ToString ()});
			}

			//限购
			List<SingleGiftInfo> l_giftInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libGiftInfo.m_infoList;
			foreach (SingleGiftInfo item in l_giftInfoList)
			{
				// Only gifts with m_buyTime set get a row. That row is stored in the signed table
				// under tab 2, not in the gift table.
				if (item.m_buyTime)
					m_db.SQLInsertIntoByName ("signed", new string[]{"tab", "tabId", "isSigned"}, new string[]{2.ToString (), item.m_id.ToString (), 0.ToString ()});
			}
		}

		// The macro is checked again only to log completion; the close below runs in every case.
		if (Macros.GetInstance ().HasMacroDefine ("CREATE_DB"))
			GameLog.Glog (this, "数据库初始化完毕");

		// Leaves m_db closed, so the table properties open and close it themselves unless a caller
		// opens it first.
		m_db.CloseDB ();
	}

	/// <summary>
	/// 创建数据库表
	/// </summary>
	/// <param name="tableName">Table name.</param>
	/// <param name="col">Col.</param>
	/// <param name="colType">Col type.</param>
	private void CreateDBTable (string tableName, string[] col, string[] colType)
	{
		// CreateTable reports failure only through its return value. Here the failure is logged
		// but not raised, so the caller cannot tell it happened.
		if (!(m_db.CreateTable (tableName, col, colType)))
		{
			GameLog.Glog (this, "table " + tableName + " create error!");
		}
	}
}
