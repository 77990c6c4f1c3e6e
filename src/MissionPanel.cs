/*
 * Runs the mission panel with three tabs chosen by toggles: main, daily and active. Awake sets up
 * the mask, the back-key handler and the mask colour callback, then calls UpdatePanel; ShowUI
 * initialises each tab with the panel mask. While enabled, the panel listens for
 * refreshMissionPanel, which re-runs UpdatePanel, and for getRewardCallback, which opens a reward
 * box for mission rewards. UpdatePanel shows the tab whose toggle is on, sets the tab marks, and
 * refreshes the main and daily tabs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissionPanel : BasePanel
{
	private const int TAG_COUNT = 3;
	/// <summary>
	/// Pixels a tab toggle moves up when selected and back down when deselected.
	/// </summary>
	private const int DELTA_POS_Y = 7;

	public Image m_mainMark;
	public Image m_dayMark;
	public MissionMainContent m_main;
	public MissionDayContent m_day;
	public MissionActiveContent m_active;
	public Toggle[] m_tg = new Toggle[TAG_COUNT];

	public override void Awake()
	{
		base.Awake();
		_needMask = true;
		this._dgtBackKey = OnClickBtClose;     
		_dgtAfterLoadMask = SetMaskValue; 
		UpdatePanel();
	}

	void OnEnable()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("refreshMissionPanel", UpdatePanel);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("getRewardCallback", ShowRewardBox);
	}
	
	void OnDisable()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("refreshMissionPanel", UpdatePanel);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("getRewardCallback", ShowRewardBox);
	}

	void SetMaskValue()
	{
		// The mask darkens the screen with 65 percent black.
		m_goMask.GetComponent<Image>().color = new Color(0, 0, 0, 0.65f);
	}

	public override void ShowUI()
	{
		base.ShowUI();

		m_main.InitView(m_goMask);
		m_day.InitView(m_goMask);
		m_active.InitView();
		
		// Scrolling is off while the panel is open; OnDestroyCallBack turns it back on when no
		// earlier panel waits.
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        SDKManager.GetSDKManager().TDGAAddEvent("打开任务界面");
	}

	void ShowRewardBox(object data)
	{
		RewardData rewardData = (RewardData)data;
		// Reward data of other types is ignored here.
		if (rewardData._type == RewardType.MISSION_DAY || rewardData._type == RewardType.MISSION_DAY_ACTIVE ||
		    rewardData._type == RewardType.MISSION_MAIN)
		{
			RewardBox.Create(rewardData._type, rewardData._info);
		}
	}

	public void OnClickTag(int index)
	{
		if (m_tg[index].isOn)
		{
			m_tg[index].transform.localPosition += new Vector3(0, DELTA_POS_Y);
		}
		else
		{
			m_tg[index].transform.localPosition -= new Vector3(0, DELTA_POS_Y);
		}
		UpdatePanel();

		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.btn_Normal, true));
	}

	public void OnClickBtClose()
	{
		PlayOutAct(OnDestroyCallBack);
	}

	private void UpdatePanel(object data = null)
	{
		int index = 0;
		// Toggle order is main, daily, active, and index walks m_tg in that order.
		m_main.gameObject.SetActive(m_tg[index++].isOn);
		m_day.gameObject.SetActive(m_tg[index++].isOn);
		m_active.gameObject.SetActive(m_tg[index++].isOn);

		index = 0;
		for (; index < TAG_COUNT; index++)
		{
			// The selected toggle is made non-interactable, so clicking it again cannot switch it
			// off.
			m_tg[index].interactable = !m_tg[index].isOn;
		}
		m_mainMark.gameObject.SetActive(BaseAllSceneSingleton<MissionMgr>.GetInstance().HasAnyMainMissionCompleted());
		// The daily mark shows when any daily mission or activity reward is ready.
		m_dayMark.gameObject.SetActive(BaseAllSceneSingleton<MissionMgr>.GetInstance().HasAnyDayMissionCompleted() ||
		                               BaseAllSceneSingleton<MissionMgr>.GetInstance().HasAnyDayRewardCompleted());
		m_main.Refresh();
		m_day.Refresh();
	}

	private void OnDestroyCallBack()
	{
		if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
		{
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
		}
		BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("missionPanel");
		Destroy(m_goMask);
	}
}
