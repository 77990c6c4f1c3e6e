/*
 * Shows the rewards of the current main mission as a strip of up to four icon slots with scroll
 * buttons. Refresh turns the mission's reward type, id and count lists into parallel lists of icon
 * id, load path, count text and scale factor, then shows the first page. The two click handlers
 * move the start index by one. ShowIcon fills the slots from that index and scales each slot from
 * the scale recorded in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainRewardBar : MonoBehaviour
{
        /// <summary>
        /// Index 0 is shown when earlier rewards exist, index 1 when later ones exist.
        /// </summary>
        public Button[] m_btRewardSlid = new Button[2];
        public Transform[] m_ctList;
        public Text[] m_txNum;
        
        /// <summary>
        /// 奖励图标id列表
        /// </summary>
        private List<string> _itemIdList;
        /// <summary>
        /// 奖励图标路径列表
        /// </summary>
        private List<string> _itemPathList;

	/// <summary>
	/// Index of the reward shown in the first slot.
	/// </summary>
	private int _showIndex;
	private List<string> _numTextList;
	private List<float> _itemScaleList;
	private Vector3[] _baseScales;

	void Awake()
	{
		// Slot scales are saved once, so each reward's factor applies to the prefab scale and not
		// to the previous reward's scale.
		_baseScales = new Vector3[m_ctList.Length];
		for (int k = 0; k < m_ctList.Length; k++) _baseScales[k] = m_ctList[k].localScale;
		Refresh();
	}

	public void Refresh()
	{
		var info = BaseAllSceneSingleton<MissionMgr>.GetInstance().GetCurMainInfo();
	    // With no current main mission, the lists keep their previous contents.
	    if (info == null)
	    {
	        return;
	    }
	    _itemIdList = new List<string>();
	    _itemPathList = new List<string>();
	    _numTextList = new List<string>();
	    _itemScaleList = new List<float>();
	    // Count texts come from their own list, and ShowIcon reads them with the same index as the
	    // icon lists.
	    for (int i = 0; i < info.m_rewardNumList.Count; i++)
	    {
	        _numTextList.Add("x" + info.m_rewardNumList[i]);
	    }
	    var type = info.m_rewardTypeList;
	    var id = info.m_rewardIdList;
	    for (int i = 0; i < info.m_rewardTypeList.Count; i++)
	    {
	        BaseSingleInfo itemInfo = null;
	        string itemId = null;
	        string itemPath = null;
	        // The factor defaults to 1; gold and diamond use 2.
	        float itemScale = 1f;
	        switch (type[i])
	        {
	            case MissionRewardType.MATERIAL:
	                itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(id[i]);
	                itemId = ((SingleItemInfo)itemInfo).m_icon.ToString();
	                itemPath = "Prefab/material/" + itemId;
	                break;
	            case MissionRewardType.WEAPON:
	                itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id[i]);
	                itemId = ((SingleWeaponInfo)itemInfo).m_resId.ToString();
	                itemPath = "Prefab/weapon/" + itemId;
					// Weapon icons are shown smaller than the slot's own scale.
					itemScale = 1f / 4.8f;
					break;
	            case MissionRewardType.HERO:
	                itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(id[i]);
	                itemId = ((SingleHeroInfo)itemInfo).m_headId.ToString();
	                itemPath = "Prefab/head/" + itemId;
	                break;
	            case MissionRewardType.GOLD:
	                itemId = "public_icon_coin";
	                itemPath = "Prefab/com/" + itemId;
					itemScale = 2f;
					break;
	            case MissionRewardType.DIAMOND:
	                itemId = "public_icon_diamond";
	                itemPath = "Prefab/com/" + itemId;
					itemScale = 2f;
					break;
	            case MissionRewardType.TOOL:
	                itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(id[i]);
	                itemId = ((SingleToolInfo)itemInfo).m_icon.ToString();
	                itemPath = "Prefab/skill/" + itemId;
	                break;
	        }
	        _itemIdList.Add(itemId);
	        _itemPathList.Add(itemPath);
	        _itemScaleList.Add(itemScale);
	    }
	    _showIndex = 0;
	    ShowIcon(_showIndex);
	}

	public void OnClickBtLeft()
	{
		// Moves one step later only when more than four rewards exist and more than four remain
		// from the current start: with 6 rewards the start can go from 0 to 2, showing rewards 3
		// to 6.
		if (_itemIdList.Count > 4 && _itemIdList.Count - _showIndex > 4)
		{
			_showIndex ++;
			ShowIcon(_showIndex);
		}
	}

	public void OnClickBtRight()
	{
		if (_showIndex > 0)
		{
			_showIndex --;
			ShowIcon(_showIndex);
		}
	}

	private void ShowIcon(int startIndex)
	{
		// With four or more rewards a page is four items from startIndex; with fewer, all of them
		// are shown. With 6 rewards and start 2, slots 0 to 3 get rewards at indices 2 to 5.
		int end = _itemIdList.Count >= 4 ? startIndex + 4 : (_itemIdList.Count);
		int index = 0;
		for (int add = startIndex; add < end; add++)
		{
		    m_txNum[index].text = _numTextList[add];
		    m_ctList[index].localScale = _baseScales[index] * _itemScaleList[add];
		    var load = GameTool.GetLoadRequest(_itemIdList[add], _itemPathList[add]);
		    // The slot is cleared as its icon arrives: the loads of the three Refreshes (Awake, InitView,
		    // UpdatePanel) may all finish later.
		    Transform slot = m_ctList[index];
		    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(load, slot, null, go =>
		    {
		        GameTool.ClearParent(slot);
		        go.transform.localScale = Vector3.one;
		    });
			index++;
		}

		// The buttons show whether moving back (start above 0) or forward (end before the list
		// end) is possible.
		int i = 0;
		m_btRewardSlid[i++].gameObject.SetActive(startIndex > 0);
		m_btRewardSlid[i++].gameObject.SetActive(end < _itemIdList.Count);
	}
}
