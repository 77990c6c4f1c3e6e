/*
 * Shows one daily mission as a row with a reward icon chosen by reward type, the reward count, the
 * description, the activity value, a progress bar, and either a go button, a claim button or a
 * claimed mark. The three-argument InitView stores the saved mission record and the mask, runs the
 * one-argument InitView for the fixed parts, then runs Refresh for the parts that depend on
 * progress. Refresh therefore needs both _info and _db to be set first. The visible button state
 * feeds m_order, which the owning list combines with m_id to sort rows. Go closes the mission
 * panel and jumps to a scene or shop by mission type, while claim sends the mission id to the
 * message center.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DayRewardBar : MonoBehaviour
{
	public Transform m_icon;
	public Text m_txNum;
	public Text m_txDes;
	public Text m_txAct;
	public Image m_imgAct;
	public MyButton m_btGo;
	public MyButton m_btReward;
	public Image m_imgMark;

	/// <summary>
	/// Config row for this mission; InitView sets it and Refresh, m_id and both click handlers read
	/// it.
	/// </summary>
	private SingleDayMissionInfo _info;
	/// <summary>
	/// Saved progress record (m_advance, m_isGet); only the three-argument InitView sets it, so
	/// Refresh needs that overload to have run first.
	/// </summary>
	private DBSingleMission _db;
	/// <summary>
	/// Mask destroyed together with the mission panel when Go is clicked; it may be null.
	/// </summary>
	private GameObject _mask;

	/// <summary>
	/// 初始化显示
	/// </summary>
	/// <param name="info"></param>
	public void InitView(SingleDayMissionInfo info)
	{
		_info = info;
		// Each reward type picks an icon id and a resource folder: material, weapon, hero and tool
		// look up their config row by m_rewardId, while gold and diamond use fixed common icons.
		BaseSingleInfo baseInfo = null;
		string id = null;
		string path = null;
        switch (info.m_rewardType)
		{
		case MissionRewardType.MATERIAL:
			baseInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_rewardId);
			id = ((SingleItemInfo) baseInfo).m_icon.ToString();
			path = "Prefab/material/";
			break;
		case MissionRewardType.WEAPON:
            baseInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(info.m_rewardId);
            id = ((SingleWeaponInfo)baseInfo).m_resId.ToString();
			path = "Prefab/weapon/";
			// These scale changes act on the icon holder's current localScale, so a weapon ends at
			// one fifth and coin or diamond at twice the scale it had before this call.
			m_icon.localScale /= 5;
			break;
		case MissionRewardType.HERO:
            baseInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(info.m_rewardId);
            id = ((SingleHeroInfo)baseInfo).m_headId.ToString();
			path = "Prefab/head/";
			break;
		case MissionRewardType.GOLD:
			id = "public_icon_coin";
            path = "Prefab/com/";
			m_icon.localScale *= 2;
			break;
		case MissionRewardType.DIAMOND:
			id = "public_icon_diamond";
			path = "Prefab/com/";
			m_icon.localScale *= 2;
			break;
		case MissionRewardType.TOOL:
            baseInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(info.m_rewardId);
            id = ((SingleToolInfo)baseInfo).m_icon.ToString();
			path = "Prefab/skill/";
			break;
		}
		// Adds the icon prefab found by id and folder under m_icon; a reward type outside these
		// cases leaves id and path null.
		GameTool.AddPrefab(id, path, m_icon);

		m_txNum.text = "x" + info.m_rewardNumber;
		m_txDes.text = info.m_describe;
		m_txAct.text = "活跃度：" + info.m_activity;
		// The bar starts empty and Go is shown by default; Refresh later sets the real width and
		// buttons.
		m_imgAct.transform.localScale = new Vector3(0, 0);
		m_btGo.gameObject.SetActive(true);
		m_btReward.gameObject.SetActive(false);
		m_imgMark.gameObject.SetActive(false);
	}

	public void InitView(SingleDayMissionInfo info, DBSingleMission db, GameObject mask = null)
	{
		_db = db;
		_mask = mask;
		InitView(info);
		Refresh();
	}

	/// <summary>
	/// 刷新
	/// </summary>
	public void Refresh()
	{
		// Progress is advance divided by the required count, capped at 1: 3 of 5 scales the bar to
		// 0.6 in x, and 7 of 5 is capped to a full bar.
		float rate = ((float) _db.m_advance)/_info.m_number;
		if (rate > 1f)
		{
			rate = 1f;
		}
		m_imgAct.transform.localScale = new Vector3(rate, 1);
		// The cast truncates, so only a full bar counts as done (0.99 becomes 0); a done row shows
		// the claim button until the reward is taken, then the mark.
		if ((int) rate == 1) //取整
		{
			m_btGo.gameObject.SetActive(false);
			m_btReward.gameObject.SetActive(!_db.m_isGet);
			m_imgMark.gameObject.SetActive(_db.m_isGet);
		}
		else
		{
			// Any row that is not full shows only Go.
			m_btGo.gameObject.SetActive(true);
			m_btReward.gameObject.SetActive(false);
			m_imgMark.gameObject.SetActive(false);
		}
	}
    
	/// <summary>
	/// 排序用，数字越大越靠前、2奖励1前往0已领
	/// </summary>
	public int m_order
	{
		get
		{
			// Reads the visibility that Refresh set: claimable rows rank 2, go rows 1, claimed
			// rows 0, and -1 if none is active, so the daily list's sort puts claimable rows
			// first.
			int order = -1;
			if (m_btReward.IsActive())
			{
				order = 2;
			}
			else if (m_btGo.IsActive())
			{
				order = 1;
			}
			else if (m_imgMark.IsActive())
			{
				order = 0;
			}
			return order;
		}
	}

	/// <summary>
	/// 排序用，数字越小越靠前
	/// </summary>
	public int m_id
	{
		// Config id, used as the tie-break when two rows have the same m_order.
		get { return _info.m_id; }
	}

	public void OnClickBtGo()
	{
		// The panel and mask are removed before routing, so the panel closes for every mission
		// type even when a later check stops the jump.
		BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("missionPanel");
		Destroy(_mask);

		// Each case skips the jump when the target is already the next scene, when a shop is
		// already open, or when an unlock or owned-fight-hero check fails; otherwise it plays the
		// door's close animation and loads the target in its callback.
		switch ((MissionType) _info.m_type)
		{
		case MissionType.LEVEL:
		case MissionType.GET_GOLD:
		case MissionType.GET_FLY_GOLD:
			if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene != "SelectLevel")
			{
				if (!GameTool.HasOwnCurFightHero())
				{
					break;
				}
				BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
					"close", () =>
					{
						BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
						// When m_tempLoadByMain is set, the flag is cleared and the SelectLevel
						// resources are loaded first; the scene loads only when that load
						// finishes.
						if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain)
						{
							BaseAllSceneSingleton<PlayerData>.GetInstance().m_tempLoadByMain = false;
							var list = GameTool.GetLoadRequestList("SelectLevel");
							BaseAllSceneSingleton<ResMgr>.GetInstance().LoadMutilRes(list, null, () =>
							{
								BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
							});
						}
						else
						{
							BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel");
						}
					});
			}
			break;
		case MissionType.BUY_GOLD:
			// An open shop panel stops the jump; otherwise the shop opens on the coin tab after
			// the door closes.
			if (BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<ShopPanel>("shopPanel") != null)
			{
				break;
			}
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
				"close", () =>
				{
					BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
						BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, ShopType.SHOP_COIN, null,
						true);
				});
			break;
		// Same as BUY_GOLD, but opens the diamond tab.
		case MissionType.CHARGE:
			if (BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<ShopPanel>("shopPanel") != null)
			{
				break;
			}
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
				"close", () =>
				{
					BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
						BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, ShopType.SHOP_DIAMOND, null,
						true);
				});
			break;
		case MissionType.ENDLESS:
			// Outside Main it sets m_openReadyForModel and loads Main; inside Main it calls the
			// Main screen's endless handler after the unlock and hero checks.
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
			if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene != "Main")
			{
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_openReadyForModel = true;
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", false);
			}
			else
			{
				if (!GameTool.IsEndlessUnlock())
				{
					break;
				}
				if (!GameTool.HasOwnCurFightHero())
				{
					break;
				}
				BaseSingleSceneSingleton<Main>.GetInstance().OnClickBtEndless();
			}
			break;
		// Boss and Limit both check the pending scene, their unlock and an owned fight hero before
		// the door; Chakra checks only the pending scene.
		case MissionType.BOSS:
			if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleBoss")
			{
				break;
			}
			if (!GameTool.IsBossUnlock())
			{
				break;
			}
			if (!GameTool.HasOwnCurFightHero())
			{
				break;
			}
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
				"close", () =>
				{
					BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleBoss", false);
				});
			break;
		case MissionType.CHAKRA:
			if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattlePower")
			{
				break;
			}
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
				"close", () =>
				{
					BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattlePower", false);
				});
			break;
		case MissionType.LIMIT:
			if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "BattleLimit")
			{
				break;
			}
			if (!GameTool.IsLimitUnlock())
			{
				break;
			}
			if (!GameTool.HasOwnCurFightHero())
			{
				break;
			}
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
				"close", () =>
				{
					BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("BattleLimit", false);
				});
			break;
		}
	}

	public void OnClickBtReward()
	{
		// The listener for missionDayRewardNormal receives this mission's config id and does the
		// claiming; this row does not change its own state here.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("missionDayRewardNormal", _info.m_id);
	}
}
