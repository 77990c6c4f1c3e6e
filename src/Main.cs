using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主界面
/// The hub. Its buttons lead to the level map, the hero and weapon screens, the endless mode (the
/// ready panel, as FightReadyPanel treats a "Main" next scene as endless), the boss, limit and
/// power lobbies, and the activity, gift, collection and monthly sign-in panels. Entering it the
/// first time on a day pops the 7-day sign-in, then the announcement. The back key asks to quit.
/// </summary>
public class Main : BaseScene<Main>
{
    /// <summary>
    /// Endless mode costs the stamina of level row 4, as EndEndless shows for the next run.
    /// </summary>
    const int ENDLESS_LEVEL_ID = 4;

    //模式按钮上的锁
    public GameObject m_goLockEndless;
    public GameObject m_goLockBoss;
    public GameObject m_goLockLimit;

    //红点
    public GameObject m_goTipBoss;
    public GameObject m_goTipLimit;
    public GameObject m_goTipLucky;
    public GameObject m_goTipActivity;
    public GameObject m_goTipHero;
    public GameObject m_goTipWeapon;

    bool _canLoadScene = true;

    public override void Awake()
    {
        base.Awake();
        _dgtBackKey = OnClickBtBack;
    }

    public override void Start()
    {
        base.Start();
        InitListener();

        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        SetFunUnlockAndTip();
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open", null, 0);

        // A scene that wanted the endless ready panel loaded this one with the flag set.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = false;
            OnClickBtEndless();
        }
        else if (BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataString("signedWeeklyFirstDay") != BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToShortDateString())
        {
            // Not signed in today. The sign-in panel records today's date when it grants the day's
            // reward; closing it shows the announcement, whose closing gives the guide back.
            GuideManager.SetGuideVisible(false);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("signWeeklyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
        }
    }

