/*
 * Decides red-dot visibility for menu buttons and supplies loading-screen and ready-screen tips.
 * Red dots combine public flags set by other managers with live checks: unlock values in
 * PlayerData, completed activities, and whether any hero can afford its next level. Each tip range
 * loads its list from config on first use, picks a random first tip, then goes through the list in
 * order and wraps to the start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipMgr : BaseAllSceneSingleton<TipMgr>//红点提示管理器
{
    #region Data
    public bool m_needTipForLimit;
    public bool m_needTipForBoss;
    public bool m_needTipForLucky;
    public bool m_needTipForHeroLevel;
    public bool m_needTipForWeapon;
    #endregion

    List<string> _loadingTipList;
    List<string> _readyTipList;

    private int _loadingTipIndex = -1;
    private int _readyTipIndex = -1;

    #region 红点管理

    /// <summary>
    /// Null tips are ignored; button types not handled below leave the tip unchanged.
    /// </summary>
    public void SetTipVisible(GameObject tip, ButtonType type)
    {
        if (tip == null)
        {
            return;
        }
        switch (type)
        {
            case ButtonType.bt_boss:
                // Boss and material dots stay hidden while their unlock value is 0, whatever the
                // flag says.
                if (PlayerData.GetInstance().GetDataInt("unlockForBoss") == 0)
                {
                    tip.SetActive(false);
                }
                else
                {
                    tip.SetActive(m_needTipForBoss);
                }
                break;
            case ButtonType.bt_material:
                if (PlayerData.GetInstance().GetDataInt("unlockForLimit") == 0)
                {
                    tip.SetActive(false);
                }
                else
                {
                    tip.SetActive(m_needTipForLimit);
                }
                break;
            case ButtonType.bt_lucky:
                tip.SetActive(m_needTipForLucky);
                break;
            case ButtonType.bt_activity:
                var id = ActivityMgr.GetInstance().HasAnyActivityCompleted();
                tip.SetActive(id);
                break;
            case ButtonType.bt_hero:
                // The hero flag is recomputed on every call instead of being set from outside.
                if (CanTipHero())
                {
                    m_needTipForHeroLevel = true;
                }
                else
                {
                    m_needTipForHeroLevel = false;
                }
                tip.SetActive(m_needTipForHeroLevel);
                break;
            case ButtonType.bt_weapon:
                tip.SetActive(m_needTipForWeapon);
                break;
        }
    }

    /// <summary>
    /// Returns true at the first hero below its level cap whose gold cost and item costs the player
    /// can pay.
    /// </summary>
    bool CanTipHero()
    {
        bool flag = false;
        var heroList = DataMgr.GetInstance().m_dbHeroLib.m_infoList;
        foreach (DBSingleHero info in heroList)
        {
            SingleHeroLevelInfo levelInfo = ConfigMgr.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByIdAndLevel(info.m_id, info.m_heroLevel);
            if (levelInfo.m_level < info.m_heroInfo.m_elevel)
            {
                List<Dictionary<string, int>> list = levelInfo.m_costList;
                List<Dictionary<string, int>> itemList = new List<Dictionary<string, int>>();
                int coin = 0;
                foreach (var item in list)
                {
                    // A "gold" entry sets the coin cost, the last one winning; "max" entries are
                    // skipped; every other entry is an item cost map.
                    if (item.ContainsKey("gold"))
                    {
                        coin = item["gold"];
                    }
                    else if (!item.ContainsKey("gold") && !item.ContainsKey("max"))
                    {
                        itemList.Add(item);
                    }
                }

                // With no gold entry the cost stays 0, so only items decide.
                if (coin <= PlayerData.GetInstance().m_coin)
                {
                    if (itemList.Count > 0)
                    {
                        if (IsItemEnoughForHero(itemList))
                        {
                            flag = true;
                            return flag;
                        }
                    }
                    else
                    {
                        flag = true;
                        return flag;
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Every key must parse as an integer item id, or int.Parse throws; an empty list returns true.
    /// </summary>
    bool IsItemEnoughForHero(List<Dictionary<string, int>> itemList)
    {
        bool flag = true;
        foreach(var one in itemList)
        {
            foreach(var key in one.Keys)
            {
                int id = int.Parse(key);
                int cost = one[key];
                var itemInfo = ConfigMgr.GetInstance().m_configParse.libItemInfo.GetInfoByID(id);
                var item = DataMgr.GetInstance().m_dbItemLib.GetInfoByItemId(itemInfo.m_id);
                int num = item.m_num;
                // Returns false at the first item the player holds fewer of than needed.
                if (num < cost)
                {
                    flag = false;
                    return flag;
                }
            }
        }

        return flag;
    }
    #endregion

    #region 小贴士
    /// <summary>
    /// 根据范围获取不同的小贴士
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string GetTipByUseRange(TipUseRange type)
    {
        string s = string.Empty;
        switch (type)
        {
            case TipUseRange.tip_loading:
                // Each list is read from config once and kept for later calls.
                if (_loadingTipList == null)
                {
                    _loadingTipList = ConfigMgr.GetInstance().m_configParse.libTipInfo.GetLoadingTipList();
                }
                // An index of -1 means no tip shown yet, so the first pick is random.
                if (_loadingTipIndex == -1)
                {
                    s = GetRandomTip(_loadingTipList, TipUseRange.tip_loading);
                }
                else
                {
                    // The field is increased before the call; for a 3-tip list at index 2, the
                    // call gets 3, which wraps to 0.
                    s = GetTipByOrder(_loadingTipIndex += 1, _loadingTipList, TipUseRange.tip_loading);
                }
                break;
            case TipUseRange.tip_ready:
                if (_readyTipList == null)
                {
                    _readyTipList = ConfigMgr.GetInstance().m_configParse.libTipInfo.GetReadyTipList();
                }
                if (_readyTipIndex == -1)
                {
                    s = GetRandomTip(_readyTipList, TipUseRange.tip_ready);
                }
                else
                {
                    s = GetTipByOrder(_readyTipIndex += 1, _readyTipList, TipUseRange.tip_ready);
                }
                break;
        }
        return s;
    }

    private string GetRandomTip(List<string> tipList, TipUseRange type)
    {
        int min = 0;
        int max = tipList.Count;
        // Unity's integer Random.Range excludes max, so the index is within the list; an empty
        // list makes the lookup throw.
        int index = Random.Range(min, max);
        switch (type)
        {
            case TipUseRange.tip_loading:
                _loadingTipIndex = index;
                break;
            case TipUseRange.tip_ready:
                _readyTipIndex = index;
                break;
        }
        return tipList[index];
    }

    private string GetTipByOrder(int tipIndex, List<string> tipList, TipUseRange type)
    {
        string s = string.Empty;

        // Only the one-past-end index is wrapped, which is the only value the caller can pass
        // beyond the list.
        if (tipIndex >= tipList.Count)
        {
            tipIndex = 0;
        }

        s = tipList[tipIndex];
        switch (type)
        {
            case TipUseRange.tip_loading:
                _loadingTipIndex = tipIndex;
                break;
            case TipUseRange.tip_ready:
                _readyTipIndex = tipIndex;
                break;
        }
        return s;
    }
    #endregion
}
