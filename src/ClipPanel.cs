/*
 * Shows one required material slot with its icon and a current-over-needed count, and tells
 * whether the player holds enough. InitView reads the held count from the player's item record.
 * RefreshView shifts that count by a delta without reading the record again. IsClipEnough compares
 * the running count with the requirement.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NeedGrid : MonoBehaviour
{
	public Transform m_ctIcon;
	public Text m_tfNum;

	private int _needNum;
	private int _curNum;
	private SingleItemInfo _itemInfo;
	private DBSingleItem _dbItemInfo;

	public void InitView(NeedGridData data)
	{
		SingleBattleRewardInfo rewardInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libBattleRewardInfo.GetInfoByRewardId(data.m_clipId);
		// Only a CHIP reward loads the item config, the stored item record and the icon, and the
		// count set below is read from that record.
		switch (rewardInfo.m_type)
		{
			case BattleRewardType.CHIP:
				_itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(data.m_clipId);
				_dbItemInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(data.m_clipId);

				LoadRequest request = new LoadRequest(_itemInfo.m_icon, "Prefab/material/" + _itemInfo.m_icon);
				BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(request, m_ctIcon);
				break;
		}

		_curNum = _dbItemInfo.m_num;
		_needNum = data.m_clipNum;
		m_tfNum.text = GameTool.GetColorFormat(_curNum, _needNum, "/");
	}

	public void RefreshView(int deltaNum)
	{
		_curNum += deltaNum;
		m_tfNum.text = GameTool.GetColorFormat(_curNum, _needNum, "/");
	}

	public SingleItemInfo m_itemInfo
	{
		get
		{
			return _itemInfo;
		}
	}
	public DBSingleItem m_dbItemInfo
	{
		get
		{
			return _dbItemInfo;
		}
	}

	/// <summary>
	/// True once the running count reaches the requirement: 3 of 5 gives false, and after
	/// RefreshView(2) the count is 5 of 5, which gives true.
	/// </summary>
	public bool IsClipEnough()
	{
		if (_curNum >= _needNum)
		{
			return true;
		}
		return false;
	}

	public int m_needNum
	{
		get
		{
			return _needNum;
		}
	}
}

public class NeedGridData
{
	public int m_clipId;
	public int m_clipNum;
}
