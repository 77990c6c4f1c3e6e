using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战斗数据：一局战斗的运行状态（英雄、距离、金币、能量、分数与加成、技能列表、fever、boss、
/// 限时与查克拉、输入锁）。
/// A plain singleton that outlives the battle scene, so the result scenes (Win, Lose, EndBoss,
/// EndEndless, EndLimite, EndPower, DetailPanel) read the finished run from it. A run starts when
/// BattleManager binds a new scene hero through SetHero; everything of the previous run is cleared
/// then.
/// Units: one world unit of climb is 10 meters (the endless record flag sits at meters * 0.1);
/// every ratio (hero coin/score, weapon score, weapon crit) is a percentage, e.g. 60 is +60%.
/// </summary>
public class BattleData
{
    private static BattleData _instance = null;

    public static BattleData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new BattleData();
        }
        return _instance;
    }

    /// <summary>
    /// Meters per world unit of climb.
    /// </summary>
    private const float MeterPerUnit = 10f;

    #region 场景对象
    /// <summary>
    /// The scene's hero root; its GetHero() is the hero model that moves and fights.
    /// </summary>
    public Hero hero;
    public Boss boss;
    /// <summary>
    /// Point the energy pickups fly to: the child "SkillPos" of the move layer, placed under the
    /// skill button by SkillButton.
    /// </summary>
    public Transform SkillPos;
    private Transform _moveLayer;
    public BattleState State;
    #endregion

    #region 状态与输入锁
    private bool _gameOver;
    /// <summary>
    /// Set when the run reaches its end (level end, time or chakra out, boss down). The material
    /// rewards of the limit mode are fixed at that moment.
    /// </summary>
    public bool GameOver
    {
        get { return _gameOver; }
        set
        {
            if (value && !_gameOver)
            {
                _gameOver = true;
                RecordMaterials();
            }
            _gameOver = value;
        }
    }
    /// <summary>
    /// Blocks jumps and tool buttons (death, guide steps, fever flight).
    /// </summary>
    public bool NoOption;
    /// <summary>
    /// Blocks jumps for the first moments of a run; BattleManager clears it.
    /// </summary>
    public bool StartNoOption = true;
    /// <summary>
    /// True while the resume countdown runs.
    /// </summary>
    public bool IsInCoundown;
    /// <summary>
    /// LifeEmptyManger reads the hero's max hearts once per hero.
    /// </summary>
    public bool InitMaxHeart;
    /// <summary>
    /// The delayed death (die skills) is granted once per run.
    /// </summary>
    public bool hasTrigDieSkills;
    /// <summary>
    /// 1 in a speed-up zone, -1 in a slow-down zone, 0 outside.
    /// </summary>
    public int ExtraFlag;
    /// <summary>
    /// Height of the dead line when a hero is created.
    /// </summary>
    public float preDiePosY;
    #endregion

    #region 英雄与武器
    public string heroName = string.Empty;
    /// <summary>
    /// Hero offered by the trial pickup (the hero the run was prepared with).
    /// </summary>
    public int tryHeroId;
    /// <summary>
    /// The weapon has an energy skill.
    /// </summary>
    public bool HasSkill;
    public bool IsOnEnergySKill;
    /// <summary>
    /// Name of the weapon skill, for analytics.
    /// </summary>
    public string skillName = string.Empty;
    /// <summary>
    /// Percent chance that a fruit scores double.
    /// </summary>
    public float weaponCri;
    public float weaponScoreRatio;
    public float heroCoinRatio;
    public float heroScoreRatio;
    /// <summary>
    /// Multiplier on every energy gain.
    /// </summary>
    public float energyRatio = 1f;

    public bool IsFogDefend;
    public bool IsStealDefend;
    public bool IsSlowDefend;
    public bool IsSpeedDefend;
    #endregion

    #region 技能列表
    public List<SingleSkillEffectInfo> StartSkilList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> StartSkilListSelf = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> BuffSkilList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> ClickSkillList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> DieSkillList = new List<SingleSkillEffectInfo>();
    public List<SingleSkillEffectInfo> HurtSkillList = new List<SingleSkillEffectInfo>();
    /// <summary>
    /// Effect types whose duration is lengthened by IncreaseTime.
    /// </summary>
    public List<SkillEffectType> IncreaseList = new List<SkillEffectType>();
    public float IncreaseTime;
    #endregion

    #region 道具
    /// <summary>
    /// Value of the tool rush effect, handed to the rush button.
    /// </summary>
    public string RushString = string.Empty;
    /// <summary>
    /// Rush tool used this run; one of it is taken from the bag when the run ends.
    /// </summary>
    public int rushToolId;
    /// <summary>
    /// Tool the player tried to buy without diamonds ("rush" or "shield").
    /// </summary>
    public string preTool = string.Empty;
    /// <summary>
    /// Skill-effect ids of the bought rush, the bought shield, the effect applied on revive and the
    /// fever flight (rows of libSKillEffectInfo).
    /// </summary>
    public int RushId = 410901;
    public int shiledId = 410902;
    public int reviveSkillId = 410903;
    public int feverSkillId = 410904;
    #endregion

    #region 分数与金币
    public int coin;
    /// <summary>
    /// Flying coins picked up.
    /// </summary>
    public int flycoin;
    public float meter;
    public float distanceScore;
    public float fruitScore;
    public float obstacleScore;
    /// <summary>
    /// Damage dealt to the boss.
    /// </summary>
    public int damg;
    /// <summary>
    /// Material ids earned in the limit mode, and their icons under Prefab/material/.
    /// </summary>
    public List<int> MaterialIDList = new List<int>();
    public List<string> MaterialList = new List<string>();
    #endregion

    #region 能量
    public float energy;
    public float maxEnergy = 100f;
    #endregion

    #region 速度（限时模式连击）
    /// <summary>
    /// A combo shorter than this slows the limit mode down.
    /// </summary>
    public int ComboLevel = 1;
    public float OneLevelSpeed = 10f;
    public float MaxSpeed = 900f;
    public float MinSpeed = 450f;
    #endregion

    #region fever（无尽模式）
    /// <summary>
    /// Meters between two fevers.
    /// </summary>
    public float TotalMeter = 500f;
    /// <summary>
    /// Meters run since the last fever.
    /// </summary>
    public float FeverCounter;
    #endregion

    #region 限时与查克拉
    /// <summary>
    /// Seconds left in the limit mode.
    /// </summary>
    public float lastTime;
    private float _limitTime;
    /// <summary>
    /// Chakra left in the power mode, drained loseChacla per second.
    /// </summary>
    public float chacla;
    public float maxChacla = 100f;
    public float loseChacla = 1f;
    #endregion

    /// <summary>
    /// Meter mark at which the map is next asked to grow.
    /// </summary>
    private float _nextMapMeter;

    public BattleData()
    {
    }

    /// <summary>
    /// Background prefab name under Prefab/battle/bg/, from the level's map.
    /// </summary>
    public string Bg
    {
        get { return MapRoot.Instance.LevelBg; }
    }

    /// <summary>
    /// The endless fever flight is running.
    /// </summary>
    public bool IsInFever
    {
        get { return MapRoot.Instance.FeverOut; }
    }

    /// <summary>
    /// Binds the run to the scene's hero. A hero other than the current one belongs to a newly
    /// loaded battle, so a new run starts.
    /// </summary>
    public void SetHero(Hero h)
    {
        if (h != hero)
        {
            ResetRun();
        }
        hero = h;
    }

    public void SetMoveLayer(Transform layer)
    {
        _moveLayer = layer;
        SkillPos = layer.FindChild("SkillPos");
    }

    public Transform GetMoveLayer()
    {
        return _moveLayer;
    }

    private void ResetRun()
    {
        hero = null;
        boss = null;
        State = BattleState.Running;
        _gameOver = false;
        NoOption = false;
        StartNoOption = true;
        IsInCoundown = false;
        InitMaxHeart = false;
        hasTrigDieSkills = false;
        ExtraFlag = 0;

        heroName = string.Empty;
        tryHeroId = 0;
        HasSkill = false;
        IsOnEnergySKill = false;
        skillName = string.Empty;
        weaponCri = 0;
        weaponScoreRatio = 0;
        StartSkilList.Clear();
        ClickSkillList.Clear();
        // The hero's own skills and ratios, as a trial hero taking over drops them.
        ChangeHeroState();

        RushString = string.Empty;
        rushToolId = 0;
        preTool = string.Empty;

        coin = 0;
        flycoin = 0;
        meter = 0;
        distanceScore = 0;
        fruitScore = 0;
        obstacleScore = 0;
        damg = 0;
        MaterialIDList.Clear();
        MaterialList.Clear();
        energy = 0;
        FeverCounter = 0;
        _nextMapMeter = MeterPerUnit;

        // The limit mode runs for the time of its battle row; the power mode starts with full chakra.
        _limitTime = 0;
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            _limitTime = ConfigMgr.GetInstance().m_configParse.libBattleLimitInfo.GetInfoByID(1).m_time;
        }
        lastTime = _limitTime;
        chacla = maxChacla;
    }

    /// <summary>
    /// A trial hero takes over: what the previous hero's own skills set up is dropped, so the new
    /// hero's skills are sorted and applied afresh (BattleManager.ChangeHeroInGame).
    /// </summary>
    public void ChangeHeroState()
    {
        StartSkilListSelf.Clear();
        BuffSkilList.Clear();
        DieSkillList.Clear();
        HurtSkillList.Clear();
        IncreaseList.Clear();
        IncreaseTime = 0;
        heroCoinRatio = 0;
        heroScoreRatio = 0;
        energyRatio = 1f;
        IsFogDefend = false;
        IsStealDefend = false;
        IsSlowDefend = false;
        IsSpeedDefend = false;
    }

    /// <summary>
    /// A trial weapon takes over: its energy bar starts empty and the skill button goes back.
    /// </summary>
    public void ChangeWeaponState()
    {
        energy = 0;
        MSGCenter.GetInstance().RunListener("ENERGY_OPEN", false);
    }

    #region 距离与fever
    /// <summary>
    /// The hero climbed delta world units: meters and distance score grow (one point a meter), the
    /// endless fever fills, and every 10 meters the map is asked to grow ahead of the hero.
    /// </summary>
    public void AddMeter(float delta)
    {
        float m = delta * MeterPerUnit;
        meter += m;
        distanceScore += m;

        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            FeverCounter += m;
            if (FeverCounter >= TotalMeter && !IsInFever && !GameOver && !NoOption)
            {
                FeverCounter = 0;
                MapRoot.Instance.FeverOut = true;
                // true shows the mine cart during the flight.
                MSGCenter.GetInstance().RunListener("FEVER_CASE", true);
            }
        }

        if (meter >= _nextMapMeter)
        {
            _nextMapMeter = meter + MeterPerUnit;
            MSGCenter.GetInstance().RunListener("CREATE_MAP", null);
        }
    }
    #endregion

    #region 金币与分数
    public void AddCoin(int value)
    {
        coin += value;
    }

    public void AddFruitScore(int value)
    {
        fruitScore += value;
    }

    public void AddObstacleScore(int value)
    {
        obstacleScore += value;
    }

    /// <summary>
    /// Distance, fruit and obstacle score, before any bonus.
    /// </summary>
    public int GetTotalScore()
    {
        return (int)(distanceScore + fruitScore + obstacleScore);
    }

    /// <summary>
    /// Bonus points from the weapon's score percentage.
    /// </summary>
    public int GetWeaponScore()
    {
        return (int)(GetTotalScore() * weaponScoreRatio * 0.01f);
    }

    /// <summary>
    /// Bonus points from the hero's score percentage.
    /// </summary>
    public int GetHeroScore()
    {
        return (int)(GetTotalScore() * heroScoreRatio * 0.01f);
    }

    public int GetTotalScoreWithRatio()
    {
        return GetTotalScore() + GetWeaponScore() + GetHeroScore();
    }

    /// <summary>
    /// Score bonus in percent (weapon plus hero).
    /// </summary>
    public int GetScoreRatio()
    {
        return (int)(weaponScoreRatio + heroScoreRatio);
    }

    /// <summary>
    /// Coin bonus in percent.
    /// </summary>
    public int GetCoinRatio()
    {
        return (int)heroCoinRatio;
    }

    public int GetTotalCoinWithRatio()
    {
        return coin + (int)(coin * heroCoinRatio * 0.01f);
    }
    #endregion

    #region 能量
    /// <summary>
    /// Energy is not gathered while the energy skill drains it. Reaching full opens the skill
    /// button, unless the run is over or the hero is down.
    /// </summary>
    public void AddEnergy(float value)
    {
        if (IsOnEnergySKill)
        {
            return;
        }
        bool wasFull = IsEnergyFull();
        energy += value * energyRatio;
        if (energy > maxEnergy)
        {
            energy = maxEnergy;
        }
        if (!wasFull && IsEnergyFull() && HasSkill && !GameOver && IsHeroAlive())
        {
            MSGCenter.GetInstance().RunListener("ENERGY_OPEN", true);
            MSGCenter.GetInstance().RunListener("SHOW_SKILL_BTN", true);
        }
    }

    public bool IsEnergyFull()
    {
        return energy >= maxEnergy;
    }

    public float GetEnergyPercent()
    {
        return energy / maxEnergy;
    }

    private bool IsHeroAlive()
    {
        return hero != null && hero.AnyHeroAble() && !hero.GetHero().GetComponent<HeroLife>().IsDie;
    }
    #endregion

    #region 技能
    public bool IsInIncreaseList(SkillEffectType type)
    {
        return IncreaseList.Contains(type);
    }

    /// <summary>
    /// How long a lethal hit waits before the hero dies: the longest die-skill effect, lengthened
    /// like any effect in the increase list. Unlimited (-1) effects do not count.
    /// </summary>
    public float GetDieSkillTime()
    {
        float result = 0;
        foreach (SingleSkillEffectInfo info in DieSkillList)
        {
            if (info.m_time <= 0)
            {
                continue;
            }
            float t = info.m_time;
            if (IsInIncreaseList(info.m_type))
            {
                t += IncreaseTime;
            }
            if (t > result)
            {
                result = t;
            }
        }
        return result;
    }
    #endregion

    #region 限时与查克拉
    public float GetTimePercent()
    {
        if (_limitTime <= 0)
        {
            return 0;
        }
        return Mathf.Max(lastTime, 0f) / _limitTime;
    }

    public float GetChaclaPercent()
    {
        return Mathf.Max(chacla, 0f) / maxChacla;
    }

    /// <summary>
    /// Limit mode: each reward slot of the limit table (PlayerData.m_limitRewardIdList, 0 = already
    /// taken) is earned when the run's value for the table's condition reaches that slot's
    /// threshold. The ids go to MaterialIDList and their item icons to MaterialList.
    /// </summary>
    private void RecordMaterials()
    {
        MaterialIDList.Clear();
        MaterialList.Clear();
        if (PlayerData.GetInstance().m_curBattleModel != BattleModel.BATTLE_LIMIT)
        {
            return;
        }
        SingleBattleLimitInfo limitInfo = ConfigMgr.GetInstance().m_configParse.libBattleLimitInfo.GetInfoByID(1);
        float reached = GetReached(limitInfo.m_type);
        List<int> rewardIdList = PlayerData.GetInstance().m_limitRewardIdList;
        for (int i = 0; i < rewardIdList.Count && i < limitInfo.m_valueList.Count; i++)
        {
            int id = rewardIdList[i];
            if (id != 0 && reached >= limitInfo.m_valueList[i])
            {
                MaterialIDList.Add(id);
                MaterialList.Add(ConfigMgr.GetInstance().m_configParse.libItemInfo.GetInfoByID(id).m_icon);
            }
        }
    }

    /// <summary>
    /// The run's value for a reward condition of the limit and power tables: meters, score, seconds
    /// of the limit run's time used, or damage to the boss.
    /// </summary>
    public float GetReached(RewardAcceptType type)
    {
        switch (type)
        {
            case RewardAcceptType.DISTANCE:
                return meter;
            case RewardAcceptType.SCORE:
                return GetTotalScoreWithRatio();
            case RewardAcceptType.TIME:
                return _limitTime - Mathf.Max(lastTime, 0f);
            case RewardAcceptType.BLOOD:
                return damg;
        }
        return 0;
    }
    #endregion
}
