/*
 * One tool row on the fight-ready screen. InitView turns the store entry into its tool config and
 * database record, shows coin or diamond art, name, description and icon, and on the last row
 * either opens the door or clears m_openReadyForModel. RefreshView shows the owned count and the
 * price for the next purchase. OnClickBtBuy charges coins or diamonds, updates the record and view
 * and plays effects; buying item 500001 or 500026 also rolls a weighted random buff tool or hired
 * hero. Item 500001 also listens for updateFightReadyPanel and stops listening in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ReadyBar : BaseItemBar
{
    public SkeletonAnimation m_spAni;
    public SkeletonAnimation m_spGrid;
    public List<GameObject> m_bgList;
    public Sprite m_spGreen;
    public GameObject m_goNum;
    public GameObject m_goBuf;
    public GameObject m_goUse;
    public GameObject m_goBuy;
    public GameObject m_goCoin;
    public GameObject m_goDiamond;
    public Transform m_ctIcon;
    public Text m_tfNum;
    public Text m_tfname;
    public Text m_tfDes;
    public Text m_tfPrice;
    public Text m_tfBuff;
    public Text m_tfBuff2;
    /// <summary>
    /// Store entry given to InitView; its m_id picks the special paths for 500001 and 500026.
    /// </summary>
    SingleToolStoreInfo _storeInfo;
    /// <summary>
    /// Tool config looked up by the store id; supplies cost type, cost list, name, description and
    /// icon.
    /// </summary>
    SingleToolInfo _info;
    /// <summary>
    /// Saved record for this tool; RefreshView reads it and RefreshDB changes its fields directly,
    /// so a record must exist for the tool.
    /// </summary>
    DBSingleTool _dbInfo;
    private int _curNum;
    private int _curPrice;
    /// <summary>
    /// Result of the latest GetBufToolInfo roll; it is kept between rolls, so an empty buff list
    /// returns the previous pick, or null before any pick.
    /// </summary>
    SingleToolStoreInfo _bufTool;
    void Awake()
    {
        // m_goUse starts hidden and nothing else in this class shows it.
        m_goUse.SetActive(false);
    }
    /// <summary>
    /// 刷新界面,isLast参数解决生成时序问题
    /// </summary>
    /// <param name="info"></param>
    public void InitView(SingleToolStoreInfo info, bool isLast = false)
    {
        // The second buff caption is cleared here; only the special-item paths fill it.
        m_tfBuff2.text = string.Empty;
        _storeInfo = info;
        _info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(_storeInfo.m_id);

        // The database record is looked up by the config tool id, not by the store entry.
        _dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.GetInfoByToolId(_info.m_id);
        // Any cost type other than coin is shown, and later charged, as diamonds.
        if (_info.m_costType == costType.coin)
        {
            m_goCoin.SetActive(true);
            m_goDiamond.SetActive(false);
        }
        else
        {
            m_goCoin.SetActive(false);
            m_goDiamond.SetActive(true);
        }
        m_tfDes.text = _info.m_des;
        m_tfname.text = _info.m_name;

        //建国道具特殊显示
        if (_storeInfo.m_id == 500001)
        {
            // Only item 500001 subscribes, matching the unsubscribe in OnDestroy. It also gets the
            // green buy button, the second background and no count, and InitBuf rolls its buff
            // immediately if any are owned.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateFightReadyPanel", HandleUpdateEvent);
            m_tfDes.color = Color.black;
            m_goNum.SetActive(false);
            m_goBuy.GetComponent<Image>().sprite = m_spGreen;
            m_bgList[0].gameObject.SetActive(false);
            m_bgList[1].gameObject.SetActive(true);
            InitBuf();
        }
        LoadRequest request = GameTool.GetLoadRequest(_info.m_icon, "Prefab/skill/" + _info.m_icon);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(request, m_ctIcon, () =>
        {
        }, 1f);
        // Only the row marked isLast acts here. Normally it opens the door after 0.05 s; when
        // m_openReadyForModel is set it only clears the flag, so the door opening is skipped once.
        if(isLast && !BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel)
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,"open", null, 0.05f);
        else if (isLast && BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = false;
        }
        // RefreshView depends on _info and _dbInfo having been set above.
        RefreshView();
    }
    /// <summary>
    /// 刷新数量和价钱
    /// </summary>
    void RefreshView()
    {
        // Counts above 9 get a plus sign: 12 shows x12+, 7 shows x7.
        if (_dbInfo.m_num > 9)
        {
            m_tfNum.text = "x" + _dbInfo.m_num + "+";

        }
        else
        {
            m_tfNum.text = "x" + _dbInfo.m_num;
        }
        // _curNum is what the guide check in OnClickBtBuy uses to block a second purchase at step
        // 21.
        _curNum = _dbInfo.m_num;

        // Example with costs 10, 20, 50: buyTimes 1 costs 20, while buyTimes 3 or more uses the
        // last entry and costs 50.
        List<int> v_list = _info.m_costValueList;
        //超过最大次数后默认显示最大次数的价格
        if (_dbInfo.m_buyTimes < v_list.Count)
        {
            _curPrice = v_list[_dbInfo.m_buyTimes];
            m_tfPrice.text = _curPrice.ToString();
        }
        else
        {
            _curPrice = v_list[v_list.Count - 1];
            m_tfPrice.text = _curPrice.ToString();
        }
    }
    /// <summary>
    /// 购入道具
    /// </summary>
    public void OnClickBtBuy()
    {
        if (_info.m_costType == costType.coin)
        {
            // Because && binds tighter than ||, guide step 21 skips the coin check and the
            // purchase goes through even with too few coins; in every other case the price must
            // not exceed the balance.
            if (GuideManager.GetInstance().IsGuideActive() && GuideManager.GetInstance().GetCurStep() == 21 || _curPrice <= BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin)
            {
                //战斗开始指引的最后一步不能重复购买
                if (_curNum >= 1 && GuideManager.GetInstance().IsGuideActive() && GuideManager.GetInstance().GetCurStep() == 21)
                {
                    return;
                }
                SDKManager.GetSDKManager().TDGAAddEvent("进入关卡时购买道具", "道具ID", _info.m_name,
                   "关卡ID", BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName);
                //扣费
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin -= _curPrice;
                // RefreshDB raises buyTimes before RefreshView runs, so the price shown moves on
                // to the next purchase.
                RefreshDB();
                RefreshView();
                // Every item except 500001 plays the pickup sound and the grid effect; 500001
                // plays its own animation below.
                if (_storeInfo.m_id != 500001)
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));

                    m_spGrid.gameObject.SetActive(true);
                    m_spGrid.state.SetAnimation(0, "effect", false);

                }
                if (_storeInfo.m_id == 500001)
                {
                    m_spAni.gameObject.SetActive(true);
                    m_spAni.state.SetAnimation(0, "effect", false);
                    m_goBuf.SetActive(true);
                    // At guide step 24 the hired hero is always id 100005 rather than a random
                    // pick.
                    if (GuideManager.GetInstance().IsGuideActive() && GuideManager.GetInstance().GetCurStep() == 24)
                    {
                        SetTempHero(100005);
                        m_tfBuff.text = "雇佣爱斗罗助战";
                        m_tfBuff2.text = "  [" + m_tfBuff.text + "]";
                    }
                    else
                    {
                        // Weighted roll over the buff tools. Rolling 500026 hires a random hero
                        // and sets m_bufId to -1; any other tool stores its own id in m_bufId.
                        SingleToolStoreInfo v_randomToolInfo = GetBufToolInfo();
                        if (v_randomToolInfo.m_id == 500026)
                        {
                            int v_heroId = GetTempHeroId();
                            SetTempHero(v_heroId);
                            string v_name = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(v_heroId).m_name;
                            m_tfBuff.text = "雇佣" + v_name + "助战";
                            m_tfBuff2.text = "  [" + m_tfBuff.text + "]";
                            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.m_bufId = -1;
                        }
                        else
                        {
                            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.m_bufId = v_randomToolInfo.m_id;
                            m_tfBuff.text = v_randomToolInfo.m_name;
                            m_tfBuff2.text = "  [" + m_tfBuff.text + "]";
                        }
                    }

                }
                else if (_storeInfo.m_id == 500026)
                {
                    // Buying 500026 directly always hires a random hero; this path leaves m_bufId
                    // alone and does not write the second caption.
                    int v_heroId = GetTempHeroId();
                    SetTempHero(v_heroId);
                    string v_name = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(v_heroId).m_name;
                    m_tfBuff.text = "雇佣" + v_name + "助战";
                    m_goBuf.SetActive(true);
                }
            }
            else
            {
                // With too few coins, a quick-buy box opens for the best coin offer.
                SingleShopInfo v_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
                FastBuyBox.Create("Prefab/shop/", v_info, "fastBuyBox");
            }
        }
        else
        {
            // The diamond path has no guide-step exceptions and logs a diamond consume event
            // instead of the level-purchase event.
            if (_curPrice <= BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _curPrice;
                SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("购买道具", _curPrice);
                RefreshDB();
                RefreshView();
                if (_storeInfo.m_id != 500001)
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
                    m_spGrid.gameObject.SetActive(true);
                    m_spGrid.state.SetAnimation(0, "effect", false);
                }
                if (_storeInfo.m_id == 500001)
                {
                    m_goBuf.SetActive(true);
                    // Same buff roll as the coin path, but without the guide-step-24 case and
                    // without the 500001 animation.
                    SingleToolStoreInfo v_tool = GetBufToolInfo();
                    if (v_tool.m_id == 500026)
                    {
                        int v_heroId = GetTempHeroId();
                        SetTempHero(v_heroId);
                        string v_name = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(v_heroId).m_name;
                        m_tfBuff.text = "雇佣" + v_name + "助战";
                        m_tfBuff2.text = "  [" + m_tfBuff.text + "]";
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.m_bufId = -1;
                    }
                    else
                    {
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.m_bufId = v_tool.m_id;
                        m_tfBuff.text = v_tool.m_name;
                        m_tfBuff2.text = "  [" + m_tfBuff.text + "]";
                    }
                }
                else if(_storeInfo.m_id == 500026)
                {
                    int v_heroId = GetTempHeroId();
                    SetTempHero(v_heroId);
                    string v_name = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(v_heroId).m_name;
                    m_tfBuff.text = "雇佣" + v_name + "助战";
                    m_goBuf.SetActive(true);
                }
            }
            else
            {
                // With too few diamonds, a quick-buy box opens for the best diamond offer.
                SingleShopInfo v_info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                FastBuyBox.Create("Prefab/shop/", v_info, "fastBuyBox");
            }
        }
    }
    /// <summary>
    /// 增加玩家的对应战斗道具
    /// </summary>
    void RefreshDB()
    {
        int v_id = _info.m_id;
        // Between OpenDB and CloseDB the record's fields are set directly: tools other than 500001
        // are set to exactly one owned, 500001 keeps its count, and every tool records one more
        // purchase.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        //道具库中一种道具只有一条信息,使用一个,就添加一个(修改，不再累加)
        if (_info.m_id != 500001)
            _dbInfo.m_num = 1;

        _dbInfo.m_buyTimes++;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }
    /// <summary>
    /// 随机获取中buff道具
    /// </summary>
    /// <returns></returns>
    SingleToolStoreInfo GetBufToolInfo()
    {
        // Weighted pick: the ratios are summed and a number from 1 to the total is drawn; the
        // first entry whose running sum reaches that number wins. With ratios 3, 1, 6 (total 10),
        // draws 1 to 3 pick the first, 4 picks the second, and 5 to 10 pick the third.
        List<SingleToolStoreInfo> v_list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.buff);
        int v_totalRatio = 0;
        foreach (SingleToolStoreInfo v_info in v_list)
        {
            v_totalRatio += v_info.m_ratio;
        }
        int v_needRatio = UnityEngine.Random.Range(1, v_totalRatio + 1);
        int v_curTempId = 0;
        foreach (SingleToolStoreInfo v_info in v_list)
        {
            v_curTempId += v_info.m_ratio;
            if (v_needRatio <= v_curTempId)
            {
                _bufTool = v_info;
                break;
            }
        }
        return _bufTool;
    }
    /// <summary>
    /// 初始化购入帮助道具
    /// </summary>
    void InitBuf()
    {
        // If any are owned, a buff is rolled each time the screen opens, so reopening may pick a
        // different one. A rolled hero returns early without touching m_bufId. If none are owned,
        // the buff display stays hidden.
        if (_dbInfo.m_num > 0)
        {
            m_goBuf.SetActive(true);
            SingleToolStoreInfo v_tool = GetBufToolInfo();
            if (v_tool.m_id == 500026)
            {
                int v_heroId = GetTempHeroId();
                SetTempHero(v_heroId);
                string v_name = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(v_heroId).m_name;
                m_tfBuff.text = "雇佣" + v_name + "助战";
                m_tfBuff2.text = "  [" + m_tfBuff.text + "]";
                return;
            }

            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.m_bufId = v_tool.m_id;
            m_tfBuff.text = v_tool.m_name;
            m_tfBuff2.text = "  [" + m_tfBuff.text + "]";
        }
        else
            m_goBuf.SetActive(false);
    }
    /// <summary>
    /// 刷新当前临时佣兵
    /// </summary>
    /// <param name="heroId"></param>
    void SetTempHero(int heroId)
    {
        // The hired hero's level comes from its own config, but its weapon comes from the player's
        // current fighting hero, whose record must exist.
        SingleHeroInfo v_heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(heroId);
        DBSingleHero v_hero = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
        DBSingleWeapon v_weapon = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(v_hero.m_wearWeaponId);
        //因为临时佣兵使用的都是自身的武器
        int v_level = v_heroInfo.m_elevel;
        // With no equipped weapon, both the weapon id and the weapon level are -1.
        int v_weaponId = v_weapon == null ? -1 : v_weapon.m_weaponId;
        int v_weaponLevel = v_weaponId == -1 ? -1 : v_weapon.m_level;
        FightHeroData v_heroData = new FightHeroData(heroId, v_level, v_weaponId, v_weaponLevel);
        // Both PlayerData fields are overwritten, so a later roll replaces any earlier hired hero.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_useTempHero = true;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_FightHeroData = v_heroData;

    }
    /// <summary>
    /// 获取随机雇佣兵
    /// </summary>
    /// <returns></returns>
    int GetTempHeroId()
    {
        // Same weighted draw as GetBufToolInfo, run over the hero list; it returns 0 when the list
        // is empty or every ratio is zero.
        int v_heroId = 0;
        List<SingleBelssHeroInfo> v_list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBelssHeroInfo.m_singleInfoList;
        int v_totalRatio = 0;
        foreach (SingleBelssHeroInfo v_info in v_list)
        {
            v_totalRatio += v_info.m_ratio;
        }
        int v_needRatio = UnityEngine.Random.Range(1, v_totalRatio + 1);
        int v_curTempId = 0;
        foreach (SingleBelssHeroInfo v_info in v_list)
        {
            v_curTempId += v_info.m_ratio;
            if (v_needRatio <= v_curTempId)
            {
                v_heroId = v_info.m_id;
                break;
            }
        }
        return v_heroId;
    }
    /// <summary>
    /// Refreshes count and price when the ready panel broadcasts an update; only 500001 rows are
    /// subscribed.
    /// </summary>
    private void HandleUpdateEvent(object obj)
    {
        RefreshView();
    }
    private void OnDestroy()
    {
        // Matches the subscription InitView makes for item 500001 only.
        if (_storeInfo.m_id == 500001)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateFightReadyPanel", HandleUpdateEvent);
        }
    }
}
