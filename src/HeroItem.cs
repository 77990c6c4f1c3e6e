using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of the hero carousel, the root script of the avatar prefab "Prefab/avatar/&lt;id&gt;"
/// (whose root also carries the Animator with the "breathe" state). It pairs the hero's config with
/// the player's saved hero row and works out level, stars, level-up cost and materials from them.
/// The saved row is looked up on every read, so a hero bought or levelled elsewhere shows at once.
/// </summary>
public class HeroItem : MonoBehaviour
{
    /// <summary>
    /// Lock shown on every hero the player does not own.
    /// </summary>
    public GameObject m_goLock;
    /// <summary>
    /// Extra lock overlay the carousel shows on the centred hero while it is not owned.
    /// </summary>
    public GameObject m_goLockOther;

    private SingleHeroInfo _heroInfo;

    public void SetData(SingleHeroInfo info)
    {
        _heroInfo = info;
        m_goLockOther.SetActive(false);
        ResetView();
    }

    /// <summary>
    /// Redraws what the item shows itself after the hero was bought, unlocked or levelled.
    /// </summary>
    public void ResetView()
    {
        m_goLock.SetActive(m_dbHeroInfo == null);
    }

    /// <summary>
    /// The centred hero becomes the fighting hero, owned or not; HeroInfo.OnClickBtBack checks
    /// ownership before leaving.
    /// </summary>
    public void SaveSelectedHeroId()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId = _heroInfo.m_id;
    }

    public void PlayAni()
    {
        m_aniBreathe.enabled = true;
        m_aniBreathe.Play("breathe");
    }

    public void StopAni()
    {
        m_aniBreathe.enabled = false;
    }

    public Animator m_aniBreathe
    {
        get { return GetComponent<Animator>(); }
    }

    public Transform m_trfSelf
    {
        get { return transform; }
    }

    public GameObject m_goSelf
    {
        get { return gameObject; }
    }

    public SingleHeroInfo m_heroInfo
    {
        get { return _heroInfo; }
    }

    /// <summary>
    /// The saved hero row, or null while the player does not own the hero.
    /// </summary>
    public DBSingleHero m_dbHeroInfo
    {
        get { return BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(_heroInfo.m_id); }
    }

    public string m_heroName
    {
        get { return _heroInfo.m_name; }
    }

    /// <summary>
    /// A hero not owned yet reads as level 1, the level it is stored with when bought. Assigning
    /// adds to the saved level (DBSingleHero.m_heroLevel adds), so "m_level = 1" is one level up;
    /// the database must be open.
    /// </summary>
    public int m_level
    {
        get
        {
            DBSingleHero db = m_dbHeroInfo;
            if (db == null)
            {
                return 1;
            }
            return db.m_heroLevel;
        }
        set
        {
            m_dbHeroInfo.m_heroLevel = value;
        }
    }

    /// <summary>
    /// The hero's level row at its current level.
    /// </summary>
    public SingleHeroLevelInfo m_heroLevel
    {
        get { return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel(_heroInfo.m_id, m_level); }
    }

    /// <summary>
    /// The level row one level up, or null at the last configured level.
    /// </summary>
    public SingleHeroLevelInfo m_nextHeroLevel
    {
        get { return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel(_heroInfo.m_id, m_level + 1); }
    }

    /// <summary>
    /// Current stars, as the level row gives them (the same value HeroInfo shows on buying).
    /// </summary>
    public int m_sStar
    {
        get { return m_heroLevel.m_star; }
    }

    public int m_eStar
    {
        get { return _heroInfo.m_estar; }
    }

    /// <summary>
    /// The level cap of the current star: the first star-up level not below the current level, or
    /// the hero's max level past the last star-up. With star-ups at 10 and 20, level 7 shows "/10"
    /// and level 11 shows "/20".
    /// </summary>
    public int m_elevelByStar
    {
        get
        {
            int level = m_level;
            foreach (int lv in _heroInfo.m_upStarList)
            {
                if (lv >= level)
                {
                    return lv;
                }
            }
            return _heroInfo.m_elevel;
        }
    }

    /// <summary>
    /// Coins for the next level: the "gold" entry of the current level's cost list, or -1 when
    /// the row has none (max level).
    /// </summary>
    public int m_levelUpCost
    {
        get
        {
            int cost = -1;
            foreach (Dictionary<string, int> item in m_heroLevel.m_costList)
            {
                if (item.ContainsKey("gold"))
                {
                    cost = item["gold"];
                }
            }
            return cost;
        }
    }

    /// <summary>
    /// Materials for the next level: the entries of the current level's cost list other than
    /// "gold" and "max", each one {"&lt;itemId&gt;": count}.
    /// </summary>
    public List<Dictionary<string, int>> m_itemList
    {
        get
        {
            List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
            foreach (Dictionary<string, int> item in m_heroLevel.m_costList)
            {
                if (!item.ContainsKey("gold") && !item.ContainsKey("max"))
                {
                    list.Add(item);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// The talent skill, element 0 of the hero's skill list (as HeroInfo reads it).
    /// </summary>
    public SingleSkillInfo m_tanlentSkillInfo
    {
        get { return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(_heroInfo.m_skillList[0]); }
    }
}
