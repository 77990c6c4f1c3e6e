/*
 * Drives the weapon strengthening panel. ShowUI loads the selected weapon's stored record and
 * config, shows its level, stars, icons and up to four stat rows, and registers for
 * "updateIntensifyPanel", which rebuilds the same view. As materials are added, RefreshByUpdateBar
 * writes the previewed level's stats into _topData and fills the arrow-marked new-value column
 * only where the text changes, while RefreshView rewrites the current column after an upgrade. The
 * lower buttons switch between upgrading through the material bar and opening the evolve panel.
 * OnClickBtBack puts _topData back to the stored level's values before destroying the panel, and
 * OnDestroy unregisters the listener.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WeaponIntensifyPanel : BasePanel
{
	public StarPos	m_starPos;
	public MaterialBar	m_bar;
	public Button	m_btUp;
	public Button	m_btEvolve;

	public GameObject	m_ctLevel;
	public GameObject	m_goFont;
	public Transform	m_ctElement;
	public Transform	m_ctWeapon;
	public Transform	m_ctSkill;
	public Transform	m_ctBottom;

	public Text	m_tfName;
	public Text m_tfLevel;
	public Text m_tfLevelPre;
	public Text m_tfLevelNext;
	public Text	m_des;
	public Text	m_tfSkillName;
	public Text	m_tfSkillDes;
	public Text	m_tfMaxDes;

	public Text	m_tfName1;
	public Text	m_tfName2;
	public Text	m_tfName3;
	public Text	m_tfName4;

	public Text	m_tfValue1;
	public Text	m_tfValue2;
	public Text	m_tfValue3;
	public Text	m_tfValue4;

	public Text	m_tfValueNew1;
	public Text	m_tfValueNew2;
	public Text	m_tfValueNew3;
	public Text	m_tfValueNew4;

	/// <summary>
	/// Exposed through m_elementType; material slots use it to price their experience by element.
	/// </summary>
	private Attr		_elementType;
	private DBSingleWeapon		_dbWeaponInfo;
	private SingleWeaponInfo	_weaponInfo;
	private WeaponSelectPanel	_panel;
	private DBSingleWeapon		_dbNewWeaponInfo;
	private TopData		_topData;
	private TopData		_topDataClone = new TopData();

	/// <summary>
	/// Rich-text lime up arrow placed before each changed value in the new-value column.
	/// </summary>
	private string	_prefix = "<color=lime>↑</color>";

	/// <summary>
	/// _panel must be fetched before InitView, which reads the current selection and the top data
	/// from it. The back key goes to the same handler as the back button, so _topData is restored
	/// either way.
	/// </summary>
	public override void ShowUI()
	{
		base.ShowUI ();
		_panel = WeaponSelectPanel.GetInstance ();
		InitListener ();

		InitView ();

		_dgtBackKey = () => {
			OnClickBtBack();
		};
	}

	void InitListener()
	{
		MSGCenter.GetInstance ().Register ("updateIntensifyPanel", HandleUpdatePanel);
	}

	/// <summary>
	/// Two end states hide both the material bar and the upgrade button. At max level with no
	/// evolve target, the weapon is shown as top grade. At the evolve-needed level with a target,
	/// the evolve button appears instead.
	/// </summary>
	void InitView()
	{
		m_ctLevel.SetActive (false);

		m_tfValueNew1.text = string.Empty;
		m_tfValueNew2.text = string.Empty;
		m_tfValueNew3.text = string.Empty;
		m_tfValueNew4.text = string.Empty;

		_dbWeaponInfo	= DataMgr.GetInstance ().m_dbWeaponLib.GetInfoByUid (_panel.m_curSelectItem.m_weaponUid);
		_weaponInfo		= ConfigMgr.GetInstance ().m_configParse.libWeaponInfo.GetInfoByID (_dbWeaponInfo.m_weaponId);

		if (_dbWeaponInfo.m_level == _weaponInfo.m_eLevel && _weaponInfo.m_evolveTargetId == -1) {
			m_tfMaxDes.text = "装备已至极品";
			m_goFont.SetActive (false);

			m_btUp.gameObject.SetActive (false);
			m_btEvolve.gameObject.SetActive (false);
			m_bar.gameObject.SetActive (false);
		} else if (_dbWeaponInfo.m_level == _weaponInfo.m_evolveNeedLevel && _weaponInfo.m_evolveTargetId != -1) {
			m_tfMaxDes.text = "装备可以进化";
			m_goFont.SetActive (false);
			m_btUp.gameObject.SetActive (false);
			m_btEvolve.gameObject.SetActive (true);
			m_bar.gameObject.SetActive (false);
		}

		m_bar.InitView (_dbWeaponInfo);
		_topData = _panel.m_topData;

		// A second check against the top data's max-level string overrides the button pair. For
		// example, level 30 with m_tfElevel "30" and an evolve target shows Evolve; otherwise
		// Evolve is hidden and Upgrade keeps its earlier state.
		if (_dbWeaponInfo.m_level == int.Parse (_topData.m_tfElevel) && _weaponInfo.m_evolveTargetId != -1) {
			m_btUp.gameObject.SetActive (false);
			m_btEvolve.gameObject.SetActive (true);
		} else {
			m_btEvolve.gameObject.SetActive (false);
		}

		_elementType = _topData.m_elementType;
		m_starPos.SetNoStar (_topData.m_eStar, 16f, true, true);
		m_starPos.SetStar (_topData.m_sStar);

		// Element and skill icons are optional, but the weapon icon is always cloned, so
		// m_goWeapon must be set.
		if (_topData.m_goElement != null) {
			GameObject elementObj = Instantiate (_topData.m_goElement);
			GameTool.AddChild (elementObj, m_ctElement);
		}

		if (_topData.m_goSkill != null) {
			GameObject skillObj = Instantiate (_topData.m_goSkill);
			GameTool.AddChild (skillObj, m_ctSkill);
		}

		GameObject weaponObj = Instantiate (_topData.m_goWeapon);
		GameTool.AddChild (weaponObj, m_ctWeapon);

		m_tfName.text	= _panel.m_panelTitle.text;
		m_tfLevel.text	= "Lv." + _topData.m_tfLevel + "/" + _topData.m_tfElevel;
		m_tfLevelPre.text = "Lv." + _topData.m_tfLevel + "/" + _topData.m_tfElevel;
		m_tfLevelNext.text = m_tfLevelPre.text;

		m_des. text 	= _dbWeaponInfo.m_des;
		m_tfSkillName.text	= _dbWeaponInfo.m_skillName;
		m_tfSkillDes.text	= _dbWeaponInfo.m_skillDes;

		SetWeaponData ();
	}

	/// <summary>
	/// Fills the current column. Rows 1 and 2 are always crit chance and score bonus, rounded to
	/// two decimals with a percent sign. The optional stats, each marked absent by -1, take rows 3
	/// and 4 in the order count, interval, duration, and only the first two present are shown: no
	/// count but interval 0.5 and duration 3 puts interval in row 3 and duration in row 4. The
	/// count label depends on element: fire, water, or bullets by default.
	/// </summary>
	void SetWeaponData()
	{	
		m_tfName1.text = string.Empty;
		m_tfName2.text = string.Empty;
		m_tfName3.text = string.Empty;
		m_tfName4.text = string.Empty;

		m_tfValue1.text	= string.Empty;
		m_tfValue2.text	= string.Empty;
		m_tfValue3.text	= string.Empty;
		m_tfValue4.text	= string.Empty;

		m_tfName1.text	= "暴击几率";
		m_tfValue1.text	= System.Math.Round(_topData.m_critValue, 2) + "%";

		m_tfName2.text	= "得分加成";
		m_tfValue2.text	= System.Math.Round(_topData.m_score, 2) + "%";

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
				m_tfValue4.text = _topData.m_duration.ToString ();
			}
		} else if (_topData.m_intervalTime != -1) {
			m_tfName3.text = "间隔时间";
			m_tfValue3.text = _topData.m_intervalTime.ToString ();

			if (_topData.m_duration != -1) {
				m_tfName4.text = "持续时间";
				m_tfValue4.text = _topData.m_duration.ToString ();
			}
		} else if (_topData.m_duration != -1) {
			m_tfName3.text = "持续时间";
			m_tfValue3.text = _topData.m_duration.ToString ();
		}
	}

	/// <summary>
	/// Formats the fresh _topData values and fills a new-value cell only where the text differs
	/// from the current column, so unchanged stats stay blank. Rows are placed by the same -1 rules
	/// as SetWeaponData, so each new value sits beside its matching current value.
	/// </summary>
	void SetNextLvWeaponData()
	{
		m_ctLevel.SetActive (false);

		m_tfValueNew1.text = string.Empty;
		m_tfValueNew2.text = string.Empty;
		m_tfValueNew3.text = string.Empty;
		m_tfValueNew4.text = string.Empty;

		string critStr		= System.Math.Round (_topData.m_critValue, 2) + "%";
		string scrBuffStr	= System.Math.Round (_topData.m_score, 2) + "%";

		// The level marker appears only when crit chance changes; changes in other rows alone do
		// not show it.
		if (m_tfValue1.text != critStr) {
			m_ctLevel.SetActive (true);
			m_tfValueNew1.text = _prefix + critStr;
		}

		if (m_tfValue2.text != scrBuffStr) {
			m_tfValueNew2.text = _prefix + scrBuffStr;
		}

		if (_topData.m_skilNum != -1) {
			string skillStr = _topData.m_skilNum.ToString ();

			if (m_tfValue3.text != skillStr) {
				m_tfValueNew3.text = _prefix + skillStr;
			}

			if (_topData.m_intervalTime != -1) {
				string intervalTimeStr = _topData.m_intervalTime.ToString ();

				if (m_tfValue4.text != intervalTimeStr) {
					m_tfValueNew4.text = _prefix + intervalTimeStr;
				}
			} else if (_topData.m_duration != -1) {
				string durationStr = _topData.m_duration.ToString ();

				if (m_tfValue4.text != durationStr) {
					m_tfValueNew4.text = _prefix + durationStr;
				}
			}
		} else if (_topData.m_intervalTime != -1) {
			string intervalTimeStr = _topData.m_intervalTime.ToString ();

			if (m_tfValue3.text != intervalTimeStr) {
				m_tfValueNew3.text = _prefix + intervalTimeStr;
			}

			if (_topData.m_duration != -1) {
				string durationStr = _topData.m_duration.ToString ();

				if (m_tfValue4.text != durationStr) {
					m_tfValueNew4.text = _prefix + durationStr;
				}
			}
		} else if (_topData.m_duration != -1) {
			string durationStr = _topData.m_duration.ToString ();

			if (m_tfValue3.text != durationStr) {
				m_tfValueNew3.text = _prefix + durationStr;
			}
		}
	}

	/// <summary>
	/// 更新武器各个数据
	/// </summary>
	public void RefreshByUpdateBar(SingleWeaponLevelInfo info)
	{
		// Called with the level the chosen materials would reach. Crit and score come from that
		// level's row, while count, interval and duration come from the first effect of the
		// weapon's skill. An empty effect value is stored as -1 so its row is hidden.
		SingleSkillInfo skillInfo		= ConfigMgr.GetInstance ().m_configParse.libSkillInfo.GetInfoByID (_weaponInfo.m_skillId);
		SingleSkillEffectInfo skillEff	= ConfigMgr.GetInstance ().m_configParse.libSKillEffectInfo.GetInfoByID (skillInfo.m_effects [0]);

		_topData.m_critValue	= info.m_criRatio;
		_topData.m_score		= info.m_scrBuff;

		string skillNum = GameTool.GetSkillEffectValue (skillEff, "bulletNum");
		if (skillNum == string.Empty) {
			_topData.m_skilNum 		= -1;
		} else {
			_topData.m_skilNum 		= float.Parse (skillNum);
		}

		string interval	= GameTool.GetSkillEffectValue (skillEff, "bulletAtcTakt");

		if (interval == string.Empty) {
			_topData.m_intervalTime = -1;
		} else {
			_topData.m_intervalTime	= float.Parse (interval);
		}

		_topData.m_duration		= skillEff.m_time;

		_topData.m_tfLevel = info.m_level.ToString ();

		// When the previewed level passes the max, the label holds only the max-level string, for
		// example "40" instead of "Lv.42/40". NeedAddMaterial parses either form.
		if (int.Parse (_topData.m_tfElevel) >= info.m_level) {
			m_tfLevelNext.text = "Lv." + info.m_level + "/" + _topData.m_tfElevel;
		} else {
			m_tfLevelNext.text = _topData.m_tfElevel;
		}


		// Previewing the stored level clears the new-value column; any other level is compared
		// against the current column.
		if (_dbWeaponInfo.m_level == info.m_level) {
			m_ctLevel.SetActive (false);

			m_tfValueNew1.text = string.Empty;
			m_tfValueNew2.text = string.Empty;
			m_tfValueNew3.text = string.Empty;
			m_tfValueNew4.text = string.Empty;
		} else {
			SetNextLvWeaponData ();
		}
	}

	/// <summary>
	/// 武器升级或进化时刷新数据
	/// </summary>
	public void RefreshView(SingleWeaponLevelInfo info)
	{
		// Applies the new level to _topData and the current column after an upgrade, clearing any
		// preview first.
		m_ctLevel.SetActive (false);

		m_tfValueNew1.text = string.Empty;
		m_tfValueNew2.text = string.Empty;
		m_tfValueNew3.text = string.Empty;
		m_tfValueNew4.text = string.Empty;

		SingleSkillInfo skillInfo		= ConfigMgr.GetInstance ().m_configParse.libSkillInfo.GetInfoByID (_weaponInfo.m_skillId);
		SingleSkillEffectInfo skillEff	= ConfigMgr.GetInstance ().m_configParse.libSKillEffectInfo.GetInfoByID (skillInfo.m_effects [0]);

		_topData.m_critValue	= info.m_criRatio;
		_topData.m_score		= info.m_scrBuff;

		string skillNum = GameTool.GetSkillEffectValue (skillEff, "bulletNum");
		if (skillNum == string.Empty) {
			_topData.m_skilNum 		= -1;
		} else {
			_topData.m_skilNum 		= float.Parse (skillNum);
		}

		string interval	= GameTool.GetSkillEffectValue (skillEff, "bulletAtcTakt");

		if (interval == string.Empty) {
			_topData.m_intervalTime = -1;
		} else {
			_topData.m_intervalTime	= float.Parse (interval);
		}

		_topData.m_duration		= skillEff.m_time;

		_topData.m_tfLevel = info.m_level.ToString ();
		_topData.m_goWeapon = (GameObject)Instantiate (_topData.m_goWeapon);
		if (_topData.m_goElement != null)
			_topData.m_goElement = (GameObject)Instantiate (_topData.m_goElement);
		if (_topData.m_goSkill != null)
			_topData.m_goSkill = (GameObject)Instantiate (_topData.m_goSkill);

		m_tfLevel.text		= "Lv." + _topData.m_tfLevel + "/" + _topData.m_tfElevel;
		m_tfLevelPre.text = "Lv." + _topData.m_tfLevel + "/" + _topData.m_tfElevel;
		m_tfLevelNext.text = m_tfLevelPre.text;

		SetWeaponData ();

		// _dbWeaponInfo is not reloaded here, so these checks use the level the record already
		// holds. Reaching the evolve level shows Evolve; reaching the max with no target shows the
		// top-grade message.
		if (_dbWeaponInfo.m_level == _weaponInfo.m_evolveNeedLevel && _weaponInfo.m_evolveTargetId != -1) {
			m_tfMaxDes.text = "装备可以进化";
			m_goFont.SetActive (false);
			m_bar.gameObject.SetActive (false);
			m_btUp.gameObject.SetActive (false);
			m_btEvolve.gameObject.SetActive (true);
			m_ctLevel.SetActive (false);

			m_tfValueNew1.text = string.Empty;
			m_tfValueNew2.text = string.Empty;
			m_tfValueNew3.text = string.Empty;
			m_tfValueNew4.text = string.Empty;
		} else if (_dbWeaponInfo.m_level == _weaponInfo.m_eLevel && _weaponInfo.m_evolveTargetId == -1) {
			m_tfMaxDes.text = "装备已至极品";
			m_goFont.SetActive (false);
			m_btUp.gameObject.SetActive (false);
			m_btEvolve.gameObject.SetActive (false);
			m_bar.gameObject.SetActive (false);
			m_ctLevel.SetActive (false);

			m_tfValueNew1.text = string.Empty;
			m_tfValueNew2.text = string.Empty;
			m_tfValueNew3.text = string.Empty;
			m_tfValueNew4.text = string.Empty;
		}
	}

	/// <summary>
	/// Rebuilds the view by first restoring the default state: bar, upgrade button and font shown,
	/// Evolve hidden, messages cleared. It then reloads the record, config and top data and adds
	/// fresh icon clones. The end-state checks made in InitView are not repeated here.
	/// </summary>
	void HandleUpdatePanel(object obj)
	{
		m_ctLevel.SetActive (false);

		m_tfValueNew1.text = string.Empty;
		m_tfValueNew2.text = string.Empty;
		m_tfValueNew3.text = string.Empty;
		m_tfValueNew4.text = string.Empty;
		m_tfMaxDes.text = string.Empty;

		m_goFont.SetActive (true);
		m_bar.gameObject.SetActive (true);
		m_btUp.gameObject.SetActive (true);
		m_btEvolve.gameObject.SetActive (false);

		_dbWeaponInfo	= DataMgr.GetInstance ().m_dbWeaponLib.GetInfoByUid (_panel.m_curSelectItem.m_weaponUid);
		_weaponInfo		= ConfigMgr.GetInstance ().m_configParse.libWeaponInfo.GetInfoByID (_dbWeaponInfo.m_weaponId);

		m_bar.InitView (_dbWeaponInfo);
		_topData = _panel.m_topData;

		_elementType = _topData.m_elementType;
		m_starPos.SetNoStar (_topData.m_eStar, 16f, true, true);
		m_starPos.SetStar (_topData.m_sStar);

		if (_topData.m_goElement != null) {
			GameObject elementObj = Instantiate (_topData.m_goElement);
			GameTool.AddChild (elementObj, m_ctElement);
		}

		if (_topData.m_goSkill != null) {
			GameObject skillObj = Instantiate (_topData.m_goSkill);
			GameTool.AddChild (skillObj, m_ctSkill);
		}

		GameObject weaponObj = Instantiate (_topData.m_goWeapon);
		GameTool.AddChild (weaponObj, m_ctWeapon);

		m_tfName.text	= _panel.m_panelTitle.text;
		m_tfLevel.text	= "Lv." + _topData.m_tfLevel + "/" + _topData.m_tfElevel;
		m_tfLevelPre.text = "Lv." + _topData.m_tfLevel + "/" + _topData.m_tfElevel;
		m_tfLevelNext.text = m_tfLevelPre.text ;

		m_des. text 	= _dbWeaponInfo.m_des;
		m_tfSkillName.text	= _dbWeaponInfo.m_skillName;
		m_tfSkillDes.text	= _dbWeaponInfo.m_skillDes;

		SetWeaponData ();
	}

	public void RefreshVdiewByUp(object obj)
	{
	}

	public Attr m_elementType {
		get {
			return _elementType;
		}
	}

	/// <summary>
	/// Looks up the level row for the stored level and writes its stats back into _topData, undoing
	/// any preview from RefreshByUpdateBar, then destroys the panel.
	/// </summary>
	public void OnClickBtBack()
	{
		SingleSkillInfo skillInfo		= ConfigMgr.GetInstance ().m_configParse.libSkillInfo.GetInfoByID (_weaponInfo.m_skillId);
		SingleWeaponLevelInfo info = ConfigMgr.GetInstance ().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel (_weaponInfo.m_id, _dbWeaponInfo.m_level);
		SingleSkillEffectInfo skillEff	= ConfigMgr.GetInstance ().m_configParse.libSKillEffectInfo.GetInfoByID (skillInfo.m_effects [0]);

		_topData.m_critValue	= info.m_criRatio;
		_topData.m_score		= info.m_scrBuff;

		string skillNum = GameTool.GetSkillEffectValue (skillEff, "bulletNum");
		if (skillNum == string.Empty) {
			_topData.m_skilNum 		= -1;
		} else {
			_topData.m_skilNum 		= float.Parse (skillNum);
		}

		string interval	= GameTool.GetSkillEffectValue (skillEff, "bulletAtcTakt");

		if (interval == string.Empty) {
			_topData.m_intervalTime = -1;
		} else {
			_topData.m_intervalTime	= float.Parse (interval);
		}

		_topData.m_duration		= skillEff.m_time;

		_topData.m_tfLevel = info.m_level.ToString ();
 
		UIMgr.GetInstance ().DestroyPanel ("weaponIntensifyPanel");
	}

	/// <summary>
	/// Ignored at or above the max level; otherwise the material bar performs the upgrade.
	/// </summary>
	public void OnClickBtUp()
	{
		if (_dbWeaponInfo.m_level >= _weaponInfo.m_eLevel)
			return;

		m_bar.DoUp ();
	}

	/// <summary>
	/// Packs the record, the config and fresh icon clones as "upData", with the top data as
	/// "topData", for the weapon up panel.
	/// </summary>
	public void OnClickBtEvolve()
	{
		UpData upData = new UpData ();
		upData.m_dbWeaponInfo = _dbWeaponInfo;
		upData.m_weaponInfo = _weaponInfo;
		if (_topData.m_goElement != null)
			upData.m_goElement = (GameObject)Instantiate (_topData.m_goElement);
		upData.m_goWeapon = (GameObject)Instantiate (_topData.m_goWeapon);

		Dictionary<string, object>	dataDict = new Dictionary<string, object> ();
		dataDict.Add ("upData", upData);
		dataDict.Add ("topData", _topData);

		UIMgr.GetInstance ().ShowPanel ("weaponUpPanel",SceneMgr.GetInstance ().m_goCurScene.transform, dataDict, null, false, true, string.Empty);
	}

	public SingleWeaponInfo m_weaponInfo {
		get {
			return _weaponInfo;
		}
	}

	/// <summary>
	/// 下一等级是否仍低于满阶等级（是否还可添加材料）
	/// </summary>
	public bool NeedAddMaterial()
	{
		// Reads the number between "." and "/" in the next-level label: "Lv.12/40" gives 12, which
		// is below a max of 40, so the result is true. When the label has no such pair, as with
		// the bare max string set by RefreshByUpdateBar, the whole text is parsed: "40" gives
		// false.
		string str		= m_tfLevelNext.text;
		int pointIndex	= str.IndexOf (".");
		int divIndex	= str.IndexOf ("/");
		int lengthNum	= divIndex - pointIndex;
		if (pointIndex >= 0 && divIndex > pointIndex)
			str 			= str.Substring (pointIndex + 1, lengthNum - 1);

		if (int.Parse (str) >= _weaponInfo.m_eLevel) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Removes the same handler that ShowUI registered, so the message center stops calling into
	/// the destroyed panel.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		MSGCenter.GetInstance ().Remove ("updateIntensifyPanel", HandleUpdatePanel);
	}

}
