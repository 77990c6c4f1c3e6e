/*
 * Holds one weapon row plus weapon and skill config entries that are looked up lazily. m_level,
 * m_curExp and UpdateInfo write changed columns back, matched by row id, while m_des, m_skillName
 * and m_skillDes read text from the cached configs. The skill config is found through the weapon
 * config's m_skillId, so the weapon entry is always resolved first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBSingleWeapon
{
    private int _id;
    private int _weaponId;
    private int _level;
    private int _curStar;
    private float _curExp;
    /// <summary>
    /// These stay null until first read through m_weaponInfo or m_skillInfo, or until UpdateInfo
    /// fills them.
    /// </summary>
    private SingleWeaponInfo _weaponInfo;
    private SingleSkillInfo _skillInfo;
    public DBSingleWeapon(List<string> row)
    {
        _id = int.Parse(row[0]);
        _weaponId = int.Parse(row[1]);
        _level = int.Parse(row[2]);
        _curStar = int.Parse(row[3]);
        _curExp = float.Parse(row[4]);
    }

    public int m_id
    {
        get
        {
            return _id;
        }
    }
    public int m_weaponId
    {
        get
        {
            return _weaponId;
        }
    }
    public int m_level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
            DataMgr.GetInstance().m_db.SQLUpdateInto("weapon", new string[] { "level" }, new string[] { _level.ToString() }, "id", m_id.ToString());
        }
    }

    public int m_curStar
    {
        get
        {
            return _curStar;
        }
    }
    public float m_curExp
    {
        get
        {
            return _curExp;
        }
        set
        {
            _curExp = value;
            DataMgr.GetInstance().m_db.SQLUpdateInto("weapon", new string[] { "curExp" }, new string[] { _curExp.ToString() }, "id", m_id.ToString());
        }
    }

    public string m_des
    {
        get
        {
            return m_weaponInfo.m_des;
        }
    }
    public string m_skillName
    {
        get
        {
            return m_skillInfo.m_name;
        }
    }
    public string m_skillDes
    {
        get
        {
            return m_skillInfo.m_desc;
        }
    }

    /// <summary>
    /// Writes all four columns in one update, then reloads both caches, since a new weaponId can
    /// point at a different weapon config and skill.
    /// </summary>
    public void UpdateInfo(int weaponId, int level, int curStar, float curExp)
    {
        _weaponId = weaponId;
        _level = level;
        _curStar = curStar;
        _curExp = curExp;
        DataMgr.GetInstance().m_db.SQLUpdateInto("weapon", new string[] { "weaponId", "level", "curStar", "curExp" },
            new string[] { weaponId.ToString(), level.ToString(), curStar.ToString(), curExp.ToString() }, "id", m_id.ToString());
        _weaponInfo = ConfigMgr.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(m_weaponId);
        _skillInfo = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(m_weaponInfo.m_skillId);
    }

    private SingleWeaponInfo m_weaponInfo
    {
        get
        {
            // A lookup that returns null is retried on every read, because null is also the
            // empty-cache marker.
            if (_weaponInfo == null)
                _weaponInfo = ConfigMgr.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(m_weaponId);
            return _weaponInfo;
        }
    }

    private SingleSkillInfo m_skillInfo
    {
        get
        {
            if (_skillInfo == null)
                _skillInfo = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(m_weaponInfo.m_skillId);
            return _skillInfo;
        }
    }
}