    void InitListener()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateTip", HandleUpdateTip);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateCoin", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateItem", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateTipForWeapon", HandleUpdateTipForWeapon);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateTip", HandleUpdateTip);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateCoin", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateItem", HandleUpdateCoinAndItem);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateTipForWeapon", HandleUpdateTipForWeapon);
    }

    /// <summary>
    /// "updateTip" carries the ButtonType whose red dot changed.
    /// </summary>
    void HandleUpdateTip(object obj)
    {
        ButtonType type = (ButtonType)obj;
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(GetTip(type), type);
    }

    void HandleUpdateCoinAndItem(object obj)
    {
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTipHero, ButtonType.bt_hero);
    }

    void HandleUpdateTipForWeapon(object obj)
    {
        BaseAllSceneSingleton<TipMgr>.GetInstance().SetTipVisible(m_goTipWeapon, ButtonType.bt_weapon);
    }

    GameObject GetTip(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.bt_boss:
                return m_goTipBoss;
            case ButtonType.bt_material:
                return m_goTipLimit;
            case ButtonType.bt_lucky:
                return m_goTipLucky;
            case ButtonType.bt_activity:
                return m_goTipActivity;
            case ButtonType.bt_hero:
                return m_goTipHero;
            case ButtonType.bt_weapon:
                return m_goTipWeapon;
        }
        return null;
    }

    /// <summary>
    /// Sets the locks of the mode buttons and every red dot. Boss and limit modes are unlocked by
    /// PlayerData when their level is first cleared; the endless mode is unlocked here, once its
    /// configured level has been passed. A locked button still answers a click with the message
    /// box of GameTool's check.
    /// </summary>
    public void SetFunUnlockAndTip()
    {
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        if (playerData.GetDataInt("unlockForEndless") == 0)
        {
            SingleFuncUnlockInfo unlockInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libFuncUnlock.GetInfoByType(BattleModel.BATTLE_ENDLESS);
            if (GameTool.IsLvelPass(unlockInfo.m_unlockLevel))
            {
                playerData.SetData("unlockForEndless", 1);
            }
        }
        m_goLockEndless.SetActive(playerData.GetDataInt("unlockForEndless") == 0);
        m_goLockBoss.SetActive(playerData.GetDataInt("unlockForBoss") == 0);
        m_goLockLimit.SetActive(playerData.GetDataInt("unlockForLimit") == 0);

        TipMgr tipMgr = BaseAllSceneSingleton<TipMgr>.GetInstance();
        tipMgr.SetTipVisible(m_goTipBoss, ButtonType.bt_boss);
        tipMgr.SetTipVisible(m_goTipLimit, ButtonType.bt_material);
        tipMgr.SetTipVisible(m_goTipLucky, ButtonType.bt_lucky);
        tipMgr.SetTipVisible(m_goTipActivity, ButtonType.bt_activity);
        tipMgr.SetTipVisible(m_goTipHero, ButtonType.bt_hero);
        tipMgr.SetTipVisible(m_goTipWeapon, ButtonType.bt_weapon);
    }

    #region 模式
    /// <summary>
    /// Opens the ready panel for the endless mode, which starts the run from there.
    /// </summary>
    public void OnClickBtEndless()
    {
        if (!GameTool.IsEndlessUnlock())
            return;
        if (!GameTool.HasOwnCurFightHero())
            return;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        Dictionary<string, object> dicData = new Dictionary<string, object>
        {
            { "list", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.endless) },
            { "power", BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(ENDLESS_LEVEL_ID).m_power },
        };
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData);
        });
    }

    /// <summary>
    /// The endless mode's info popup (tool list, start without the ready panel).
    /// </summary>
    public void OnClickBtEndlessInfo()
    {
        if (!GameTool.IsEndlessUnlock())
            return;
        if (!GameTool.HasOwnCurFightHero())
            return;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("endlessModelInfoPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
    }

    public void OnClickBtBoss()
    {
        if (!GameTool.IsBossUnlock())
            return;
        if (!GameTool.HasOwnCurFightHero())
            return;
        LoadSceneAfterDoor("BattleBoss");
    }

    public void OnClickBtLimit()
    {
        if (!GameTool.IsLimitUnlock())
            return;
        if (!GameTool.HasOwnCurFightHero())
            return;
        LoadSceneAfterDoor("BattleLimit");
    }

    public void OnClickBtPower()
    {
        LoadSceneAfterDoor("BattlePower");
    }

    /// <summary>
    /// The level map is loaded straight (SceneMgr skips Loading for it), so its maps are preloaded
    /// here the first time.
    /// </summary>
    public void OnClickBtLevel()
    {
        if (!GameTool.HasOwnCurFightHero())
            return;
        if (!_canLoadScene)
            return;
        _canLoadScene = false;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain = false;
                List<LoadRequest> reqList = GameTool.GetLoadRequestList("SelectLevel");
                BaseAllSceneSingleton<ResMgr>.GetInstance().LoadMutilRes(reqList, null, () =>
                {
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
                });
            }
            else
            {
                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
            }
        });
    }
    #endregion

    #region 英雄、武器
    public void OnClickBtHero()
    {
        // HeroInfo's back button returns to the root scene.
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene = "Main";
        LoadSceneAfterDoor("HeroInfo");
    }

    public void OnClickBtWeapon()
    {
        // The weapon screen shows the fighting hero's weapon, so it needs one, as the level map does.
        if (!GameTool.HasOwnCurFightHero())
            return;
        LoadSceneAfterDoor("WeaponSelect");
    }

    private void LoadSceneAfterDoor(string sceneName)
    {
        if (!_canLoadScene)
            return;
        _canLoadScene = false;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene(sceneName, false);
        }, 0);
    }
    #endregion

    #region 面板
    public void OnClickBtActivity()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("activityPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, () =>
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        });
    }

    /// <summary>
    /// The gift panel opens the door itself.
    /// </summary>
    public void OnClickBtGift()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("giftPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
        });
    }

    /// <summary>
    /// The weapon collection (with the lucky box behind it) opens the door itself when the next
    /// scene is Main.
    /// </summary>
    public void OnClickBtCollection()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("collectionPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
        });
    }

    public void OnClickBtSignMonthly()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("signMonthlyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, () =>
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        });
    }

    /// <summary>
    /// Back key with no panel open.
    /// </summary>
    public void OnClickBtBack()
    {
        QuitBox.Create();
    }
    #endregion
}
