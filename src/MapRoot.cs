using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地图根：当前战斗的关卡配置和解析好的地图组，并按英雄的高度把地图组摆进场景。
/// A plain singleton (no GameObject), so MapDataParser's worker thread may add groups to it; the
/// group tables are locked, and everything that touches the scene runs on the main thread.
/// Binding a new battle (managerGame) reads the level's config: the battle's level row (the clicked
/// level, or the mode rows 1 boss, 2 limit, 3 power, 4 endless), its map row (libMapInfo by the
/// level's m_mapId) and its rewards, and empties the group tables. The battle then has
/// MapDataParser parse maps/&lt;LevelMapId&gt;.xml into them (Inited when done), and CreateMap
/// builds the map.
/// Layout: each object's position is relative to its group's base point. Groups are stacked
/// upward from y 0; a group's height is its highest object's y, and the next group starts
/// GroupGap above that. The normal level mode places its groups once each in id order; the other
/// modes draw groups at random, by difficulty tier, for as long as the hero climbs.
/// </summary>
public class MapRoot
{
    private static readonly MapRoot _instance = new MapRoot();

    public static MapRoot Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The map is kept built this many world units above the hero.
    /// </summary>
    private const float BuildAhead = 20f;
    /// <summary>
    /// Space between two groups, in world units.
    /// </summary>
    private const float GroupGap = 2f;
    /// <summary>
    /// Groups drawn from one tier before the next tier is used (random modes).
    /// </summary>
    private const int GroupsPerTier = 5;

    private readonly object _lock = new object();
    private Dictionary<int, group> _groupById = new Dictionary<int, group>();
    private Dictionary<int, List<group>> _groupByLevel = new Dictionary<int, List<group>>();

    private volatile bool _inited;
    /// <summary>
    /// True once every map file of the battle is parsed (set by MapDataParser).
    /// </summary>
    public bool Inited
    {
        get { return _inited; }
        set { _inited = value; }
    }

    #region 关卡配置
    public int LevelMapId { get; private set; }
    public LevelSpecial LevelConfig { get; private set; }
    /// <summary>
    /// Run speed of the level, pixels per second.
    /// </summary>
    public float LevelSpeed { get; private set; }
    /// <summary>
    /// Length of the level, meters.
    /// </summary>
    public float LevelLengh { get; private set; }
    public int LevelBossType { get; private set; }
    /// <summary>
    /// End-of-level offers: a gift pack, a card group, or nothing, drawn by weight. The drawn kind
    /// keeps its id and the other id is set to 0 (BattleUITxt.ShowWinReward).
    /// </summary>
    public int LevelGiftId { get; set; }
    public int LevelCardId { get; set; }
    public int LevelGiftWeight { get; private set; }
    public int LevelCardWeight { get; private set; }
    public int LevelNoneWeight { get; private set; }
    /// <summary>
    /// Resources path of the offered gift's picture prefab (Prefab/gift/&lt;picture&gt;).
    /// </summary>
    public string LevelGiftImg { get; private set; }
    /// <summary>
    /// Background prefab name under Prefab/battle/bg/.
    /// </summary>
    public string LevelBg { get; private set; }
    /// <summary>
    /// Coins given when the level is cleared.
    /// </summary>
    public int levelCoin;
    /// <summary>
    /// Icons (under Prefab/material/) and counts of the level's item rewards.
    /// </summary>
    public List<string> rewardIdList = new List<string>();
    public List<int> rewardNumList = new List<int>();
    /// <summary>
    /// True while the endless fever flight runs.
    /// </summary>
    public bool FeverOut { get; set; }
    #endregion

    private Transform _managerGame;
    /// <summary>
    /// The battle's manager. A new one means a new battle: its level config is read and the
    /// previous map is dropped.
    /// </summary>
    public Transform managerGame
    {
        get { return _managerGame; }
        set
        {
            if (value != _managerGame)
            {
                _managerGame = value;
                StartLevel();
            }
        }
    }

    /// <summary>
    /// Holds one child per obstacle sprite; pieces copy the sprite of the child named by their Res.
    /// </summary>
    public Transform obstacles { get; set; }

