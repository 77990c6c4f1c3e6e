/*
 * Builds and drives one row of the activity panel. InitView fills reward cells from the activity's
 * parallel config lists, loads the subtitle prefab, and then calls Refresh. Refresh reads the
 * saved progress record to choose among the go, charge, claim and claimed states. It also disables
 * go or charge once server time passes the window of the first activity of the same type, and for
 * hero-model rows it does the same on any day that isn't theirs. A go click either sorts out the
 * required hero or routes to a shop or battle scene, then destroys the shared mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityBar : MonoBehaviour
{
    public Transform m_subtitle;
    public MyButton m_btGo;
    public MyButton m_btGet;
    public MyButton m_btCharge;
    public Image m_isGet;
    public Text m_txDesc;
    public Transform m_content;
    public ActivityRewardGrid m_grid;
    /// <summary>
    /// Config for this row; _db is the saved progress record fetched with the same id, and both
    /// must be set by InitView before Refresh runs.
    /// </summary>
    private SingleActivityInfo _info;
    private DBSingleActivity _db;
    /// <summary>
    /// Set only for the diamond-recharge type, where the charge button replaces the go button.
    /// </summary>
    private bool isCharge;
    /// <summary>
    /// Mask handed in by the owner and destroyed at the end of any go click that doesn't return
    /// early.
    /// </summary>
    private GameObject _mask;
    /// <summary>
    /// Tip shown on the claim button; it starts unset and is attached during the first Refresh.
    /// </summary>
    private GameObject _tip;

    /// <summary>
    /// Call once per row: it clones reward cells, and it sets _db, which Refresh dereferences.
    /// m_rewardId and m_rewardNumber are read at the same index as m_rewardType, so they need at
    /// least as many entries.
    /// </summary>
    public void InitView(SingleActivityInfo info, GameObject mask)
    {
        _info = info;
        _mask = mask;
        _db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbActivityLib.GetDBById(info.m_id);

        //设置 奖励 内容 
        int length = info.m_rewardType.Count;
        for (int i = 0; i < length; i++)
        {
            // Each reward clones the template grid, activates it and parents it under m_content
            // with its local layout kept.
            ActivityRewardGrid rewardGrid = (Instantiate(m_grid.gameObject)).GetComponent<ActivityRewardGrid>();
            rewardGrid.gameObject.SetActive(true);
            rewardGrid.transform.SetParent(m_content, false);
            BaseSingleInfo tempSingleInfo = null;
            string tempIcon = null;
            string tempIconpath = null;

            // The reward type picks an icon name and prefab folder. Weapon icons shrink to a fifth
            // and coin or diamond icons double. An unmatched type leaves both null, but the count
            // is still shown.
            switch (info.m_rewardType[i])
            {
                case (ActivityRewardType.MATERIAL):
                    tempSingleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_rewardId[i]);
                    tempIcon = ((SingleItemInfo)tempSingleInfo).m_icon.ToString();
                    tempIconpath = "Prefab/material/";
                    break;
                case (ActivityRewardType.WEAPON):
                    tempSingleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(info.m_rewardId[i]);
                    tempIcon = ((SingleWeaponInfo)tempSingleInfo).m_resId.ToString();
                    tempIconpath = "Prefab/weapon/";
                    rewardGrid.m_icon.localScale = rewardGrid.m_icon.localScale / 5;
                    break;
                case (ActivityRewardType.HERO):
                    tempSingleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(info.m_rewardId[i]);
                    tempIcon = ((SingleHeroInfo)tempSingleInfo).m_headId.ToString();
                    tempIconpath = "Prefab/head/";
                    break;
                case (ActivityRewardType.GOLD):
                    tempIcon = "public_icon_coin";
                    tempIconpath = "Prefab/com/";
                    rewardGrid.m_icon.localScale = rewardGrid.m_icon.localScale * 2;
                    break;
                case (ActivityRewardType.DIAMOND):
                    tempIcon = "public_icon_diamond";
                    tempIconpath = "Prefab/com/";
                    rewardGrid.m_icon.localScale = rewardGrid.m_icon.localScale * 2;
                    break;
                case (ActivityRewardType.TOOL):
                    tempSingleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(info.m_rewardId[i]);
                    tempIcon = ((SingleToolInfo)tempSingleInfo).m_icon.ToString();
                    tempIconpath = "Prefab/skill/";
                    break;
                default:
                    break;
            }
            rewardGrid.InitView(tempIcon, tempIconpath, info.m_rewardNumber[i]);
        }

        //设置 副标题
        GameTool.AddPrefab(info.m_taskTitle, "Prefab/activity/", m_subtitle,null);

        // isCharge is only ever switched on here, so a row keeps its button kind for its lifetime.
        if (info.m_activityType == ActivityType.CHARGE_DIAMOND)
            isCharge = true;

        Refresh();
    }

    public void Refresh()
    {
        // Progress is capped at the target for display. With m_advance 12 and target 10, the text
        // ends "(10/10)".
        int advance = _db.m_advance > _info.m_activityValue ? _info.m_activityValue : _db.m_advance;
        m_txDesc.text = _info.m_taskDesc +"(" + advance + "/" + _info.m_activityValue + ")"; 

        // Go and charge are split by isCharge, and both hide once progress reaches the target.
        // Claim shows only when the target is reached and m_isGet is false, and the claimed mark
        // follows m_isGet alone.
        m_btGo.gameObject.SetActive(!isCharge && _db.m_advance < _info.m_activityValue);
        m_btCharge.gameObject.SetActive(isCharge && _db.m_advance < _info.m_activityValue);

        //领取表现
        m_btGet.gameObject.SetActive(!_db.m_isGet && !(_db.m_advance < _info.m_activityValue));
        m_isGet.gameObject.SetActive(_db.m_isGet);

        // The tip is requested under the claim button only while _tip is unset, and in both
        // branches it is visible only when the claim button exists and is active.
        if (_tip == null)
        {
            GameTool.AddPrefab("aniNormalTip", "Prefab/com/", m_btGet.transform, (go) =>
            {
                go.SetActive(!m_btGet.IsDestroyed() && m_btGet.IsActive());
                _tip = go;
            });
        }
        else
        {
            _tip.SetActive(!m_btGet.IsDestroyed() && m_btGet.IsActive());
        }

        // Timing uses the first record of this activity type, whose config start and end times set
        // the window for every row of that type.
        List<DBSingleActivity> tempList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbActivityLib.GetDBListByType(_info.m_activityType);
        SingleActivityInfo tempFistInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.GetInfoByID(tempList[0].m_id);
        TimeSpan tempTimeSpan = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.Subtract(tempFistInfo.m_starTime);
        // Both values are whole minutes. A seven-day window gives 10080, and a server time three
        // days two hours after start gives 4440, so nothing is disabled on that count.
        int seconds = (int)tempTimeSpan.TotalMinutes;
        int tempTotalSeconds = (int)(tempFistInfo.m_endTime.Subtract(tempFistInfo.m_starTime)).TotalMinutes;
        if (_info.m_activityType == ActivityType.HERO_MODEL_DISTANCE || _info.m_activityType == ActivityType.HERO_MODEL_ROUND)
        {
            // Whole days since start index the type's record list. At three days two hours
            // currentDay is 3, so only the row whose id matches tempList[3] stays clickable.
            int currentDay = (int)tempTimeSpan.TotalDays;

            if (seconds > tempTotalSeconds || _info.m_id != tempList[currentDay].m_id)
            {
                // Refresh only ever disables touch here; nothing in this class turns it back on.
                m_btGo.EnableTouch(false);
            }
        }
        else if (_info.m_activityType == ActivityType.CHARGE_DIAMOND)
        {
            if (seconds > tempTotalSeconds)
            {
                m_btCharge.EnableTouch(false);
            }
        }
        else
        {
            if (seconds > tempTotalSeconds)
            {
                m_btGo.EnableTouch(false);
            }
        }
    }

    /// <summary>
    /// A row tied to a hero (m_heroId not -1) needs that hero first. If it is unowned,
    /// "gotoUnlockHero" is raised; if owned but not fighting, it becomes the fighting hero and the
    /// method returns, so a further click is needed to proceed.
    /// </summary>
    public void OnClickBtGo()
    {
        if (_info.m_heroId != -1)
        {
            bool isUnlock = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(_info.m_heroId);
            if (!isUnlock)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("gotoUnlockHero", _info.m_heroId);
                return;
            }
            else
            {
                if (_info.m_heroId != BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId)
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId = _info.m_heroId;
                    return;
                }
            }
        }
        // The analytics event labels the click as a go or a recharge.
        string tempStr = "前往";
        if (_info.m_activityType == ActivityType.CHARGE_DIAMOND)
            tempStr = "充值";
        SDKManager.GetSDKManager().TDGAAddEvent("玩家在活动界面点击充值或前往按钮", "按钮ID", tempStr);
        // The shop types play the closing door and then open the shop on the diamond or material
        // tab. Hero-model types route by battle model, and each route skips loading when
        // m_nextScene already names its target scene.
        switch (_info.m_activityType)
        {
            case (ActivityType.CHARGE_DIAMOND):
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, ShopType.SHOP_DIAMOND);
                });
                break;
            case (ActivityType.EXPEND_DIAMOND):
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, ShopType.SHOP_MATERIAL);
                });
                break;
            case (ActivityType.HERO_MODEL_DISTANCE):
            case (ActivityType.HERO_MODEL_ROUND):
                switch (_info.m_battleModel)
                {
                    case (BattleModel.BATTLE_LEVEL):
                        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene != "SelectLevel")
                        {
                            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
                            {
                                BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
                                // When the main-load flag is set, it is cleared and SelectLevel's
                                // resources are loaded before the scene; otherwise the scene loads
                                // straight away.
                                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain)
                                {
                                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain = false;
                                    List<LoadRequest> tempRequestList = GameTool.GetLoadRequestList("SelectLevel");
                                    BaseAllSceneSingleton<ResMgr>.GetInstance().LoadMutilRes(tempRequestList, null, () =>
                                    {
                                        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel", true);
                                    });
                                }
                                else
                                {
                                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel", true);
                                }
                            });
                        }
                        break;
                    case (BattleModel.BATTLE_ENDLESS):
                        // Locked endless, boss and limit modes return here, which also leaves the
                        // mask in place.
                        if (!GameTool.IsEndlessUnlock())
                            return;
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
                        // Outside Main, the player is sent to Main with m_openReadyForModel set.
                        // Inside Main, the endless handler runs directly. Scrolling is switched
                        // off either way.
                        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene != "Main")
                        {
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true;
                            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", false);
                        }
                        else
                        {
                            BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtEndless();
                        }
                        break;
                    case (BattleModel.BATTLE_BOSS):
                        if (!GameTool.IsBossUnlock())
                            return;
                        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene != "BattleBoss")
                        {
                            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
                            {
                                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss", false);
                            });
                        }
                        break;
                    case (BattleModel.BATTLE_LIMIT):
                        if (!GameTool.IsLimitUnlock())
                            return;
                        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene != "BattleLimit")
                        {
                            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
                            {
                                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit", false);
                            });
                        }
                        break;
                    case (BattleModel.BATTLE_POWER):
                        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene != "BattlePower")
                        {
                            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
                            {
                                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", false);
                            });
                        }
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
        // Reached by every route that didn't return, including unmatched types and routes skipped
        // because the target scene is already next.
        Destroy(_mask);
    }

    public void OnClickBtGet()
    {
        // Claiming is left to the "activityReward" listener, which gets the activity id; this row
        // changes state only when Refresh is called again.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("activityReward", _info.m_id);
    }
}
