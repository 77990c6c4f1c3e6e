/*
 * Mirrors the hero table in memory. DBHeroLib builds one DBSingleHero per row and answers
 * ownership and weapon questions by scanning that list, while AddSingleInfo inserts a new row and
 * reads it back. Each DBSingleHero holds the columns id, worn weapon, level and star count in that
 * order, and its setters write new values straight to the hero table keyed by id. Skill lists are
 * not stored: they come from hero config, through the cached m_heroInfo or, for the
 * level-dependent list, through a fresh lookup on each read.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;


// 英雄数据
public class DBHeroLib 
{
    public List<DBSingleHero> m_infoList;

    
    public DBHeroLib(List<List<string>> table)
    {
        m_infoList = new List<DBSingleHero>();
        foreach(List<string> row in table)
        {
            m_infoList.Add(new DBSingleHero(row));
        }
    }

    public bool hasOwnHero(int heroId)
    {
        bool result = false;
        foreach(DBSingleHero single in m_infoList)
        {
            if(single.m_id == heroId)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public bool hasWeapon(int heroId)
    {
        bool result = false;
        foreach(DBSingleHero single in m_infoList)
        {
            if (single.m_id == heroId)
            {
                // -1 marks a hero with no weapon worn; a hero that is not owned also yields false.
                result = single.m_wearWeaponId == -1 ? false : true;
                break;
            }
        }
        return result;
    }

    public DBSingleHero GetInfoByHeroId(int heroId)
    {
        DBSingleHero result = null;
        foreach (DBSingleHero single in m_infoList)
        {
            if (single.m_id == heroId)
            {
                result = single;
                break;
            }
        }
        return result;
    }

    public DBSingleHero GetInfoByWearWeaponId(int wearId)
    {
        DBSingleHero result = null;
        foreach (DBSingleHero single in m_infoList)
        {
            // Called with -1, this returns the first hero wearing nothing.
            if (single.m_wearWeaponId == wearId)
            {
                result = single;
                break;
            }
        }
        return result;
    }

    public List<int> GetWeaponUidList()
    {
        List<int> result = new List<int>();
        foreach (DBSingleHero single in m_infoList)
        {
            if (single.m_wearWeaponId != -1)
            {
                result.Add(single.m_wearWeaponId);
            }
        }
        return result;
    }

    public List<int> GetIdList()
    {
        List<int> result = new List<int>();

        foreach(DBSingleHero single in m_infoList)
        {
            result.Add(single.m_id);
        }

        return result;

    }

    public void AddSingleInfo(int heroId, int level, int upStarNum)
    {
        // The config entry for heroId must exist, since its name is read for the analytics event.
        SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(heroId);
        SDKManager.GetSDKManager().TDGAAddEvent("拥有英雄", "英雄ID", heroInfo.m_name);

        // Values are positional: id, -1 for no weapon, level, star count. This is the order the
        // DBSingleHero constructor parses.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.SQLInsertInto("hero", new string[] { heroId.ToString(), "-1", level.ToString() , upStarNum.ToString()});
        List<string> items = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.SQLReadSingle("hero", new string[] { "id" }, new string[] { heroId.ToString() });
        m_infoList.Add(new DBSingleHero(items));
    }
}

public class DBSingleHero
{
    public DBSingleHero(List<string> row)
    {
        // row must hold at least four integer strings; int.Parse throws on anything else.
        _id = int.Parse(row[0]);
        _wearWeaponId = int.Parse(row[1]);
        _heroLevel = int.Parse(row[2]);
        _upStarNum = int.Parse(row[3]);
    }

    private int _id;
    public int m_id
    {
        get { return _id; }
    }

    private int _wearWeaponId;
    public int m_wearWeaponId
    {
        set 
        {
            // Assigning the same id skips the database write.
            if (_wearWeaponId == value)
            {
                return;
            }
                
            _wearWeaponId = value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("hero", new string[] { "wearWeaponId" }, new string[] { value.ToString() }, "id", m_id.ToString());
        }
        get { return _wearWeaponId; }
    }

    private int _heroLevel;// 不可以在配表中获取该英雄当前等级，面板中看到的英雄等级是信息直接在本地读取
    public int m_heroLevel
    {
        set 
        {
            // Assigning adds to the level instead of replacing it: level 3 with 2 assigned becomes
            // 5, and the total 5 is written.
            _heroLevel += value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("hero", new string[] { "heroLevel" }, new string[] { _heroLevel.ToString() }, "id", m_id.ToString());
        }
        get { return _heroLevel; }
    }

    private int _upStarNum;
    public int m_upStarNum
    {
        set 
        {
            // Unlike the weapon setter, this writes even when the value is unchanged.
            _upStarNum = value;
            GameDB db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_db;
            db.SQLUpdateInto("hero", new string[] { "upStarNum" }, new string[] { _upStarNum.ToString() }, "id", m_id.ToString());
        }
        get { return _upStarNum; }
    }

    private SingleHeroInfo _heroInfo;
    public SingleHeroInfo m_heroInfo
    {
        get
        {
            // Loaded from hero config on first use and kept for the life of this object.
            if (_heroInfo == null)
            {
                _heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(m_id);
            }
            return _heroInfo;
        }
    }

    // 英雄初始技能列表
    public List<int> m_roleSkillIdList
    {
        get{            
            return m_heroInfo.m_roleSkillIdList;
        }
    }

    // 角色技能解锁相应等级
    public List<int> m_roleSkillUnlockLevelList
    {
        get { return m_heroInfo.m_roleUnlockLevelList; }
    }

    // 英雄升级技能列表
   private SingleHeroLevelInfo _heroLevelInfo;
    public List<int> m_toolSkillIdList
    {
        get
        {
            // Fetched again on every read, so the list follows the current m_heroLevel.
            _heroLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel(m_id, m_heroLevel);
            return _heroLevelInfo.m_additionSkillIdList;
        }
    }
}
