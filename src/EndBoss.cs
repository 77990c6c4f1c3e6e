/*
 * Result scene after a boss battle. Start plays the win music, shows the damage dealt, the boss
 * blood removed and the coin total, lists the weapons in m_rewardIdListAfterBoss through ShowBar,
 * credits the coins to PlayerData and updates the best score for the current mode. The back key
 * and GotoMain reload BattleBoss at once, while NextLevel first closes the door and then sets
 * m_openReadyForModel before loading the same scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EndBoss : BaseScene<EndBoss>
{
    public Text jiesuan1;
    public Text jiesuan2;
    public Text jiesuan3;
    public Text powerTxt;
    public ShowBar showBar;

    public override void Awake()
    {
        base.Awake();

        this._dgtBackKey = () =>
            {
                GotoMain();
            };

    }

	// Use this for initialization
    override public void Start()
    {
        base.Start();

        MicData micData = new MicData(AudioDefine.bgm_Win, false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);

        powerTxt.text = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(1).m_power.ToString();
        //结算
        jiesuan1.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().damg, 0.4f);
        // Blood removed is total minus current, e.g. 1000 total with 350 left shows 650.
        jiesuan3.GetComponent<NumberScroll>().Play(0f, BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossTotalBlood - BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossCurBlood, 0.4f);
        jiesuan2.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        //获得材料
        List<string> rewardPicList = new List<string>();
        
        // Each reward ID is looked up in the weapon table and replaced by its resource ID, giving
        // the picture names ShowBar loads under "Prefab/weapon/".
        foreach (int itemId in BaseAllSceneSingleton<PlayerData>.GetInstance().m_rewardIdListAfterBoss)
        {
            rewardPicList.Add(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(itemId).m_resId);
        }

        //也把数量数据加进去
        List<int> rewardNumList = new List<int>();
        // One count of 1 per picture keeps the two lists the same length; an empty reward list
        // gives two empty lists.
        foreach (var r in rewardPicList)
        {
            rewardNumList.Add(1);
        }

        //展示
        showBar.Refresh(rewardPicList, "Prefab/weapon/", 0.25f, rewardNumList);

        //获得金币
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();

        RecordBest();
    }

    private void OnEnable()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(null, "open");
    }

    private void RecordBest()
    {
        int totalScore = BattleData.GetInstance().GetTotalScoreWithRatio();
        // Only a strictly higher score replaces the stored best for the mode being played; a tie
        // or any other mode changes nothing.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            if (totalScore > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless = totalScore;
            }
        }
        else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            if (totalScore > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreLimite)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreLimite = totalScore;
            }
        }
    }

    public void GotoMain()
    {
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss");
    }

    public void NextLevel()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
            {
                // Set inside the door callback, before LoadScene, so it is in place when the next
                // scene loads.
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true; //直接去继续战斗
                BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss");
            });
    }
}