    //摆放进度
    private float _baseX;
    private float _baseY;
    private int _builtCount;
    /// <summary>
    /// Placing is allowed once ResetBaseXY has run for the current battle.
    /// </summary>
    private bool _placing;
    private bool _collected;
    private List<group> _sequence = new List<group>();
    private List<int> _tiers = new List<int>();

    public MapRoot()
    {
    }

    #region 地图组（解析线程调用）
    public void AddGroupById(int id, group g)
    {
        lock (_lock)
        {
            _groupById[id] = g;
        }
    }

    public void AddGroupByLevel(int level, group g)
    {
        lock (_lock)
        {
            List<group> list;
            if (!_groupByLevel.TryGetValue(level, out list))
            {
                list = new List<group>();
                _groupByLevel.Add(level, list);
            }
            list.Add(g);
        }
    }
    #endregion

    private void StartLevel()
    {
        PlayerData pd = PlayerData.GetInstance();
        ConfigParse cp = ConfigMgr.GetInstance().m_configParse;

        SingleLevelInfo levelInfo;
        switch (pd.m_curBattleModel)
        {
            case BattleModel.BATTLE_BOSS:
                levelInfo = cp.libLevelInfo.GetInfoByID(1);
                break;
            case BattleModel.BATTLE_LIMIT:
                levelInfo = cp.libLevelInfo.GetInfoByID(2);
                break;
            case BattleModel.BATTLE_POWER:
                levelInfo = cp.libLevelInfo.GetInfoByID(3);
                break;
            case BattleModel.BATTLE_ENDLESS:
                levelInfo = cp.libLevelInfo.GetInfoByID(4);
                break;
            default:
                levelInfo = cp.libLevelInfo.GetInfoByName(pd.m_curClickPointName.ToString());
                break;
        }
        SingleMapInfo mapInfo = cp.libMapInfo.GetInfoByID(levelInfo.m_mapId);

        LevelMapId = levelInfo.m_mapId;
        LevelConfig = mapInfo.m_config;
        LevelSpeed = mapInfo.m_speed;
        LevelLengh = mapInfo.m_length;
        LevelBossType = mapInfo.m_bossType;
        LevelGiftId = mapInfo.m_giftId;
        LevelCardId = mapInfo.m_cardId;
        LevelGiftWeight = mapInfo.m_giftWeight;
        LevelCardWeight = mapInfo.m_cardWeight;
        LevelNoneWeight = mapInfo.m_noneWeight;
        levelCoin = mapInfo.m_coin;
        // An empty bg cell means the "default" background.
        LevelBg = string.IsNullOrEmpty(mapInfo.m_bg) ? "default" : mapInfo.m_bg;
        LevelGiftImg = string.Empty;
        if (LevelGiftId != 0)
        {
            LevelGiftImg = "Prefab/gift/" + cp.libGiftInfo.GetInfoByID(LevelGiftId).m_picture;
        }

        rewardIdList = new List<string>();
        foreach (int itemId in levelInfo.m_rewardIdList)
        {
            rewardIdList.Add(cp.libItemInfo.GetInfoByID(itemId).m_icon);
        }
        rewardNumList = new List<int>(levelInfo.m_rewardNumList);

        FeverOut = false;

        // The previous battle's groups go; the parser fills the tables again.
        lock (_lock)
        {
            _groupById.Clear();
            _groupByLevel.Clear();
        }
        Inited = false;
        _placing = false;
    }

    /// <summary>
    /// Starts placing from the bottom of the map; nothing is placed in a battle before this.
    /// </summary>
    public void ResetBaseXY()
    {
        _baseX = 0f;
        _baseY = 0f;
        _builtCount = 0;
        _collected = false;
        _placing = true;
    }

    /// <summary>
    /// Places groups until the map reaches BuildAhead above the hero (or the level's groups run
    /// out). Called at the start of the battle and on every CREATE_MAP; does nothing before the map
    /// is parsed and ResetBaseXY has run.
    /// </summary>
    public void CreateMap()
    {
        if (!Inited || !_placing)
        {
            return;
        }
        if (!_collected)
        {
            CollectGroups();
        }

        Hero hero = BattleData.GetInstance().hero;
        float heroY = hero != null ? hero.transform.position.y : 0f;
        while (_baseY < heroY + BuildAhead)
        {
            group g = NextGroup();
            if (g == null)
            {
                break;
            }
            BuildGroup(g);
        }
    }

