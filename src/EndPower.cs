/*
 * Result scene for the power mode. Start shows the distance and coin total, a third figure fixed
 * at 0, and the reward IDs from MapRoot through ShowBar, then records the best score for the
 * current mode. GotoMain and NextLevel both reload BattlePower with true as the second argument;
 * NextLevel also sets m_openReadyForModel first.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPower : BaseScene<EndPower>
{
    public Text jiesuan1;
    public Text jiesuan2;
    public Text jiesuan3;
    public Text powerTxt;
    public ShowBar showBar;
	// Use this for initialization
    override public void Start()
    {
        base.Start();

        powerTxt.text = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(3).m_power.ToString();
        // Both numeric arguments are 0, so nothing in this figure depends on the battle.
        jiesuan3.GetComponent<NumberScroll>().Play(0f, 0f, 0.4f);
        jiesuan1.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().meter, 0.4f);
        jiesuan2.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        // No count list is passed here, unlike the other result scenes, and the last argument is
        // false.
        showBar.Refresh(MapRoot.Instance.rewardIdList, "Prefab/material/", 1, null, false);

        RecordBest();
	}

    private void RecordBest()
    {
        // A score only counts when it is strictly higher than the stored best of the current mode.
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
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", true);
    }

    public void NextLevel()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true; //直接去继续战斗
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", true);
    }
}
