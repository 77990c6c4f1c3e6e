/*
 * Runs the level-selection scene. Start reads the player's current map and point, picks which map
 * to centre on, and builds a five-slot window of LevelMap instances under m_trfCtMap, with null
 * slots where a map prefab is not in memory. LoadMap later slides that window one map up or down
 * without changing its length, and GetMapFromList searches it. Update keeps the gift buttons in
 * step with GiftMgr's sale state, and the click handlers either open gift boxes through MSGCenter
 * or close the door and load another scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class SelectLevel : BaseScene<SelectLevel>
{
    /// <summary>
    /// These are gift ids looked up in libGiftInfo. Button 1 always shows the weapon gift, while
    /// button 2 moves through the hero, fresh and level gifts as each one is sold.
    /// </summary>
    const int WEAPON_GIFT_ID = 9;
    const int HERO_GIFT_ID = 6;
    const int FRESH_GIFT_ID = 1;
    const int LEVEL_GIFT_ID = 3;

    public Transform m_ctHead;
    public Transform m_ctWeapon;
    public GameObject m_goAdd;
    public GameObject m_ctBox;
    public GameObject m_goTip;
    public GameObject m_goWeaponTip;
    //底边栏
    public BottomRegion m_bottomRegion;
    public Text m_tfTitel;
    public MapControl m_mapControl;
    public Transform m_trfCtMap;
    public MyButton m_bt1;
    public MyButton m_bt2;
    public MyButton m_btTimeLimitGift;

    //地图UI
    [HideInInspector]
    public List<LevelMap> m_mapList;
    //远景物件
    public List<GameObject> m_goSkyList;

    int _curMapId;
    int _curPointId;
    int _curMapIndex;
    /// <summary>
    /// _jumpIndex is the map index the window is built around; InitView loads maps from _jumpIndex
    /// - 1 to _jumpIndex + 3.
    /// </summary>
    int _jumpIndex;


    /// <summary>
    /// _curGift2_ID is the gift behind button 2, and _lastGift2_ID and _lastIcon remember which
    /// icon is attached so Update only swaps it on change. Both ids start at 0, which matches none
    /// of the gift constants, so the first Update always installs an icon.
    /// </summary>
    int _curGift2_ID;
    int _lastGift2_ID;
    string _lastIcon;
    /// <summary>
    /// Cleared on the first back press so that repeated presses during the door animation do not
    /// queue more scene loads.
    /// </summary>
    bool _canLoadScene = true;
    static Action _dgtBtBackKeyForListener;
    static Action _dgtOnReLoadAssetsEndForListener;
    static Action _dgtcOnReLoadAssetsBarForListener;
    public SelectLevel()
    {

    }

    public override void Awake()
    {
        base.Awake();

        // Created here so the list exists before Start's InitView fills it.
        m_mapList = new List<LevelMap>();

        // Routes the base scene's back-key delegate to the same handler as the back button.
        _dgtBackKey = OnClickBtBack;
    }

    public override void Start()
    {
        base.Start();
        SDKManager.GetSDKManager().TDGAAddEvent("玩家进入关卡模式");

        InitListener();

        //初始化变量
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = false;
        _curMapId = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelMap");
        _curPointId = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelPoint");
        _curMapIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetMapIndexById(_curMapId);
        // A nonzero m_jumpMapId takes priority and is reset to 0 below, so a requested jump is
        // used only once. Otherwise the window centres on the newly reachable map when auto-move
        // is on, or on the current map when it is off.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_jumpMapId == 0)
        {
            //是否直接跳到新开启地图，否则到当前页数
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap)
                _jumpIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetMapIndexById(BaseAllSceneSingleton<PlayerData>.GetInstance().m_autoMoveMapId);
            else
                _jumpIndex = _curMapIndex;
        }
        else
        {
            _jumpIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetMapIndexById(BaseAllSceneSingleton<PlayerData>.GetInstance().m_jumpMapId);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_jumpMapId = 0;
        }
        // InitView needs _jumpIndex, so it must run after the choice above.
        InitView();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", new MicData("bgMap", true));
    }

    public override void Update()
    {

        base.Update();
        // Checked every frame so the time-limited gift button appears and disappears as GiftMgr's
        // state changes.
        if (BaseAllSceneSingleton<GiftMgr>.GetInstance().IsTimeLimitedGiftActived())
            m_btTimeLimitGift.gameObject.SetActive(true);
        else
            m_btTimeLimitGift.gameObject.SetActive(false);

        // If the hero gift is unsold, button 2 shows HERO_GIFT_ID. If the hero gift is sold but
        // the fresh gift is not, it shows FRESH_GIFT_ID, and once both are sold it shows
        // LEVEL_GIFT_ID. After reaching the level gift, this block is skipped on every later
        // frame, so that choice is final.
        if (_curGift2_ID != LEVEL_GIFT_ID)
        {
            //在满级分支过程中，第二个按钮显示逻辑 
            if (BaseAllSceneSingleton<GiftMgr>.GetInstance().IsOneTimeGiftSold(HERO_GIFT_ID))
            {
                if (BaseAllSceneSingleton<GiftMgr>.GetInstance().IsOneTimeGiftSold(FRESH_GIFT_ID))
                    _curGift2_ID = LEVEL_GIFT_ID;
                else
                    _curGift2_ID = FRESH_GIFT_ID;
            }
            else
                _curGift2_ID = HERO_GIFT_ID;
            // The icon is rebuilt only when the chosen gift changes, not every frame.
            if (_lastGift2_ID != _curGift2_ID)
            {
                SingleGiftInfo singleGiftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_curGift2_ID);
                // The old icon is found by its name with Unity's "(Clone)" suffix; the child count
                // check skips this when button 2 has no icon yet.
                if (m_bt2.transform.childCount > 0)
                    Destroy(m_bt2.transform.FindChild(_lastIcon + "(Clone)").gameObject);
                GameTool.AddPrefab(singleGiftInfo.m_icon, "Prefab/gift/", m_bt2.transform);
                _lastIcon = singleGiftInfo.m_icon;
                _lastGift2_ID = _curGift2_ID;
            }
        }
    }

    /// <summary>
    /// These handlers are removed with the same delegates in OnDestroy.
    /// </summary>
    void InitListener()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateCoin", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateItem", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateTipForWeapon", HandleUpdateTipForWeapon);
    }

    /// <summary>
    /// The message payload is ignored and the tip is recomputed from TipMgr, which is why InitView
    /// can call this with null.
    /// </summary>
    void HandleUpdateCoinAndItem(object obj)
    {
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTip, ButtonType.bt_hero);
    }

    void HandleUpdateTipForWeapon(object obj)
    {
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goWeaponTip, ButtonType.bt_weapon);
    }


    /// <summary>
    /// Re-reads the same three values as Start but leaves _jumpIndex and the loaded maps untouched.
    /// </summary>
    public void RefreshData()
    {
        _curMapId = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelMap");
        _curPointId = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelPoint");
        _curMapIndex = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libChapterInfo.GetMapIndexById(_curMapId);
    }

    public void InitView()
    {
        string resId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetHeadIdById(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
        LoadRequest lr = new LoadRequest(resId, "Prefab/head/" + resId);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr, m_ctHead);

        int weaponId = BaseAllSceneSingleton<PlayerData>.GetInstance().GetCurWeaponId();
        // A weapon id of -1 means there is no current weapon, so m_goAdd stays as it is and no
        // weapon icon is shown.
        if (weaponId != -1)
        {
            m_goAdd.SetActive(false);
            SingleWeaponInfo singleWeaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(weaponId);
            lr = new LoadRequest(singleWeaponInfo.m_resId, "Prefab/weapon/" + singleWeaponInfo.m_resId);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr, m_ctWeapon);
        }

        HandleUpdateCoinAndItem(null);
        HandleUpdateTipForWeapon(null);

        //——————————————————地图开始
        string name;
        // Builds five slots. For example, _jumpIndex 3 gives i = 2..6 and the names levelMap002 to
        // levelMap006, while i = 12 gives levelMap012. With _jumpIndex 0, i starts at -1 and the
        // name levelMap00-1 is looked up; if nothing is in memory under that name, a null slot is
        // added and m_mapDataList is not read.
        for (int i = _jumpIndex - 1; i < _jumpIndex + 4; i++)
        {
            if (i < 10)
                name = "levelMap00" + i;
            else
                name = "levelMap0" + i;
            UnityEngine.Object prefabOj = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory(name);
            // A null placeholder keeps slot positions fixed even when a prefab is missing, so slot
            // 1 stays the map at _jumpIndex.
            if (prefabOj != null)
            {
                // m_mapDataList is indexed by the same i as the prefab name, so the map index and
                // its data entry must line up.
                LevelMap levelMap = (Instantiate(prefabOj as GameObject) as GameObject).GetComponent<LevelMap>();
                levelMap.InitMap(BaseAllSceneSingleton<PlayerData>.GetInstance().m_mapDataList[i]);
                m_mapList.Add(levelMap);
                levelMap.transform.SetParent(m_trfCtMap, false);
                // Each new map goes to the front of the container, so sibling order is the reverse
                // of list order. LoadMap keeps this by placing top inserts last and bottom
                // additions first.
                levelMap.transform.SetAsFirstSibling();
            }
            else
                m_mapList.Add(null);
        }
        //——————————————————地图结束
        m_mapControl.InitMaps();

        // The door opens on the scene itself. The auto-move after a win starts only when the open
        // animation calls back, and it first turns on MapControl's trigger.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open", () =>
        {
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap)
            {
                OnClickDownMouseTrigger();
                m_mapControl.AutoMoveAfterWin(10);
            }
        }, 0);
        // Without auto-move, the ready panel opens straight away rather than after the door.
        if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap)
            AutoOpenReadyPanel();
        SingleGiftInfo singleGiftInfo1 = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(WEAPON_GIFT_ID);
        // Button 1's icon is added once here; Update handles button 2.
        GameTool.AddPrefab(singleGiftInfo1.m_icon, "Prefab/gift/", m_bt1.transform);
    }

    public void AutoOpenReadyPanel()
    {
        // Acts only when m_openInfoForLevel is set, and then turns scrolling off.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForLevel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            // m_openInfoForCurLevel is a one-shot flag: when set, the clicked point is reopened
            // and the flag is cleared. Otherwise the panel opens for the next point, so clicked
            // point 4 opens point 5. In the window InitView builds, slot 1 is the map at
            // _jumpIndex.
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForCurLevel)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForCurLevel = false;
                m_mapList[1].OpenReadyPanelByPointId(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName.ToString());
            }
            else
                m_mapList[1].OpenReadyPanelByPointId((BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName + 1).ToString());
        }
    }

    //加载地图
    public void LoadMap(string id, bool isInsertTop, Action<LevelMap> dgtAfterLoad)
    {
        // Slides the five-slot window by one map. Inserting at the top drops the last slot and
        // adding at the bottom drops the first, so the count never changes. lastMapId is taken
        // before the list changes.
        UnityEngine.Object prefabOj = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory(id);
        int lastMapId = m_mapList.Count - 1;
        if (prefabOj != null)
        {
            LevelMap loadLevelMap = (Instantiate(prefabOj as GameObject) as GameObject).GetComponent<LevelMap>();
            if (isInsertTop)
            {
                if (m_mapList[lastMapId] != null)
                    Destroy(m_mapList[lastMapId].gameObject);
                m_mapList.RemoveAt(lastMapId);
                m_mapList.Insert(0, loadLevelMap);
                loadLevelMap.transform.SetParent(m_trfCtMap, false);
                // After the insert, slot 1 holds the old first map, so its m_index - 1 is the new
                // map's data entry; that slot must hold a map, not null.
                loadLevelMap.InitMap(BaseAllSceneSingleton<PlayerData>.GetInstance().m_mapDataList[m_mapList[1].m_index - 1]);
                // Placing it as last sibling matches the reversed sibling order set up in
                // InitView.
                loadLevelMap.transform.SetAsLastSibling();
            }
            else
            {
                if (m_mapList[0] != null)
                    Destroy(m_mapList[0].gameObject);
                m_mapList.RemoveAt(0);
                m_mapList.Add(loadLevelMap);
                loadLevelMap.transform.SetParent(m_trfCtMap, false);
                loadLevelMap.transform.SetAsFirstSibling();
                // The new map sits at Count - 1, so Count - 2 is its neighbour; for example, a
                // neighbour with index 6 loads data entry 7.
                loadLevelMap.InitMap(BaseAllSceneSingleton<PlayerData>.GetInstance().m_mapDataList[m_mapList[m_mapList.Count - 2].m_index + 1]);
            }
            // The callback runs only when a map was built. The missing-prefab branch below adds a
            // null slot and does not call it.
            if (dgtAfterLoad != null)
                dgtAfterLoad(loadLevelMap);
        }
        else
        {
            // Both branches remove the same slot, and Destroy runs only when that slot holds a
            // real map.
            if (isInsertTop)
            {
                if (m_mapList[lastMapId] != null)
                {
                    Destroy(m_mapList[lastMapId].gameObject);
                    m_mapList.RemoveAt(lastMapId);
                }
                else
                    m_mapList.RemoveAt(lastMapId);
                m_mapList.Insert(0, null);
            }
            else
            {
                if (m_mapList[0] != null)
                {
                    Destroy(m_mapList[0].gameObject);
                    m_mapList.RemoveAt(0);
                }
                else
                    m_mapList.RemoveAt(0);
                m_mapList.Add(null);
            }
        }
    }

    public void OnClickBtBack()
    {
        if (_canLoadScene)
        {
            _canLoadScene = false;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            // Closes the door on the scene's parent, whereas InitView opens it on the scene
            // itself, then loads Main once the close animation finishes.
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
            {
                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", false);
            }, 0);
        }
    }

    public void OnClickBtWeapon()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("WeaponSelect", false);
        }, 0);
    }

    public void OnClickBtHero()
    {
        // Records this scene as m_rootScene before HeroInfo loads.
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene = "SelectLevel";
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("HeroInfo", false);
        }, 0);
    }

    public void OnClickForScroll()
    {
        // Mouse scrolling stays off from Start until this click.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = true;
    }

    public void OnClickBtGift1()
    {
        SingleGiftInfo singleGiftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(WEAPON_GIFT_ID);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", singleGiftInfo);
    }

    public void OnClickBtGift2()
    {
        SingleGiftInfo singleGiftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_curGift2_ID);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", singleGiftInfo);
        // The analytics event is sent only for the fresh gift.
        if (_curGift2_ID == FRESH_GIFT_ID)
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面点击新手礼包");
    }

    public void OnClickBtTimeLimitGift()
    {
        List<DBSingleGift> tlgList = BaseAllSceneSingleton<GiftMgr>.GetInstance().GetActiveTimeLimitedGiftDBList();
        if (tlgList != null)
        {
            // Opens the first entry in GiftMgr's list of active time-limited gifts.
            SingleGiftInfo singleGiftInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(tlgList[0].m_id);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", singleGiftInfo);
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面点击限时礼包");
        }
    }

    /// <summary>
    /// Public wrappers over _curMapIndex and _curPointId; setting them does not reload any maps.
    /// </summary>
    public int m_curMapIndex
    {
        get { return _curMapIndex; }
        set { _curMapIndex = value; }
    }

    public int m_curPointId
    {
        get { return _curPointId; }
        set { _curPointId = value; }
    }

    public LevelMap GetMapFromList(int id)
    {
        // Skips null placeholder slots, so null is returned when the id is outside the loaded
        // window.
        foreach (LevelMap levelMap in m_mapList)
        {
            if (levelMap == null)
                continue;
            else if (levelMap.m_mapData.m_id == id)
                return levelMap;
        }
        return null;
    }

    void OnDestroy()
    {
        // Uses the same delegates as InitListener, so the scene stops receiving these messages
        // once it is destroyed.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateCoin", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateItem", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateTipForWeapon", HandleUpdateTipForWeapon);
    }

    public void OnClickDownMouseTrigger()
    {
        // Turns on MapControl's trigger through the scene singleton rather than through this
        // instance.
        BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_mapControl.m_triggerOn = true;
    }
}
