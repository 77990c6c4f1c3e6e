/*
 * Runs the win screen. Start sends the win track to PLAY_BGM, shows both bonus ratios, and records
 * mission progress and best scores. It then adds the ratio-adjusted coins to the player and picks
 * a star animation from the ratio-adjusted score. OnEnable asks UIMgr to open the door; in its
 * callback a DOTween timeline counts up the score, distance and coins, then their bonus totals,
 * and then reveals the back and next buttons. The navigation handlers choose the next scene from
 * the current battle mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Win : BaseScene<Win>
{
	public Text Score;
	public Text Meter;
	public ShowBar showBar;
	public Text Coin;

	public GameObject DetailPannel;
	public SkeletonAnimation anim;

	public GameObject btnBack;
	public GameObject btnNext;

	public Text coinAdd;
	public Text scoreAdd;

	// The count-up sequences, killed with the screen: left early, they would reach its destroyed texts.
	private Sequence _sequence;
	private Sequence _bonusSequence;

	public Win()
	{
	}

	public override void Awake()
	{
		base.Awake();

		// The back key reaches BackKey through the inherited delegate field.
		_dgtBackKey = BackKey;
	}

	public override void Start()
	{
		base.Start();
		MicData data = new MicData(AudioDefine.bgm_Win, false);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", data);

		// The ratio is appended as it is, so a ratio of 20 displays as 20 followed by a percent
		// sign.
		coinAdd.text = "金币加成" + BattleData.GetInstance().GetCoinRatio() + "%";
		scoreAdd.text = "分数加成" + BattleData.GetInstance().GetScoreRatio() + "%";
		RecordBest();
		// The coins added are the ratio-adjusted total, the same value reported through SDKManager
		// below.
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += BattleData.GetInstance().GetTotalCoinWithRatio();

		SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("关卡收集", BattleData.GetInstance().GetTotalCoinWithRatio());

		// The level is found by the clicked point's name. Stars are judged from the ratio-adjusted
		// score against that level's score list.
		SingleLevelInfo infoLevel = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByName(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName.ToString());
		int starNum = BaseAllSceneSingleton<PlayerData>.GetInstance().GetLevelStarByScore(BattleData.GetInstance().GetTotalScoreWithRatio(), infoLevel.m_scoreList);
		anim.Reset();
		
		switch( starNum )
		{
		case 1:
			anim.state.SetAnimation(0, "one", false);
			break;
		case 2:
			anim.state.SetAnimation(0, "two", false);
			break;
		case 3:
			anim.state.SetAnimation(0, "three", false);
			break;
		default:
			anim.state.SetAnimation(0, "empty", false);
			break;
        }
	}

	private void RecordBest()
	{
		MissionData missionData = new MissionData();
		// Fly-coin progress goes to the mission system through the updateMissionDB message.
		missionData.m_type = MissionType.GET_FLY_GOLD;
		missionData.m_num = BattleData.GetInstance().flycoin;
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", missionData);

		int score = BattleData.GetInstance().GetTotalScoreWithRatio();
		// Only endless and limit modes keep a best score. For example, an endless score of 1200
		// over a best of 1000 replaces it; other modes record nothing here.
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
		{
			if (score > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless)
			{
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless = score;
			}
		}
		else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
		{
			if (score > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreLimite)
			{
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreLimite = score;
			}
		}
	}

	private void OnEnable()
	{
		// The timeline is built only when the door callback runs, so every time below is counted
		// from that moment.
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(null, "open", () =>
		{
			// From the callback, the base counts start at 0.9 s, the bonus sequence at 1.5 s, the
			// back button at 2.3 s and the next button at 2.6 s.
			Sequence sequence = _sequence = DOTween.Sequence();
			sequence.AppendInterval(0.9f);
			sequence.AppendCallback(() =>
			{
				showBar.Refresh(MapRoot.Instance.rewardIdList, "Prefab/material/", 1f, MapRoot.Instance.rewardNumList);
				// Base values count up from zero over 0.4 s; this score still excludes the bonus
				// ratio.
				Score.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().GetTotalScore(), 0.4f);
				Meter.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().meter, 0.4f, " m");
				Coin.GetComponent<NumberScroll>().Play(0, BattleData.GetInstance().coin, 0.4f);
			});
			sequence.AppendInterval(0.6f);
			sequence.AppendCallback(() =>
			{
				scoreAdd.gameObject.SetActive(true);
                // 播放数字加成
				Sequence seque = _bonusSequence = DOTween.Sequence();
				seque.AppendInterval(0.5f);
				seque.AppendCallback(() =>
				{
				Score.GetComponent<NumberScroll>().Play(BattleData.GetInstance().GetTotalScore(), BattleData.GetInstance().GetTotalScoreWithRatio(), 0.4f);
				coinAdd.gameObject.SetActive(true);
			});
			seque.AppendInterval(0.5f);
			seque.AppendCallback(() => {
				Coin.GetComponent<NumberScroll>().Play(BattleData.GetInstance().coin, BattleData.GetInstance().GetTotalCoinWithRatio(), 0.4f);
				coinAdd.gameObject.SetActive(true);
			});
				seque.SetAutoKill(true);
				seque.Play();
			});
			sequence.AppendInterval(0.8f);
			sequence.AppendCallback(() =>
			{
				btnBack.SetActive(true);
			});
			sequence.AppendInterval(0.3f);
			sequence.AppendCallback(() =>
			{
				btnNext.SetActive(true);
			});

			sequence.SetAutoKill(true);
			sequence.Play();
		});
	}

	private void OnDestroy()
	{
		if (_sequence != null) _sequence.Kill();
		if (_bonusSequence != null) _bonusSequence.Kill();
	}

	public void GotoMain()
	{
		// Level mode returns to SelectLevel behind the closing door. Boss, limit and power modes
		// reload their battle scene directly, with no door and no Loading scene. Any other mode
		// goes to Main behind the door.
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
		{
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,"close",() =>
			{
				// LoadScene forces SelectLevel to load directly, so the default Loading flag has
				// no effect here.
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
			});
		}
		else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS) {
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss", false);
		}
		else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT) {
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit", false);
		}
		else if( BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER)
		{
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", false);
		}
		else
		{
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
			{
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", false);
			});
		}
	}

	public void NextLevel()
	{
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
		{
            // PlayerData.SetJumpToNextLevel is called only when m_canAutoMoveMap is false.
            if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().SetJumpToNextLevel();
            }
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
			{
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
			});
		}
		else
		{
			// Every mode other than level mode goes to Main here, unlike GotoMain, which reloads
			// boss, limit and power battles.
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
			{
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", false);
			});
		}
	}

	public void ShowDetail()
	{
		DetailPannel.SetActive(true);
		DetailPannel.GetComponent<DetailPanel>().PlayEnterAct(DetailPannel.GetComponent<DetailPanel>().bg);
	}

	public void BackKey()
	{
		// The key is ignored until GuideManager.GuideOver is true; after that it navigates exactly
		// as GotoMain does.
		if( GuideManager.GuideOver == false )
		{
			return;
		}

		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL)
		{
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
			{
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
			});
		}
		else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS){
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss", false);
		}
		else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT) {
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit", false);
		}
		else if( BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER)
		{
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", false);
		}
		else
		{
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
			{
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", false);
			});
		}
	}
}
