using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the BattlePower scene, the power (chakra) mode lobby. Row 1 of the power battle table
/// (SingleBattlePowerInfo) gives the record rewards, fragments of the clip hero shown in the
/// ClGridBar and claimed there once a run earned them, and the fragments that hero needs
/// (material1..3), shown in the NeedBar, which grants the hero when all are owned. The fight goes
/// through fightReadyPanel with the power tools.
/// </summary>
public class PowerModelInfoPanel : BaseScene<PowerModelInfoPanel>
{
    public ClGridBar m_bar;
    public NeedBar m_needBar;

    private SingleBattlePowerInfo _battleInfo;
    private int _costPower;

    /// <summary>
    /// Guards the back button so repeated taps during the door animation load Main only once.
    /// </summary>
    private bool _canLoadScene = true;

    public override void Start()
    {
        base.Start();
        InitView();
        _dgtBackKey = () => { OnClickBtBack(); };
    }

    private void InitView()
    {
        _battleInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattlePowerInfo.GetInfoByID(1);
        // Level id 3 is the power mode's entry; its power is the stamina cost (EndPower shows it).
        _costPower = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(3).m_power;

        List<SingleBattleRewardInfo> rewardList = new List<SingleBattleRewardInfo>();
        foreach (int id in _battleInfo.m_defaultIdList)
        {
            rewardList.Add(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleRewardInfo.GetInfoByRewardId(id));
        }
        // On first use the record table is empty, so every reward gets its row, not yet earned.
        // ClGrid looks its row up by the reward row's id.
        if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPowerRewardLib.m_infoList.Count == 0)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            foreach (SingleBattleRewardInfo info in rewardList)
            {
                BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPowerRewardLib.AddInfo(info.m_id, false);
            }
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        }
        // Also opens the door.
        m_bar.InitView(rewardList);

        List<NeedGridData> needList = new List<NeedGridData>();
        foreach (Dictionary<string, int> mat in new List<Dictionary<string, int>> { _battleInfo.m_mat1, _battleInfo.m_mat2, _battleInfo.m_mat3 })
        {
            if (mat.ContainsKey("id"))
            {
                NeedGridData data = new NeedGridData();
                data.m_clipId = mat["id"];
                data.m_clipNum = mat["num"];
                needList.Add(data);
            }
        }
        m_needBar.InitView(needList);

        //返回准备界面
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, GetFightData());
        }
    }

    private Dictionary<string, object> GetFightData()
    {
        List<SingleToolStoreInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.power);
        return new Dictionary<string, object>
        {
            { "list", infoList }, { "power", _costPower }
        };
    }

    //点击挑战按钮 进入准备战斗界面
    public void OnClickBtFight()
    {
        Dictionary<string, object> dicData = GetFightData();
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData);
        });
    }

    //点击返回按钮
    public void OnClickBtBack()
    {
        if (_canLoadScene)
        {
            _canLoadScene = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
            {
                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
            });
        }
    }
}
