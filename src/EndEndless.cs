/*
 * Result scene for the endless run. Start first records the best score and distance, plays the win
 * music, then shows the distance (twice, once with an " m" suffix), the coin total and the best
 * endless score, and credits the coins to PlayerData. GotoMain, also used by the back key, closes
 * the door before loading Main; NextLevel loads Main at once with m_openReadyForModel set; the
 * other two buttons open the endless rank list and share.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndEndless : BaseScene<EndEndless>
{
    public Text jiesuan1;
    public Text jiesuan2;
    public Text jiesuan3;
    public Text jiesuan4;
    public Text powerTxt;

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


        // RecordBest runs before jiesuan4 is filled, so the best shown includes this run: a
        // previous best of 500 and a score of 620 show 620.
        RecordBest();
        MicData micData = new MicData(AudioDefine.bgm_Win, false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);

        powerTxt.text = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(4).m_power.ToString();
        
        jiesuan1.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().meter, 0.4f);
        jiesuan3.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().meter , 0.4f, " m");    //距离
        jiesuan2.GetComponent<NumberScroll>().Play(0f, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
        jiesuan4.GetComponent<NumberScroll>().Play(0f, BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless, 0.4f);

        //获得金币
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();
	}

    private void RecordBest()
    {
        int totalScore = BattleData.GetInstance().GetTotalScoreWithRatio();
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
        {
            if (totalScore > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless = totalScore;
            }
            // Only in endless mode is the distance best kept as well, compared separately from the
            // score, so a run can set one record without the other.
            if (BattleData.GetInstance().meter > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestDisEndless)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestDisEndless = BattleData.GetInstance().meter;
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
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
        {
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
        });
    }

    public void NextLevel()
    {
        // Set before LoadScene so the flag is in place when Main loads; unlike GotoMain, no door
        // animation is played.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true; //直接去继续战斗
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
    }

    public void OnclickRank()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("rankListPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, RankType.ENDLESS);
    }

    public void OnclickShare()
    {
        WeChat.Share();
    }
}
