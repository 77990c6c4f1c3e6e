/*
 * Result scene for the limited mode. Start plays the win music, shows the material count, distance
 * and coin total, credits the coins to PlayerData, lists the collected materials through ShowBar
 * and then records the best score for the current mode. GotoMain, which the back key calls, and
 * NextLevel both reload BattleLimit; NextLevel also sets m_openReadyForModel first.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndLimite : BaseScene<EndLimite>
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
	
	override public void Start () {
        base.Start();

        MicData micData = new MicData(AudioDefine.bgm_Win, false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);

        powerTxt.text = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(2).m_power.ToString();

        jiesuan3.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().MaterialList.Count, 0.4f);
        jiesuan1.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().meter, 0.4f);
        jiesuan2.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        
        //获得金币
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();
        // Each material entry, duplicates included, gets its own count of 1, so both lists have
        // the same length.
        List<int> rewardNumList = new List<int>();
        foreach (var r in BattleData.GetInstance().MaterialList)
        {
            rewardNumList.Add(1);
        }
        // MaterialList entries are passed straight in as picture names under "Prefab/material/",
        // unlike the boss result, which maps IDs through the weapon table first.
        showBar.Refresh(BattleData.GetInstance().MaterialList, "Prefab/material/", 1,rewardNumList);

        RecordBest();
    }

    /// <summary>
    /// Only a strictly higher score replaces the best for the current mode; a tie keeps the old
    /// value.
    /// </summary>
    private void RecordBest()
    {
        int totalScore = BattleData.GetInstance().GetTotalScoreWithRatio();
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

    private void OnEnable()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(null, "open");
    }

    public void GotoMain()
    {
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit");
    }

    public void NextLevel()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true; //直接去继续战斗
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit");
    }
}
