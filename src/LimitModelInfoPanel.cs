/*
 * Runs the limit mode screen, which shows three battle rewards drawn at random, one from each of
 * three configured id lists, through MaRewardBar. A new set is drawn in three cases: when
 * PlayerData.m_needRefreshMaterial is set on entry, when the "updateLimitPanelForMaterial" message
 * arrives, or when the player pays the diamond cost on the refresh button. Otherwise the stored
 * ids are shown again, seeded from the default list if the table is empty. Every draw is written
 * to the limit-reward table by RefreshDB before the bar shows it, because each MaRewardGrid reads
 * its reward's row from that table.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class LimitModelInfoPanel : BaseScene<LimitModelInfoPanel>
{
    //---------------------------------------------
    public MaRewardBar  m_bar;
    public Text         m_tfTime;
    public Text         m_tfDiamond;
    public Text         m_tfCDTime;

    //---------------------------------------------
    [HideInInspector]
    public  SingleBattleLimitInfo   m_battleInfo;
    /// <summary>
    /// Power cost of the fight, taken from level config 2 in InitView and passed to the fight-ready
    /// panel under "power".
    /// </summary>
    private int                     _costPower;

    /// <summary>
    /// Guards OnClickBtBack so repeated taps start only one door transition and one scene load.
    /// Nothing in this class sets it back to true.
    /// </summary>
    private bool    _canLoadScene=true;
    /// <summary>
    /// Subscribes HandleRefreshLimitEvent to "updateLimitPanelForMaterial". OnDestroy removes it,
    /// so a destroyed panel no longer receives refresh messages.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        ////注册消息
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateLimitPanelForMaterial", HandleRefreshLimitEvent);
    }

    public override void Start()
    {
        base.Start();
        BaseAllSceneSingleton<PlayerData>.GetInstance().ResetTempLimitData();
        InitView();
        _dgtBackKey = () => { OnClickBtBack(); };
    }

    public override void Update()
    {
        base.Update();

        // Rewritten every frame so the countdown to the next material refresh stays current.
        m_tfCDTime.text = BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextMaterial();
    }

    private void InitView()
    {
        BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLimit = false;//关闭限时模式材料加法特效tip
        // Battle limit config 1 supplies the three random id lists, the default ids and the
        // diamond cost m_cdNum shown next.
        m_battleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleLimitInfo.GetInfoByID(1);
        SingleLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(2);
        _costPower = levelInfo.m_power;
        //--------------------
        m_tfDiamond.text = m_battleInfo.m_cdNum.ToString();
        // When a refresh is pending, a new set is drawn and stored and the flag is cleared.
        // Otherwise the stored ids are reused, so reopening the screen does not reroll.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_needRefreshMaterial)
        {
            // Positions 0, 1 and 2 of the shown list come from lists 1, 2 and 3 in that order, and
            // RefreshDB stores the ids in the same order.
            SingleBattleRewardInfo info1 = GetRandomRewardInfo(m_battleInfo.m_randomIdList1);
            SingleBattleRewardInfo info2 = GetRandomRewardInfo(m_battleInfo.m_randomIdList2);
            SingleBattleRewardInfo info3 = GetRandomRewardInfo(m_battleInfo.m_randomIdList3);
            List<int> idList = new List<int> { info1.m_rewardId, info2.m_rewardId, info3.m_rewardId };
            List<SingleBattleRewardInfo> showList = new List<SingleBattleRewardInfo> { info1, info2, info3 };
            RefreshDB(idList);
            //--------------------
            m_bar.InitView(showList);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_needRefreshMaterial = false;
        }
        else
        {
            List<SingleBattleRewardInfo> showList = new List<SingleBattleRewardInfo>();
            // GetCurRewardIdList seeds the table when it is empty, so every grid finds a row for
            // the id it shows.
            List<int> idList = GetCurRewardIdList();
            foreach (var id in idList)
            {
                SingleBattleRewardInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleRewardInfo.GetInfoByRewardId(id);
                showList.Add(info);
            }
            m_bar.InitView(showList);
        }

        //返回准备界面
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel)
        {
            // The flag is consumed here, so the fight-ready panel opens only on the first InitView
            // after the flag was set. It receives the tools usable in limit mode and the power
            // cost.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = false;
            var toolList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.limit);
            var dicData = new Dictionary<string, object>
            {
                { "list", toolList },
                { "power", _costPower },
            };
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData);
        }
    }

    //监听事件 刷新获取到的物品
    private void HandleRefreshLimitEvent(object obj)
    {
        // Same draw as InitView's refresh path, but RefreshView is used so the bar does not play
        // its opening door again. The pending flag is cleared because the set is now fresh.
        SingleBattleRewardInfo info1 = GetRandomRewardInfo(m_battleInfo.m_randomIdList1);
        SingleBattleRewardInfo info2 = GetRandomRewardInfo(m_battleInfo.m_randomIdList2);
        SingleBattleRewardInfo info3 = GetRandomRewardInfo(m_battleInfo.m_randomIdList3);
        List<int> idList = new List<int> { info1.m_rewardId, info2.m_rewardId, info3.m_rewardId };
        List<SingleBattleRewardInfo> showList = new List<SingleBattleRewardInfo> { info1, info2, info3 };
        RefreshDB(idList);
        m_bar.RefreshView(showList);
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_needRefreshMaterial = false;
    }

    /// <summary>
    /// Returns the ids stored in the limit-reward table. When the table is empty it writes each
    /// default id into the table, between one OpenDB and CloseDB, and returns
    /// m_battleInfo.m_defaultIdList itself.
    /// </summary>
    private List<int> GetCurRewardIdList()
    {
        List<int> curRewardIdList = null;
        if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.m_infoList.Count == 0)
        {
            curRewardIdList = m_battleInfo.m_defaultIdList;
            //--------------------
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            foreach (var id in m_battleInfo.m_defaultIdList)
            {
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.AddInfo(id, false);
            }
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        }
        else
        {
            curRewardIdList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.GetRewardIdList();
        }
        return curRewardIdList;
    }

    // 点击按钮—刷新
    public void OnClickBtRefresh()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("玩家在限时模式界面花钻石刷新战斗中会出现的物品","类型","点击刷新");

        //钻石不足
        if (!GameTool.IsDiamondEnough(m_battleInfo.m_cdNum))
        {
            // With too few diamonds nothing is charged or drawn. Instead a fast-buy box opens,
            // offering the best diamond shop entry.
            SingleShopInfo bestInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            //弹出快速购买
            FastBuyBox.Create("Prefab/shop/", bestInfo, "fastBuyBox");
            return;
        }

        SDKManager.GetSDKManager().TDGAAddEvent("玩家在限时模式界面花钻石刷新战斗中会出现的物品","类型","刷新成功");

        //扣除消耗
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= m_battleInfo.m_cdNum;
        //上报钻石消耗-任务！
        SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("限时模式材料刷新", m_battleInfo.m_cdNum);

        // The cost has already been deducted and reported at this point. The draw then replaces
        // both the stored set and the bar's display.
        SingleBattleRewardInfo info1 = GetRandomRewardInfo(m_battleInfo.m_randomIdList1);
        SingleBattleRewardInfo info2 = GetRandomRewardInfo(m_battleInfo.m_randomIdList2);
        SingleBattleRewardInfo info3 = GetRandomRewardInfo(m_battleInfo.m_randomIdList3);
        List<int> idList = new List<int> { info1.m_rewardId , info2.m_rewardId , info3.m_rewardId };
        List<SingleBattleRewardInfo> showList = new List<SingleBattleRewardInfo> { info1 , info2 , info3 };
        ////-----------------------
        RefreshDB(idList);
        m_bar.RefreshView(showList);
    }

    
    /// <summary>
    /// Unity's integer Random.Range excludes its maximum, so a list of 4 ids yields an index from 0
    /// to 3. An empty list yields 0, and the indexing then throws. The chosen id is mapped to its
    /// reward config entry.
    /// </summary>
    private SingleBattleRewardInfo GetRandomRewardInfo(List<int> idList)
    {
        SingleBattleRewardInfo info = null;
        int randomIndex = UnityEngine.Random.Range(0, idList.Count);
        info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleRewardInfo.GetInfoByRewardId(idList[randomIndex]);
        return info;
    }

    /// <summary>
    /// Replaces the whole table: every stored row is deleted, then each id is added with false in
    /// list order, all inside one OpenDB/CloseDB pair.
    /// </summary>
    private void RefreshDB(List<int> idList)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.DeleteAllInfo();
        foreach (var id in idList)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.AddInfo(id,false);
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }
    //-----------------------------------------------
    #region 事件处理

    //点击挑战按钮 进入准备战斗界面
    public void OnClickBtFight()
    {
        // The data dictionary is built before the door closes, and the fight-ready panel opens
        // only in the close-door callback.
        List<SingleToolStoreInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.limit);
        Dictionary<string, object> dicData = new Dictionary<string, object>
        { 
            { "list", infoList } , { "power" , _costPower } 
        };
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", ()=> 
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData);
            }
        );
    }

    //设置战斗数据 无需再次计算
    public void SetFightData()
    {
        //设置
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleLimitCurScore = 0;
    }

    //点击返回按钮
    public void OnClickBtBack()
    {
                    // The first tap clears _canLoadScene and closes the door on the scene's
                    // parent. The Main scene loads once the door has closed.
                    if(_canLoadScene)
                    {
                        _canLoadScene = false;
                        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", ()=> 
                            { 
                                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
                            }
                        );
                    }
    }

    //点击兑换码按钮
    public void OnClickBtExchange()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("luckyBoxPanel",BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
    }

    public void OnClickBtRule()
    {
        // The rule panel receives 2 as its data.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("rulePanel",BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,2);
    }
    #endregion

    /// <summary>
    /// Unregisters the handler added in Awake.
    /// </summary>
    void OnDestroy()
    {
        //移除事件
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateLimitPanelForMaterial", HandleRefreshLimitEvent);
    }
  
}
