/*
 * Drives the in-battle HUD. Each frame, Update copies score, distance, coins and energy from
 * BattleData into the labels and runs the combo timers. Everything else reacts to MSGCenter
 * messages registered in OnEnable: showing overlay layers, spawning mode-specific bars from
 * Resources under this transform, rolling and stepping through end-of-battle rewards, and toggling
 * item buttons when the hero dies or the camera pauses. ComboOne, Update and ComboSlowCase share
 * the combo counters, and in BATTLE_LIMIT mode they send LEVEL_SPEED messages carrying the combo
 * count or -1. The rush and shield buttons either spend diamonds at once or, when short, record
 * the tool in BattleData.preTool so OnPaySuccess can finish the purchase.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BattleUITxt : MonoBehaviour

{
	/// <summary>
	/// Limit compared with winRewardCount in WinRewardOver; ShowWinReward overwrites it with 1 or 0
	/// on each roll.
	/// </summary>
	public int RewardCount = 2;
	/// <summary>
	/// Diamond cost charged by OnClickRush, and again by OnPaySuccess after a payment for a rush.
	/// </summary>
	public int RushPrice = 10;
	/// <summary>
	/// Diamond cost charged by OnClickShield, and by OnPaySuccess when preTool is not "rush".
	/// </summary>
	public int ShieldPrice = 5;
	
	public Text Score;
	public Text Meter;
	public Text Coin;
	
	public Text Combo;
	public Text Combo1;
	
	public Animator ComboAnim;
	public Animator ComboAnim1;
	
	public Image RushProgress;	
	public Image EnergyProgress;
	
	public GameObject RushBtn;
	public GameObject PauseLayer;
	public GameObject CounterLayer;	
	public GameObject ReviveLayer;
	public GameObject InviteLayer;
	
	public UnityEngine.UI.Button SkillBtn;
	
	public GameObject buyPop;
	public GameObject rushTool;
	public GameObject shieldTool;
	public GameObject skillTool;

	public GameObject singleReward;
	public GameObject singleReward3;
	public GameObject cardGroup;

	/// <summary>
	/// Set by ShowBoss only in BATTLE_BOSS mode, which is why DieEff and OverPauseCamera check it
	/// for null.
	/// </summary>
	public GameObject bossblood;

	public GameObject powerblood;

	public GameObject timebar;

	Transform myTransform;
		
	/// <summary>
	/// Seconds since the last ComboOne. Starting at 2, above comboTime, keeps the combo panel
	/// hidden until hits arrive.
	/// </summary>
	float comboCounter = 2;
	float	comboTime = 1f;
	/// <summary>
	/// Countdown in seconds before ComboSlowCase sends its next LEVEL_SPEED -1; ComboOne refills it
	/// to comboOverTime.
	/// </summary>
	float comboOverCounter = 0.5f;
	float comboOverTime = 0.5f;
	
	/// <summary>
	/// Seconds the combo animator flag has been on; Update clears the flag once this passes 0.5.
	/// </summary>
	float animCounter = 0;
	
	int combo = 0;

	/// <summary>
	/// Reward screens shown so far; ShowWinReward and WinRewardOver both raise it, and
	/// WinRewardOver compares it with RewardCount.
	/// </summary>
	int winRewardCount = 0;
	
	void Start ()
	{
		myTransform = transform;	
	}

	void OnEnable()
	{	
		// Handlers are added in OnEnable and removed in OnDisable, so re-enabling the object
		// registers them again.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("CtrlSpeedEff",CtrlRushPregress);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("CtrlRushProgress",ProgressCtrl);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ShowRushButton",ShowRushButton);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("HIDE_RUSN_BUTTON",HideRushButton);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ComboOne",ComboOne);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ShowGamePause",ShowGamePause);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("ShowRevive",ShowRevive);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("ShowInvite",ShowInvite);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("ShowCountDown",ShowCountDownMsg);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("SHOW_BOSS",ShowBoss);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("SHOW_TIMEBAR",ShowTimeBar);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("SHOW_CHACLABAR",ShowPowerBar);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("SHOW_HEROINFO",ShowHeroInfo);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("SHOW_SKILL_BTN",ShowSkillVirtual);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("SHOW_WINREWARD",ShowWinReward);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("BATTLE_END_REWARD_OVER",WinRewardOver);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("REMOVE_BUYPOP",ResumeAndRemoveBuyPop);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("ENABLE_DIECAMERA",DieEff);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("PAY_RESULT_SUCCESS",OnPaySuccess);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("OVER_PAUSE_CAMERA", OverPauseCamera);

	}

	void OnDisable()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("CtrlSpeedEff",CtrlRushPregress);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("CtrlRushProgress",ProgressCtrl);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ShowRushButton",ShowRushButton);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("HIDE_RUSN_BUTTON",HideRushButton);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ComboOne",ComboOne);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ShowGamePause",ShowGamePause);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ShowRevive",ShowRevive);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ShowInvite",ShowInvite);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ShowCountDown",ShowCountDownMsg);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("SHOW_BOSS",ShowBoss);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("SHOW_TIMEBAR",ShowTimeBar);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("SHOW_CHACLABAR",ShowPowerBar);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("SHOW_HEROINFO",ShowHeroInfo);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("SHOW_SKILL_BTN",ShowSkillVirtual);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("SHOW_WINREWARD",ShowWinReward);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("BATTLE_END_REWARD_OVER",WinRewardOver);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("REMOVE_BUYPOP",ResumeAndRemoveBuyPop);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ENABLE_DIECAMERA",DieEff);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("PAY_RESULT_SUCCESS",OnPaySuccess);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("OVER_PAUSE_CAMERA", OverPauseCamera);
	}
	
	void  Update ()
	{
		// Labels are refreshed from BattleData every frame rather than on change; the meter is
		// truncated to an int before display.
		Score.text = BattleData.GetInstance().GetTotalScore().ToString();
		Meter.text=((int)BattleData.GetInstance().meter).ToString();
		Coin.text = BattleData.GetInstance().coin.ToString();	
		EnergyProgress.fillAmount = BattleData.GetInstance().GetEnergyPercent();
		
		// If no ComboOne arrives within comboTime (1 s) of the last one, the streak resets to 0
		// and the combo panel hides. Example: hits at 0 s and 0.7 s make combo 2; with no hit by
		// 1.7 s it drops to 0.
		if(comboCounter<comboTime)
		{
			comboCounter += Time.deltaTime;
		}else
		{
			combo =	0;
			Combo.transform.parent.gameObject.SetActive(false);
		}
		
		// While the streak is below BattleData.ComboLevel, the slow-down countdown runs each
		// frame.
		if(combo<BattleData.GetInstance().ComboLevel)
		{
			ComboSlowCase();		
		}
		
		// The animator "play" flag is held for just over 0.5 s of frames, then cleared on both
		// animators and the timer reset to 0, which lets ComboOne trigger it again.
		if(animCounter>0.5f)
		{
			ComboAnim.SetBool("play",false);
			ComboAnim1.SetBool("play",false);
			animCounter = 0;
		}else
		{
			if(ComboAnim.isInitialized && ComboAnim.GetBool("play"))
			{
				animCounter += Time.deltaTime;
			}
		}
	}

	void FixedUpdate()
	{
	}

	void LateUpdate()
	{
	}
	
	public void CtrlRushPregress(object data)
	{
		// data must be a boxed bool; it shows or hides the parent of the rush progress image.
		bool pregress = (bool)data;
		if(pregress)
		{
			RushProgress.gameObject.transform.parent.gameObject.SetActive(true);	
		}else{
			RushProgress.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

	public void ProgressCtrl(object data)
	{
		// data must be a boxed float, used directly as the image fill from 0 to 1.
		float progress = (float)data;
		RushProgress.fillAmount = progress;
	}

	
	public void ShowRushButton(object data)
	{
		// data is the rush type as a boxed int, handed to the RushButton component after the
		// button is activated.
		int rushtype = (int)data;
		RushBtn.SetActive (true);	
		RushBtn.GetComponent<RushButton>().RushType = rushtype;

	}
	
	
	public void HideRushButton(object data)
	{
		RushBtn.SetActive (false);		
	}
	
	/// <summary>
	/// Each call restarts the combo window by zeroing comboCounter. A first hit only sets combo to
	/// 1; the panel, numbers and animation appear from the second hit on, which also refills the
	/// slow-down countdown.
	/// </summary>
	public void ComboOne(object data)
	{
		comboCounter = 0;
		combo++;
		if(combo>1)
		{
			comboOverCounter = comboOverTime;
			
			Combo.transform.parent.gameObject.SetActive(true);
			Combo.text = combo.ToString();
			Combo1.text = combo.ToString();
			// The animation starts only when idle and Update has reset animCounter, so hits inside
			// the 0.5 s play window do not restart it.
			if(!ComboAnim.GetBool("play") &&animCounter ==0)
			{
				ComboAnim.SetBool("play",true);
				ComboAnim1.SetBool("play",true);
			}
			
			// Only BATTLE_LIMIT ties speed to the combo; the current count is sent as the
			// LEVEL_SPEED payload.
			if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
			{
			    ComboSpeedCase(combo);
			}
		}
	}
	
	
	void ComboSpeedCase(int comb)
	{
		int comboInt = comb;
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("LEVEL_SPEED",comb);
	}
	
	
	/// <summary>
	/// In BATTLE_LIMIT, sends LEVEL_SPEED -1 roughly every comboOverTime seconds while called.
	/// Example: starting from 0.5 with 0.1 s frames, it counts down over about five frames, then
	/// the next frame sends -1 and refills to 0.5.
	/// </summary>
	void ComboSlowCase()
	{
		if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_LIMIT)
		{
			
			return;
		}
		
		if(comboOverCounter<=0)
		{
			comboOverCounter = comboOverTime;
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("LEVEL_SPEED",-1);
		}else
		{
			comboOverCounter-=Time.deltaTime;
		}
	}

	
	
	public void ShowGamePause(object data)
	{
		PauseLayer.SetActive (true);
	}
	
	public void ShowCountDown()
	{
		CounterLayer.SetActive(true);
		PauseLayer.SetActive(false);
		CounterLayer.GetComponent<CountDown>().Count = 0;
	}
	
	/// <summary>
	/// Message form of ShowCountDown: hides the pause layer and restarts CountDown.Count at 0 each
	/// time the counter layer opens.
	/// </summary>
	public void ShowCountDownMsg(object data)
	{
		CounterLayer.SetActive(true);
		PauseLayer.SetActive(false);
		CounterLayer.GetComponent<CountDown>().Count = 0;	
	}

	public void ShowRevive(object data)
	{
		ReviveLayer.SetActive (true);		
	}
	
	public void ShowInvite(object data)
	{
		InviteLayer.SetActive(true);
	}
	
	public void ShowBoss(object data)

	{
		// Only boss battles get this bar; it is placed 476 units above this transform's origin at
		// unit scale.
		if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_BOSS)
		{
			return;
		}

		//生成Boss血条
		UnityEngine.Object target = Resources.Load("Prefab/boss/bossblood");
		bossblood = (GameObject)Instantiate(target,Vector3.zero,Quaternion.identity);
		bossblood.transform.parent = transform;
		bossblood.GetComponent<RectTransform>().localPosition = new Vector3(0,476,0);
		bossblood.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

	}

	public void ShowTimeBar(object data)
	{
		if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_LIMIT)
		{
			return;
		}
		
		// Same placement as the boss bar, but only in BATTLE_LIMIT; the instance is kept in
		// timebar so DieEff and OverPauseCamera can hide it.
		UnityEngine.Object target = Resources.Load("Prefab/battle/time/time");
		timebar = (GameObject)Instantiate(target,Vector3.zero,Quaternion.identity);
		timebar.transform.parent = transform;
		timebar.GetComponent<RectTransform>().localPosition = new Vector3(0,476,0);
		timebar.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		
	}

	public void ShowPowerBar(object data)
	{
		if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel != BattleModel.BATTLE_POWER)
		{
			return;
		}
		
		// The power bar appears only in BATTLE_POWER mode, at the same spot as the other bars.
		UnityEngine.Object target = Resources.Load("Prefab/battle/power/power");
		powerblood = (GameObject)Instantiate(target,Vector3.zero,Quaternion.identity);
		powerblood.transform.parent = transform;
		powerblood.GetComponent<RectTransform>().localPosition = new Vector3(0,476,0);
		powerblood.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		
	}

	public void ShowHeroInfo(object data)
	{
		UnityEngine.Object target = Resources.Load("Prefab/battle/heroinfo/heroInfo");
		GameObject ho  = (GameObject)Instantiate(target,Vector3.zero,Quaternion.identity);
		ho.transform.parent = transform;
		ho.GetComponent<RectTransform>().localPosition = new Vector3(-200,544,0);
		ho.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		// Made the first sibling so it draws behind the HUD elements already under this transform.
		ho.transform.SetAsFirstSibling();

	}


	
	public void ShowSkillVirtual(object data)
	{
		// Toggles only the Button component, so when false the skill button stays visible but
		// ignores clicks.
		bool showBool = (bool)data;
		SkillBtn.enabled = showBool;
	}
	
	
	public void ShowWinReward(object data)
	{
		// Rolls the reward kind from three level weights. Example: card 2, gift 1, none 1 give
		// ratios 0.5 and 0.25. A roll below 0.5 keeps the card (gift id zeroed), 0.5 to 0.75 keeps
		// the gift (card id zeroed), and anything else means no extra reward.
		int allWeight = MapRoot.Instance.LevelCardWeight + MapRoot.Instance.LevelGiftWeight + MapRoot.Instance.LevelNoneWeight;
		float ratio1 = (float)MapRoot.Instance.LevelCardWeight /allWeight;
		float ratio2 = (float)MapRoot.Instance.LevelGiftWeight/allWeight;
		float ratio3 = (float)MapRoot.Instance.LevelNoneWeight/allWeight;

		float val = UnityEngine.Random.Range(0f,1f);
		if(val<ratio1)
		{
			RewardCount = 1;
			MapRoot.Instance.LevelGiftId = 0;
		}
		else if(val>=ratio1 && val<(ratio1+ratio2))
		{
			RewardCount = 1;
			MapRoot.Instance.LevelCardId = 0;
		}
		else
		{
			RewardCount = 0;
		}
		
		// The first reward screen is counted before it shows, so with RewardCount 1 the first
		// WinRewardOver still enters the show-next branch.
		winRewardCount++;
		singleReward.SetActive (true);
	}

	public void WinRewardOver(object data)
	{
		// Example: after ShowWinReward with RewardCount 1, winRewardCount is 1, so the first call
		// shows the gift or cards and raises the count to 2. The next call closes the door and
		// sends GameOverBack. With RewardCount 0, the first call closes at once.
		if(winRewardCount<=RewardCount)
		{
			winRewardCount++;
			// A zero card id means the roll chose the gift. A HERO gift is skipped, closing the
			// battle at once, when hasOwnHero(10004) or GameTool.IsLvelPass for the clicked point
			// is true.
			if(MapRoot.Instance.LevelCardId ==0)
			{
				if(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_type == GiftType.HERO)
				{
					if(BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(10004) ||
					   GameTool.IsLvelPass(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName))
					{

						BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,"close",()=>{
							BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener ("GameOverBack",true);
						},0f);
						return;

					}
				}

				singleReward3.SetActive (true);
			}else
			{
				
				// Otherwise the card group panel is filled with the cards of the config entry for
				// LevelCardId.
				cardGroup.GetComponent<CardGroupPanel>().SetData(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libCardGroup.GetInfoByID(MapRoot.Instance.LevelCardId).m_cards);
				cardGroup.SetActive(true);
			}

		}else
		{
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr> .GetInstance().m_goCurScene.transform.parent,"close",()=>{
				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener ("GameOverBack",true); 
			},0f);
		}
	}
	
	public void PauseAndShowBuyPop(object data)
	{
		// Freezes game time through GameState while the buy popup is open; ResumeAndRemoveBuyPop
		// reverses it on REMOVE_BUYPOP. data is the price as a boxed int.
		GameState.Instance.ApplyTimeScale(0f);
		buyPop.SetActive(true);
		buyPop.GetComponent<BuyPop>().PriceNum = (int)data;
	}
	
	public void ResumeAndRemoveBuyPop(object data)
	{
		GameState.Instance.RemoveTimeScale();
		buyPop.SetActive(false);
	}

	public void OnClickRush()
	{
		// Ignores clicks while the hero is rushing or dead, after game over, or while
		// BattleData.NoOption is set.
		if(BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().IsRush
		   || BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().IsDie
		   || BattleData.GetInstance().GameOver
		   || BattleData.GetInstance().NoOption)
		{
			return;
		}

		// The rush is free only while the guide is active at step 25; otherwise it is bought with
		// diamonds.
		if(GuideManager.GetInstance().GetCurStep()!=25 ||
		   !GuideManager.GetInstance().IsGuideActive())
		{//非引导阶段，正常购买逻辑
			// The spend and analytics are recorded before deducting and posting the skill by
			// RushId. When diamonds fall short, preTool remembers the rush and the fast-buy box
			// opens with the best diamond shop entry, so OnPaySuccess can finish the purchase.
			if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= RushPrice)
			{
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += RushPrice;
				SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("战斗界面中的道具",RushPrice);
				SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具","道具ID","冲刺","关卡ID",(910000+BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());

				BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= RushPrice;

				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL",BattleData.GetInstance().RushId);
			}else
			{

				BattleData.GetInstance().preTool = "rush";
				
				SingleShopInfo shopInfo =  BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
				FastBuyBox.Create("Prefab/shop/",shopInfo,"fastBuyBox");
			}
		}else
		{//引导阶段，免费
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL",BattleData.GetInstance().RushId);
		}
	}


	public void OnClickShield()
	{
		// Same flow as OnClickRush but for the shield, except that a rushing hero does not block
		// it and the free guide step is 27.
		if(BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().IsDie
		   || BattleData.GetInstance().GameOver
		   || BattleData.GetInstance().NoOption)
		{
			return;
		}

		if(GuideManager.GetInstance().GetCurStep()!=27 ||
		   !GuideManager.GetInstance().IsGuideActive())
		{
			if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= ShieldPrice)
			{
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += ShieldPrice;
				SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("战斗界面中的道具",ShieldPrice);
				SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具","道具ID","护盾","关卡ID",(910000+BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());

				BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= ShieldPrice;

				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL",BattleData.GetInstance().shiledId);
			}else
			{
				BattleData.GetInstance().preTool = "shield";
				
				SingleShopInfo shopInfo =  BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
				FastBuyBox.Create("Prefab/shop/",shopInfo,"fastBuyBox");
			}
		}else
		{
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL",BattleData.GetInstance().shiledId);
		}

	}

	public void DieEff(object data)
	{
		// true hides the item buttons, boss bar and time bar and sends ENERGY_OPEN false. false
		// brings them back, the skill button only if BattleData.HasSkill, and sends ENERGY_OPEN
		// true only when energy is full and the game is not over.
		bool flag = (bool)data;
		if(flag)
		{
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN",false);
			rushTool.SetActive(false);
			shieldTool.SetActive(false);
			skillTool.SetActive(false);

			if(bossblood!=null)
				bossblood.SetActive(false);

			if(timebar!=null)
			{
				timebar.SetActive(false);
			}
		}else
		{
			
			rushTool.SetActive(true);
			shieldTool.SetActive(true);

			if(BattleData.GetInstance().HasSkill){
				skillTool.SetActive(true);
			}
			 
			if(BattleData.GetInstance().IsEnergyFull() && !BattleData.GetInstance().GameOver)
			{
				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN",true);
			}


			if(bossblood!=null)
				bossblood.SetActive(true);

			if(timebar!=null)
			{
				timebar.SetActive(true);
			}
		}

	}

	public void OverPauseCamera(object data)
	{
		
		// Hides the same controls as DieEff(true).
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN",false);
		rushTool.SetActive(false);
		shieldTool.SetActive(false);
		skillTool.SetActive(false);
		
		if(bossblood!=null)
			bossblood.SetActive(false);
		
		if(timebar!=null)
		{
			timebar.SetActive(false);
		}
	}

	public void OnPaySuccess(object data)
	{
		PayData payData = (PayData)data;
		// Only pay id "105" is handled. A preTool of "rush" selects the rush, and any other value
		// selects the shield; the price is then charged in diamonds and the skill posted as in the
		// click handlers.
		if(payData._payId == "105")
		{
			if(BattleData.GetInstance().preTool == "rush")
			{
				SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具","道具ID","冲刺","关卡ID",(910000+BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
				
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += RushPrice;
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= RushPrice;
				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL",BattleData.GetInstance().RushId);
			}else
			{
				SDKManager.GetSDKManager().TDGAAddEvent("关卡进行中购买道具","道具ID","护盾","关卡ID",(910000+BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());

				BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle += ShieldPrice;
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= ShieldPrice;
				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("POST_SKILL",BattleData.GetInstance().shiledId);
			}
		}
	}
	
}
