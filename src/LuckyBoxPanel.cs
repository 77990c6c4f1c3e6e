/*
 * Builds the lucky box screen. ShowUI fills the public per-star probability entries and weapon id
 * lists for stars 1 to 5 from config. It then initialises the three-star, five-star and lucky
 * bars, passing each its box reward config and a reference to this panel. Back navigation depends
 * on SceneMgr.m_nextScene: when it equals "WeaponSelect", the door closes into the collection
 * panel. Otherwise this panel is destroyed and the door reopens.
 */
using System.Collections.Generic;
using UnityEngine;

public class LuckyBoxPanel : BasePanel
{
    public ThreeStarBar m_threeBar;
    public FiveStarBar m_fiveBar;
    public LuckyBar m_luckyBar;

    /// <summary>
    /// Looked up by star 1 to 5 in InitView and kept public on the panel that the bars receive.
    /// </summary>
    public SingleOtherProbabilityInfo m_oneStarInfo;
    public SingleOtherProbabilityInfo m_twoStarInfo;
    public SingleOtherProbabilityInfo m_threeStarInfo;
    public SingleOtherProbabilityInfo m_fourStarInfo;
    public SingleOtherProbabilityInfo m_fiveStarInfo;

    public List<int> m_oneIdList;
    public List<int> m_twoIdList;
    public List<int> m_threeIdList;
    public List<int> m_fourIdList;
    public List<int> m_fiveIdList;

    /// <summary>
    /// As a static field it is not serialized by Unity and is shared by every instance. ShowUI
    /// resets it to true each time the panel is shown.
    /// </summary>
    [HideInInspector]
    public static bool m_canClickBt;

    //初始化
    public override void ShowUI()
    {
        base.ShowUI();
        m_canClickBt = true;
        InitView();
        _dgtBackKey = () => { OnClickBtBack(); };
    }

    private void InitView()
    {
        //赋值各星武器的概率
        m_oneStarInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libOtherProbability.GetInfoByStar(1);
        m_twoStarInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libOtherProbability.GetInfoByStar(2);
        m_threeStarInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libOtherProbability.GetInfoByStar(3);
        m_fourStarInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libOtherProbability.GetInfoByStar(4);
        m_fiveStarInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libOtherProbability.GetInfoByStar(5);
        //赋值各星武器的文本
        m_oneIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetOneStarWeaponIdList();
        m_twoIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetTwoStarWeaponIdList();
        m_threeIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetThreeStarWeaponIdList();
        m_fourIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetFourStarWeaponIdList();
        m_fiveIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetFiveStarWeaponIdList();

        SingleBoxRewardInfo threeInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBoxRewardInfo.GetInfoByType(LuckyBoxType.threeStarBox);
        SingleBoxRewardInfo fiveInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBoxRewardInfo.GetInfoByType(LuckyBoxType.fiveStarBox);
        SingleBoxRewardInfo luckyInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBoxRewardInfo.GetInfoByType(LuckyBoxType.luckyStarBox);

        // Each bar receives this panel only after all probability entries and id lists above have
        // been assigned.
        m_threeBar.InitView(threeInfo, this);
        m_fiveBar.InitView(fiveInfo,this);
        m_luckyBar.InitView(luckyInfo,this);
    }

    //返回
    public void OnClickBtBack()
    {
        //前面场景是否是武器选项场景 用于界面切换动画的剔除
        if(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene=="WeaponSelect")
        {
            // The door closes and the collection panel opens; this panel is not destroyed on this
            // path.
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", ()=> 
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("collectionPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
                }
            );
        }
        else
        {
            // Scrolling is enabled again. Once the door has closed, the panel is destroyed and the
            // door opens again, with 0.1 as the last argument.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", ()=> 
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("luckyBoxPanel");
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
                }        
            );
        }
    }

    //点击图鉴-跳转到武器图鉴
    public void OnClickCollection()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("玩家在抽奖界面打开武器图鉴");
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", ()=> 
            {
                // The collection panel opens after the door closes, with null, null and false as
                // its remaining arguments.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("collectionPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, false);
            }
        );
    }
}
