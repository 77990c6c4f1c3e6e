/*
 * Builds the daily mission tab: one DayRewardBar per daily mission config, plus three activity
 * reward buttons driven by the total activity. InitView clones the hidden template bar for each
 * mission with its saved record, then calls Refresh. Refresh updates the activity text and slider,
 * each reward button's state, tip and mark, then re-sorts and re-parents the bars. Refresh does
 * nothing until InitView has loaded the reward configs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionDayContent : MonoBehaviour
{
	private const int BUTTON_COUNT = 3;
	/// <summary>
	/// Activity that fills the slider: 50 activity gives a value of 0.5.
	/// </summary>
	private const int MAX_ACTIVITY = 100;
	public Text m_txActivity;
	public Slider m_sliderBar;
	public MyButton[] m_btReward = new MyButton[BUTTON_COUNT];
	public Image[] m_imgMark = new Image[BUTTON_COUNT];
	public Transform m_content;
	public DayRewardBar m_bar;

	private List<SingleDayMissionRewardInfo> _rewardInfoList;
	private List<DayRewardBar> _barList;
    /// <summary>
    /// One claim tip object per reward button, loaded on the first Refresh and reused afterwards.
    /// </summary>
    private GameObject[] _tip = new GameObject[BUTTON_COUNT];

	/// <summary>
	/// 初始化显示
	/// </summary>
	/// <param name="mask"></param>
	public void InitView(GameObject mask)
	{
		_rewardInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libDayMissionRewardInfo.m_infoList;
		_barList = new List<DayRewardBar>();

		// The template bar stays hidden; only its clones are shown.
		m_bar.gameObject.SetActive(false);
		var list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libDayMissionInfo.m_infoList;
		foreach (var info in list)
		{
			var bar = Instantiate(m_bar.gameObject).GetComponent<DayRewardBar>();
			bar.gameObject.SetActive(true);
			var db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.GetInfoById(MissionTable.DAY,
				info.m_id);
			bar.InitView(info, db, mask);
			_barList.Add(bar);
		}
		Refresh();
	}

	/// <summary>
	/// 刷新
	/// </summary>
	public void Refresh()
	{
		if (_rewardInfoList == null)
		{
			return;
		}
        
		// Total activity is read from the saved record of the last reward config.
		var activity =
			BaseAllSceneSingleton<DataMgr>.GetInstance()
				.m_dbMissionLib.GetInfoById(MissionTable.DAY_ACTIVE, _rewardInfoList[_rewardInfoList.Count - 1].m_id)
				.m_advance;
		m_txActivity.text = activity.ToString();
		m_sliderBar.value = ((float) activity)/MAX_ACTIVITY;
		
		var index = 0;
		for (var i = 0; i < BUTTON_COUNT; i++)
		{
			var db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.GetInfoById(MissionTable.DAY_ACTIVE,
				_rewardInfoList[i].m_id);
			m_btReward[i].EnableTouch(!db.m_isGet, false);
			// A tip is active only when its reward is unclaimed and the activity reaches that
			// reward's threshold.
			if (_tip[i] == null)
			{
				var load = GameTool.GetLoadRequest("aniNormalTip", "Prefab/com/aniNormalTip");
				BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(load, m_btReward[i].transform, (go) =>
				{
					_tip[index] = go;
					_tip[index].SetActive(!db.m_isGet && activity >= _rewardInfoList[index].m_activity);
					index++;
				});
			}
			else
			{
				_tip[i].SetActive(!db.m_isGet && activity >= _rewardInfoList[i].m_activity);
			}
			m_imgMark[i].gameObject.SetActive(db.m_isGet);
		}
		
		// Rows are ordered by m_order, descending (claimable, then go, then claimed), and by
		// ascending config id within the same order.
		_barList.Sort((min, max) =>
		{
			if (max.m_order == min.m_order)
			{
				return min.m_id - max.m_id;
			}
			return max.m_order - min.m_order;
		});
		var count = _barList.Count;
		for (int i = 0; i < count; i++)
		{
			// Bars get their parent here because InitView instantiates them without one.
			_barList[i].transform.SetParent(m_content, false);
			_barList[i].Refresh();
		}
	}

    /// <summary>
    /// 领取活跃度对应奖励
    /// </summary>
    /// <param name="index"></param>
    public void OnClickBtReward(int index)
	{
		var db =
			BaseAllSceneSingleton<DataMgr>.GetInstance()
				.m_dbMissionLib.GetInfoById(MissionTable.DAY_ACTIVE, _rewardInfoList[index].m_id);
		// With enough activity the reward id goes to missionDayRewardActive for claiming;
		// otherwise a box previews the reward contents.
		var bool1 = db.m_advance >= _rewardInfoList[index].m_activity;
		
		if (bool1)
		{
			BaseAllSceneSingleton<MSGCenter>.GetInstance()
				.RunListener("missionDayRewardActive", _rewardInfoList[index].m_id);
		}
		else
		{
			RewardBox.Create(RewardType.MISSION_DAY_ACTIVE, _rewardInfoList[index], null, "奖励内容");
		}
	}
}
