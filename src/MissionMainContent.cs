/*
 * Shows the current main mission: its name, progress count, description, reward strip, and either
 * a go button or a claim button. Once no main mission remains, it shows a finished message with a
 * confirm button. Refresh reads the current mission from MissionMgr and its saved record; InitView
 * stores the mask and hides the confirm button before the first Refresh. Go leaves for level
 * selection, and claim forwards the mission id to the message center.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主线任务界面
/// </summary>
public class MissionMainContent : MonoBehaviour
{
	public Text m_txName;
	public Text m_txRate;
	public MainRewardBar showBar;
	public Text m_txDes;
	public Button m_btGo;
	public Button m_btReward;
	public Button m_btSure;
	/// <summary>
	/// Mask destroyed with the panel when Go is clicked.
	/// </summary>
	private GameObject _mask;

	/// <summary>
	/// 初始化
	/// </summary>
	public void InitView(GameObject mask)
	{
		_mask = mask;
		m_btSure.gameObject.SetActive(false);
		Refresh();
	}

	/// <summary>
	/// 外部刷新接口
	/// </summary>
	public void Refresh()
	{
		var info = BaseAllSceneSingleton<MissionMgr>.GetInstance().GetCurMainInfo();
		if (info == null)
		{
			m_txRate.text = string.Empty;
			m_txName.text = string.Empty;
			m_txDes.text = "已完成所有主线任务！";
			showBar.gameObject.SetActive(false);
			m_btGo.gameObject.SetActive(false);
			m_btReward.gameObject.SetActive(false);
			m_btSure.gameObject.SetActive(true);
			return;
		}
		var db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbMissionLib.GetInfoById(MissionTable.MAIN, info.m_id);
		// Progress reads as advance over the required count, e.g. 3/5; the claim button replaces
		// Go once advance reaches the count.
		var handleTime = db.m_advance;
		m_txRate.text = "当前进度：" + handleTime + "/" + info.m_number;
		m_txName.text = info.m_name;
		m_txDes.text = info.m_description;
		
		var bool2 = db.m_advance >= info.m_number;
		m_btGo.gameObject.SetActive(!bool2);
		m_btReward.gameObject.SetActive(bool2);

		showBar.Refresh();
	}

	/// <summary>
	/// "去完成"按钮被点击
	/// </summary>
	public void OnClickBtGo()
	{
		// Without an owned fight hero nothing happens and the panel stays open.
		if (!GameTool.HasOwnCurFightHero())
		{
			return;
		}
		// Scrolling is turned back on only when no earlier panel is waiting, the same as the
		// panel's own close path.
		if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
		{
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
		}
		BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("missionPanel");
		Destroy(_mask);
		// The panel is closed even when SelectLevel is already the next scene; only the scene load
		// is skipped.
		if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
		{
			return;
		}
		// The current map id is copied into m_jumpMapId before SelectLevel loads.
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_jumpMapId =
			BaseAllSceneSingleton<PlayerData>.GetInstance().m_curMapId;
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
			"close", () =>
			{
				BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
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

	/// <summary>
	/// "领取奖励按钮"被点击
	/// </summary>
	public void OnClickBtReward()
	{
		var info = BaseAllSceneSingleton<MissionMgr>.GetInstance().GetCurMainInfo();
		// The current mission is read again at click time, so the id sent is the one MissionMgr
		// reports now.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("missionMainReward", info.m_id);
	}
}