    private bool IsRandomMode()
    {
        return PlayerData.GetInstance().m_curBattleModel != BattleModel.BATTLE_LEVEL;
    }

    private void CollectGroups()
    {
        lock (_lock)
        {
            _sequence = new List<group>(_groupById.Values);
            _sequence.Sort((a, b) => a.Id.CompareTo(b.Id));
            _tiers = new List<int>(_groupByLevel.Keys);
            _tiers.Sort();
        }
        _collected = true;
    }

    /// <summary>
    /// The normal level takes its groups in id order, once each. The other modes draw at random
    /// from one difficulty tier, moving to the next tier every GroupsPerTier groups and staying on
    /// the last; endless mode speeds up as its groups come (ENDLESS_SPEEDUP per group).
    /// </summary>
    private group NextGroup()
    {
        if (!IsRandomMode())
        {
            if (_builtCount >= _sequence.Count)
            {
                return null;
            }
            return _sequence[_builtCount++];
        }

        if (_tiers.Count == 0)
        {
            return null;
        }
        int tierIndex = Mathf.Min(_builtCount / GroupsPerTier, _tiers.Count - 1);
        List<group> tier;
        lock (_lock)
        {
            tier = _groupByLevel[_tiers[tierIndex]];
        }
        group g = tier[Random.Range(0, tier.Count)];
        _builtCount++;
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            MSGCenter.GetInstance().RunListener("ENDLESS_SPEEDUP", null);
        }
        return g;
    }

    private void BuildGroup(group g)
    {
        float height = 0f;
        foreach (prefabInfo info in g.GroupList)
        {
            CreateObject(info);
            if (info.Pos.y > height)
            {
                height = info.Pos.y;
            }
        }
        _baseY += height + GroupGap;
    }

    /// <summary>
    /// Takes the piece from its pool (or instantiates tool, guide and other pieces), places it at
    /// the group base plus its position, and revives it with the info.
    /// </summary>
    private void CreateObject(prefabInfo info)
    {
        PoolRoot pools = PoolRoot.GetInstance();
        GameObject go;
        switch (info.Obj)
        {
            case "coin":
                go = pools.CoinPool.GetObj();
                break;
            case "fruit":
                string fruitKey = GetFruitPoolKey((FruitType)info.CoinColor);
                go = pools.FruitPoolList[fruitKey].GetObj();
                // The fruit recycles itself into the pool named by fruitName.
                go.GetComponent<SeparateFruit>().fruitName = fruitKey;
                break;
            case "fix":
                go = pools.FixPool.GetObj();
                break;
            case "pop":
                go = pools.PopPool.GetObj();
                break;
            case "line":
                go = pools.LinePool.GetObj();
                break;
            case "meteorites":
                go = pools.yunshiPool.GetObj();
                break;
            case "curve":
                go = pools.CurvePool.GetObj();
                break;
            case "miling":
                go = pools.MilingPool.GetObj();
                break;
            case "lock":
                go = pools.LockPool.GetObj();
                break;
            case "bat":
                go = pools.BatPool.GetObj();
                break;
            case "speed":
                go = pools.SpeedPool.GetObj();
                break;
            case "swing":
                go = pools.SwingPool.GetObj();
                break;
            case "tool":
                go = Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("tool"), Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case "guide":
                go = Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("guide"), Vector3.zero, Quaternion.identity) as GameObject;
                break;
            default:
                // "other": the prefab is named by Res (element triggers, trial pickups, the level
                // end, speed-up triggers, ...).
                go = Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab(info.Res), Vector3.zero, Quaternion.identity) as GameObject;
                break;
        }

        Transform t = go.transform;
        t.position = new Vector3(_baseX + info.Pos.x, _baseY + info.Pos.y, info.Pos.z);
        t.rotation = Quaternion.Euler(info.Rotation);
        // A scale axis the file leaves out reads 0 and keeps the prefab's 1.
        t.localScale = new Vector3(info.Scale.x == 0f ? 1f : info.Scale.x,
                                   info.Scale.y == 0f ? 1f : info.Scale.y,
                                   info.Scale.z == 0f ? 1f : info.Scale.z);

        if (info.Obj == "swing")
        {
            // The swing hangs from its connect point, placed like the piece itself.
            go.GetComponent<DistanceJoint2D>().connectedAnchor = new Vector2(_baseX + info.Anchor.x, _baseY + info.Anchor.y);
        }

        Revive(go, info);
    }

    /// <summary>
    /// Revives every map piece the object carries; Invisible goes last, after the piece has shown
    /// itself.
    /// </summary>
    private void Revive(GameObject go, prefabInfo info)
    {
        NewCoin coin = go.GetComponent<NewCoin>();
        if (coin != null) coin.revive(info);
        SeparateFruit fruit = go.GetComponent<SeparateFruit>();
        if (fruit != null) fruit.revive(info);
        FixObstacle fix = go.GetComponent<FixObstacle>();
        if (fix != null) fix.revive(info);
        PopObstacle pop = go.GetComponent<PopObstacle>();
        if (pop != null) pop.revive(info);
        LineMoveObstacle line = go.GetComponent<LineMoveObstacle>();
        if (line != null) line.revive(info);
        Meteorites meteorites = go.GetComponent<Meteorites>();
        if (meteorites != null) meteorites.revive(info);
        CurveObstacle curve = go.GetComponent<CurveObstacle>();
        if (curve != null) curve.revive(info);
        WindMiling miling = go.GetComponent<WindMiling>();
        if (miling != null) miling.revive(info);
        LockObstacle lockObstacle = go.GetComponent<LockObstacle>();
        if (lockObstacle != null) lockObstacle.revive(info);
        Bat bat = go.GetComponent<Bat>();
        if (bat != null) bat.revive(info);
        Speed speed = go.GetComponent<Speed>();
        if (speed != null) speed.revive(info);
        SwingObstacle swing = go.GetComponent<SwingObstacle>();
        if (swing != null) swing.revive(info);
        Tools tool = go.GetComponent<Tools>();
        if (tool != null) tool.revive(info);
        GuideTrigger guide = go.GetComponent<GuideTrigger>();
        if (guide != null) guide.revive(info);
        ElementTrigger element = go.GetComponent<ElementTrigger>();
        if (element != null) element.revive(info);
        EndElementTrigger endElement = go.GetComponent<EndElementTrigger>();
        if (endElement != null) endElement.revive(info);
        HeroTryItem heroTry = go.GetComponent<HeroTryItem>();
        if (heroTry != null) heroTry.revive(info);
        WeaponTryItem weaponTry = go.GetComponent<WeaponTryItem>();
        if (weaponTry != null) weaponTry.revive(info);
        EndLessSpeedTrigger speedTrigger = go.GetComponent<EndLessSpeedTrigger>();
        if (speedTrigger != null) speedTrigger.revive(info);
        Invisible invisible = go.GetComponent<Invisible>();
        if (invisible != null) invisible.revive(info);
    }

    /// <summary>
    /// Pool key of a fruit type in PoolRoot.FruitPoolList.
    /// </summary>
    private string GetFruitPoolKey(FruitType type)
    {
        switch (type)
        {
            case FruitType.Pineapple: return "Pineapple";
            case FruitType.Watermelon: return "greenWatermelon";
            case FruitType.Peach: return "peach";
            case FruitType.Apple: return "redApple";
            case FruitType.Shrimps: return "shrimps";
            case FruitType.Sushi1: return "sushi1";
            case FruitType.Sushi2: return "sushi2";
            case FruitType.Sushi3: return "sushi3";
            case FruitType.Sushi4: return "sushi4";
            case FruitType.Sushi5: return "sushi5";
            case FruitType.Sushi6: return "sushi6";
            case FruitType.Fish: return "fish";
            default: return "fish";
        }
    }
}
