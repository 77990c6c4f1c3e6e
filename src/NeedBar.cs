/*
 * Shows the clip grids needed to unlock the hero whose unlock type is heroClips, with a get button
 * and an owned sign. InitView fills one grid per data entry and sets the button and sign from
 * ownership and from whether every grid has enough clips. The updateCurClipGrid message updates
 * the matching grid's count; once all grids are enough and the hero is still not owned, the get
 * button is enabled. Clicking get subtracts each grid's needed amount and adds the hero between
 * one database open and close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NeedBar : MonoBehaviour
{
	/// <summary>
	/// "去获取"按钮
	/// </summary>
	public Button m_btGet;

	/// <summary>
	/// "已获取"图样
	/// </summary>
	public GameObject m_goSign;

	/// <summary>
	/// 物品集合，由"NeedGrid"实例组成，便于数据刷新和统计
	/// </summary>
	public List<NeedGrid> m_gridList;

	private SingleHeroInfo _heroInfo;
    
	void Awake()
	{
		// The handler is registered in Awake and removed in OnDestroy, so it keeps receiving
		// messages while the object is disabled.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateCurClipGrid", HandleUpdateCurClipGridEvent);
	}
    
	/// <summary>
	/// 外部初始化接口
	/// </summary>
	/// <param name="list"></param>
	public void InitView(List<NeedGridData> list)
	{
		_heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByUnlockType(HeroUnlockType.unlock_heroClips);
		// Grids are filled by index, so the list passed in may not be longer than m_gridList.
		for (int i = 0; i < list.Count; i++)
		{
			m_gridList[i].InitView(list[i]);
		}

		if (BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(_heroInfo.m_id))
		{
			m_btGet.gameObject.SetActive(false);
			m_goSign.SetActive(true);
		}
		else
		{
			m_goSign.SetActive(false);
			// Any grid without enough clips disables the button; the loop stops at the first such
			// grid.
			foreach (var grid in m_gridList)
			{
				if (grid.IsClipEnough())
				{
					continue;
				}
				m_btGet.interactable = false;
				break;
			}
		}
	}

	private void HandleUpdateCurClipGridEvent(object obj)
	{
		// Message data is a dictionary with id and num entries, and num goes to the matching
		// grid's RefreshView.
		var info = obj as Dictionary<string, int>;
		var id = info["id"];
		var num = info["num"];
		var finish = true;
		foreach (var grid in m_gridList)
		{
			if (grid.m_itemInfo.m_id == id)
			{
				grid.RefreshView(num);
			}
			if (!grid.IsClipEnough())
			{
				finish = false;
			}
		}

		if (!BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(_heroInfo.m_id) && finish)
		{
			//所有碎片数量都已满足
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByHeroClips", null);
			m_btGet.gameObject.SetActive(true);
			m_btGet.interactable = true;
		}
	}

	public void OnClickBtGet()
	{
		m_btGet.gameObject.SetActive(false);
		m_goSign.SetActive(true);
		// The clip changes and the hero addition all happen between OpenDB and CloseDB.
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
		foreach (var grid in m_gridList)
		{
			grid.RefreshView(-grid.m_needNum);
			grid.m_dbItemInfo.m_num = -grid.m_needNum;
		}
		var id = _heroInfo.m_id;
		var lv = _heroInfo.m_elevel;
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.AddSingleInfo(id, lv, (int)HeroGetType.CLIP);
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
	}

	void OnDestroy()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance()
			.Remove("updateCurClipGrid", HandleUpdateCurClipGridEvent);
	}
}
