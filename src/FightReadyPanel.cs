/*
 * Runs the pre-battle screen: ShowUI reads its argument dictionary according to
 * SceneMgr.m_nextScene, and InitView then fills either the level layout (a recommended weapon
 * card) or the endless layout (best records), plus the list of tool bars. The start button checks
 * and deducts stamina, moves the heart, plays its Spine effect, and on that animation's completion
 * sets PlayerData.m_curBattleModel and loads the battle scene. The quick-equip button charges
 * diamonds, writes the recommended weapon to the database and equips it on the current hero before
 * loading. When stamina runs short, the start button registers HandleBuySuccessful for
 * "msgBuySuccessful", which replays the start or quick-equip logic chosen by _isGoFromStart;
 * OnDestroy removes that listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Pre-battle panel; the mode is read from SceneMgr.m_nextScene ("Main", "SelectLevel",
/// "BattleBoss", "BattleLimit" or "BattlePower"), and every start path spends _costPower stamina before loading
/// the "test" scene.
/// </summary>
public class FightReadyPanel : BasePanel
{
    /// <summary>
    /// Receives _infoList at the end of InitView and builds one bar per entry, in both layouts.
    /// </summary>
    public RBContent m_barContent;
    /// <summary>
    /// Its "effect" animation runs once the heart move tween ends, and its Complete event is what
    /// starts the battle.
    /// </summary>
    public SkeletonAnimation m_spHeart;
    /// <summary>
    /// Moved to a fixed local position and faded out when the start button succeeds.
    /// </summary>
    public Transform m_goHeart;
    public StarPos m_starPos;
    /// <summary>
    /// Hidden in Awake and shown together with the heart when a start succeeds.
    /// </summary>
    public GameObject m_maskSelf;
    public GameObject m_ctEndless;
    public GameObject m_ctLevel;
    public Transform m_ctWeapon;
    public Text m_tfTip;
    public Text m_tfName;
    public Text mtfDes;
    public Text m_tfScore;
    public Text m_tfCirt;
    public Text m_tfName1;
    public Text m_tfName2;
    public Text m_tfValue1;
    public Text m_tfValue2;
    public Text m_tfPrice;
    public Text m_tfBuf;
    public Text m_tfBestScore;
    public Text m_tfRanking;
    public Text m_tfBestDis;
    public Text m_tfPower;

    #region 共有变量

    /// <summary>
    /// Its first entry's m_type picks the layout in InitView, so the list must hold at least one
    /// item; an empty list makes the [0] index throw.
    /// </summary>
    private List<SingleToolStoreInfo> _infoList;
    /// <summary>
    /// Set only in "SelectLevel" mode; every read of it sits behind a "SelectLevel" check or in
    /// StartFightForLevel, which only that mode calls.
    /// </summary>
    private PointData _pointData;
    /// <summary>
    /// Set only in the level layout; the quick-equip paths read its price, cost type, weapon id and
    /// level.
    /// </summary>
    private SingleRWStoreInfo _rwInfo;
    /// <summary>
    /// Static weapon data for _rwInfo; supplies the description, star counts, resource id and the
    /// star value stored with a bought weapon.
    /// </summary>
    private SingleWeaponInfo _wInfo;

    /// <summary>
    /// Subtracted from PlayerData.m_power by each path that actually starts a battle.
    /// </summary>
    private int _costPower;         //花费的体力

    #endregion

    //是否从开始游戏而来
    private bool _isGoFromStart = true;

    #region 特殊变量

    //在心跳动画的时候需要这个
    private bool _playingAni;

    #region 变换提示语

    //提示语时间计数器
    private float _tipTimer;
    //提示语时长
    private float _duration = 4f;


    #endregion

    #endregion

    #region Mono

    /// <summary>
    /// Both content roots start hidden so that InitView enables exactly one of them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_maskSelf.SetActive(false);

        m_ctEndless.SetActive(false);
        m_ctLevel.SetActive(false);
    }

    /// <summary>
    /// The timer counts real frame time and swaps the tip every _duration seconds, e.g. about every
    /// 240 frames at 60 fps; resetting it to zero drops any overshoot.
    /// </summary>
    public override void Update()
    {
        base.Update();
        _tipTimer += Time.deltaTime;
        if (_tipTimer >= _duration)
        {
            DisplayTip();
            _tipTimer = 0f;
        }
    }

    #endregion

    #region 父类方法

    /// <summary>
    /// 显示本面板时做的操作
    /// </summary>
    public override void ShowUI()
    {
        #region 初始化通用数据

        base.ShowUI();
        // The expected keys depend on the mode: "SelectLevel" needs "pointData", and every other
        // mode needs "list" and "power". A missing key throws, and "power" must be a boxed int for
        // the cast to succeed.
        Dictionary<string, object> args = _data as Dictionary<string, object>;
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
        {
            _pointData = args["pointData"] as PointData;
            _infoList = _pointData.m_toolStoreList;
            // In level mode, the stamina cost comes from the point data instead of the arguments.
            _costPower = _pointData.m_power;
        }
        else
        {
            _infoList = args["list"] as List<SingleToolStoreInfo>;
            _costPower = (int)args["power"];
        }

        // Runs after the fields above are set, because the layout choice and the stamina text read
        // _infoList and _costPower.
        InitView();

        // Routes the base panel's back-key delegate to the same close logic as the close button.
        _dgtBackKey = OnClickBtBack;

        #endregion
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitView()
    {
        //统计关卡ID，进入次数
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
        {
            // Records an event keyed by the level id, which is derived from the name of the point
            // the player last clicked.
            SDKManager.GetSDKManager().TDGAAddEvent("进入关卡及次数", "关卡ID", GameTool.GetLevelIdByName(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName.ToString()));
        }

        //展示提示语
        DisplayTip();

        // Clears the temp-hero cache flag on every open; StartFightForLevel and the quick-equip
        // button set it again when a restricted level forces a hero.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_isCacheTempHero = false;
        //关闭关卡信息页面打开临时英雄标志
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForLevel = false;
        // Any type other than endless gets the level layout with the recommended weapon; endless
        // shows the player's best records instead.
        if (_infoList[0].m_type != useRangeType.endless)
        {
            m_ctLevel.SetActive(true);
            // Chain of config lookups: the store entry for the level range, then its weapon level
            // row, then the weapon, its skill, and that skill's first effect. A skill with no
            // effects makes the [0] index throw.
            _rwInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libRWStoreInfo.GetInfoByUseRange(useRangeType.level);
            SingleWeaponLevelInfo curWeaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(_rwInfo.m_weaponId, _rwInfo.m_level);
            _wInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_rwInfo.m_weaponId);
            int weaponSkillId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_wInfo.m_id).m_skillId;
            SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(_wInfo.m_skillId);
            SingleSkillEffectInfo effectInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);                                                             //技能效果

            // Builds a text such as "Blade LV.3/5" from the store name, the store level and the
            // weapon's m_eLevel.
            m_tfName.text = _rwInfo.m_name + " LV." + _rwInfo.m_level + "/" + _wInfo.m_eLevel;
            mtfDes.text = _wInfo.m_des;
            // Rounds to two decimals before appending the percent sign, e.g. 12.3456 shows as
            // "12.35%".
            m_tfScore.text = Math.Round(curWeaponInfo.m_scrBuff, 2) + "%";
            m_tfCirt.text = Math.Round(curWeaponInfo.m_criRatio, 2) + "%";
            m_tfPrice.text = _rwInfo.m_price.ToString();
            m_tfPower.text = _costPower.ToString();
            // GetSkillEffectValue returns a string, and an empty string is taken to mean the
            // effect has no such value.
            string bulletNum = GameTool.GetSkillEffectValue(effectInfo, "bulletNum"); //独属子弹个数
            string bulletAtcTakt = GameTool.GetSkillEffectValue(effectInfo, "bulletAtcTakt");
            // An effect time of -1 is treated as having no duration and is never shown.
            string sktime = effectInfo.m_time.ToString(); //持续时间  
            // Fills two label/value slots in priority order: bullet count, then interval, then
            // duration. For example, an effect with no bullet count, an interval of "0.5" and a
            // time of 5 puts the interval in slot 1 and "5" in slot 2. Slots left unfilled keep
            // whatever text they already had.
            if (bulletNum != string.Empty)
            { 
                // The count label depends on the skill element; fire and water get their own
                // wording, and every other element uses the generic bullet label.
                switch (skillInfo.m_element)
                {
                    case Attr.FIRE:
                        m_tfName1.text = "火球个数";
                        break;
                    case Attr.WATER:
                        m_tfName1.text = "冰锥个数";
                        break;
                    default:
                        m_tfName1.text = "子弹个数";
                        break;
                }
                m_tfValue1.text = bulletNum;
                
                if (bulletAtcTakt != string.Empty)
                {
                    m_tfName2.text = "间隔时间";
                    m_tfValue2.text = bulletAtcTakt;
                }
                else if (sktime != "-1")
                {
                    m_tfName2.text = "持续时间";
                    m_tfValue2.text = sktime;
                }
                
            }
            else if (bulletAtcTakt != string.Empty)
            {
                m_tfName1.text = "间隔时间";
                m_tfValue1.text = bulletAtcTakt;
                if (sktime != "-1")
                {
                    m_tfName2.text = "持续时间";
                    m_tfValue2.text = sktime;
                }
            }
            else if (sktime != "-1")
            {
                m_tfName1.text = "持续时间";
                m_tfValue1.text = sktime;
            }
            m_starPos.SetNoStar(_wInfo.m_eStar, 16f, true);
            m_starPos.SetStar(_wInfo.m_sStar);

            // The icon prefab is loaded from "Prefab/weapon/" plus the weapon's resource id and
            // placed under m_ctWeapon.
            LoadRequest lr = new LoadRequest(_wInfo.m_resId, "Prefab/weapon/" + _wInfo.m_resId);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr, m_ctWeapon);
        }
        else
        {
            m_tfBestScore.text = BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless.ToString();
            // The cast to int drops the fraction of the stored best distance, e.g. 1234.9 shows as
            // "1234".
            m_tfBestDis.text = ((int)BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestDisEndless).ToString();
            m_tfRanking.text = BaseAllSceneSingleton<PlayerData>.GetInstance().GetRankByType(RankType.ENDLESS) + "";
            m_tfPower.text = _costPower.ToString();
            m_ctEndless.SetActive(true);
        }

        // Runs for both layouts, so the tool bars always reflect the incoming list.
        m_barContent.InitView(_infoList);
    }

    /// <summary>
    /// 展示提示
    /// </summary>
    private void DisplayTip()
    {
        // Prefixes "Tips:" to a tip drawn from the ready-screen range; Update calls this again
        // every _duration seconds.
        m_tfTip.text = "Tips:" + BaseAllSceneSingleton<TipMgr>.GetInstance().GetTipByUseRange(TipUseRange.tip_ready);
    }

    #region 面板

    /// <summary>
    /// 点击开始游戏按钮
    /// </summary>
    public void OnClickBtGameStart()
    {
        //从开始游戏而来
        _isGoFromStart = true;
        // Stamina is deducted before the animation starts, so the battle scene loads only later,
        // from the Spine Complete handler.
        if (GameTool.IsPowerEnough(_costPower))
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = BaseAllSceneSingleton<PlayerData>.GetInstance().m_power - _costPower;
            // Blocks OnClickBtBack only for the one-second move; the flag is cleared before the
            // Spine effect plays.
            _playingAni = true;
            m_goHeart.gameObject.SetActive(true);
            m_maskSelf.SetActive(true);
            Vector3 endValue = new Vector3(84.9f, -580.8f, 0);
            // Completing the move plays a sound, runs the non-looping "effect" animation on track
            // 0, and hooks State_Complete, which leads to HandleOnCompleteAniEvent.
            Tweener tw = m_goHeart.DOLocalMove(endValue, 1.0f).SetEase(Ease.OutQuad);
            tw.OnComplete(delegate
            {
                _playingAni = false;

                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
                m_spHeart.state.SetAnimation(0, "effect", false);
                m_spHeart.state.Complete += State_Complete;
                tw.Kill(false);
            });

            // The two-second fade runs in parallel with the one-second move, so the image is still
            // fading when the Spine effect begins.
            Tweener tw2 = m_goHeart.GetComponent<Image>().DOFade(0, 2f);
            tw2.OnComplete(delegate
            {
                tw2.Kill(false);
            });
        }
        else
        {
            // Registered before the buy box opens, so that a purchase re-enters
            // HandleBuySuccessful with _isGoFromStart set to true; OnDestroy removes this
            // listener.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("msgBuySuccessful", HandleBuySuccessful);
            // Offers the shop entry returned by getBestPower in a fast-buy box.
            SingleShopInfo bestShopInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestPower();
            FastBuyBox.Create("Prefab/shop/", bestShopInfo, "fastBuyBox");
        }
    }

    /// <summary>
    /// 打印日志
    /// </summary>
    /// <param name="model"></param>
    private void LogCurHero(BattleModel model)
    {
        // The hero config and the level row are both looked up by the current fighting hero's id;
        // their name and level go into the per-mode events.
        SingleHeroInfo heroConfig = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
        SingleHeroLevelInfo heroLevel = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroLevelInfo.GetInfoByID(heroConfig.m_id);

        string modelName = string.Empty;
        // Limit, endless and boss modes each send their own event; level mode sends only the
        // general event below. Any other model leaves modelName empty.
        switch (model)
        {
            case BattleModel.BATTLE_LEVEL:
                modelName = "关卡模式";
                break;
            case BattleModel.BATTLE_LIMIT:
                modelName = "限时模式";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家进入限时模式", "英雄ID", heroConfig.m_name, "等级", heroLevel.m_level);
                break;
            case BattleModel.BATTLE_ENDLESS:
                modelName = "无尽模式";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家进入无尽模式", "英雄ID", heroConfig.m_name, "等级", heroLevel.m_level);
                break;
            case BattleModel.BATTLE_BOSS:
                modelName = "BOSS模式";
                SDKManager.GetSDKManager().TDGAAddEvent("玩家进入BOSS模式", "英雄ID", heroConfig.m_name, "等级", heroLevel.m_level);
                break;
        }

        //打印模式选择结果
        SDKManager.GetSDKManager().TDGAAddEvent("更换英雄", "英雄ID", heroConfig.m_name, "模式", modelName);
    }

    /// <summary>
    /// 监听ani时间
    /// </summary>
    /// <param name="state"></param>
    /// <param name="trackIndex"></param>
    /// <param name="loopCount"></param>
    void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // The callback arguments are ignored; any completion on the heart skeleton triggers the
        // battle start.
        HandleOnCompleteAniEvent();
    }

    /// <summary>
    /// 处理ani播放结束事件
    /// </summary>
    private void HandleOnCompleteAniEvent()
    {
        //开始战斗
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
        {
            // "Main" as the next scene means endless mode. Each branch logs the hero, sets the
            // battle model plus any mode-specific data, then loads "test". A value outside these
            // five loads nothing.
            LogCurHero(BattleModel.BATTLE_ENDLESS);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_ENDLESS;
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
        }
        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
        {
            LogCurHero(BattleModel.BATTLE_LEVEL);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;

            // Level mode defers the scene load to StartFightForLevel, which first sets up any
            // forced temp hero.
            StartFightForLevel();
        }
        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleBoss")
        {
            LogCurHero(BattleModel.BATTLE_BOSS);
            // Boss data is prepared before the model is set and the scene loads.
            BaseAllSceneSingleton<PlayerData>.GetInstance().SetTempBossData();
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
        }
        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleLimit")
        {
            LogCurHero(BattleModel.BATTLE_LIMIT);
            BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance().SetFightData();
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
        }
        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattlePower")
        {
            // Power mode is the only branch that skips LogCurHero.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_POWER;
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
        }
    }

    /// <summary>
    /// 进入关卡战斗流程
    /// </summary>
    private void StartFightForLevel()
    {
        //临时英雄
        if (_pointData.m_restrict != -1)
        {
            //临时英雄配置信息
            SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_pointData.m_restrict);
            //当前飞机信息
            DBSingleHero curHeroInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
            //当前飞机穿戴武器
            DBSingleWeapon curWeapon = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(curHeroInfo.m_wearWeaponId);

            // A restricted level (m_restrict not -1) forces the hero with that id but keeps the
            // weapon worn by the player's current hero. With no weapon worn, the data becomes
            // (heroId, elevel, -1, -1).
            int heroID = heroInfo.m_id;
            int heroElevel = heroInfo.m_elevel;
            int weaponId = curWeapon == null ? -1 : curWeapon.m_weaponId;
            int weaponLevel = weaponId == -1 ? -1 : curWeapon.m_level;
            FightHeroData fightHeroData = new FightHeroData(heroID, heroElevel, weaponId, weaponLevel);
            // Both flags are set so the battle uses m_FightHeroData and the temp hero is marked as
            // cached.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_useTempHero = true;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_isCacheTempHero = true;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_FightHeroData = fightHeroData;
        }

        List<int> plotIdList = _pointData.m_plotIdList;
        plotIdList = null;
        if (plotIdList != null)
        {
            List<SinglePlotInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libPlotInfo.GetInfoListByIdList(plotIdList);
            PlotData args = new PlotData(infoList);
            gameObject.SetActive(false);
            Destroy(m_goMask);
            BaseSingleSceneSingleton<PlotMgr>.GetInstance().ShowPlot(args);
            BaseSingleSceneSingleton<PlotMgr>.GetInstance().m_dgtAfterPlot = delegate
            {
                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
            };
        }
        else
        {
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
        }
    }

    /// <summary>
    /// 处理购买成功的回调
    /// </summary>
    /// <param name="obj"></param>
    private void HandleBuySuccessful(object obj)
    {
        //从开始游戏按钮而来
        if (_isGoFromStart)
        {
            // Stamina is checked again after the purchase; if it is still short, nothing further
            // happens on this path. Unlike the button path, a start here skips the heart animation
            // and LogCurHero.
            if (GameTool.IsPowerEnough(_costPower))
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_power -= _costPower;
                //开始战斗
                if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_ENDLESS;
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
                }
                else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;

                    StartFightForLevel();
                }
                else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleBoss")
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().SetTempBossData();
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
                }
                else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleLimit")
                {
                    BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance().SetFightData();
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
                }
                else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattlePower")
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_POWER;
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
                }
            }
        }
        //从快速配置按钮而来
        else
        {
            //价格是否足够
            if (GameTool.IsPowerEnough(_costPower))
            {
                // Only the diamond cost type is handled; for any other cost type this branch does
                // nothing.
                if (_rwInfo.m_costType == costType.diamond)
                {
                    if (_rwInfo.m_price <= BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond)
                    {
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _rwInfo.m_price;
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = BaseAllSceneSingleton<PlayerData>.GetInstance().m_power - _costPower;
                        // The database stays open across the insert, the read of the newest row
                        // and the equip change, and is closed before the in-memory weapon list is
                        // refreshed.
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
                        //武器信息
                        DBSingleHero curFlightData = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(_rwInfo.m_weaponId, _rwInfo.m_level, _wInfo.m_sStar, 0);
                        // Reads the newest row's id, so this must run right after AddSingleInfo to
                        // pick up the weapon just inserted.
                        int dbWeaponId = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetLaseInfo().m_id;
                        curFlightData.m_wearWeaponId = dbWeaponId;
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
                        BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

                        //临时英雄
                        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel" && _pointData.m_restrict != -1)
                        {
                            // Here the forced hero gets the weapon just bought, not the one the
                            // current hero wore before.
                            SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_pointData.m_restrict);
                            int heroID = heroInfo.m_id;
                            int heroElevel = heroInfo.m_elevel;
                            int weaponId = _rwInfo.m_weaponId;
                            int weaponLevel = _rwInfo.m_level;
                            FightHeroData fightHeroData = new FightHeroData(heroID, heroElevel, weaponId, weaponLevel);
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_useTempHero = true;
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_FightHeroData = fightHeroData;
                        }
                        
                        //开始战斗
                        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleBoss")
                        {
                            BaseAllSceneSingleton<PlayerData>.GetInstance().SetTempBossData();
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
                        }
                        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleLimit")
                        {
                            BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance().SetFightData();
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
                        }
                        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattlePower")
                        {
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_POWER;
                        }
                        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
                        {
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
                        }

                        // "Main" has no branch above, so in that case m_curBattleModel keeps its
                        // previous value.
                        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
                    }
                    else
                    {
                        // Diamonds are short, so a diamond fast-buy box opens.
                        SingleShopInfo bestShopInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                        FastBuyBox.Create("Prefab/shop/", bestShopInfo, "fastBuyBox");
                    }
                }
            }
            else
            {
                // Stamina is still short, so the stamina fast-buy box opens again.
                SingleShopInfo bestShopInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestPower();
                FastBuyBox.Create("Prefab/shop/", bestShopInfo, "fastBuyBox");
            }
        }
    }

    #endregion

    #region 快速配置

    /// <summary>
    /// 立即配置开始挑战
    /// </summary>
    public void OnClickBtWearStart()
    {
        //快速配置而来
        _isGoFromStart = false;

        //立即装备开始挑战
        SDKManager.GetSDKManager().TDGAAddEvent("玩家点击“立即装备开始挑战”");

        //体力是否足够
        if (GameTool.IsPowerEnough(_costPower))
        {
            // Only diamond-priced weapons can be bought here; any other cost type makes the click
            // do nothing once stamina is enough. This method never registers the buy listener, so
            // the wear branch of HandleBuySuccessful runs only if a start-button failure
            // registered it earlier.
            if (_rwInfo.m_costType == costType.diamond)
            {
                // Both diamonds and stamina are deducted only after the price check passes, so a
                // failed purchase costs nothing.
                if (_rwInfo.m_price <= BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond)
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond = BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond - _rwInfo.m_price;
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = BaseAllSceneSingleton<PlayerData>.GetInstance().m_power - _costPower;
                    BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
                    DBSingleHero curFlightData = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
                    // Inserts a new weapon row with the store id, the level and the weapon's star
                    // count, then equips it on the current fighting hero.
                    BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(_rwInfo.m_weaponId, _rwInfo.m_level, _wInfo.m_sStar, 0);
                    int dbWeaponId = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetLaseInfo().m_id;
                    curFlightData.m_wearWeaponId = dbWeaponId;
                    BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
                    // Reloads the cached weapon list so that the new row is visible outside the
                    // database.
                    BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();

                    //临时英雄
                    if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel" && _pointData.m_restrict != -1)
                    {
                        // For a restricted level, the forced hero carries the newly bought weapon
                        // id and level.
                        SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(_pointData.m_restrict);
                        int heroID = heroInfo.m_id;
                        int heroElevel = heroInfo.m_elevel;
                        int weaponId = _rwInfo.m_weaponId;
                        int weaponLevel = _rwInfo.m_level;
                        FightHeroData fightHeroData = new FightHeroData(heroID, heroElevel, weaponId, weaponLevel);
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_useTempHero = true;
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_isCacheTempHero = true;
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_FightHeroData = fightHeroData;
                    }

                    //开始战斗
                    if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleBoss")
                    {
                        LogCurHero(BattleModel.BATTLE_BOSS);
                        BaseAllSceneSingleton<PlayerData>.GetInstance().SetTempBossData();
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_BOSS;
                    }
                    else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleLimit")
                    {
                        LogCurHero(BattleModel.BATTLE_LIMIT);
                        BaseSingleSceneSingleton<LimitModelInfoPanel>.GetInstance().SetFightData();
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LIMIT;
                    }
                    else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattlePower")
                    {
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_POWER;
                    }
                    else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
                    {
                        LogCurHero(BattleModel.BATTLE_LEVEL);
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
                    }

                    // Loads the battle scene for whichever mode branch matched above.
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
                }
                else
                {
                    SingleShopInfo bestShopInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                    FastBuyBox.Create("Prefab/shop/", bestShopInfo, "fastBuyBox");
                }
            }
        }
        else
        {
            // Stamina is short, so the stamina fast-buy box opens without registering the buy
            // listener.
            SingleShopInfo bestShopInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestPower();
            FastBuyBox.Create("Prefab/shop/", bestShopInfo, "fastBuyBox");
        }
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClickBtBack()
    {
            // Ignored while the heart move tween runs, so a close cannot interrupt the first
            // second of a start.
            if (_playingAni)
                return;

            // Drops any temp-hero choice and saves buffs before leaving.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_useTempHero = false;
            BaseAllSceneSingleton<PlayerData>.GetInstance().UpdateBuffDB();

            //从主菜单和关卡得进入的，播放回退动画时会卡一下
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main" || BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
            {
                // Re-enables scrolling only when returning to the main menu or the level map.
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
                // The door closes first; its callback destroys this panel and then reopens the
                // door with a 0.1 delay. The else branch below does the same without touching
                // m_canScroll.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                    delegate
                    {
                        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("fightReadyPanel");
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
                    });
            }
            else
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
                    delegate
                    {
                        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("fightReadyPanel");
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
                    });
            }
    }

    #endregion

    /// <summary>
    /// 净化的时候解除注册
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Matches the Register call in OnClickBtGameStart, so no callback can reach this panel
        // after it is destroyed.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("msgBuySuccessful", HandleBuySuccessful);
    }

    #endregion
}
