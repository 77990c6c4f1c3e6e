/*
 * Shows battle rewards three at a time. ClGridBar keeps the reward list and a window start and
 * fills its ClGrid slots from that start, and the arrow buttons move the window. Each ClGrid maps
 * the stored claim state to one of three state visuals. For CHIP rewards it also shows the name,
 * the count and an icon that becomes a button. Clicking a claimable icon marks the reward claimed
 * in the database, updates the item record and raises "updateCurClipGrid".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ClGrid : MonoBehaviour
{
	public List<GameObject> m_stateList;

	public Transform m_ctIcon;
	public Text m_tfName;
	public Text m_tfNum;

	private SingleBattleRewardInfo _rewardInfo;
	private SingleItemInfo _itemInfo;
	private DBSinglePowerReward _dbInfo;
	private Button _btSelf;
	private State _curState;

	private int _gridIndex;

	private void Awake()
	{
		m_tfName.text = string.Empty;
		m_tfNum.text = string.Empty;
		foreach (GameObject go in m_stateList)
		{
			go.SetActive(false);
		}
	}

	public void InitView(SingleBattleRewardInfo info, int gridIndex)
	{
		_gridIndex = gridIndex;
		_rewardInfo = info;
		_dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPowerRewardLib.GetInfoByRewardId(info.m_id);
		m_tfName.text = string.Empty;
		m_tfNum.text = string.Empty;
		GameTool.ClearParent(m_ctIcon);
		// Getted and Have map to themselves, and any other stored state shows as UnGet.
		if (_dbInfo.m_isGet == RewardState.Getted)
		{
			_curState = State.Getted;
		}
		else if (_dbInfo.m_isGet == RewardState.Have)
		{
			_curState = State.Have;
		}
		else
		{
			_curState = State.UnGet;
		}
		ChangeState(_curState);

		if (info.m_type == BattleRewardType.CHIP)
		{
			_itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_rewardId);
			m_tfName.text = _itemInfo.m_name;
			m_tfNum.text = "x" + info.m_num.ToString();

			LoadRequest request = new LoadRequest(_itemInfo.m_icon, "Prefab/material/" + _itemInfo.m_icon);
			// The button is added in the load callback, so the icon responds to clicks only after
			// it has loaded. ClearParent above removes the previous icon when a slot is filled
			// again.
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(request, m_ctIcon, go =>
			{
				_btSelf = go.AddComponent<Button>();
				_btSelf.onClick.AddListener(OnClickSelf);
			});
		}
	}

	public void OnClickSelf()
	{
		// Only the Have state claims the reward; clicks in UnGet or Getted do nothing.
		if (_curState == State.Have)
		{
			_curState = State.Getted;
			BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
			_dbInfo.m_isGet = RewardState.Getted;
			DBSingleItem dbItemInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(_rewardInfo.m_rewardId);
			dbItemInfo.m_num = _rewardInfo.m_num;
			BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
			ChangeState(_curState);

			Dictionary<string, int> itemDic = new Dictionary<string, int>();
			itemDic.Add("id", _rewardInfo.m_rewardId);
			itemDic.Add("num", _rewardInfo.m_num);
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateCurClipGrid", itemDic);
		}
	}

	/// <summary>
	/// UnGet, Have and Getted select entries 0, 1 and 2 of m_stateList and hide every other entry.
	/// </summary>
	private void ChangeState(State state)
	{
		int index = 0;
		switch (state)
		{
			case State.UnGet:
				break;
			case State.Have:
				index = 1;
				break;
			case State.Getted:
				index = 2;
				break;
		}
		for (int i = 0; i < m_stateList.Count; ++i)
		{
			if (index == i)
			{
				m_stateList[i].SetActive(true);
			}
			else
			{
				m_stateList[i].SetActive(false);
			}
		}
	}

	private enum State
	{
		UnGet = 0,
		Have = 1,
		Getted = 2
	}
}


public class ClGridBar : MonoBehaviour
{
	public List<GameObject> m_goBtList;
	public List<ClGrid> m_gridList;

	private List<SingleBattleRewardInfo> _infoList;
	private int _showIndex;

	public void InitView(List<SingleBattleRewardInfo> list)
	{
		_infoList = list;
		// The arrows appear only when there are more than three rewards to page through.
		bool haveArrowBt = (list.Count > 3) ? true : false;
		foreach (GameObject go in m_goBtList)
		{
			go.SetActive(haveArrowBt);
		}
		RefreshRewards(0);

		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open");
	}

	public void RefreshView(List<SingleBattleRewardInfo> list)
	{
		_infoList = list;
		bool haveArrowBt = (list.Count > 3) ? true : false;
		foreach (GameObject go in m_goBtList)
		{
			go.SetActive(haveArrowBt);
		}
		RefreshRewards(0);
	}

	private void RefreshRewards(int startIndex)
	{
		// With three or more rewards, three are shown from startIndex. With fewer, all are shown
		// from zero, because the window never moves in that case.
		int endIndex = (_infoList.Count >= 3) ? (startIndex + 3) : (_infoList.Count);
		int j = 0;
		for (int i = startIndex; i < endIndex; ++i)
		{
			m_gridList[j].InitView(_infoList[i],i);
			j++;

		}
	}

	public void OnClickBtLeft()
	{
		// With 5 rewards the window start goes from 0 to 1 to 2 and then stops, because 5 - 2
		// leaves only three to show.
		if (_infoList.Count <= 3) return;
		if (_infoList.Count - _showIndex <= 3) return;

		_showIndex++;
		RefreshRewards(_showIndex);
	}

	public void OnClickBtRight()
	{
		if (_showIndex <= 0) return;

		_showIndex--;
		RefreshRewards(_showIndex);
	}
}
