/*
 * Runs the defeat screen. On start it may rewind the guide step, plays the losing music through
 * the message center, fills the reward bar from MapRoot's reward lists and saves any new best
 * score or distance for the current mode. Each button handler first shows the "close" door with no
 * delay, and only loads the next scene inside that call's completion delegate. The target scene is
 * chosen from PlayerData.m_curBattleModel. On the retry path, PlayerData flags are set before the
 * load so the next scene can read them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Lose : BaseScene<Lose>
{
	public ShowBar showBar;
	public override void Awake ()
	{
		base.Awake ();

		// Stores a delegate in the inherited _dgtBackKey field that runs the same path as the back
		// button.
		_dgtBackKey = delegate {
			OnClickBack();
		};
	}

	public override void Start()
	{
		base.Start();


		// Only steps at or below 39 are replaced by whatever GetBackToStep() returns. Later steps
		// are left unchanged.
		if(GuideManager.GetInstance().GetCurStep() <= 39){
			GuideManager.GetInstance().SetCurStep(GuideManager.GetInstance().GetBackToStep());
		}

		// The lose track and a false flag go into one MicData, which is handed to whatever listens
		// on PLAY_BGM.
		MicData md = new MicData (AudioDefine.bgm_Lose, false);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener ("PLAY_BGM", md);

		// The reward ids and counts come from MapRoot.Instance, with the prefab path prefix and
		// the remaining settings passed straight to ShowBar.
		showBar.Refresh(MapRoot.Instance.rewardIdList,"Prefab/material/", 1f, MapRoot.Instance.rewardNumList, false, 0.3f);
		// 记录
		RecordBest();
	}

	public void OnClickBack(){
		// Unlike the other handlers, the door is shown on this panel's parent, not on SceneMgr's
		// current scene object. Level mode returns to level selection, and every other mode
		// returns to Main.
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(this.transform.parent,"close",delegate {
			if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL){
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
			}else{
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
			}
		},0f);
	}

	public void OnClickAgain(){
		// Level mode sets flags to reopen the current level's info on SelectLevel. Boss, limit and
		// power reload their own scene with m_openReadyForModel set. Any other mode, such as
		// endless, goes to Main with that flag set too.
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,"close",delegate {
			if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL){
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForCurLevel = true;
				BaseAllSceneSingleton<PlayerData>.GetInstance().SetJumpToCurLevel();
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
			}else if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS){
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true;
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss");
			}else if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT){
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true;
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit");
			}else if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_POWER){
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true;
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower");
			}else{
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true;
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main");
			}
		},0f);
	}

	public void OnClickWeapon(){
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,"close",delegate {
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("WeaponSelect");
		},0f);
	}

	public void OnClickHero(){
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,"close",delegate {
			// This handler alone sets m_rootScene, to "test", before loading HeroInfo.
			BaseAllSceneSingleton<SceneMgr>.GetInstance().m_rootScene = "test";
			BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("HeroInfo");
		},0f);
	}

	private void RecordBest(){
		int score = BattleData.GetInstance().GetTotalScoreWithRatio();
		// The cast truncates toward zero, so a distance of 123.9 is stored as 123.
		int meter = (int)BattleData.GetInstance().meter;
		// Endless keeps both best score and best distance, limit keeps only best score, and other
		// modes record nothing. Strict greater-than means a tie writes nothing.
		if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS) {
			if(	score > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless){
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreEndless = score;
			}

			if( meter > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestDisEndless){
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestDisEndless = meter;
			}
		} else if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT) {
			if(score > BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreLimite){
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_bestScoreLimite = score;
			}
		}
	}
}
