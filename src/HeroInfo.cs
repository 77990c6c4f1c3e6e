/*
 * Runs a hero screen: it drifts four background tiles every frame, shows the selected hero's
 * element, recommendation icons, skills, buffs and upgrade costs, and carries out level-up,
 * star-up and purchase actions. A caller passes the selected item to RefreshView, which stores it
 * in _curItem. Every button handler and SetTipVisible then read that item, so RefreshView must run
 * before any of them. Level-up and star-up spend coins and materials, write the hero database,
 * redraw through RefreshViewForUp and broadcast unlock messages. Purchases take currency, record
 * the hero through DoBuyHeroForUnlock or DoBuyHeroForCall and broadcast updateHeroItem. The two
 * MSGCenter handlers registered in Awake only refresh the upgrade hint, and OnDestroy removes
 * them.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene component built on BaseScene&lt;HeroInfo&gt;. It adds no state of its own beyond the
/// serialized view references and the cached values of the current hero.
/// </summary>
public class HeroInfo : BaseScene<HeroInfo>
{
    /// <summary>
    /// Spine skeleton that plays the one-shot upgrade effect. The level-up and star-up handlers
    /// activate it and start its "efect" animation on track 0.
    /// </summary>
    public SkeletonAnimation m_spUpAni;
    /// <summary>
    /// Heart display used when the shown hero is owned. The lock variant below is used otherwise,
    /// and RefreshView passes a different second flag to each.
    /// </summary>
    public LifeHeart m_heroLifeUnlock;
    public LifeHeart m_heroLifeLock;
    public HeroUpBar m_bar;
    public SkillBar m_skillBar;
    public HSInHeroInfo m_heroScroll;
    /// <summary>
    /// Recommendation icons. RefreshView turns on the first m_recommend entries and turns off the
    /// rest, so the list must hold at least as many icons as the largest recommend value.
    /// </summary>
    public List<GameObject> m_goImgList;

    public Text m_tfTalentDes;
    public Text m_tfElementName;
    public Text m_tfElementDes;
    public Text m_tfSkillName1;
    public Text m_tfSkillName2;
    public Text m_tfSNDes1;
    public Text m_tfSNDes2;

    /// <summary>
    /// Two containers for the owned and not-owned layouts. InitView and RefreshView always show
    /// exactly one of them.
    /// </summary>
    public GameObject m_ctUnlockInfo;
    public GameObject m_ctLockInfo;

    /// <summary>
    /// Four background tiles that MoveToRightAndTop moves diagonally each frame and snaps back once
    /// they pass a threshold.
    /// </summary>
    public Transform m_ctBg1;
    public Transform m_ctBg2;
    public Transform m_ctBg3;
    public Transform m_ctBg4;
    public GameObject m_goDesMax;

    /// <summary>
    /// Two hint markers that SetTipVisible always switches together. They are on only when the
    /// owned hero can be upgraded right now with the current coins and materials.
    /// </summary>
    public GameObject m_goTip;
    public GameObject m_goTip2;
    public GameObject m_ctNextCoin;
    public GameObject m_ctNextScore;
    public Text m_tfBuffCoin;
    public Text m_tfBuffScore;
    public Text m_tfNextBuffCoin;
    public Text m_tfNextBuffScore;


    /// <summary>
    /// Currency icon pairs. SetIconVisable treats index 0 as the coin icon and index 1 as the
    /// diamond icon, so each list needs at least two entries.
    /// </summary>
    public List<GameObject> m_iconListForUnlockBuy;
    public List<GameObject> m_iconListForLockBuy;
    public List<GameObject> m_iconListForUnlockDisable;

    public GameObject m_ctHaveHero;
    public GameObject m_ctUnHaveHero;
    public Button m_btUnlockBuy;
    public Button m_btLockBuy;
    public Button m_btUnlockDisable;
    public Button m_btHeroCall;
    public Text m_tfLockCost;
    public Text m_tfUnlockCost;
    public Text m_tfUnlockDisableCost;

    public Text m_tfCost;
    public Text m_tfCost2;
    /// <summary>
    /// Layout switch for the upgrade area. Index 0 is shown for an ordinary level-up, and index 1
    /// is shown when the current level is listed in m_upStarList, which is the star-up case.
    /// </summary>
    public List<GameObject> m_btList;

    public Button m_btUp;
    public Button m_btJinhua;

    /// <summary>
    /// Item last passed to RefreshView. It stays null until then, and every click handler
    /// dereferences it without a check.
    /// </summary>
    private HeroItem _curItem;
    /// <summary>
    /// Skill descriptions and unlock labels cached for the first two non-talent skills.
    /// OnClickBtInfo forwards them to the info panel, so they hold whatever the last RefreshView or
    /// RefreshViewForUp computed.
    /// </summary>
    private string _skill1Des;
    private string _skill2Des;
    private string _unlockName1;
    private string _unlockName2;
    private string _unlockDes1;
    private string _unlockDes2;
    /// <summary>
    /// Per-frame offset for the background tiles on both x and y. It does not depend on the frame
    /// time, so the drift speed follows the frame rate.
    /// </summary>
    private float _speed = 0.04f;
    /// <summary>
    /// Heart count copied from the hero's m_hp each time RefreshView runs.
    /// </summary>
    private int _heratNum;
    /// <summary>
    /// Guard for OnClickBtBack. It is set to false on the first accepted back action so that
    /// repeated presses cannot start a second door animation and scene load.
    /// </summary>
    private bool _canLoadScene = true;
    #region Mono methods

    /// <summary>
    /// Subscribes the two handlers before Start. OnDestroy removes the same delegate instances, and
    /// without that pairing they would stay registered after this scene is destroyed.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("dbChangeByMaterial", HandleBuyMaterial);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("msgBuySuccessful", HandleMsgBuySuccessful);
    }

    /// <summary>
    /// Enables general scrolling but disables mouse scrolling until OnClickForScroll turns it on.
    /// It then builds the initial view and routes the inherited back-key delegate to the
    /// back-button logic.
    /// </summary>
    public override void Start()
    {
        base.Start();
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = false;
        InitView();
        // Assigning _dgtBackKey means a back-key press takes the same path as the back button,
        // including the ownership check and the one-time scene load.
        _dgtBackKey = delegate
        {
            OnClickBtBack();
        };
    }

    /// <summary>
    /// Runs the background drift every frame after the base update.
    /// </summary>
    public override void Update()
    {
        base.Update();
        MoveToRightAndTop();
    }
    #endregion


    #region public methods
    public HeroItem m_curItem { get { return _curItem; } }
    public string m_skill1Des { get { return _skill1Des; } }
    public string m_skill2Des { get { return _skill2Des; } }
    #endregion

    #region private methods
    /// <summary>
    /// Moves all four tiles by (_speed, _speed) in their local space. Tile 1 and tile 3 each act as
    /// a trigger that resets the group to fixed local positions, which makes the motion loop.
    /// </summary>
    void MoveToRightAndTop()
    {
        // Translate uses the object's own space by default. At 0.04 per frame, a tile covers 1
        // unit every 25 frames.
        m_ctBg1.Translate(new Vector3(_speed, _speed, 0));
        m_ctBg2.Translate(new Vector3(_speed, _speed, 0));
        m_ctBg3.Translate(new Vector3(_speed, _speed, 0));
        m_ctBg4.Translate(new Vector3(_speed, _speed, 0));
        // When tile 1 reaches x 1001, it returns to its start position together with tiles 2 and
        // 4. Tile 3 is left where it is, so tiles 1 and 3 restart on separate cycles.
        if (m_ctBg1.localPosition.x >= 1001)
        {
            m_ctBg1.localPosition = new Vector3(-1276, -1353, 0);
            m_ctBg2.localPosition = new Vector3(-146, -1353, 0);
            m_ctBg4.localPosition = new Vector3(-1276, 51, 0);
        }

        // Same reset driven by tile 3. It also moves tiles 2 and 4 back, so whichever of tiles 1
        // and 3 crosses first repositions them.
        if (m_ctBg3.localPosition.x >= 1001)
        {
            m_ctBg3.localPosition = new Vector3(-1276, -1353, 0);
            m_ctBg2.localPosition = new Vector3(-146, -1353, 0);
            m_ctBg4.localPosition = new Vector3(-1276, 51, 0);
        }
    }

    void MoveToTop()
    {

    }

    void MoveToLeft()
    {

    }

    /// <summary>
    /// First paint in Start. It hides the upgrade bar and max-level label, initializes the hero
    /// scroll, and picks the container from whether the current fighting hero is owned. The
    /// detailed fields wait for RefreshView.
    /// </summary>
    void InitView()
    {
        m_bar.gameObject.SetActive(false);
        m_goDesMax.SetActive(false);
        m_heroScroll.InitView();
        // The ownership test uses the player's current fighting hero id, not a selected item,
        // because no item has been passed in yet.
        if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId))
        {
            m_ctUnlockInfo.SetActive(true);
            m_ctLockInfo.SetActive(false);
        }
        else
        {
            m_ctLockInfo.SetActive(true);
            m_ctUnlockInfo.SetActive(false);
        }
    }
    #endregion


    /// <summary>
    /// Redraws every part of the view for one hero. The ownership layout, element text,
    /// recommendation icons, purchase or upgrade buttons, skill slots, current and next buffs,
    /// material bar and tool skill bar are all rebuilt from curItem and the configuration tables.
    /// </summary>
    public void RefreshView(HeroItem curItem)
    {
        // The container choice here uses the hero library. The button choice further down uses
        // whether m_dbHeroInfo is null, so both sources need to agree on ownership.
        if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(curItem.m_heroInfo.m_id))
        {
            m_ctUnlockInfo.SetActive(true);
            m_ctLockInfo.SetActive(false);
            // Hearts are set from the hero's configured hp. The lock display gets true as its
            // second argument and the unlock display gets false.
            _heratNum = curItem.m_heroInfo.m_hp;
            m_heroLifeUnlock.SetHeartVisible(_heratNum, false);
        }
        else
        {
            m_ctLockInfo.SetActive(true);
            m_ctUnlockInfo.SetActive(false);
            _heratNum = curItem.m_heroInfo.m_hp;
            m_heroLifeLock.SetHeartVisible(_heratNum, true);
        }

        // Elements outside the four handled cases leave the label empty, so both element texts are
        // built around an empty name.
        string elementName = string.Empty;
        switch (curItem.m_heroInfo.m_element)
        {
            case Attr.FIRE:
                elementName = "火";
                break;
            case Attr.RAY:
                elementName = "雷";
                break;
            case Attr.WATER:
                elementName = "水";
                break;
            case Attr.WIND:
                elementName = "风";
                break;
        }
        // The element name is combined with fixed spaced text for the title, and the same name is
        // placed into the description sentence.
        m_tfElementName.text = elementName + "   元   素 : ";
        m_tfElementDes.text = "抵御所有" + elementName + "元素障碍物的伤害";
        //推荐度
        int r = curItem.m_heroInfo.m_recommend;
        // Worked case: with m_recommend 3 and five icons, indices 0 to 2 are turned on, num ends
        // at 3, and the second loop turns off indices 3 and 4.
        int num = 0;
        for (int i = 0; i < r; i++)
        {
            m_goImgList[i].SetActive(true);
            num++;
        }
        // Starts where the first loop stopped, so the icons a previous hero lit are cleared.
        for (int j = num; j < m_goImgList.Count; j++)
        {
            m_goImgList[j].SetActive(false);
        }

        //初始化显示基本信息
        _curItem = curItem;
        m_goDesMax.SetActive(false);
        // A null m_dbHeroInfo marks a hero that is not owned, so a purchase layout is built in
        // place of the upgrade layout.
        if (_curItem.m_dbHeroInfo == null)
        {
            // Heroes of the call cost type show only the call button. Both cost containers are
            // hidden, and OnClickBtCall decides how the hero is obtained.
            if (_curItem.m_heroInfo.m_unlockCostType == CallCostType.call)
            {
                m_btHeroCall.gameObject.SetActive(true);
                m_ctHaveHero.gameObject.SetActive(false);
                m_ctUnHaveHero.gameObject.SetActive(false);
            }
            else
            {
                m_btHeroCall.gameObject.SetActive(false);
                m_ctHaveHero.SetActive(false);
                m_ctUnHaveHero.SetActive(true);
                m_tfLockCost.text = _curItem.m_heroInfo.m_lockCostValue.ToString();

                // The lock price is always shown. The unlock price shows on the live buy button
                // only after the player has unlocked the hero, and on the disabled button
                // otherwise.
                if (!BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(_curItem.m_heroInfo.m_id))
                {
                    m_btUnlockBuy.gameObject.SetActive(false);
                    m_btUnlockDisable.gameObject.SetActive(true);
                    SetIconVisable(m_iconListForLockBuy, _curItem.m_heroInfo.m_lockCostType);
                    SetIconVisable(m_iconListForUnlockDisable, _curItem.m_heroInfo.m_unlockCostType);
                    m_tfUnlockDisableCost.text = _curItem.m_heroInfo.m_unlockCostValue.ToString();
                }
                else
                {
                    m_btUnlockDisable.gameObject.SetActive(false);
                    m_btUnlockBuy.gameObject.SetActive(true);

                    SetIconVisable(m_iconListForLockBuy, _curItem.m_heroInfo.m_lockCostType);
                    SetIconVisable(m_iconListForUnlockBuy, _curItem.m_heroInfo.m_unlockCostType);
                    m_tfUnlockCost.text = _curItem.m_heroInfo.m_unlockCostValue.ToString();
                }
            }

        }
        else
        {
            // Owned hero: the upgrade container is shown and both upgrade buttons are made
            // clickable again.
            m_btHeroCall.gameObject.SetActive(false);
            m_ctHaveHero.SetActive(true);
            m_ctUnHaveHero.SetActive(false);
            m_btUp.interactable = true;
            m_btJinhua.interactable = true;
            _curItem = curItem;
            int c = curItem.m_levelUpCost;
            // A level-up cost of -1, or a stored level at or above m_elevel, means the maximum
            // level. The upgrade container and bar are then hidden and the max label is shown, and
            // m_tfCost is left as it was.
            if (c == -1 || (m_curItem.m_dbHeroInfo != null && m_curItem.m_dbHeroInfo.m_heroLevel >= m_curItem.m_heroInfo.m_elevel))
            {
                m_ctHaveHero.SetActive(false);
                m_goDesMax.SetActive(true);
                m_bar.gameObject.SetActive(false);
            }
            else
            {
                m_tfCost.text = c.ToString();
                m_tfCost2.text = m_tfCost.text;
            }

        }


        // Clears the cached descriptions so that a hero with fewer than two non-talent skills does
        // not keep the previous hero's text.
        _skill1Des = string.Empty;
        _skill2Des = string.Empty;
        List<int> skillList = curItem.m_heroInfo.m_skillList;
        List<int> unlockLvList = curItem.m_heroInfo.m_roleUnlockLevelList;

        // The first id in m_skillList is read as the talent whose name fills the talent label. A
        // missing config entry leaves the label unchanged.
        SingleSkillInfo talent = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList[0]);
        if (talent != null)
        {
            m_tfTalentDes.text = talent.m_name;
        }
        int num0 = 0;
        // Walks every skill, skipping missing entries and talent skills. The first two remaining
        // skills fill slots 1 and 2, and any further ones are ignored.
        for (int i = 0; i < skillList.Count; i++)
        {
            SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList[i]);
            if (skillInfo != null && skillInfo.m_type != SkillType.TalentSkill)
            {
                num0++;
                if (num0 == 1)
                {
                    _unlockName1 = skillInfo.m_name;
                    // m_roleUnlockLevelList is indexed in step with m_skillList, so it must be at
                    // least as long as the skill list.
                    _unlockDes1 = "LV." + unlockLvList[i] + "解锁";
                    m_tfSkillName1.text = InsertSpace(_unlockName1) + " : ";
                    m_tfSNDes1.text = skillInfo.m_desc;
                    _skill1Des = skillInfo.m_desc;
                }
                else if (num0 == 2)
                {
                    _unlockName2 = skillInfo.m_name;
                    _unlockDes2 = "LV." + unlockLvList[i] + "解锁";
                    m_tfSkillName2.text = InsertSpace(_unlockName2) + " : ";
                    m_tfSNDes2.text = skillInfo.m_desc;
                    _skill2Des = skillInfo.m_desc;
                }
            }
        }
        // Clears any slot that was not filled. With a single non-talent skill, num0 is 1, so only
        // j = 1 runs and slot 2 is emptied.
        for (int j = num0; j < 2; j++)
        {
            if (j == 0)
            {
                _unlockName1 = string.Empty;
                m_tfSkillName1.text = string.Empty;
                m_tfSNDes1.text = string.Empty;
            }
            else if (j == 1)
            {
                _unlockName2 = string.Empty;
                m_tfSkillName2.text = string.Empty;
                m_tfSNDes2.text = string.Empty;
            }
        }

        //Buff效果
        List<int> skillList2 = curItem.m_heroLevel.m_additionSkillIdList;
        // Both buff labels default to "0". In the list, index 0 fills the coin buff and every
        // later index writes the score buff, so with three ids the score shows the third.
        m_tfBuffCoin.text = "0";
        m_tfBuffScore.text = "0";
        for (int i = 0; i < skillList2.Count; i++)
        {
            SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList2[i]);
            // Only the first effect of each skill is read. A skill id missing from the config
            // gives a null skillInfo, and dereferencing it throws.
            SingleSkillEffectInfo skillEffect = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);
            if (i == 0)
            {
                m_tfBuffCoin.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
            }
            else
            {
                m_tfBuffScore.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
            }
        }

        //下次Buff
        if (_curItem.m_dbHeroInfo != null && _curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel && curItem.m_nextHeroLevel != null)
        {
            // The next-level buffs are shown only for an owned hero below m_elevel that has a next
            // level entry. Otherwise both containers are hidden.
            m_ctNextCoin.SetActive(true);
            m_ctNextScore.SetActive(true);
            List<int> skillList3 = curItem.m_nextHeroLevel.m_additionSkillIdList;
            m_tfNextBuffCoin.text = "0";
            m_tfNextBuffScore.text = "0";
            for (int i = 0; i < skillList3.Count; i++)
            {
                SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList3[i]);
                SingleSkillEffectInfo skillEffect = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);
                if (i == 0)
                {
                    m_tfNextBuffCoin.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
                }
                else
                {
                    m_tfNextBuffScore.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
                }
            }
        }
        else
        {
            m_ctNextCoin.SetActive(false);
            m_ctNextScore.SetActive(false);
        }

        // m_itemList holds the materials needed for the next upgrade, one dictionary per material.
        List<Dictionary<string, int>> itemList = curItem.m_itemList;
        // The material bar and upgrade hint are set up only while the owned hero is below its
        // maximum level.
        if (m_curItem.m_dbHeroInfo != null && m_curItem.m_dbHeroInfo.m_heroLevel < m_curItem.m_heroInfo.m_elevel)
        {
            bool flag = false;
            // If the current level appears in m_upStarList, the star-up layout is used. This
            // layout always shows the bar, even when the material list is empty.
            foreach (int lv in m_curItem.m_heroInfo.m_upStarList)
            {
                if (lv == m_curItem.m_level)
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                m_btList[0].SetActive(false);
                m_btList[1].SetActive(true);
                m_bar.gameObject.SetActive(true);
                // Each dictionary is read as a single item-id-to-count pair. The key is parsed
                // with int.Parse, so a non-numeric key throws FormatException.
                List<HeroUpData> dataList = new List<HeroUpData>();
                foreach (Dictionary<string, int> single in itemList)
                {
                    HeroUpData data = new HeroUpData();
                    foreach (string key in single.Keys)
                    {
                        data.m_itemId = int.Parse(key);
                        data.m_needNum = single[key];
                    }
                    dataList.Add(data);
                }
                m_bar.InitView(dataList);
            }
            else
            {
                m_btList[0].SetActive(true);
                m_btList[1].SetActive(false);
                // On an ordinary level-up, the bar appears only when materials are required. With
                // no materials, the cost in coins is the only condition.
                if (itemList.Count > 0)
                {
                    m_bar.gameObject.SetActive(true);
                    List<HeroUpData> dataList = new List<HeroUpData>();
                    foreach (Dictionary<string, int> single in itemList)
                    {
                        HeroUpData data = new HeroUpData();
                        foreach (string key in single.Keys)
                        {
                            data.m_itemId = int.Parse(key);
                            data.m_needNum = single[key];
                        }
                        dataList.Add(data);
                    }
                    m_bar.InitView(dataList);
                }
                else
                {
                    m_bar.gameObject.SetActive(false);
                }
            }
            // Runs after m_bar.InitView so that m_isEnough reflects the new material list. It also
            // relies on m_tfCost already holding this hero's cost.
            SetTipVisible();
        }

        //专属技能效果
        List<int> precentSkillList = _curItem.m_heroLevel.m_tooleHeightenSkillIdList;
        // The next level's tool skills stay null when there is no next level. SkillBar receives
        // the null and handles it.
        List<int> nextPrecentSkillList = null;
        if (_curItem.m_nextHeroLevel != null)
        {
            nextPrecentSkillList = _curItem.m_nextHeroLevel.m_tooleHeightenSkillIdList;
        }
        m_skillBar.InitView(precentSkillList, nextPrecentSkillList);
    }

    /// <summary>
    /// Runs on "dbChangeByMaterial": reloads the bar's material counts, then re-evaluates the
    /// upgrade hint against them.
    /// </summary>
    void HandleBuyMaterial(object obj)
    {
        m_bar.RefreshView();
        SetTipVisible();
    }

    /// <summary>
    /// Runs on "msgBuySuccessful": re-evaluates the hint, because the coin balance may have
    /// changed.
    /// </summary>
    void HandleMsgBuySuccessful(object obj)
    {
        SetTipVisible();
    }
    /// <summary>
    /// Shows the coin or diamond icon of a pair to match the cost type. Any other type leaves both
    /// icons as they were.
    /// </summary>
    void SetIconVisable(List<GameObject> iconList, CallCostType type)
    {
        switch (type)
        {
            case CallCostType.unlock_coin:
                iconList[0].SetActive(true);
                iconList[1].SetActive(false);
                break;
            case CallCostType.unlock_diamond:
                iconList[0].SetActive(false);
                iconList[1].SetActive(true);
                break;
        }
    }


    /// <summary>
    /// The hint is on only when the owned hero is below max level, the cost in m_tfCost is within
    /// the player's coins, and either no materials are needed or m_bar reports enough of them.
    /// </summary>
    void SetTipVisible()
    {
        bool flag = false;
        if (_curItem.m_dbHeroInfo != null && _curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel)
        {
            // The cost is parsed back from the label text, so the label must hold a plain integer
            // from RefreshView or RefreshViewForUp before this runs.
            int cost = int.Parse(m_tfCost.text);
            if (cost <= BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin)
            {
                if (m_curItem.m_itemList.Count > 0)
                {
                    if (m_bar.m_isEnough)
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                }
            }
        }

        m_goTip.SetActive(flag);
        m_goTip2.SetActive(flag);
    }

    /// <summary>
    /// Lighter redraw after a level-up or star-up. It plays the level-up sound, updates the
    /// scroll's stars and level text, and recomputes cost, materials, cached skill texts, buffs and
    /// tool skills. The skill name and description labels are not rewritten.
    /// </summary>
    void RefreshViewForUp()
    {
        // Sends PLAY_EFFECT with the level-up clip. The true flag is passed to MicData as given.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp, true));
        m_heroScroll.m_starPos.SetStar(_curItem.m_sStar);
        // Level text has the form "LV.current/cap". For example, level 5 with a cap of 20 reads
        // "LV.5/20".
        m_heroScroll.m_tfLevel.text = "LV." + _curItem.m_level + "/" + _curItem.m_elevelByStar;

        m_btUp.interactable = true;
        m_btJinhua.interactable = true;
        // Same max-level test as RefreshView. When the cap is reached, m_tfCost keeps the previous
        // value.
        int c = _curItem.m_levelUpCost;
        if (c == -1 || (m_curItem.m_dbHeroInfo != null && m_curItem.m_dbHeroInfo.m_heroLevel >= m_curItem.m_heroInfo.m_elevel))
        {
            m_goDesMax.SetActive(true);
            m_ctHaveHero.SetActive(false);
        }
        else
        {
            m_tfCost.text = c.ToString();
            m_tfCost2.text = m_tfCost.text;
            // Hides the hints when the new cost exceeds the coin balance. The hints are not
            // switched on here; SetTipVisible below does that.
            if (c > BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin)
            {
                m_goTip.SetActive(false);
                m_goTip2.SetActive(false);
            }
        }

        // Rebuilds the material bar with the same star-up or level-up rule and the same
        // single-pair dictionary parsing as RefreshView.
        List<Dictionary<string, int>> itemList = _curItem.m_itemList;
        if (m_curItem.m_dbHeroInfo.m_heroLevel < m_curItem.m_heroInfo.m_elevel)
        {
            bool flag = false;
            foreach (int lv in m_curItem.m_heroInfo.m_upStarList)
            {
                if (lv == m_curItem.m_level)
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                m_btList[0].SetActive(false);
                m_btList[1].SetActive(true);
                m_bar.gameObject.SetActive(true);
                List<HeroUpData> dataList = new List<HeroUpData>();
                foreach (Dictionary<string, int> single in itemList)
                {
                    HeroUpData data = new HeroUpData();
                    foreach (string key in single.Keys)
                    {
                        data.m_itemId = int.Parse(key);
                        data.m_needNum = single[key];
                    }
                    dataList.Add(data);
                }
                m_bar.InitView(dataList);
            }
            else
            {
                m_btList[0].SetActive(true);
                m_btList[1].SetActive(false);
                if (itemList.Count > 0)
                {
                    m_bar.gameObject.SetActive(true);
                    List<HeroUpData> dataList = new List<HeroUpData>();
                    foreach (Dictionary<string, int> single in itemList)
                    {
                        HeroUpData data = new HeroUpData();
                        foreach (string key in single.Keys)
                        {
                            data.m_itemId = int.Parse(key);
                            data.m_needNum = single[key];
                        }
                        dataList.Add(data);
                    }
                    m_bar.InitView(dataList);
                }
                else
                {
                    m_bar.gameObject.SetActive(false);
                }
            }
            SetTipVisible();
        }

        // Recomputes only the cached skill names, unlock labels and descriptions that
        // OnClickBtInfo reads. The on-screen labels keep what RefreshView wrote.
        _skill1Des = string.Empty;
        _skill2Des = string.Empty;
        List<int> skillList = _curItem.m_heroInfo.m_skillList;
        List<int> unlockLvList = _curItem.m_heroInfo.m_roleUnlockLevelList;
        int num = 0;
        for (int i = 0; i < skillList.Count; i++)
        {
            SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList[i]);
            if (skillInfo != null && skillInfo.m_type != SkillType.TalentSkill)
            {
                num++;
                if (num == 1)
                {
                    _unlockName1 = skillInfo.m_name;
                    _unlockDes1 = "LV." + unlockLvList[i] + "解锁";
                    _skill1Des = skillInfo.m_desc;
                }
                else if (num == 2)
                {
                    _unlockName2 = skillInfo.m_name;
                    _unlockDes2 = "LV." + unlockLvList[i] + "解锁";
                    _skill2Des = skillInfo.m_desc;
                }
            }
        }
        for (int j = num; j < 2; j++)
        {
            if (j == 0)
            {
                _unlockName1 = string.Empty;
            }
            else if (j == 1)
            {
                _unlockDes2 = string.Empty;
            }
        }

        // Current buffs: index 0 fills the coin label, and each later index overwrites the score
        // label.
        List<int> skillList2 = _curItem.m_heroLevel.m_additionSkillIdList;
        m_tfBuffCoin.text = "0";
        m_tfBuffScore.text = "0";
        for (int i = 0; i < skillList2.Count; i++)
        {
            SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList2[i]);
            SingleSkillEffectInfo skillEffect = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);
            if (i == 0)
            {
                m_tfBuffCoin.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
            }
            else
            {
                m_tfBuffScore.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
            }
        }

        // Next-level buffs are shown only while below the cap and when a next level entry exists.
        if (_curItem.m_dbHeroInfo != null && _curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel && _curItem.m_nextHeroLevel != null)
        {
            m_ctNextCoin.SetActive(true);
            m_ctNextScore.SetActive(true);
            List<int> skillList3 = _curItem.m_nextHeroLevel.m_additionSkillIdList;
            m_tfNextBuffCoin.text = "0";
            m_tfNextBuffScore.text = "0";
            for (int i = 0; i < skillList3.Count; i++)
            {
                SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillList3[i]);
                SingleSkillEffectInfo skillEffect = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);
                if (i == 0)
                {
                    m_tfNextBuffCoin.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
                }
                else
                {
                    m_tfNextBuffScore.text = GameTool.GetSkillEffectValue(skillEffect, "value") + "%";
                }
            }
        }
        else
        {
            m_ctNextCoin.SetActive(false);
            m_ctNextScore.SetActive(false);
        }

        //专属技能效果
        List<int> precentSkillList = _curItem.m_heroLevel.m_tooleHeightenSkillIdList;
        // Passes the current and, if present, next tool skill lists to the skill bar.
        List<int> nextPrecentSkillList = null;
        if (_curItem.m_nextHeroLevel != null)
        {
            nextPrecentSkillList = _curItem.m_nextHeroLevel.m_tooleHeightenSkillIdList;
        }
        m_skillBar.InitView(precentSkillList, nextPrecentSkillList);
    }

    /// <summary>
    /// Level-up handler. It needs an owned hero below the cap, enough coins (the guide step 19
    /// skips this check), and enough materials when any are listed. On success it writes the
    /// database, redraws, deducts coins and checks the unlock conditions.
    /// </summary>
    public void OnClickLevelUp()
    {
        // A hero that is not owned has no level to raise, so the click is ignored.
        if (_curItem.m_dbHeroInfo == null)
        {
            return;
        }

        // At or above the cap, the handler falls into an empty else and does nothing.
        if (_curItem.m_dbHeroInfo.m_heroLevel < _curItem.m_heroInfo.m_elevel)
        {
            // The cost is read from the label that the last redraw filled.
            int cost = int.Parse(m_tfCost.text);
            // && binds tighter than ||, so an active guide on step 19 passes this check whatever
            // the coin balance, and otherwise the cost must be within the player's coins.
            if (GuideManager.GetInstance().IsGuideActive() && GuideManager.GetInstance().GetCurStep() == 19 || cost <= BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin)
            {
                // Materials are checked only when the upgrade lists some. An empty list goes
                // straight to the level change.
                if (m_curItem.m_itemList.Count > 0)
                {
                    if (m_bar.m_isEnough)
                    {
                        // Opens the database only if it is not already open, before the bar and
                        // item write through it.
                        if (!BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.m_opening)
                        {
                            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
                        }
                        // The bar writes its material changes before the item is reset, then it is
                        // reset and hidden.
                        m_bar.RefreshDB();
                        _curItem.m_level = 1;
                        SDKManager.GetSDKManager().TDGAAddEvent("英雄升级", "英雄ID", m_curItem.m_heroName, "等级", _curItem.m_level);                     
                        _curItem.ResetView();
                        m_bar.Reset();
                        m_bar.gameObject.SetActive(false);
                    }
                    else
                    {
                        // When materials are short, the handler logs the event, disables
                        // scrolling, hides the hints and opens the shortage panel with the bar's
                        // missing-item list. It returns before any coins are spent.
                        SDKManager.GetSDKManager().TDGAAddEvent("英雄升级时材料不够弹出材料购买", "类型", "弹出");
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
                        m_goTip.SetActive(false);
                        m_goTip2.SetActive(false);
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        dic.Add("list", m_bar.m_tipDataList);
                        dic.Add("tfTop", "角色升级还需要");
                        dic.Add("tfMid", "购买材料一共花费");
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("unEnoughTipPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dic);
                        return;
                    }
                }
                else
                {
                    if (!BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.m_opening)
                    {
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
                    }
                    _curItem.m_level = 1;
                    SDKManager.GetSDKManager().TDGAAddEvent("英雄升级", "英雄ID", m_curItem.m_heroName, "等级", _curItem.m_level);
                    _curItem.ResetView();
                }
                // RefreshViewForUp runs before the coin deduction, so its coin comparisons and
                // SetTipVisible see the balance from before this cost is taken.
                RefreshViewForUp();
                // Coins are deducted only on the success paths. The shortage path returns earlier,
                // and the coin-short path is in the else below.
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin -= cost;
                SDKManager.GetSDKManager().TDGAAddConsumeCoinEvent("角色升级", cost);
                // Fires "unlockHeroByLevel" when the hero tied to level-based unlocking is still
                // locked and this item's level equals that hero's m_unlockValue, parsed as an
                // integer.
                if (!BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByLevel.m_id) && _curItem.m_level == int.Parse(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByLevel.m_unlockValue))
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByLevel", null);
                }
                // Fires "unlockHeroByHeroStar" when the star-unlock hero is still locked and this
                // hero's star count has reached the required number.
                if (!BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByHeroStar.m_id) && _curItem.m_sStar >= BaseAllSceneSingleton<PlayerData>.GetInstance().m_starNumForUnlockByHeroStar)
                {
                    if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroInfo.m_id.ToString()) == -1)
                    {
                        // The list is a "|"-separated string. The id is appended only when its
                        // text is not already found, so the message fires once per hero.
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroInfo.m_id;
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByHeroStar", null);
                    }
                }

                // The skeleton object is activated before the animation is set, with looping off,
                // so the effect plays once.
                m_spUpAni.gameObject.SetActive(true);
                m_spUpAni.state.SetAnimation(0, "efect", false);
            }
            else
            {
                // Not enough coins: the hints are hidden and a fast-buy box opens with the best
                // coin offer from the shop config.
                m_goTip.SetActive(false);
                m_goTip2.SetActive(false);
                SingleShopInfo bestMatch = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
                FastBuyBox.Create("Prefab/shop/", bestMatch, "fastBuyBox");
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Star-up handler. It adds one to m_upStarNum, resets the item and redraws. It always requires
    /// m_bar.m_isEnough, even with no listed materials, and follows the same coin, shortage-panel
    /// and fast-buy paths as OnClickLevelUp.
    /// </summary>
    public void OnClickBtJinHua()
    {
        if (_curItem.m_dbHeroInfo == null)
        {
            return;
        }
        // Like level-up, the cost comes from the m_tfCost label.
        int cost = int.Parse(m_tfCost.text);
        if (cost <= BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin)
        {
            if (m_bar.m_isEnough)
            {
                if (!BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.m_opening)
                {
                    BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
                }
                m_bar.RefreshDB();
                // The star count is raised on the stored hero record before ResetView, so the
                // reset item reflects the new star.
                _curItem.m_dbHeroInfo.m_upStarNum += 1;
                _curItem.m_level = 1;
                _curItem.ResetView();
                m_bar.Reset();
                m_bar.gameObject.SetActive(false);
                RefreshViewForUp();
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin -= cost;
                SDKManager.GetSDKManager().TDGAAddConsumeCoinEvent("角色升星", cost);
                if (_curItem.m_level == int.Parse(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByLevel.m_unlockValue))
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByLevel", null);
                }
                if (!BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByHeroStar.m_id) && _curItem.m_sStar >= BaseAllSceneSingleton<PlayerData>.GetInstance().m_starNumForUnlockByHeroStar)
                {
                    if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroInfo.m_id.ToString()) == -1)
                    {
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroInfo.m_id;
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByHeroStar", null);
                    }
                }

                m_spUpAni.gameObject.SetActive(true);
                m_spUpAni.state.SetAnimation(0, "efect", false);
            }
            else
            {
                SDKManager.GetSDKManager().TDGAAddEvent("英雄升级时材料不够弹出材料购买", "类型", "弹出");
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
                m_goTip.SetActive(false);
                m_goTip2.SetActive(false);
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("list", m_bar.m_tipDataList);
                dic.Add("tfTop", "角色升级还需要");
                dic.Add("tfMid", "购买材料一共花费");
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("unEnoughTipPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dic);
                return;
            }
        }
        else
        {
            m_goTip.SetActive(false);
            m_goTip2.SetActive(false);
            SingleShopInfo bestMatch = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
            FastBuyBox.Create("Prefab/shop/", bestMatch, "fastBuyBox");
        }
    }

    /// <summary>
    /// Disables scrolling and opens the hero info panel. Its data comes from the current item plus
    /// the cached unlock names, unlock labels and descriptions, which reflect the last redraw.
    /// </summary>
    public void OnClickBtInfo()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        HeroInfoData data = new HeroInfoData();
        data.m_heroInfo = _curItem.m_heroInfo;
        data.m_heroLevelInfo = _curItem.m_heroLevel;
        // The talent text is read back from the label that RefreshView set.
        data.m_talentDes = m_tfTalentDes.text;
        data.m_unlock_1 = _unlockName1;
        data.m_unlockDes_1 = _unlockDes1;
        data.m_skill1Des = m_skill1Des;
        data.m_skill2Des = m_skill2Des;
        data.m_unlock_2 = _unlockName2;
        data.m_unlockDes_2 = _unlockDes2;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroInfoPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, data);
    }
    /// <summary>
    /// Buys the hero at its lock price in diamonds, which grants it at its configured maximum level
    /// and star. If diamonds are short, it opens the best diamond offer.
    /// </summary>
    public void OnClickBtLockBuy()
    {
        // Diamonds are deducted before DoBuyHeroForCall records the hero, so the balance is
        // reduced by the time the get panel opens.
        if (GameTool.IsDiamondEnough(_curItem.m_heroInfo.m_lockCostValue))
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _curItem.m_heroInfo.m_lockCostValue;
            DoBuyHeroForCall();
        }
        else
        {
            SingleShopInfo bestMatch = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            FastBuyBox.Create("Prefab/shop/", bestMatch, "fastBuyBox");
        }
    }

    /// <summary>
    /// Call-type heroes are obtained elsewhere. The gift type opens the configured gift box, and
    /// the other two types close the door and load a battle scene. Other types open the call panel,
    /// which buys the hero outright.
    /// </summary>
    public void OnClickBtCall()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        switch (_curItem.m_heroInfo.m_unlockType)
        {
            case HeroUnlockType.unlock_gift:
                // For gift unlocks, m_unlockCostValue is used as the gift id in the gift table.
                SingleGiftInfo giftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_curItem.m_heroInfo.m_unlockCostValue);
                // The flag is set on the config object returned by the lookup before that object
                // is broadcast with "openGiftBox".
                giftInfo.m_isHidePrePanel = false;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", giftInfo);
                break;
            case HeroUnlockType.unlock_heroClips:
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate
                {
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower");
                }, 0);
                break;
            case HeroUnlockType.unlock_beatBoss:
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate
                {
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss");
                }, 0);
                break;
            default:
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroCallPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, _curItem);
                break;
        }
    }

    /// <summary>
    /// Pays the unlock price in coins or diamonds, depending on m_unlockCostType, then records the
    /// hero at level 1. If the balance is short, it opens the matching fast-buy offer. Other cost
    /// types only disable scrolling.
    /// </summary>
    public void OnClickBtUnlockBuy()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        int cost = _curItem.m_heroInfo.m_unlockCostValue;
        // The same cost value is checked against coins or diamonds, depending on the type.
        switch (_curItem.m_heroInfo.m_unlockCostType)
        {
            case CallCostType.unlock_coin:
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin >= cost)
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin -= cost;
                    DoBuyHeroForUnlock();
                }
                else
                {
                    SingleShopInfo bestMatch = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
                    FastBuyBox.Create("Prefab/shop/", bestMatch, "fastBuyBox");
                }
                break;
            case CallCostType.unlock_diamond:
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= cost)
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= cost;
                    DoBuyHeroForUnlock();
                }
                else
                {
                    SingleShopInfo bestMatch = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                    FastBuyBox.Create("Prefab/shop/", bestMatch, "fastBuyBox");
                }
                break;
        }
    }

    /// <summary>
    /// Records an unlocked hero. It shows the get panel with the current level and star, stores the
    /// hero at level 1 with 0 as the third value, and makes it the fighting hero. It then checks
    /// the star unlock and broadcasts "updateHeroItem".
    /// </summary>
    void DoBuyHeroForUnlock()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("hero", _curItem.m_heroInfo);
        dic.Add("sLevel", _curItem.m_level);
        dic.Add("sStar", _curItem.m_heroLevel.m_star);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroGetPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dic);

        // The database is opened and closed around this single insert.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(_curItem.m_heroInfo.m_id, 1, 0);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId = _curItem.m_heroInfo.m_id;

        // The star check here uses the level config's star and id, not the item's m_sStar as the
        // upgrade handlers do.
        if (!BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByHeroStar.m_id) && _curItem.m_heroLevel.m_star >= BaseAllSceneSingleton<PlayerData>.GetInstance().m_starNumForUnlockByHeroStar)
        {
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroLevel.m_id.ToString()) == -1)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroLevel.m_id;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByHeroStar", null);
            }
        }
        // Broadcast last, after the database write and the fighting-hero change, so listeners read
        // the new state.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateHeroItem", null);
    }

    /// <summary>
    /// Records a hero bought outright. It shows the get panel and stores the hero at its configured
    /// maximum level with 2 as the third value. It also marks the hero as unlocked in PlayerData
    /// before making it the fighting hero.
    /// </summary>
    void DoBuyHeroForCall()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("hero", _curItem.m_heroInfo);
        dic.Add("sLevel", _curItem.m_heroInfo.m_elevel);
        dic.Add("sStar", _curItem.m_heroInfo.m_estar);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("heroGetPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dic);

        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        // The hero is stored at m_elevel, so later level-up clicks find it already at the cap.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(_curItem.m_heroInfo.m_id, _curItem.m_heroInfo.m_elevel, 2);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        // DoBuyHeroForUnlock does not set this, because the unlock path requires IsHeroUnlock to
        // be true already.
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetHeroIsUnlock(_curItem.m_heroInfo.m_id, true);
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId = _curItem.m_heroInfo.m_id;

        if (!BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByHeroStar.m_id) && _curItem.m_heroLevel.m_star >= BaseAllSceneSingleton<PlayerData>.GetInstance().m_starNumForUnlockByHeroStar)
        {
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList.IndexOf(_curItem.m_heroLevel.m_id.ToString()) == -1)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList += "|" + _curItem.m_heroLevel.m_id;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByHeroStar", null);
            }
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateHeroItem", null);
    }

    /// <summary>
    /// Leaves the screen. From SelectLevel it refuses to leave while the fighting hero is not
    /// owned. Otherwise it closes the door once and loads the root scene, or Main when the root is
    /// "test".
    /// </summary>
    public void OnClickBtBack()
    {
        // The ownership check runs first, so a refused attempt leaves scrolling and _canLoadScene
        // unchanged.
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene == "SelectLevel")
        {
            bool isOwnHero = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
            if (!isOwnHero)
            {
                MsgBox.Create("出战英雄还未拥有,请立即召唤", 45, MsgBtType.bt_sure);
                return;
            }
        }
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        // Only the first accepted press starts the transition, and later presses just disable
        // scrolling again.
        if (_canLoadScene)
        {
            _canLoadScene = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", delegate
            {
                // The scene load runs in the door's completion callback, after the close
                // animation.
                if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene == "test")
                {
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
                }
                else
                { 
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene);
                }
            }, 0);
        }
    }

    /// <summary>
    /// Turns on the mouse scrolling that Start disabled.
    /// </summary>
    public void OnClickForScroll()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = true;
    }

    /// <summary>
    /// Spaces out a name for the skill labels. Three characters get three spaces between each, four
    /// characters get one space, and any other length returns an empty string.
    /// </summary>
    string InsertSpace(string str)
    {
        string strTemp = string.Empty;
        char[] chars = str.ToCharArray();
        int l = chars.Length;
        // Example: "ABC" becomes "A   B   C", and "ABCD" becomes "A B C D". No separator follows
        // the last character because of the i < l - 1 check.
        if (l == 3)
        {
            for (int i = 0; i < l; i++)
            {
                char c = chars[i];
                strTemp += c;
                if (i < l - 1)
                {
                    strTemp += "   ";
                }
            }
        }
        else if (l == 4)
        {
            for (int i = 0; i < l; i++)
            {
                char c = chars[i];
                strTemp += c;
                if (i < l - 1)
                {
                    strTemp += " ";
                }
            }
        }
        // For lengths other than 3 and 4, strTemp is still empty here, so the skill label shows
        // only " : ".
        return strTemp;
    }

    #region delegate
    #endregion

    #region multithreading
    #endregion

    #region server request

    #endregion


    #region protocol method

    #endregion

    #region mono methods
    /// <summary>
    /// Removes the two handlers registered in Awake, using the same method groups so that MSGCenter
    /// matches them.
    /// </summary>
    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("dbChangeByMaterial", HandleBuyMaterial);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("msgBuySuccessful", HandleMsgBuySuccessful);
    }
    #endregion
}
