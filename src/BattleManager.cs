/*
 * Runs one battle scene: it ties together the map, object pools, hero and boss, sorts skill
 * effects from config into BattleData lists, and drives mode timers, pausing, revives and the
 * scene change at the end of a battle. Awake registers message handlers on MSGCenter and records
 * the time-scale depth. Start then loads map data and pools and sets up the UI for the current
 * mode. Update builds the hero, mode bars and background on the first frame that has a camera,
 * fires start skills after a one-second delay, and creates the map once MapRoot reports it is
 * ready. Most later work arrives as MSGCenter messages whose object payloads each handler casts to
 * a fixed type, with the BattleData and PlayerData singletons holding the shared state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TDTalingData;


/// <summary>
/// 管理游戏场景的类
/// 包含物体，背景，战斗控制和输入控制等
/// </summary>
public class BattleManager : MonoBehaviour 
{
    /// <summary>
    /// Transform
    /// </summary>
    Transform myTransform;                  
    /// <summary>
    ///动态池管理
    /// </summary>
    PoolRoot poolRoot;
    /// <summary>
    ///game状态 Plase Stratup GameOver
    /// </summary>
    [HideInInspector]
    public BattleState state;

    /// <summary>
    /// 地图控制
    /// </summary>
    MapRoot mapRoot;
    
    /// <summary>
    /// 运动层
    /// </summary>
    public Transform moveLayer;
    /// <summary>
    /// 主英雄
    /// </summary>
    public Hero hero;
    /// <summary>
    /// Set to true by CreateHero and ChangeHeroInGame; while it is false, Update builds the hero
    /// and returns before any other per-frame work.
    /// </summary>
    private bool createHero = false;
    /// <summary>
    /// Turns true once MapRoot has finished initialising and the first map has been created; after
    /// that, Update runs the mode timers instead.
    /// </summary>
    private bool poolInit = false;
    /// <summary>
    /// 障碍物的父节点，节流用
    /// </summary>
    public Transform obstacles;
    /// <summary>
    /// boss关卡
    /// </summary>
    public Boss boss;
    /// <summary>
    /// 死亡线
    /// </summary>
    public Transform DeadLine;
    /// <summary>
    /// 进度管理器
    /// </summary>
    public GameObject RunnerProgress;
    /// <summary>
    /// 矿车
    /// </summary>
    public GameObject rewardMode;
    /// <summary>
    /// 矿车光效
    /// </summary>
    public GameObject FeverProgress;
    Transform canvas;
    /// <summary>
    /// Depth of GameState's time-scale stack before the battle; leaving gives that time back.
    /// </summary>
    int timeScaleDepth;
    /// <summary>
    /// Fight setup read from PlayerData in Start; CreateHero takes the hero ID, weapon and skill
    /// lists, score ratio and crit from it.
    /// </summary>
    FightHeroData data;
    /// <summary>
    /// Setup used by ChangeHeroInGame when the hero is swapped mid-battle; Start also copies its
    /// hero ID into BattleData.tryHeroId.
    /// </summary>
    FightHeroData trydata;
    /// <summary>
    /// Becomes true after the delayed start-skill pass in Update, so start skills are fired once
    /// per battle.
    /// </summary>
    bool postStartSkill = false;
    /// <summary>
    /// Seconds left before the start-skill pass; Update counts it down from 1.0 once the hero
    /// exists.
    /// </summary>
    float PostStartSkillCounter = 1.0f;

    bool isFocus = true;
    /// <summary>
    /// 相机
    /// </summary>
    private Camera mainCamera;
    /// <summary>
    /// 开局无操作时间
    /// </summary>
    float startNoOptionCounter = 0;
    /// <summary>
    /// 复位计数器
    /// </summary>
    float clearCounter = 10.0f;
    /// <summary>
    /// Seconds after the hero is created during which BattleData.StartNoOption stays on;
    /// FixedUpdate clears the flag once startNoOptionCounter reaches this value.
    /// </summary>
    float StartNoOptionTime = 0.6f;
    /// <summary>
    /// 纪录线
    /// </summary>
    public Transform flagRecord;
    /// <summary>
    /// Parent for the speed-up animation and the fever toolbar prefabs.
    /// </summary>
    public Transform speedRoot;
    /// <summary>
    /// Endless-mode thresholds for speed-ups, filled by InitSpeedList with 11, 16 and 21.
    /// </summary>
    List<int> speedNumList = new List<int>();
    /// <summary>
    /// Counts ENDLESS_SPEEDUP messages since the last speed-up; it starts at -1, so the first
    /// threshold takes one extra message.
    /// </summary>
    int speedCounter = -1;
    /// <summary>
    /// Index into speedNumList of the threshold in use; it stops at the last entry.
    /// </summary>
    int speedNumCounter = 0;
    /// <summary>
    /// Revives allowed per battle; Start copies it into reviveCounter, so a value set in the
    /// Inspector overrides the default of 5.
    /// </summary>
    public int reviveLimite = 5;
    /// <summary>
    /// Revives still available; GameOverClear lowers it by one for each revive it offers and ends
    /// the battle when it is already 0.
    /// </summary>
    private int reviveCounter = 5;
    /// <summary>
    /// Effect shown while BattleData.ExtraFlag is neither 0 nor -1; see ChangeSpeedEff.
    /// </summary>
    public ParticleSystem ice;
    /// <summary>
    /// Effect shown while BattleData.ExtraFlag is -1; see ChangeSpeedEff.
    /// </summary>
    public ParticleSystem slow;
    /// <summary>
    /// Set only by CreateBg in endless mode; FeverOutScreenDtec plays an animation on it, so the
    /// fever path needs this to be set.
    /// </summary>
    [HideInInspector]
    public SkeletonAnimation animCloud;
    
    /// <summary>
    /// 初始化游戏
    /// 数据库初始化一次
    /// 数据初始化一次
    /// 其他模块初始化
    /// </summary>
    void Start()
    {
        // Reports the start of the mission for the current battle mode; the matching EndMission
        // calls are made in GameOverClear, GameOverFailGoTo and GameOver.
        SDKManager.GetSDKManager().StartMission(PlayerData.GetInstance().m_curBattleModel);

        myTransform = this.transform;
        mainCamera = Camera.main;
        poolRoot = PoolRoot.GetInstance();
        mapRoot = MapRoot.Instance;
        // MapRoot is shared, so it is given this battle's transform and obstacle parent before any
        // map is created.
        mapRoot.managerGame = this.transform;
        mapRoot.obstacles = obstacles;
        // Clears the parser, queues only this level's map ID, and then loads it, so maps from an
        // earlier battle are not kept.
        MapDataParser.Instance.Reset();
        MapDataParser.Instance.maps.Add(mapRoot.LevelMapId);
        MapDataParser.Instance.LoadXML();

        poolRoot.InitGamePools();

        // Gives BattleData the hero before the hero is built; CreateHero sets it again after
        // CreateMainHero.
        BattleData.GetInstance().SetHero(hero);   
        hero.RunSpeed = MapRoot.Instance.LevelSpeed;
       
        BattleData.GetInstance().SetMoveLayer(moveLayer);
        // Copies the Inspector's starting state into BattleData, which the other systems read.
        BattleData.GetInstance().State = state;//状态保存到数据类
        MicData playbgm = new MicData("bgGame", true);
        MSGCenter.GetInstance().RunListener("PLAY_BGM",playbgm);

        data = PlayerData.GetInstance().m_FightHeroData;
        trydata = PlayerData.GetInstance().m_FightHeroData;
        BattleData.GetInstance().tryHeroId = trydata.m_heroId;

        int weaponId = data.m_weaponSkillId;
        // A weapon skill ID of -1 means no weapon is equipped, so the skill icon is hidden instead
        // of being looked up in the skill table.
        if(weaponId == -1)
        {
            MSGCenter.GetInstance().RunListener("CHANGE_SKILL_ICON", "hide");
        }
        else
        {
            MSGCenter.GetInstance().RunListener("CHANGE_SKILL_ICON", ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(weaponId).m_icon);
        }
        
        EndlessRecord();

        //boss关卡
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS||(PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL && mapRoot.LevelConfig == LevelSpecial.Boss))
        {
            BossWarn();
            CreateBoss();
        }
        // The progress bar is shown only in level mode.
        if(PlayerData.GetInstance().m_curBattleModel != BattleModel.BATTLE_LEVEL)
        {
            RunnerProgress.SetActive(false);
        }

        // The fever progress effect is shown only in endless mode.
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            FeverProgress.SetActive(true);
        }else
        {
             FeverProgress.SetActive(false);
        }

        reviveCounter = reviveLimite;
    }

    /// <summary>
    /// Runs before Start, so every handler is registered before any other object in the scene can
    /// send these messages in its own Start.
    /// </summary>
    void Awake()
    {
        InitSpeedList();
        // Saves how deep the GameState time-scale stack is now; OnDestroy goes back to this depth,
        // which drops any pause pushed during the battle.
        timeScaleDepth = GameState.Instance.GetTimeScaleDepth();
        MSGCenter.GetInstance().Register("GameOverBack", GameOverClear);
        MSGCenter.GetInstance().Register("HeroDiePos", MoveDeadLine);
        MSGCenter.GetInstance().Register("ResumeGame", ResumGame);
        MSGCenter.GetInstance().Register("PAUSE_GAME", PauseGame);
        MSGCenter.GetInstance().Register("TRIG_DIE_SKILL", TrigDieSkill);
        MSGCenter.GetInstance().Register("TRIG_HURT_SKILL", TrigHurtSkill);
        MSGCenter.GetInstance().Register("SHOW_BOSS", ShowBoss);
        MSGCenter.GetInstance().Register("SHOW_WINEFF", ShowWinEff);
        MSGCenter.GetInstance().Register("POST_SKILL", PostSKillMsg);
        MSGCenter.GetInstance().Register("FORCE_INIT_FOG", ForceInitFogDef);
        MSGCenter.GetInstance().Register("CREATE_MAP", CreateMap);
        MSGCenter.GetInstance().Register("FEVER_CASE", FeverCase);
        MSGCenter.GetInstance().Register("CHANGE_HERO", ChangeHeroGraphic);
        MSGCenter.GetInstance().Register("SHOW_TOOLBAR", ShowToolBar);
        MSGCenter.GetInstance().Register("CHANGE_WEAPON", ChangeWeaponMsg);
        MSGCenter.GetInstance().Register("SPEED_STATE_CHANGE",ChangeSpeedEff);
        MSGCenter.GetInstance().Register("ENDLESS_SPEEDUP",EndLessSpeedUp);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Restores the saved time-scale depth and then removes each handler registered in Awake, so a
    /// later scene cannot call into this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        GameState.Instance.RestoreTimeScale(timeScaleDepth);
        MSGCenter.GetInstance().Remove("GameOverBack", GameOverClear);
        MSGCenter.GetInstance().Remove("HeroDiePos", MoveDeadLine);
        MSGCenter.GetInstance().Remove("ResumeGame", ResumGame);
        MSGCenter.GetInstance().Remove("TRIG_DIE_SKILL", TrigDieSkill);
        MSGCenter.GetInstance().Remove("TRIG_HURT_SKILL", TrigHurtSkill);
        MSGCenter.GetInstance().Remove("SHOW_BOSS", ShowBoss);
        MSGCenter.GetInstance().Remove("SHOW_WINEFF", ShowWinEff);
        MSGCenter.GetInstance().Remove("POST_SKILL", PostSKillMsg);
        MSGCenter.GetInstance().Remove("FORCE_INIT_FOG", ForceInitFogDef);
        MSGCenter.GetInstance().Remove("CREATE_MAP", CreateMap);
        MSGCenter.GetInstance().Remove("PAUSE_GAME", PauseGame);
        MSGCenter.GetInstance().Remove("FEVER_CASE", FeverCase);
        MSGCenter.GetInstance().Remove("CHANGE_HERO", ChangeHeroGraphic);
        MSGCenter.GetInstance().Remove("SHOW_TOOLBAR", ShowToolBar);
        MSGCenter.GetInstance().Remove("CHANGE_WEAPON", ChangeWeaponMsg);
        MSGCenter.GetInstance().Remove("SPEED_STATE_CHANGE",ChangeSpeedEff);
        MSGCenter.GetInstance().Remove("ENDLESS_SPEEDUP",EndLessSpeedUp);
    }
    
    /// <summary>
    /// Thresholds for endless-mode speed-ups, used by EndLessSpeedUp in order, with the last value
    /// repeating after that.
    /// </summary>
    void InitSpeedList()
    {
        speedNumList.Clear();
        speedNumList.Add(11);
        speedNumList.Add(16);
        speedNumList.Add(21);
    }
    
    /// <summary>
    /// Called once by Update on the first frame that has a camera. It sorts every skill effect into
    /// the BattleData lists, builds the main hero, copies the weapon numbers into BattleData, and
    /// then applies the passive buffs.
    /// </summary>
    void CreateHero()
    {
        BattleData.GetInstance().InitMaxHeart = false;

        SingleHeroInfo heroInfo = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(data.m_heroId);
        
        int weaponId = data.m_weaponSkillId;

        List<int> tempList = new List<int>();
        tempList.AddRange(data.m_roleSkillIdList);
        tempList.AddRange(data.m_toolSkillIdList);

        // With no weapon (ID -1), HasSkill is false and ClickSkillList is left unchanged, because
        // only EnumrateWeaponSkills clears it.
        if(weaponId!= -1)
        {
            BattleData.GetInstance().HasSkill = true;
            EnumrateWeaponSkills(weaponId);
        }else
        {
            BattleData.GetInstance().HasSkill = false;
        }

        // 遍历BuffSkill
        EnumrateBuffSkils(tempList);
        EnumrateBuySkills();

        // Fixed spawn point for every battle; the hero is placed here before CreateMainHero builds
        // it.
        hero.transform.position = new Vector3(3.14f, 0f, -1f);
        hero.CreateMainHero(heroInfo);
        createHero = true;

        BattleData.GetInstance().SetHero(hero);
        BattleData.GetInstance().boss = boss;

        BattleData.GetInstance().weaponScoreRatio = data.m_weaponScoreBuf;
        BattleData.GetInstance().weaponCri = data.m_weaponCri;

        // Puts the death line at the height stored from the previous death; MoveDeadLine unboxes a
        // float, so preDiePosY must be a float.
        MoveDeadLine(BattleData.GetInstance().preDiePosY);

        // Runs after CreateMainHero because InitJumpLevel and InitDefendElementList read HeroMove
        // and HeroLife from hero.GetHero().
        AttchBuffToHeroCreate();

    }

    /// <summary>
    /// Swaps in the trial hero from trydata during a battle. BattleData.ChangeHeroState runs first,
    /// then the role and tool skills are added and the hero is rebuilt. Weapon and shop-tool skills
    /// are not enumerated again here.
    /// </summary>
    public void ChangeHeroInGame()
    {
        BattleData.GetInstance().InitMaxHeart = false;
        BattleData.GetInstance().ChangeHeroState();

        FightHeroData temp = trydata;

        SingleHeroInfo heroInfo = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(temp.m_heroId);

        List<int> tempList = new List<int>();
        tempList.AddRange(temp.m_roleSkillIdList);
        tempList.AddRange(temp.m_toolSkillIdList);

        // 遍历BuffSkill
        EnumrateBuffSkils(tempList);

        hero.CreateMainHero(heroInfo);
        createHero = true;

        AttchBuffToHeroCreate();

        // After the swap, the speed effect is turned off and every active buff is removed through
        // messages.
        MSGCenter.GetInstance().RunListener("CtrlSpeedEff",false);
        MSGCenter.GetInstance().RunListener("REMOVE_BUFF","all");
    }

    /// <summary>
    /// Equips the trial weapon from PlayerData.m_tryWeaponData. EnumrateWeaponSkills clears
    /// ClickSkillList and fills it again with the new weapon's click effects, and the score ratio,
    /// crit and icon are updated to match.
    /// </summary>
    public void ChangeWeaponInGame()
    {
        BattleData.GetInstance().HasSkill = true;
        BattleData.GetInstance().ChangeWeaponState();
        int weaponId = PlayerData.GetInstance().m_tryWeaponData.m_weaponSkillId;
        EnumrateWeaponSkills(weaponId);
        BattleData.GetInstance().weaponScoreRatio = PlayerData.GetInstance().m_tryWeaponData.m_weaponScoreBuf;
        BattleData.GetInstance().weaponCri = PlayerData.GetInstance().m_tryWeaponData.m_weaponCri;
        MSGCenter.GetInstance().RunListener("CHANGE_SKILL_ICON", ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(weaponId).m_icon);
    }

    /// <summary>
    /// Handler for CHANGE_HERO; the payload must be a boxed bool. True swaps the hero at once, and
    /// false opens the panel where the player chooses.
    /// </summary>
    public void ChangeHeroGraphic(object dat)
    {
        bool change = (bool)dat;
        if(change)
        {
            ChangeHeroInGame();
        }
        else
        {
            ShowChangeHeroPanel();
        }
    }

    /// <summary>
    /// Handler for CHANGE_WEAPON; the payload must be a boxed bool. True equips the trial weapon,
    /// and false opens the choice panel.
    /// </summary>
    public void ChangeWeaponMsg(object dat)
    {
        bool change = (bool)dat;
        if (change)
        {
            ChangeWeaponInGame();
        }
        else
        {
            ShowChangeWeaponPanel();
        }
    }

    public void ShowChangeWeaponPanel()
    {
        Object prefab = Resources.Load("Prefab/battle/tryweapon");
        var go = Instantiate(prefab) as GameObject;
        // SetParent keeps the world scale by default, so the local scale is reset to one after the
        // panel is attached to the scene root.
        go.transform.SetParent(SceneMgr.GetInstance().m_goCurScene.transform);
        go.transform.localScale = Vector3.one;

        // Pushes a time scale of 0 to freeze the battle while the panel is open, except at guide
        // step 43.
        if(GuideManager.GetInstance().GetCurStep()!=43)
        {
            GameState.GetInstance().ApplyTimeScale(0);
        }
    }

    public void ShowChangeHeroPanel()
    {
        Object prefab = Resources.Load("Prefab/battle/tryhero");
        var go = Instantiate(prefab) as GameObject;
        go.transform.SetParent(SceneMgr.GetInstance().m_goCurScene.transform);
        go.transform.localScale = Vector3.one;

        // Freezes the battle the same way as the weapon panel, except at guide step 33.
        if (GuideManager.GetInstance().GetCurStep() != 33)
        {
            GameState.GetInstance().ApplyTimeScale(0);
        }
    }

    // 枚举所有附加技能
    public void EnumrateBuffSkils(List<int> list)
    {
        // 枚举所有技能ID
        foreach (var iskillId in list)
        {
            // Each skill ID expands into a list of effect IDs, and each effect is sorted by its
            // event type.
            List<int> effectList = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(iskillId).m_effects;

            // 枚举每个技能ID下面所有的效果，并添加到相关训列表
            foreach (var ieffectId in effectList)
            {
                SingleSkillEffectInfo skill = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(ieffectId);

                // 开局放技能,自己的要马上检测
                if (skill.m_eventType == ActionEventType.Start)
                {
                    EnumrateStartSkillsSelf(skill);
                }
                // 死亡的不能立刻放技能，要换方法执行
                else if (skill.m_eventType == ActionEventType.Die)
                {
                    EnumrateDieSkills(skill);
                }
                else if (skill.m_eventType == ActionEventType.Hurt)
                {
                    EnumrateHurtSkills(skill);
                }
                else
                {
                    BattleData.GetInstance().BuffSkilList.Add(skill);
                }
            }
        }
    }

    // 枚举所有附道具
    public void EnumrateBuySkills()
    {
        // The player's shop tools; unlike EnumrateBuffSkils there is no Hurt branch here, so a
        // Hurt effect on a tool lands in BuffSkilList.
        List<int> toolList = PlayerData.GetInstance().m_toolIdList;

        // 枚举所有技能ID
        foreach (var itoolid in toolList)
        {
            // For tools the list is read from m_skillIdList, but each entry is looked up directly
            // as a skill effect ID.
            List<int> effectList = ConfigMgr.GetInstance().m_configParse.libToolInfo.GetInfoByID(itoolid).m_skillIdList;

            // 枚举每个技能ID下面所有的效果，并添加到相关训列表
            foreach (var ieffectId in effectList)
            {
                SingleSkillEffectInfo skill = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(ieffectId);

                // 开局放技能
                if (skill.m_eventType == ActionEventType.Start)
                {
                    EnumrateStartSkills(skill);
                }
                // 死亡的不能立刻放技能，要换方法执行
                else if (skill.m_eventType == ActionEventType.Die)
                {
                    EnumrateDieSkills(skill);
                }
                else
                {
                    BattleData.GetInstance().BuffSkilList.Add(skill);
                }
            }
        }
    }

    // 给英雄刷Buff
    public void AttchBuffToHeroCreate()
    {
        foreach (var skill in BattleData.GetInstance().BuffSkilList)
        {
            switch (skill.m_type)
            {
                case SkillEffectType.CreaseBuff:
                    InitIncreaseBuffList(skill.m_value);
                    break;
                case SkillEffectType.DefElement:
                    InitDefendElementList(skill.m_value);
                    break;
                // ExtraGold and ExtraScore add to their ratios with +=, so each extra call adds
                // the bonus again.
                case SkillEffectType.ExtraGold:
                    InitExtraGold(skill.m_value);
                    break;
                case SkillEffectType.GetEnergyByTime:
                    InitEnergyTime(skill.m_value);
                    break;
                case SkillEffectType.JumpLevel:
                    InitJumpLevel(skill.m_value);
                    break;
                case SkillEffectType.ExtraScore:
                    InitExtraScore(skill.m_value);
                    break;
                case SkillEffectType.OverEnergy:
                    InitExtraEnergy(skill.m_value);
                    break;
                case SkillEffectType.DefendExtraSpeed:
                    InitExtraSpeed(skill.m_value);
                    break;
                case SkillEffectType.NoHazy:
                    InitNoHazy(skill.m_value);
                    break;
                case SkillEffectType.Silver2Gold:
                    EnumrateStartSkills(skill);
                    break;
                case SkillEffectType.Magnet:
                    EnumrateStartSkills(skill);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Same as AttchBuffToHeroCreate but without ExtraGold and ExtraScore, which add to BattleData
    /// ratios with += and would be added a second time if applied again.
    /// </summary>
    public void AttchBuffToHeroChange()
    {
        foreach (var skill in BattleData.GetInstance().BuffSkilList)
        {
            switch (skill.m_type)
            {
                case SkillEffectType.CreaseBuff:
                    InitIncreaseBuffList(skill.m_value);
                    break;
                case SkillEffectType.DefElement:
                    InitDefendElementList(skill.m_value);
                    break;
                case SkillEffectType.GetEnergyByTime:
                    InitEnergyTime(skill.m_value);
                    break;
                case SkillEffectType.JumpLevel:
                    InitJumpLevel(skill.m_value);
                    break;
                case SkillEffectType.OverEnergy:
                    InitExtraEnergy(skill.m_value);
                    break;
                case SkillEffectType.DefendExtraSpeed:
                    InitExtraSpeed(skill.m_value);
                    break;
                case SkillEffectType.NoHazy:
                    InitNoHazy(skill.m_value);
                    break;
                case SkillEffectType.Silver2Gold:
                    EnumrateStartSkills(skill);
                    break;
                case SkillEffectType.Magnet:
                    EnumrateStartSkills(skill);
                    break;
                default:
                    break;
            }
        }
    }
    #region 枚举技能相关处理
    // 区分开始时,英雄死亡时及点击时的技能
    public void EnumrateWeaponSkills(int skillId)
    {
        // Stores the weapon's name and sorts its effects. Start effects go to StartSkilList, Die
        // effects to DieSkillList, and every other effect becomes a click skill.
        BattleData.GetInstance().skillName = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId).m_name;

        List<int> effectList = ConfigMgr.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId).m_effects;
        // Cleared first so that swapping weapons replaces the click skills instead of adding to
        // them.
        BattleData.GetInstance().ClickSkillList.Clear();

        foreach (var ieffectId in effectList)
        {
            SingleSkillEffectInfo skill = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(ieffectId);

            // 开局放技能
            if (skill.m_eventType == ActionEventType.Start)
            {
                EnumrateStartSkills(skill);
            }
            else if (skill.m_eventType == ActionEventType.Die)
            {
                EnumrateDieSkills(skill);
            }
            else
            {
                BattleData.GetInstance().ClickSkillList.Add(skill);
            }
        }
    }

    /// <summary>
    /// A NoHazy effect is never queued; it turns on fog defence in BattleData, and if the number
    /// after the first ':' is 1 it also turns on steal defence. Every other effect is queued in
    /// StartSkilList for Update to fire.
    /// </summary>
    public void EnumrateStartSkills(SingleSkillEffectInfo skill)
    {
        if (skill.m_type == SkillEffectType.NoHazy)
        {
            // m_value must hold a ':' followed by an integer; without one, Split returns a single
            // element and [1] throws, and text that is not a number makes int.Parse throw.
            string compare = skill.m_value.Split(':')[1].Trim();
            int cmpInt = int.Parse(compare);

            BattleData.GetInstance().IsFogDefend = true;

            if (cmpInt == 1)
            {
                BattleData.GetInstance().IsStealDefend = true;
            }
        }
        else
        {
            BattleData.GetInstance().StartSkilList.Add(skill);
        }
    }

    /// <summary>
    /// Same NoHazy handling as EnumrateStartSkills, but other effects go to StartSkilListSelf,
    /// where Update fires Rush effects directly under a guide condition instead of showing the rush
    /// button.
    /// </summary>
    public void EnumrateStartSkillsSelf(SingleSkillEffectInfo skill)
    {
        if (skill.m_type == SkillEffectType.NoHazy)
        {
            string compare = skill.m_value.Split(':')[1].Trim();
            int cmpInt = int.Parse(compare);

            BattleData.GetInstance().IsFogDefend = true;

            if (cmpInt == 1)
            {
                BattleData.GetInstance().IsStealDefend = true;
            }
        }
        else
        {
            BattleData.GetInstance().StartSkilListSelf.Add(skill);
        }
    }
        
    /// <summary>
    /// Handler for FORCE_INIT_FOG; the payload must be a SingleSkillEffectInfo. It sets the fog and
    /// steal flags the same way as EnumrateStartSkills and then clears CameraCtrl.nightInited,
    /// whatever the effect type.
    /// </summary>
    public void ForceInitFogDef(object data)
    {
        SingleSkillEffectInfo skill = (SingleSkillEffectInfo)data;
        if (skill.m_type == SkillEffectType.NoHazy)
        {
            string compare = skill.m_value.Split(':')[1].Trim();
            int cmpInt = int.Parse(compare);

            BattleData.GetInstance().IsFogDefend = true;

            if (cmpInt == 1)
            {
                BattleData.GetInstance().IsStealDefend = true;
            }
        }
        mainCamera.GetComponent<CameraCtrl>().nightInited = false;
    }
    
    // 游戏结束类技能
    public void EnumrateEndSkills()
    {

    }

    // 死亡类技能
    public void EnumrateDieSkills(SingleSkillEffectInfo skill)
    {
        // TrigDieSkill fires these when a TRIG_DIE_SKILL message arrives.
        BattleData.GetInstance().DieSkillList.Add(skill);
    }

    /// <summary>
    /// A Hurt effect only points to another effect: the integer after the first ':' is an effect
    /// ID, and the effect it names is what gets stored and later fired by TrigHurtSkill.
    /// </summary>
    public void EnumrateHurtSkills(SingleSkillEffectInfo skill)
    {
        string skilEffect0 = skill.m_value.Split(':')[1].Trim();
        SingleSkillEffectInfo _skill = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(int.Parse(skilEffect0));
        BattleData.GetInstance().HurtSkillList.Add(_skill);
    }


    // 升X阶
    private void InitJumpLevel(string value)
    {
        // Format "key:N"; N is passed to HeroMove.InitJumpLevel.
        string[] valueArray = value.Split(':');
        int val = int.Parse(valueArray[1].Trim());
        hero.GetHero().GetComponent<HeroMove>().InitJumpLevel(val);
    }

    // 增益持续
    private void InitIncreaseBuffList(string value)
    {
        // Format "key:id|id,key:seconds". For example, "a:3|5,b:4.5" adds the types of effects 3
        // and 5 to IncreaseList and sets IncreaseTime to 4.5. A value without the ',' part throws
        // at valueArray[1].
        string[] valueArray = value.Split(',');
        string array = valueArray[0].Trim();
        string array1 = valueArray[1].Trim();

        string array0_0 = array.Split(':')[1].Trim();
        string[] array0_1 = array0_0.Split('|');
        foreach(var i in array0_1)
        {
            SkillEffectType skillType = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(int.Parse(i.Trim())).m_type;
            BattleData.GetInstance().IncreaseList.Add(skillType);
        }

        string array1_0 = array1.Split(':')[1].Trim();
        // IncreaseTime is overwritten, not added to, so when several such buffs exist the last one
        // processed sets the duration.
        BattleData.GetInstance().IncreaseTime = float.Parse(array1_0);
    }

    // 增加抗性
    private void InitDefendElementList(string value)
    {
        HeroLife heroLife = hero.GetHero().GetComponent<HeroLife>();
        // Cleared first, so the last DefendElement buff processed sets the resistances, which are
        // listed after ':' as '|'-separated Attr integers, for example "k:1|4".
        heroLife.DefendElement.Clear();
        string val = value.Split(':')[1].Trim();
        string[] valArray = val.Split('|');
        foreach (var valItem in valArray)
        {
            int attr = int.Parse(valItem.Trim());
            heroLife.DefendElement.Add((Attr)attr);
        }
    }

    // 每隔Time产生能量
    private void InitEnergyTime(string value)
    {        
        // The whole value string goes to Hero.SetEnergyByTime, which parses it.
        hero.SetEnergyByTime(value);
    }

    // 提高金币掉落概率
    private void InitExtraGold(string value)
    {
        string val = value.Split(':')[1].Trim();
        // Adds to the coin ratio; for example, a value of "k:0.2" applied twice adds 0.4 in total.
        BattleData.GetInstance().heroCoinRatio += float.Parse(val);
    }

    private void InitExtraScore(string value)
    {
        string val = value.Split(':')[1].Trim();
        BattleData.GetInstance().heroScoreRatio += float.Parse(val);
    }

    // 提供额外能量获得
    private void InitExtraEnergy(string value)
    {
        string val = value.Split(':')[1].Trim();
        // Sets the ratio instead of adding to it, so "k:0.3" gives 1.3 and a later OverEnergy buff
        // replaces it.
        BattleData.GetInstance().energyRatio = 1.0f + float.Parse(val);
    }

    // 提高减速时的速度
    private void InitExtraSpeed(string value)
    {
        string val = value.Split(':')[1].Trim();
        string[] works = val.Split('|');
        foreach(var _work in works)
        {
            // Each '|'-separated token is checked: "ice" in any letter case turns on
            // IsSpeedDefend, and any other token turns on IsSlowDefend.
            if(_work.Trim().ToLower() == "ice")           
                BattleData.GetInstance().IsSpeedDefend = true;
            else
                BattleData.GetInstance().IsSlowDefend = true;
        }
        
    }

    //迷雾
    private void InitNoHazy(string value)
    {
        // Sets fog defence on the hero itself rather than on BattleData flags; a 1 after ':' also
        // turns on steal defence.
        int val = int.Parse(value.Split(':')[1].Trim());
        hero.SetFogDefend(true);

        if (val == 1)
        {
            hero.SetStealDefend(true);
        }
    }
    #endregion

    void Update()
    {
        // With no camera yet, Update only tries to find it again and does nothing else that frame;
        // Camera.main needs a camera tagged MainCamera.
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
            return;
        }
        // Runs once: CreateHero sets createHero, so from the next frame on the delayed start-skill
        // pass and map setup run instead.
        if (!createHero)
        {
            CreateHero();
            SpecialModeCase();
            CreateBg();
            return;
        }
        else
        {
            // Once the hero exists, the counter runs for one second of scaled time, so it is held
            // while the battle is paused; when it reaches zero the hero info is shown and both
            // start-skill lists are fired.
            if (!postStartSkill)
            {
                PostStartSkillCounter -= Time.deltaTime;
                if (PostStartSkillCounter <= 0f)
                {
                    MSGCenter.GetInstance().RunListener("SHOW_HEROINFO", null);
                    PostStartSkillCounter = 0.3f;
                    postStartSkill = true;
                    foreach (var skill in BattleData.GetInstance().StartSkilList)
                    {
                        // Weapon and shop-tool Rush effects are not fired here; their value is
                        // stored in RushString and the rush button is shown, leaving the player to
                        // start the rush.
                        if (skill.m_type != SkillEffectType.Rush)
                        {
                            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
                        }else
                        {
                            BattleData.GetInstance().RushString = skill.m_value;
                            MSGCenter.GetInstance().RunListener("ShowRushButton", 1);
                        }
                    }

                    foreach(var skill in BattleData.GetInstance().StartSkilListSelf)
                    {
                        if (skill.m_type != SkillEffectType.Rush)
                        {
                            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
                        }else
                        {
                            // A role or tool Rush effect fires at once only when the guide is over
                            // or its step is between 81 and 998; in any other case it is dropped,
                            // with no button shown.
                            if(GuideManager.GuideOver||GuideManager.GetInstance().GetCurStep() > 80 && GuideManager.GetInstance().GetCurStep() < 999)
                            {
                                hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
                            }
                        }
                    }
                }
            }
        }

        // Map creation waits until MapRoot reports it is initialised; ResetBaseXY runs before the
        // first CreateMap, and after that the mode timers run every frame.
        if (!poolInit)
        {
            if (!mapRoot.Inited) return;
            poolInit = true;
            mapRoot.ResetBaseXY();
            CreateMap(null);
        }
        else
        {
            SpecialModeCounter();
        }
    }

    // 创建地图
    public void CreateMap(object data)
    {
        mapRoot.CreateMap();
    }
   
    void FixedUpdate()
    {
        // Clears BattleData.StartNoOption once StartNoOptionTime seconds have passed after the
        // hero is created. FixedUpdate does not run while the time scale is 0, so paused time does
        // not count.
        if (BattleData.GetInstance().StartNoOption && createHero)
        {
            if (startNoOptionCounter >= StartNoOptionTime)
            {
                BattleData.GetInstance().StartNoOption = false;
            }
            else
            {
                startNoOptionCounter += Time.deltaTime;
            }
        }
    }
    
    #region 游戏核心代码 2016-01-03
    /// <summary>
    /// RELIVE游戏
    /// </summary>
    public void GameOverClear(object data=null)
    {
        bool gameover = (bool)data;
        if(gameover)
        {
            // Mission and activity records are posted before the pools are destroyed and the state
            // is set to Over; each mode then reports the win and closes the door animation before
            // loading its result scene.
            GameOverCase();
            poolRoot.Destory();
            BattleData.GetInstance().State = BattleState.Over;          

            switch (PlayerData.GetInstance().m_curBattleModel)
            {
                case BattleModel.BATTLE_LIMIT:
                    PassData limitPass = new PassData(ExitBattleReason.WIN, PlayerData.GetInstance().m_curBattleModel, null);
                    SDKManager.GetSDKManager().EndMission(limitPass);
                    foreach(var item in BattleData.GetInstance().MaterialIDList)
                    {
                        PlayerData.GetInstance().AddMaterialToDB(item, 1);
                    }
                    // Each material collected in limit mode is saved to the player's database once
                    // per entry in MaterialIDList.
                    UIMgr.GetInstance().ShowDoor(canvas, "close", () => SceneManager.LoadScene("EndLimite"));
                    break;
                case BattleModel.BATTLE_BOSS:
                    PassData bossPass = new PassData(ExitBattleReason.WIN, PlayerData.GetInstance().m_curBattleModel, null);
                    SDKManager.GetSDKManager().EndMission(bossPass);
                    PlayerData.GetInstance().RefreshBattleBossRewardState();
                    UIMgr.GetInstance().ShowDoor(canvas, "close", () => SceneManager.LoadScene("EndBoss"));
                    break;
                case BattleModel.BATTLE_POWER:
                    PlayerData.GetInstance().RefreshBattlePowerRewardState();
                    UIMgr.GetInstance().ShowDoor(canvas, "close", () => SceneManager.LoadScene(SceneName.SCENE_POWER_END));
                    break;
                case BattleModel.BATTLE_LEVEL:
                    SDKManager.GetSDKManager().TDGAAddEventWithAccountInfo("关卡结束及关卡成绩", "关卡ID", (910000+PlayerData.GetInstance().m_curClickPointName).ToString(), "成绩", BattleData.GetInstance().GetTotalScoreWithRatio());

                    MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LEVEL, 1));
                    PlayerData.GetInstance().UpdateCurPointId();
                    // Level mode closes the door on the parent of the current scene root rather
                    // than on the canvas field.
                    UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () => SceneManager.LoadScene("Win"));
                    break;
                default:
                    break;
            }           
        }
        else
        {
            // With the default limit of 5, deaths one to five each use up one revive (5→4…1→0) and
            // show the revive UI, and the sixth death ends the battle. In endless mode each death
            // also records the distance reached for the current hero.
            if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
            {
                if (reviveCounter <= 0)
                {
                    GameOverCaseFail();
                    ActivityData endlessRecordActDat = new ActivityData(ActivityType.HERO_MODEL_DISTANCE, (int)BattleData.GetInstance().meter, PlayerData.GetInstance().m_curFightingHeroId, BattleModel.BATTLE_ENDLESS);
                    MSGCenter.GetInstance().RunListener("updateActivityDB", endlessRecordActDat);
                    GameOverFailGoTo();
                }else
                {
                    reviveCounter -= 1;
                    MSGCenter.GetInstance().RunListener("ShowRevive", null);
                    ActivityData endlessRecordActDat = new ActivityData(ActivityType.HERO_MODEL_DISTANCE, (int)BattleData.GetInstance().meter, PlayerData.GetInstance().m_curFightingHeroId, BattleModel.BATTLE_ENDLESS);
                    MSGCenter.GetInstance().RunListener("updateActivityDB", endlessRecordActDat);
                }
            }
            else
            {
                if (reviveCounter <= 0)
                {
                    GameOverCaseFail();
                    GameOverFailGoTo();
                }
                else
                {
                    reviveCounter -= 1;
                    MSGCenter.GetInstance().RunListener("ShowRevive", null);
                }
            }
        }
    }

    /// <summary>
    /// Records the results of a won battle: the gold mission, mode-specific missions, the round and
    /// diamond activities, and using up one rush tool. The battle's diamond spend is reset to 0
    /// once it has been reported.
    /// </summary>
    void GameOverCase()
    {
        MissionData mission;
        mission = new MissionData();
        mission.m_type = MissionType.GET_GOLD;
        mission.m_num = BattleData.GetInstance().coin;
        MSGCenter.GetInstance().RunListener("updateMissionDB", mission);

        // 对应不同的游戏模式，存档刷新
        switch (PlayerData.GetInstance().m_curBattleModel)
        {
            case BattleModel.BATTLE_LIMIT:
                PlayerData.GetInstance().m_battleLimitCurScore = BattleData.GetInstance().GetTotalScore();
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LIMIT, 1));
                break;
            case BattleModel.BATTLE_POWER:
                break;
            case BattleModel.BATTLE_BOSS:
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BOSS, 1));
                break;
            case BattleModel.BATTLE_ENDLESS:
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.ENDLESS, 1));
                break;
            default:
                break;
        }
        
        ActivityData fightRoundNum = new ActivityData(ActivityType.HERO_MODEL_ROUND, 1, PlayerData.GetInstance().m_curFightingHeroId, PlayerData.GetInstance().m_curBattleModel);
        MSGCenter.GetInstance().RunListener("updateActivityDB", fightRoundNum);

        ActivityData expendDiamond = new ActivityData(ActivityType.EXPEND_DIAMOND, PlayerData.GetInstance().m_costDiamondInBattle, -1, BattleModel.NULL);
        MSGCenter.GetInstance().RunListener("updateActivityDB", expendDiamond);
        PlayerData.GetInstance().m_costDiamondInBattle = 0;

        // The tool database is opened only for this one update and closed again; rushToolId is
        // then reset to 0, so a second call in the same battle updates tool 0 instead.
        DataMgr.GetInstance().m_db.OpenDB();
        DataMgr.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);
        DataMgr.GetInstance().m_db.CloseDB();
        BattleData.GetInstance().rushToolId = 0;
    }

    /// <summary>
    /// Records the same results as GameOverCase for a lost battle, and also refreshes the power and
    /// boss reward states, which on a win are refreshed by GameOverClear.
    /// </summary>
    void GameOverCaseFail()
    {
        MissionData mission;
        mission = new MissionData();
        mission.m_type = MissionType.GET_GOLD;
        mission.m_num = BattleData.GetInstance().coin;
        MSGCenter.GetInstance().RunListener("updateMissionDB", mission);

        // 对应不同的游戏模式，存档刷新
        switch (PlayerData.GetInstance().m_curBattleModel)
        {
            case BattleModel.BATTLE_LIMIT:
                PlayerData.GetInstance().m_battleLimitCurScore = BattleData.GetInstance().GetTotalScore();
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LIMIT, 1));
                break;
            case BattleModel.BATTLE_POWER:
                PlayerData.GetInstance().RefreshBattlePowerRewardState();
                break;
            case BattleModel.BATTLE_BOSS:
                PlayerData.GetInstance().RefreshBattleBossRewardState();
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BOSS, 1));
                break;
            case BattleModel.BATTLE_ENDLESS:
                MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.ENDLESS, 1));
                break;
            default:
                break;
        }

        ActivityData fightRoundNum = new ActivityData(ActivityType.HERO_MODEL_ROUND, 1, PlayerData.GetInstance().m_curFightingHeroId, PlayerData.GetInstance().m_curBattleModel);
        MSGCenter.GetInstance().RunListener("updateActivityDB", fightRoundNum);

        ActivityData expendDiamond = new ActivityData(ActivityType.EXPEND_DIAMOND, PlayerData.GetInstance().m_costDiamondInBattle, -1, BattleModel.NULL);
        MSGCenter.GetInstance().RunListener("updateActivityDB", expendDiamond);
        PlayerData.GetInstance().m_costDiamondInBattle = 0;

        DataMgr.GetInstance().m_db.OpenDB();
        DataMgr.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);
        DataMgr.GetInstance().m_db.CloseDB();
        BattleData.GetInstance().rushToolId = 0;
    }

    /// <summary>
    /// Boss and endless losses report the failure and load their own end scenes. Every other mode
    /// logs one failure event and loads the Lose scene asynchronously.
    /// </summary>
    void GameOverFailGoTo()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
        {
            PassData bossPass = new PassData(ExitBattleReason.FAILED, PlayerData.GetInstance().m_curBattleModel, null);
            SDKManager.GetSDKManager().EndMission(bossPass);
            SceneMgr.GetInstance().LoadScene("EndBoss", true);
        }else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            PassData endlessPass = new PassData(ExitBattleReason.FAILED, PlayerData.GetInstance().m_curBattleModel, null);
            SDKManager.GetSDKManager().EndMission(endlessPass);
            SceneMgr.GetInstance().LoadScene("EndEndless", true);
        }
        else
        {
            //失败请求方法集合;
            PlayerData pData = PlayerData.GetInstance();
            ConfigParse configParse = ConfigMgr.GetInstance().m_configParse;
            DBSingleHero dbHero = DataMgr.GetInstance().m_dbHeroLib.GetInfoByHeroId(pData.m_curFightingHeroId);
            SingleWeaponInfo Weapon = null;
            SingleHeroInfo hero = null;
            // Hero and weapon names are looked up only when the database has the fighting hero;
            // otherwise both stay null and placeholder text is used.
            if (dbHero != null)
            {
                Weapon = configParse.libWeaponInfo.GetInfoByID(pData.GetCurWeaponId());
                hero = ConfigMgr.GetInstance().m_configParse.libHeroInfo.GetInfoByID(pData.m_curFightingHeroId);
            }

            // The event gets a single dictionary entry: the key is the four labels joined by '-',
            // and the value is the matching level, hero, weapon and distance values joined the
            // same way.
            string keyStr = string.Empty;
            string valueStr = string.Empty;
            keyStr += "关卡ID";
            valueStr += (910000 + PlayerData.GetInstance().m_curClickPointName).ToString();
            keyStr += "-";
            valueStr += "-";
            keyStr += "英雄ID";
            valueStr += (dbHero == null ? "没有英雄" : hero.m_name);
            keyStr += "-";
            valueStr += "-";
            keyStr += "武器ID";
            valueStr += (Weapon == null ? "未装备武器" : Weapon.m_name);
            keyStr += "-";
            valueStr += "-";
            keyStr += "米数";
            // The distance is formatted with "0", so it is rounded to a whole number.
            valueStr += BattleData.GetInstance().meter.ToString("0");
          
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add(keyStr, valueStr);

            TalkingDataGA.OnEvent("战斗失败", para);

            SceneManager.LoadSceneAsync("Lose");
        }
    }

    //游戏结束主动退出方法
    public void GameOver()
    {
        ActivityData expendDiamond = new ActivityData(ActivityType.EXPEND_DIAMOND, PlayerData.GetInstance().m_costDiamondInBattle, -1, BattleModel.NULL);
        MSGCenter.GetInstance().RunListener("updateActivityDB", expendDiamond);
        PlayerData.GetInstance().m_costDiamondInBattle = 0;

        poolRoot.Destory();

        //这里对应pause方法
        GameState.Instance.RemoveTimeScale();

        // Leaving the battle before the guide passes step 39 sets the guide back to
        // GetBackToStep(), and takes a step on screen off it.
        if (!GuideManager.GuideOver && GuideManager.GetInstance().GetCurStep() <= 39)
        {
            GuideManager.GetInstance().SetCurStep(GuideManager.GetInstance().GetBackToStep());
            GuideManager.GetInstance().RemoveClickEvent();
            GuideManager.GetInstance().DisableMask(false);
        }

        SceneMgr.GetInstance().LoadScene("Main", true);

        // Power mode has no branch here, so its exit is reported with an empty dictionary.
        Dictionary<string, object> para = new Dictionary<string, object>();       
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
        {
            para.Add("退出位置", "boss模式");
        }else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            para.Add("退出位置", "无尽模式");
        }else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            para.Add("退出位置", "限时模式");
        }else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
        {
            para.Add("退出位置", "关卡模式---第" + PlayerData.GetInstance().m_curClickPointName + "关");
        }
        PassData exitPass = new PassData(ExitBattleReason.EXIT, PlayerData.GetInstance().m_curBattleModel, para);
        SDKManager.GetSDKManager().EndMission(exitPass);

        DataMgr.GetInstance().m_db.OpenDB();
        DataMgr.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);
        DataMgr.GetInstance().m_db.CloseDB();
        BattleData.GetInstance().rushToolId = 0;
    }

    /// <summary>
    /// Handler for HeroDiePos; the payload must be a boxed float, because unboxing a boxed double
    /// or int to float throws. It shows the death line at that height, with x and z set to 0.
    /// </summary>
    public void MoveDeadLine(object data)
    {
        DeadLine.gameObject.SetActive(true);
        float deadLinePosY = (float)data;
        DeadLine.position = new Vector3(0, deadLinePosY, 0);
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    public void PauseGame(object data=null)
    {
        if (hero.GetHero().GetComponent<HeroLife>().IsDie)
            return;
        SoundManager.GetInstance().PauseBGM();
        GameState.Instance.ApplyTimeScale(0);
        MSGCenter.GetInstance().RunListener("ShowGamePause", null);       
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    public void PauseGameWithoutParam()
    {
        if (hero.GetHero().GetComponent<HeroLife>().IsDie)
            return;
        SDKManager.GetSDKManager().TDGAAddEvent("关卡中暂停");

        SoundManager.GetInstance().PauseBGM();
        GameState.Instance.ApplyTimeScale(0);
        MSGCenter.GetInstance().RunListener("ShowGamePause", null);       
    }
    #endregion

    #region 重新开始后处理2016-05-10
    /// <summary>
    /// 游戏继续
    /// </summary>
    public void ResumGame(object data = null)
    {  
        SoundManager.GetInstance().ResumeBGM();
        GameState.Instance.RemoveTimeScale();

        if (hero.GetHero().GetComponent<HeroLife>().IsDie)
        {
            hero.GetHero().GetComponent<HeroLife>().Revive();
        }        
    }
    #endregion

    #region 技能处理部分
    /// <summary>
    /// Handler for TRIG_DIE_SKILL. For each Die effect it first calls DieRushPause on the hero and
    /// then fires the effect.
    /// </summary>
    public void TrigDieSkill(object data)
    {
        foreach (var skill in BattleData.GetInstance().DieSkillList)
        {
            hero.GetHero().GetComponent<HeroAttchEff>().DieRushPause();
            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
        }
    }

    /// <summary>
    /// Handler for TRIG_HURT_SKILL. It fires each effect that EnumrateHurtSkills looked up.
    /// </summary>
    public void TrigHurtSkill(object data)
    {
        foreach (var skill in BattleData.GetInstance().HurtSkillList)
        {
            hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
        }
    }
    #endregion

    #region boss部分
    public void ShowBoss(object data)
    {
        boss.StartShow();
    }

    /// <summary>
    /// In level mode the boss type comes from the map config; in boss mode it comes from the boss
    /// chosen in PlayerData. In any other mode nothing is created.
    /// </summary>
    public void CreateBoss()
    {
        if(PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL && MapRoot.Instance.LevelConfig == LevelSpecial.Boss)
        {
            boss.curBossType= (BossType)MapRoot.Instance.LevelBossType;
            boss.CreateBoss(MapRoot.Instance.LevelBossType);
            boss.InitStandPos();
        }else if(PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
        {            
            boss.curBossType = (BossType)PlayerData.GetInstance().m_battleBosCurBossId;
            boss.CreateBoss(PlayerData.GetInstance().m_battleBosCurBossId);
            boss.InitStandPos();
        }
    }

    /// <summary>
    /// The warning is attached to moveLayer; assigning parent keeps the world position, so
    /// localPosition is then set to (0, 2, -9) within the layer.
    /// </summary>
    public void BossWarn()
    {
        Object prefab = Resources.Load("Prefab/boss/bosswarn");
        var go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = moveLayer;
        go.transform.localPosition = new Vector3(0, 2f, -9);
    }

    /// <summary>
    /// Handler for SHOW_WINEFF; it places the win effect at (0, 0.95, -7) within moveLayer.
    /// </summary>
    private void ShowWinEff(object data)
    {
        Object prefab = Resources.Load("Prefab/battle/wineff/winnoeff");
        var go = Instantiate(prefab,Vector3.zero,Quaternion.identity) as GameObject;
        go.transform.parent = moveLayer;
        go.transform.localPosition = new Vector3(0, 0.95f, -7);
    }
    #endregion

    #region 模式相关处理
    /// <summary>
    /// 特殊模式初始
    /// </summary>
    public void SpecialModeCase()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            ShowTimeBar();
        }else if(PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER)
        {
            ShowChaclaBar();
        }
    }

    private void ShowTimeBar()
    {
        MSGCenter.GetInstance().RunListener("SHOW_TIMEBAR", null);
    }

    private void ShowChaclaBar()
    {
        MSGCenter.GetInstance().RunListener("SHOW_CHACLABAR", null);
    }
    /// <summary>
    /// 特殊模式处理计时器
    /// </summary>
    private void SpecialModeCounter()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            if (BattleData.GetInstance().lastTime >0f)
            {
                if (!hero.GetHero().GetComponent<HeroLife>().IsDie)
                {
                    // For example, with 0.01 s left and a 0.016 s frame, lastTime becomes -0.006,
                    // the message is sent, and later frames skip this block.
                    BattleData.GetInstance().lastTime -= Time.deltaTime;
                }
                if (BattleData.GetInstance().lastTime <= 0f)
                {
                    MSGCenter.GetInstance().RunListener("OVER_PAUSE_CAMERA", null);
                }
            }
        }
        else if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER)
        {
            if (BattleData.GetInstance().chacla > 0)
            {
                // For example, with chacla at 100 and loseChacla at 2, the bar empties after 50
                // seconds of scaled time, whether or not the hero is alive.
                BattleData.GetInstance().chacla -= Time.deltaTime*BattleData.GetInstance().loseChacla;
                if (BattleData.GetInstance().chacla <= 0f)
                {
                    MSGCenter.GetInstance().RunListener("OVER_PAUSE_CAMERA", null);
                }
            }
        }
    }
    #endregion

    #region DSG
    /// <summary>
    /// Handler for POST_SKILL; the payload must be a boxed int skill effect ID, which is looked up
    /// and fired on the hero at once.
    /// </summary>
    public void PostSKillMsg(object data)
    {
        int dat = (int)data;

        SingleSkillEffectInfo skill = ConfigMgr.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(dat) ;
        hero.GetHero().GetComponent<HeroMove>().TrigSkill(skill);
    }
    #endregion

    /// <summary>
    /// 创建背景
    /// </summary>
    public void CreateBg()
    {
        // The background prefab name comes from BattleData.Bg; it is placed at z 9.
        Object prefab = Resources.Load("Prefab/battle/bg/" + BattleData.GetInstance().Bg);
        var go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.localPosition = new Vector3(0, 0, 9f);

        if(PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            // The cloud animation is created only in endless mode, which is the only place
            // animCloud gets set.
            Object cloud = Resources.Load("Prefab/battle/cloud");
            var ss = Instantiate(cloud)as GameObject;
            animCloud = ss.GetComponent<SkeletonAnimation>();
        }
        
    }

    #region 无尽模式纪录线
    //无尽模式纪录线
    public void EndlessRecord()
    {
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS && PlayerData.GetInstance().m_bestDisEndless>0)
        {
            flagRecord.position = new Vector3(flagRecord.position.x, PlayerData.GetInstance().m_bestDisEndless*0.1f, flagRecord.position.z);
        }
    }
    #endregion

    void OnApplicationFocus()
    {
        isFocus = !isFocus;
    }

    /// <summary>
    /// When the app goes to the background during live play, meaning no countdown, hero alive, game
    /// not over and not already paused, the battle is paused so it does not run on unattended; an
    /// existing pause is left as it is.
    /// </summary>
    void OnApplicationPause(bool state)
    {
        if(state&&!BattleData.GetInstance().IsInCoundown
            &&!hero.GetHero().GetComponent<HeroLife>().IsDie
            && !BattleData.GetInstance().GameOver
            &&!GameState.GetInstance().IsPause())
        {
            PauseGameWithoutParam();
        }
    }

    #region fever模式 2017/7/25

    /// <summary>
    /// Handler for FEVER_CASE; the payload must be a boxed bool that decides whether the reward
    /// mine cart is shown. It locks the camera and player input, starts the climb watcher from the
    /// hero's current height, and fires the fever skill through POST_SKILL.
    /// </summary>
    public void FeverCase(object data)
    {
        bool tempC = (bool)data;
        MSGCenter.GetInstance().RunListener("LOCK_CAMERA", true);
        float refY = hero.transform.position.y;
        BattleData.GetInstance().NoOption = true;
        
        StartCoroutine(FeverOutScreenDtec(refY, tempC));

        // Goes through MSGCenter to PostSKillMsg, so feverSkillId must be an int.
        MSGCenter.GetInstance().RunListener("POST_SKILL", BattleData.GetInstance().feverSkillId);

        MSGCenter.GetInstance().RunListener("LOCK_FEVER", null);
    }

    /// <summary>
    /// Checks the hero's height every 0.1 s of scaled time, so it waits while the battle is paused.
    /// At 3 units above the start it shows the cart and plays the cloud effect; at 8.67 units it
    /// gives control back, moves the camera up 9 and the hero up 4.67, unlocks the camera and hides
    /// the cart.
    /// </summary>
    IEnumerator FeverOutScreenDtec(float y,bool b)
    {
        while (hero.transform.position.y - y < 3f)
        {
            yield return new WaitForSeconds(0.1f);
        }
        rewardMode.SetActive(b);
        animCloud.Reset();
        animCloud.state.SetAnimation(0, "effect",false);

        while (hero.transform.position.y - y < 8.67f)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if(MapRoot.Instance.FeverOut)
        {
            MapRoot.Instance.FeverOut = false;
        }        

        BattleData.GetInstance().NoOption = false;
        mainCamera.transform.position += new Vector3(0, 9f, 0);
        hero.transform.position += new Vector3(0, 4.67f, 0);

        MSGCenter.GetInstance().RunListener("LOCK_CAMERA", false);

        rewardMode.SetActive(false);
    }

    #endregion

    IEnumerator ChangeHeroCoroutine()
    {
        yield return new WaitForSeconds(5f);
        ShowChangeWeaponPanel();
    }

    #region fever模式使用工具条 2017/8/17
    /// <summary>
    /// Handler for SHOW_TOOLBAR; the payload must be a ToolBarData. The bar is created at its world
    /// x and y, attached to speedRoot while keeping that position, and its local scale is reset to
    /// one.
    /// </summary>
    public void ShowToolBar(object data)
    {
        ToolBarData tooldata = (ToolBarData)data;
        Object prefab = Resources.Load("Prefab/battle/toolbar");
        var go = Instantiate(prefab, new Vector3(tooldata.x,tooldata.y,0), Quaternion.identity) as GameObject;
        go.transform.parent = speedRoot;
        go.GetComponent<ToolBar>().SetText(tooldata.name);
        go.transform.localScale = Vector3.one;
    }
    #endregion

    /// <summary>
    /// Handler for SPEED_STATE_CHANGE; the payload is ignored and BattleData.ExtraFlag is read
    /// instead. A value of 0 hides both effects, -1 shows only slow, and any other value shows only
    /// ice.
    /// </summary>
    public void ChangeSpeedEff(object data)
    {
        if(BattleData.GetInstance().ExtraFlag == 0)
        {
            ice.Stop();
            ice.gameObject.SetActive(false);
            slow.Stop();
            slow.gameObject.SetActive(false);
        }else if(BattleData.GetInstance().ExtraFlag ==-1)
        {
            ice.Stop();
            ice.gameObject.SetActive(false);
            slow.gameObject.SetActive(true);
            slow.Play(true);
        }else
        {
            slow.Stop();
            slow.gameObject.SetActive(false);
            ice.gameObject.SetActive(true);
            ice.Play(true);
        }
    }

    /// <summary>
    /// Handler for ENDLESS_SPEEDUP. Because the counter starts at -1, the 13th message passes the
    /// threshold of 11. After each speed-up the counter resets to 0, so the next ones take 17
    /// messages, and 22 messages each time after that. Each speed-up adds 60 to the hero's run
    /// speed and plays the animation.
    /// </summary>
    public void EndLessSpeedUp(object data)
    {
        speedCounter += 1;
        if(speedCounter > speedNumList[speedNumCounter])
        {
            StartCoroutine(ChangeSpeedLine());
            //加速动画
            Object prefab = Resources.Load("Prefab/battle/speedup");
            var go = Instantiate(prefab) as GameObject;
            go.transform.SetParent(speedRoot);
            go.transform.localPosition = Vector3.zero;
            //增加速度
            hero.GetHero().GetComponent<HeroMove>().AddRunSpeed(60);

            speedCounter = 0;
            speedNumCounter += 1;
            // Keeps the index on the last threshold, so 21 repeats instead of reading past the end
            // of the list.
            speedNumCounter = speedNumCounter > speedNumList.Count - 1 ? speedNumList.Count - 1 : speedNumCounter;
        }
    }

    /// <summary>
    /// Shows the speed lines for 2 seconds of scaled time; a pause in between makes them stay up
    /// longer.
    /// </summary>
    public IEnumerator ChangeSpeedLine()
    {
        MSGCenter.GetInstance().RunListener("ENABLE_SPEEDLINE", true);
        yield return new WaitForSeconds(2f);
        MSGCenter.GetInstance().RunListener("ENABLE_SPEEDLINE", false);
    }
}
