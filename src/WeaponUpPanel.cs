/*
 * Shows the evolution screen for one weapon, opened by WeaponSelectPanel with a dictionary holding
 * "upData" (config, saved record and cloned models) and "topData" (current stats). InitView puts
 * the current weapon and the evolve target side by side, marks changed values with an arrow prefix
 * and builds the material grid from the weapon's item and count lists. UpItemBar holds UpItemGrid
 * cells that compare owned and required amounts and collect shortfalls for the shortfall panel.
 * OnClickBtUp checks coins, then materials, then deducts both, rewrites the weapon record to the
 * target, refreshes WeaponSelectPanel and closes. A "dbChangeByMaterial" message makes the grid
 * reread owned counts after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpData{
	public SingleWeaponInfo m_weaponInfo;
	public DBSingleWeapon m_dbWeaponInfo;
	public GameObject m_goWeapon;
	public GameObject m_goElement;
}

/// <summary>
/// One material requirement: an item id and how many of it the evolution consumes.
/// </summary>
public class UpGridData{
	public int m_itemId;
	public int m_itemNum;
}

public class UpItemBar : MonoBehaviour{
	public List<UpItemGrid> m_gridList;
	List<UpGridData> _dataList;
	[HideInInspector]
	public List<TipData> m_tipDataList;
	

	/// <summary>
	/// Fills grids by position, so list may not be longer than m_gridList; unused grids keep
	/// m_haveItem false and are ignored by isEnough and clicks.
	/// </summary>
	public void InitView(List<UpGridData> list){
		_dataList = list;
		for (int i = 0; i < list.Count; i++) {
			m_gridList [i].InitView (list [i],this);
		}
	}

	/// <summary>
	/// Depends on InitView having stored _dataList first.
	/// </summary>
	public void RefreshView(){
		for (int i = 0; i < _dataList.Count; i++) {
			m_gridList [i].RefreshView ();
		}
	}

	/// <summary>
	/// Each read rebuilds m_tipDataList as a side effect, so callers read isEnough first and
	/// m_tipDataList afterwards. Example: need 5 and own 2 adds a tip with need 3 and cost 3 times
	/// the shop price.
	/// </summary>
	public bool isEnough{
		get{
			bool temp = true;
			m_tipDataList = new List<TipData> ();
			foreach (var v in m_gridList) {
				if (v.m_haveItem && !v.isEnough) {
					temp = false;
					TipData tipData;
					tipData = new TipData ();
					tipData.m_dbInfo = v.m_dbInfo;
					tipData.m_name = v.m_name;
					tipData.m_needNum = v.m_needBuyNum;
					tipData.m_totalCost = v.m_totalCost;
					m_tipDataList.Add (tipData);
				}
			}
			return temp;
		}
	}

	/// <summary>
	/// Opens the shortfall panel only when some used grid lacks material, with the list from the
	/// isEnough read just made.
	/// </summary>
	public void TipBuyMaterial(){
		if (!isEnough) {
			Dictionary<string,object> dic = new Dictionary<string, object>();
			dic.Add ("list", m_tipDataList);
			dic.Add ("tfTop", "武器进化还需要");
			dic.Add ("tfMid", "购买材料一共花费");
			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("unEnoughTipPanel", BaseAllSceneSingleton<SceneMgr> .GetInstance ().m_goCurScene.transform, dic, null, false, false);
		}
	}
}

public class UpItemGrid : MonoBehaviour{
	public Transform m_ctIcon;
	public Text m_tfNum;
	[HideInInspector]
	public bool m_haveItem = false;

	SingleItemInfo _itemInfo;
	DBSingleItem _dbItemInfo;
	int _needNum;
	int _curNum;

	UpItemBar _bar;

	void Awake(){
		m_tfNum.text = string.Empty;
	}

	/// <summary>
	/// Takes the owned count from the saved item record and the required count from data, then
	/// loads the icon by the item's icon id.
	/// </summary>
	public void InitView(UpGridData data,UpItemBar bar){
		m_haveItem = true;
		_bar = bar;
		_itemInfo = BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libItemInfo.GetInfoByID(data.m_itemId);
		_dbItemInfo = BaseAllSceneSingleton<DataMgr> .GetInstance().m_dbItemLib.GetInfoByItemId(data.m_itemId);
		_curNum = _dbItemInfo.m_num;
		_needNum = data.m_itemNum;
		m_tfNum.text = GameTool.GetColorFormat (_curNum, _needNum);
		LoadRequest loadReq = new LoadRequest(_itemInfo.m_icon, "Prefab/material/" + _itemInfo.m_icon);
		BaseAllSceneSingleton<UIMgr> .GetInstance().ShowPreIcon(loadReq, m_ctIcon);
	}

	/// <summary>
	/// Rereads m_num from the same record object kept by InitView, so the count changes only when
	/// that object is updated.
	/// </summary>
	public void RefreshView(){
		_curNum = _dbItemInfo.m_num ;
		m_tfNum.text = GameTool.GetColorFormat (_curNum, _needNum);
	}

	/// <summary>
	/// Owning exactly the required amount counts as enough.
	/// </summary>
	public bool isEnough{
		get{
			bool temp = _curNum >= _needNum ? true : false;
			return temp;
		}
	}

	public DBSingleItem m_dbInfo{
		get{ return _dbItemInfo; }
	}

	public string m_name{
		get{ return _itemInfo.m_name; }
	}

	/// <summary>
	/// Zero or negative when enough; the bar reads it only for grids that are short, where it is
	/// positive.
	/// </summary>
	public int m_needBuyNum{
		get{ return _needNum - _curNum; }
	}

	/// <summary>
	/// Shop price of this item times the shortfall, found by item id in the shop config.
	/// </summary>
	public int m_totalCost{
		get{ 
			SingleShopInfo info = BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libShopInfo.GetInfoByItemId (_itemInfo.m_id);
			return m_needBuyNum * info.m_cost; 
		}
	}

	public void HandleClickBtGrid(){
		if (m_haveItem) {
			_bar.TipBuyMaterial ();
		}
	}
}

public class WeaponUpPanel : BasePanel {
	public UpItemBar m_bar;

	public StarPos m_oldStarPos;
	public StarPos m_newStarPos;
	public Text m_tfOldLevel;
	public Text m_tfNewLevel;
	public Text m_tfOldName;
	public Text m_tfNewName;

	public Text m_tfSkillName;
	public Text m_tfSkillDes;

	public Text m_tfName1;
	public Text m_tfName2;
	public Text m_tfName3;
	public Text m_tfName4;
	public Text m_tfValue1;
	public Text m_tfValue2;
	public Text m_tfValue3;
	public Text m_tfValue4;
	public Text m_tfValueNew1;
	public Text m_tfValueNew2;
	public Text m_tfValueNew3;
	public Text m_tfValueNew4;
	public Text m_tfEvolveCost;

	public Transform m_ctOldElement;
	public Transform m_ctNewElement;
	public Transform m_ctOldWeapon;
	public Transform m_ctNewWeapon;
	public Transform m_ctSkill;

	private UpData _upData;
	private TopData _topData;
	private List<UpGridData> _gridDataList;
	private SingleWeaponInfo _newWeaponInfo;
	/// <summary>
	/// Prepended to a new-column value only when it differs from the current one.
	/// </summary>
	string _prefix = "<color=lime>↑</color> ";

	/// <summary>
	/// Registration paired with the Remove in OnDestroy.
	/// </summary>
	public override void Awake () {
		base.Awake ();
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("dbChangeByMaterial", HandleBuyMaterial);
	}

	/// <summary>
	/// _data must be the dictionary built by WeaponSelectPanel.OnClickBtJinHua with both keys
	/// present.
	/// </summary>
	public override void ShowUI () {
		base.ShowUI ();
		Dictionary<string, object> dic = _data as Dictionary<string, object>;
		_upData = dic ["upData"] as UpData;
		_topData = dic ["topData"] as TopData;
		InitView ();

		_dgtBackKey = () => {
			OnClickBtBack();
		};
	}

	void InitView(){
		//左边
		m_tfOldName.text = _upData.m_weaponInfo.m_name;
		m_tfOldLevel.text = "LV." + _upData.m_dbWeaponInfo.m_level .ToString()+ "/" + _upData.m_weaponInfo.m_eLevel;
		GameTool.AddChild (_upData.m_goWeapon, m_ctOldWeapon);
		GameTool.AddChild (_upData.m_goElement, m_ctOldElement);
		m_oldStarPos.SetNoStar (_upData.m_weaponInfo.m_eStar);
		m_oldStarPos.SetStar (_upData.m_weaponInfo.m_sStar);

		//右边
		_newWeaponInfo =  BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_upData.m_weaponInfo.m_evolveTargetId);
		// The right side shows the evolve target from config at m_evolveTargetLevel, not at the
		// weapon's current level.
		m_tfNewName.text = _newWeaponInfo.m_name;
		m_tfNewLevel.text = "LV." + _upData.m_weaponInfo.m_evolveTargetLevel + "/" + _newWeaponInfo.m_eLevel;
		m_newStarPos.SetNoStar (_newWeaponInfo.m_eStar);
		m_newStarPos.SetStar (_newWeaponInfo.m_sStar);
		//模型
		LoadRequest reqWeapon = new LoadRequest(_newWeaponInfo.m_resId, "Prefab/weapon/" + _newWeaponInfo.m_resId);
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(reqWeapon, m_ctNewWeapon);

		string elementResID = GameTool.GetElementResIdByType (_newWeaponInfo.m_element);
		LoadRequest reqElement = new LoadRequest (elementResID, "Prefab/element/" + elementResID);
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(reqElement, m_ctNewElement);

		//pro	
		SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libSkillInfo.GetInfoByID(_newWeaponInfo.m_skillId);
		m_tfSkillName.text = skillInfo.m_name;
		m_tfSkillDes.text = skillInfo.m_desc;
		LoadRequest req = new LoadRequest(skillInfo.m_icon, "Prefab/skill/" + skillInfo.m_icon);
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req, m_ctSkill);


		m_tfName1.text = string.Empty;
		m_tfName2.text = string.Empty;
		m_tfName3.text = string.Empty;
		m_tfName4.text = string.Empty;
		m_tfValue1.text = string.Empty;
		m_tfValue2.text = string.Empty;
		m_tfValue3.text = string.Empty;
		m_tfValue4.text = string.Empty;

		// Uses the same row order as WeaponSelectPanel.RefreshTop, so the current values line up
		// with the new ones below.
		m_tfName1.text = "暴击几率";
		m_tfValue1.text = System.Math.Round (_topData.m_critValue, 2) + "%";
		m_tfName2.text = "得分加成";
		m_tfValue2.text = System.Math.Round (_topData.m_score, 2) + "%";

		if (_topData.m_skilNum != -1) {
			switch (_topData.m_elementType) {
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
			m_tfValue3.text = _topData.m_skilNum.ToString ();

			if (_topData.m_intervalTime != -1) {
				m_tfName4.text = "间隔时间";
				m_tfValue4.text = _topData.m_intervalTime.ToString ();
			} else if (_topData.m_duration != -1) {
				m_tfName4.text = "持续时间";
				m_tfValue4.text = _topData.m_duration.ToString () ;
			}

		}  else if (_topData.m_intervalTime != -1) {
			m_tfName3.text = "间隔时间";
			m_tfValue3.text = _topData.m_intervalTime.ToString() ;
			if (_topData.m_duration != -1) {
				m_tfName4.text = "持续时间";
				m_tfValue4.text = _topData.m_duration.ToString() ;
			}

		} else if (_topData.m_duration != -1) {
			m_tfName3.text = "持续时间";
			m_tfValue3.text = _topData.m_duration.ToString () ;
		}

		m_tfValueNew1.text = string.Empty;
		m_tfValueNew2.text = string.Empty;
		m_tfValueNew3.text = string.Empty;
		m_tfValueNew4.text = string.Empty;
		SingleWeaponLevelInfo info = BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(_newWeaponInfo.m_id, _upData.m_weaponInfo.m_evolveTargetLevel);

		SingleSkillEffectInfo effInfo = BaseAllSceneSingleton<ConfigMgr>	.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);

		// Without level data for the target at that level, the message goes into the skill name
		// text and the method returns, leaving the new-value column, material grid and cost text
		// unset.
		if (info == null) {
			m_tfSkillName.text = "升级配表无该武器最大等级时的信息";
			return;
		}
		// New values are formatted like the current row texts, so a plain string comparison finds
		// changes. Example: current "12.5%" and new "15%" give "↑ 15%" in the new column, while
		// equal values leave it blank.
		string criRatio = System.Math.Round(info.m_criRatio, 2) + "%";
		string scrBuff = System.Math.Round(info.m_scrBuff, 2) + "%";
		string bulletNum = GameTool.GetSkillEffectValue (effInfo, "bulletNum");
		string bulletAtcTakt = GameTool.GetSkillEffectValue (effInfo, "bulletAtcTakt");
		string time = effInfo.m_time.ToString();

		if (m_tfValue1.text != criRatio) {
			m_tfValueNew1.text = _prefix + criRatio;
		}
		if (m_tfValue2.text != scrBuff) {
			m_tfValueNew2.text = _prefix + scrBuff;
		}
		// Follows the same priority as the current column; an empty effect value and a time of
		// "-1" both count as absent.
		if (bulletNum != string.Empty) {
			if (m_tfValue3.text != bulletNum) {
				m_tfValueNew3.text = _prefix + bulletNum;
			}

			if (bulletAtcTakt != string.Empty) {
				if (m_tfValue4.text != bulletAtcTakt) {
					m_tfValueNew4.text = _prefix + bulletAtcTakt;
				}
			} else if (time != "-1") {
				if (m_tfValue4.text != time) {
					m_tfValueNew4.text = _prefix + time;
				}
			}
		} else if (bulletAtcTakt != string.Empty) {
			if (m_tfValue3.text != bulletAtcTakt) {
				m_tfValueNew3.text = _prefix + bulletAtcTakt;
			}
			if (time != "-1") {
				if (m_tfValue4.text != time) {
					m_tfValueNew4.text = _prefix + time;
				}
			}
		} else if (time != "-1") {
			if (m_tfValue3.text != time) {
				m_tfValueNew3.text = _prefix + time;
			}
		}

		// m_itemList and m_numList are parallel lists read by the same index, so m_numList must be
		// at least as long.
		_gridDataList = new List<UpGridData> ();
		for (int i = 0; i < _upData.m_weaponInfo.m_itemList.Count; i++) {
			UpGridData data = new UpGridData ();
			data.m_itemId = _upData.m_weaponInfo.m_itemList [i];
			data.m_itemNum = _upData.m_weaponInfo.m_numList [i];
			_gridDataList.Add (data);
		}

		m_bar.InitView (_gridDataList);

		// The cost is kept only in this text, and OnClickBtUp parses it back.
		m_tfEvolveCost.text = _upData.m_weaponInfo.m_evolveCost.ToString ();
	}

	void HandleBuyMaterial(object obj){
		m_bar.RefreshView ();
	 }

	/// <summary>
	/// Coins are checked first; when short, a fast-buy box offers the best coin pack. Materials are
	/// checked next, and nothing is deducted unless both checks pass.
	/// </summary>
	public void OnClickBtUp(){

		int needCost = int.Parse(m_tfEvolveCost.text);
		if (GameTool.IsCoinEnough (needCost)) {
			if (!m_bar.isEnough) {
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add ("list", m_bar.m_tipDataList);
				dic.Add ("tfTop", "武器进化还需要");
				dic.Add ("tfMid", "购买材料一共花费");
				BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("unEnoughTipPanel", BaseAllSceneSingleton<SceneMgr> .GetInstance ().m_goCurScene.transform, dic, null, false, false);
				return;
			}

			// Coins are taken before the database is opened; materials are then reduced by passing
			// each required count as a negative change.
			BaseAllSceneSingleton<PlayerData>.GetInstance ().m_coin = BaseAllSceneSingleton<PlayerData>.GetInstance ().m_coin - needCost;
			SDKManager.GetSDKManager().TDGAAddConsumeCoinEvent("武器进阶", needCost);
			BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
			foreach (var v in _gridDataList) {
				//减少材料数量
				BaseAllSceneSingleton<DataMgr> .GetInstance().m_dbItemLib.UpdateItemNum (v.m_itemId, - v.m_itemNum);
			}
				
			//改变db
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener ("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp, true));
			// The record is fetched by uid and rewritten to the target id, target level and target
			// start star, with exp reset to 0.
			DBSingleWeapon dbWeaponInfo = BaseAllSceneSingleton<DataMgr> .GetInstance().m_dbWeaponLib.GetInfoByUid ( _upData.m_dbWeaponInfo.m_id);
			int level = _upData.m_weaponInfo.m_evolveTargetLevel;
			int star = _newWeaponInfo.m_sStar;
			int exp = 0;
			dbWeaponInfo.UpdateInfo (_newWeaponInfo.m_id, level, star, exp);

			BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();


			// Points WeaponSelectPanel's selected item at the updated record and redraws it with
			// level data found from the record's new level.
			BaseSingleSceneSingleton<WeaponSelectPanel>.GetInstance().m_curSelectItem.m_weaponUid = dbWeaponInfo.m_id;
			SingleWeaponLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(_newWeaponInfo.m_id, dbWeaponInfo.m_level);

			SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libSkillInfo.GetInfoByID(_newWeaponInfo.m_skillId);

			SingleSkillEffectInfo effInfo = BaseAllSceneSingleton<ConfigMgr>	.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(skillInfo.m_effects[0]);

			BaseSingleSceneSingleton<WeaponSelectPanel>.GetInstance().RefreshViewByEvolve (dbWeaponInfo, _newWeaponInfo, levelInfo, skillInfo, effInfo);
			// Tells any open intensify panel to refresh, then closes this panel.
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener ("updateIntensifyPanel", null);
			BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel ("weaponUpPanel");
		} else {
			SingleShopInfo info = BaseAllSceneSingleton<ConfigMgr> .GetInstance().m_configParse.libShopInfo.getBestCoin();
			FastBuyBox.Create ("Prefab/shop/", info, "fastBuyBox");
		}
	}

	public void OnClickBtBack(){
		BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel ("weaponUpPanel");
	}

	/// <summary>
	/// Unregisters the material message so MSGCenter holds no delegate to this destroyed panel.
	/// </summary>
	public override void OnDestroy(){
		base.OnDestroy ();
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("dbChangeByMaterial", HandleBuyMaterial);
	}

}
