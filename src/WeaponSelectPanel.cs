/*
 * Drives the scene where the player picks, wears, removes, upgrades or evolves a weapon for the
 * hero currently set to fight. Awake hides the four action buttons, clears the top detail area and
 * subscribes RefreshView to "updateSelectWeaponPanel". Start then runs InitView, which reads the
 * hero from the database and config, shows the hero tip and hands this panel to m_content to build
 * the item list. RefreshTop fills the top detail area from a TopData, and WeaponUpPanel later
 * reads that same TopData. After each refresh, CanJinHua decides whether the evolve or the upgrade
 * button is shown, and OnDestroy removes the message subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Display values for the top detail area of one weapon; for m_skilNum, m_intervalTime and
/// m_duration, -1 means the stat is absent and its row is skipped.
/// </summary>
public class TopData
{
	public GameObject m_goElement;
	public GameObject m_goSkill;
	public GameObject m_goWeapon;
	public string m_tfSkillName;
	public string m_tfTitle;
	public string m_tfLevel;
	public string m_tfElevel;
	public int m_sStar;
	public int m_eStar;
	public float m_duration;
	public float m_critValue;
	public float m_skilNum;
	public float m_intervalTime;
	public float m_score;
	public Attr m_elementType;
}

public class WeaponSelectPanel : BaseScene<WeaponSelectPanel> {
	/// <summary>
	/// Lets OnClickBtBack start only one scene transition; nothing on this instance sets it back to
	/// true.
	/// </summary>
	private bool _canLoadScene = true;
	public ToggleGroup m_toggleGroup;
	[HideInInspector]
	public SelectItem m_curSelectItem;
	[HideInInspector]
	public DBSingleHero m_curFightingHeroDBInfo;
	[HideInInspector]
	public TopData m_topData;

	public GameObject m_goTfNo;
	public GameObject m_goBtUp;
	public GameObject m_goWear;
	public GameObject m_goUnInstall;
	public GameObject m_goBtJinHua;

	public Text m_tfTip;
	public Text m_panelTitle;
	public Text m_tfSkill;
	public Text m_tfLevel;

	public Text m_tfName1;
	public Text m_tfName2;
	public Text m_tfName3;
	public Text m_tfName4;
	public Text m_tfValue1;
	public Text m_tfValue2;
	public Text m_tfValue3;
	public Text m_tfValue4;

	public Transform m_ctElement;
	public Transform m_ctWeapon;
	public Transform m_ctSkill;

	public SelectItem m_selectItem;
	List<int> _weaponIdList;
	public Transform m_trfCtItem;
	public WeaponContent m_content;

	public StarPos m_starPos;

	/// <summary>
	/// 角色已经装备上武器
	/// </summary>
	[HideInInspector]
	public bool m_fightHeroWearWeapon;

	/// <summary>
	/// The message registration made here must stay paired with the Remove in OnDestroy, or
	/// MSGCenter would keep a delegate to a destroyed panel.
	/// </summary>
	public override void Awake () {
		base.Awake ();
		m_selectItem.gameObject.SetActive (false);
		_weaponIdList = new List<int> ();
		m_goBtUp.SetActive (false);
		m_goWear.SetActive (false);
		m_goBtJinHua.SetActive (false);
		m_goUnInstall.SetActive (false);

		ResetTopUI ();
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("updateSelectWeaponPanel", RefreshView);

		// Routes the back key to the same handler as the back button.
		_dgtBackKey = () => {
			OnClickBtBack ();
		};
	}

	public override void Start() {
		base.Start ();

		InitView ();
	}

	public void InitView(){
		BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForWeapon = false;
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_needSeeNewWeapon = false;

		m_curFightingHeroDBInfo = BaseAllSceneSingleton<DataMgr>.GetInstance ().m_dbHeroLib.GetInfoByHeroId (BaseAllSceneSingleton<PlayerData>.GetInstance ().m_curFightingHeroId);
		SingleHeroInfo heroInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance ().m_configParse.libHeroInfo.GetInfoByID(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
		Attr attr = heroInfo.m_element;

		string elementStr = string.Empty;

		// An element outside these four cases leaves elementStr empty, so the tip shows only the
		// hero name.
		switch (attr) {
		case Attr.FIRE:
			elementStr = "[火]";
			break;
		case Attr.RAY:
			elementStr = "[雷]";
			break;
		case Attr.WATER:
			elementStr = "[水]";
			break;
		case Attr.WIND:
			elementStr = "[风]";
			break;
		}

		m_tfTip.text = "当前出战英雄 ： " + heroInfo.m_name + " " + elementStr;
		// A wearWeaponId of -1 means the hero has no weapon equipped.
		m_fightHeroWearWeapon = m_curFightingHeroDBInfo.m_wearWeaponId == -1 ? false : true;
		m_content.InitView (this);
	}

	/// <summary>
	/// obj is expected to be a List&lt;int&gt; of weapon uids whose items must leave the list. For
	/// each uid, the first matching item is destroyed and the same index is removed from both
	/// m_selectItemList and m_sizeFit.m_goItemList, which must stay index-aligned; the break stops
	/// the scan once indices have shifted. Example: uids {7} against items 3,7,9 removes index 1
	/// from both lists, leaving 3,9.
	/// </summary>
	public void RefreshView(object obj){
		List<int> list = obj as List<int>;
		for (int i = 0; i < list.Count; i++) {
			for (int j = 0; j < m_content.m_selectItemList.Count; j++) {
				if (list [i] == m_content.m_selectItemList [j].m_data.m_uid) {
					Destroy (m_content.m_selectItemList [j].gameObject);
					m_content.m_selectItemList.RemoveAt (j);
					m_content.m_sizeFit.m_goItemList.RemoveAt (j);
					break;
				}
			}
		}
		m_content.m_sizeFit.RefreshView ();

		m_curSelectItem.RefreshView ();
		// The evolve and upgrade buttons are mutually exclusive, and evolve is chosen only when
		// CanJinHua returns true.
		if (CanJinHua ()) {
			m_goBtJinHua.SetActive (true);
			m_goBtUp.SetActive (false);
		} else {
			m_goBtJinHua.SetActive (false);
			m_goBtUp.SetActive (true);
		}
	}

	/// <summary>
	/// Called by WeaponUpPanel after an evolution has been written, with the new config and level
	/// data for the selected item.
	/// </summary>
	public void RefreshViewByEvolve(DBSingleWeapon dbInfo, SingleWeaponInfo info, SingleWeaponLevelInfo levelInfo, SingleSkillInfo skillInfo, SingleSkillEffectInfo effInfo){
		m_curSelectItem.RefreshViewByEvolve (dbInfo, info, levelInfo, skillInfo, effInfo);
		if (CanJinHua ()) {
			m_goBtJinHua.SetActive (true);
			m_goBtUp.SetActive (false);
		} else {
			m_goBtJinHua.SetActive (false);
			m_goBtUp.SetActive (true);
		}
	}

	public void OnClickBtBack(){
		if (!_canLoadScene)return;
		_canLoadScene = false;
		// Returns to HeroInfo or SelectLevel when that was the previous scene and to Main
		// otherwise, loading only after the door close animation ends.
		if (BaseAllSceneSingleton<SceneMgr>.GetInstance ().m_preScene == "HeroInfo") {
			BaseAllSceneSingleton<UIMgr>.GetInstance ().ShowDoor (BaseAllSceneSingleton<SceneMgr>.GetInstance ().m_goCurScene.transform, "close", () => {
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene ("HeroInfo");
			});
		}else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_preScene == "SelectLevel") {
			BaseAllSceneSingleton<UIMgr>.GetInstance ().ShowDoor (BaseAllSceneSingleton<SceneMgr>.GetInstance ().m_goCurScene.transform, "close", () => {
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene ("SelectLevel");
			});
		}else {
			BaseAllSceneSingleton<UIMgr>.GetInstance ().ShowDoor (BaseAllSceneSingleton<SceneMgr>.GetInstance ().m_goCurScene.transform, "close", () => {
				BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene ("Main");
			});
		}
	}

	public void OnClickBtWear(){
		// Logs the selected weapon's displayed name before delegating the wear action to the
		// selected item.
		SDKManager.GetSDKManager().TDGAAddEvent("玩家装备武器", "武器ID", m_curSelectItem.m_tfWeaponName.text);
		m_curSelectItem.WearWeaponForClick ();
	}

	/// <summary>
	/// Clears the head icon container and sets the owning hero's wearWeaponId to -1 between OpenDB
	/// and CloseDB, then resets the item and swaps the uninstall button for the wear button.
	/// </summary>
	public void OnClickBtUnInstall(){
		GameTool.ClearParent (m_curSelectItem.m_ct_Head);
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
		DBSingleHero db_hero = BaseAllSceneSingleton<DataMgr>.GetInstance ().m_dbHeroLib.GetInfoByWearWeaponId (m_curSelectItem.m_weaponUid);
		db_hero.m_wearWeaponId = -1;
		BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
		m_curSelectItem.ResetData ();
		m_goUnInstall.SetActive (false);
		m_goWear.SetActive (true);
	}

	public void OnClickBtUp(){
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("weaponIntensifyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, this, null, true);
	}

	/// <summary>
	/// Clones the weapon model and the optional element model, so the evolve panel parents its own
	/// copies and leaves the originals in this panel's top area. It also passes m_topData as the
	/// current stats that the evolve panel compares against.
	/// </summary>
	public void OnClickBtJinHua(){
		UpData upData = new UpData ();
		upData.m_dbWeaponInfo = m_curSelectItem.m_dbSingleWeaponInfo;
		upData.m_weaponInfo = m_curSelectItem.m_data.m_info;
		if (m_curSelectItem.m_topData.m_goElement != null)
			upData.m_goElement = GameObject.Instantiate (m_curSelectItem.m_topData.m_goElement) as GameObject;
		upData.m_goWeapon = GameObject.Instantiate (m_curSelectItem.m_topData.m_goWeapon) as GameObject;

		Dictionary<string, object> dic = new Dictionary<string, object> ();
		dic.Add ("upData", upData);
		dic.Add ("topData", m_topData);
		BaseAllSceneSingleton<UIMgr>.GetInstance ().ShowPanel ("weaponUpPanel", BaseAllSceneSingleton<SceneMgr> .GetInstance ().m_goCurScene.transform, dic, null, true);
	}

	/// <summary>
	/// Rows 1 and 2 always show crit chance and score bonus, rounded to 2 decimals with a percent
	/// sign. Rows 3 and 4 take the first two present stats, in the order skill count, interval,
	/// duration. Example: skilNum -1, interval 0.5 and duration 3 give row 3 interval 0.5 and row 4
	/// duration 3.
	/// </summary>
	public void RefreshTop(TopData topData){

		ResetTopUI ();
		m_topData = topData;

		m_starPos.gameObject.SetActive (true);
		m_starPos.SetStar (topData.m_sStar);
		m_starPos.SetNoStar (topData.m_eStar);
		m_panelTitle.text = topData.m_tfTitle;
		m_tfSkill.text = topData.m_tfSkillName;
		m_tfLevel.text = "Lv." + topData.m_tfLevel + "/" + topData.m_tfElevel;

		m_tfName1.text = "暴击几率";
		m_tfValue1.text = System.Math.Round (topData.m_critValue, 2) + "%";
		m_tfName2.text = "得分加成";
		m_tfValue2.text = System.Math.Round (topData.m_score, 2) + "%";

		if (topData.m_skilNum != -1) {
			// Fire and water each have their own count label, and every other element uses the
			// generic bullet label.
			switch (topData.m_elementType) {
			case Attr.FIRE:
				m_tfName3.text = "火球个数";
				break;
			case Attr.WATER:
				m_tfName3.text = "冰锥个数";
				break;
			default:
				m_tfName3.text = "子弹个数";
				break;
			}
			m_tfValue3.text = topData.m_skilNum.ToString ();

			if (topData.m_intervalTime != -1) {
				m_tfName4.text = "间隔时间";
				m_tfValue4.text = topData.m_intervalTime.ToString ();
			} else if (topData.m_duration != -1) {
				m_tfName4.text = "持续时间";
				m_tfValue4.text = topData.m_duration.ToString () ;
			}

		} else if (topData.m_intervalTime != -1) {
			m_tfName3.text = "间隔时间";
			m_tfValue3.text = topData.m_intervalTime.ToString() ;
			if (topData.m_duration != -1) {
				m_tfName4.text = "持续时间";
				m_tfValue4.text = topData.m_duration.ToString() ;
			}

		} else if (topData.m_duration != -1) {
			m_tfName3.text = "持续时间";
			m_tfValue3.text = topData.m_duration.ToString () ;
		}

		// Parents the models carried in topData into the containers that ResetTopUI just emptied.
		GameTool.AddChild (topData.m_goElement, m_ctElement);
		GameTool.AddChild (topData.m_goSkill, m_ctSkill);
		GameTool.AddChild (topData.m_goWeapon, m_ctWeapon);
	}

	/// <summary>
	/// Blanks all top texts, removes container children and hides the star row and the m_goTfNo
	/// object, so no stats from a previous weapon remain.
	/// </summary>
	void ResetTopUI(){
		m_goTfNo.gameObject.SetActive (false);
		m_panelTitle.text = string.Empty;
		m_tfSkill.text =string.Empty;
		m_tfLevel.text = string.Empty;
		m_tfName1.text = string.Empty;
		m_tfName2.text = string.Empty;
		m_tfName3.text = string.Empty;
		m_tfName4.text = string.Empty;
		m_tfValue1.text = string.Empty;
		m_tfValue2.text = string.Empty;
		m_tfValue3.text = string.Empty;
		m_tfValue4.text = string.Empty;

		GameTool.ClearParent (m_ctElement);
		GameTool.ClearParent (m_ctSkill);
		GameTool.ClearParent (m_ctWeapon);

		m_starPos.gameObject.SetActive (false);
	}

	void OnDestroy(){
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("updateSelectWeaponPanel", RefreshView);
	}

	public void OnClickBtCollect(){
		BaseAllSceneSingleton<UIMgr>.GetInstance ().ShowDoor (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () => {
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("collectionPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, true);
		});
	}

	/// <summary>
	/// Evolving needs the saved level to equal the config's max level m_eLevel and an evolve target
	/// other than -1. Example: level 20, m_eLevel 20 and target 105 give true; level 19 gives
	/// false.
	/// </summary>
	public bool CanJinHua(){
		DBSingleWeapon dbInfo = m_curSelectItem.m_dbSingleWeaponInfo;
		SingleWeaponInfo info = m_curSelectItem.m_data.m_info;
		if (dbInfo.m_level == info.m_eLevel
			&& info.m_evolveTargetId != -1) {
			return true;
		}
		return false;
	}
}
