using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of the BattleBoss scene, the boss-mode lobby. It shows the current boss (level, blood left,
/// time to the next boss) and the weapons that dealing enough damage to it gives, one per damage
/// threshold of the boss row. PlayerData rolls the bosses ("updateBoss" timer, HandleRefreshBoss)
/// and flags m_needRefreshWeapon; the lobby then draws that boss's reward weapons. The fight goes
/// through fightReadyPanel, which snapshots the boss (SetTempBossData); the battle settles it
/// (RefreshBattleBossRewardState).
/// </summary>
public class BossModelInfoPanel : BaseScene<BossModelInfoPanel>
{
    private const int REWARD_COUNT = 3;

    public Text m_tfLevel;
    public Text m_tfBlood;
    public Image m_imgBlood;
    public Text m_tfCDTime;
    /// <summary>
    /// Per reward: the weapon icon holder, the damage it needs and its "taken" mark.
    /// </summary>
    public Transform[] m_ctRewardList = new Transform[REWARD_COUNT];
    public Text[] m_tfValueList = new Text[REWARD_COUNT];
    public GameObject[] m_goGetList = new GameObject[REWARD_COUNT];

    private int _costPower;

    /// <summary>
    /// Guards the back button so repeated taps during the door animation load Main only once.
    /// </summary>
    private bool _canLoadScene = true;

    public override void Awake()
    {
        base.Awake();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateBossPanelForBoss", HandleRefreshBossEvent);
    }

    public override void Start()
    {
        base.Start();
        InitView();
        _dgtBackKey = () => { OnClickBtBack(); };
    }

    public override void Update()
    {
        base.Update();
        m_tfCDTime.text = BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDonwForNextBoss();
    }

    private void InitView()
    {
        // Level id 1 is the boss mode's entry; its power is the stamina cost (EndBoss shows it).
        _costPower = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(1).m_power;
        // Before any boss was rolled (the hero call route reaches this scene before the mode is
        // unlocked) PlayerData rolls the first one on "updateBoss" and answers with
        // "updateBossPanelForBoss", which fills the view.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossCurInfoId == 0)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateBoss", null);
        }
        else
        {
            RefreshView();
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open");

        //返回准备界面
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, GetFightData());
        }
    }

    private void HandleRefreshBossEvent(object obj)
    {
        RefreshView();
    }

    private void RefreshView()
    {
        PlayerData data = BaseAllSceneSingleton<PlayerData>.GetInstance();
        SingleBattleBossInfo battleBossInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleBossInfo.GetInfoByID(data.m_battleBossCurInfoId);
        if (data.m_needRefreshWeapon)
        {
            RefreshDB(GetRandomRewardIdList(battleBossInfo));
            data.m_needRefreshWeapon = false;
        }

        SingleBossInfo bossInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBossInfo.GetInfoByID(data.m_battleBosCurBossId);
        m_tfLevel.text = "LV." + bossInfo.m_level;
        float curBlood = data.m_battleBossCurBlood;
        float totalBlood = data.m_battleBossTotalBlood;
        m_tfBlood.text = (int)curBlood + "/" + (int)totalBlood;
        m_imgBlood.fillAmount = curBlood / totalBlood;

        // Reward i pairs with damage threshold i (RefreshBattleBossRewardState reads them so).
        List<DBSingleBossReward> rewardList = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbBossRewardLib.m_infoList;
        for (int i = 0; i < rewardList.Count; i++)
        {
            GameTool.ClearParent(m_ctRewardList[i]);
            string resId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetResIdById(rewardList[i].m_rewardId);
            LoadRequest request = new LoadRequest(resId, "Prefab/weapon/" + resId);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(request, m_ctRewardList[i], null, 0.25f);
            m_tfValueList[i].text = ((int)battleBossInfo.m_valueList[i]).ToString();
            m_goGetList[i].SetActive(rewardList[i].m_isGet == RewardState.Getted);
        }
    }

    /// <summary>
    /// One weapon per damage threshold, drawn from the weapon rows of the battle reward table: the
    /// first threshold by probability1, the second by probability2, the rest by probability3; an
    /// empty cell (-1) means the weapon is not offered there.
    /// </summary>
    private List<int> GetRandomRewardIdList(SingleBattleBossInfo battleBossInfo)
    {
        List<SingleBattleRewardInfo> weaponList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleRewardInfo.GetInfoListByType(BattleRewardType.WEAPON);
        List<int> idList = new List<int>();
        for (int i = 0; i < battleBossInfo.m_valueList.Count; i++)
        {
            float total = 0;
            foreach (SingleBattleRewardInfo info in weaponList)
            {
                total += Math.Max(0f, GetProbability(info, i));
            }
            float r = UnityEngine.Random.value * total;
            SingleBattleRewardInfo picked = weaponList[weaponList.Count - 1];
            foreach (SingleBattleRewardInfo info in weaponList)
            {
                r -= Math.Max(0f, GetProbability(info, i));
                if (r < 0)
                {
                    picked = info;
                    break;
                }
            }
            idList.Add(picked.m_rewardId);
        }
        return idList;
    }

    private float GetProbability(SingleBattleRewardInfo info, int index)
    {
        switch (index)
        {
            case 0: return info.m_probability1;
            case 1: return info.m_probability2;
            default: return info.m_probability3;
        }
    }

    /// <summary>
    /// The reward table is wiped before the new weapons go in, so it always holds exactly the
    /// current boss's rewards, in threshold order.
    /// </summary>
    private void RefreshDB(List<int> idList)
    {
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbBossRewardLib.DeleteAllInfo();
        foreach (int id in idList)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbBossRewardLib.AddInfo(id, false);
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }

    private Dictionary<string, object> GetFightData()
    {
        List<SingleToolStoreInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useRangeType.boss);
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

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateBossPanelForBoss", HandleRefreshBossEvent);
    }
}
