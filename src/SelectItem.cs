using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one weapon row in the selection list and keeps its summary in _topData for the panel's top
/// area. InitView requests three icons: weapon, skill and element. It counts the element at once
/// when the skill has none. Update polls that count and, after three, turns the row's toggle on
/// once if it should start selected. RefreshViewByEvolve reloads the three icons after an evolution
/// and counts them separately, so Update pushes the new _topData to the panel when the last one
/// arrives. OnClickToggle and WearWeaponForClick keep the panel's wear, unequip, evolve and upgrade
/// buttons in step with the selected row.
/// </summary>
public class SelectItem : BaseItemBar
{
    public Toggle m_toggle;
    public Transform m_ctWeapon;
    public Transform m_ct_Head;
    public Transform m_ctSkill;
    public Transform m_ctelement;
    public Text m_tfWeaponName;
    public Text m_tfLevel;
    public Text m_skillName;
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    public List<Image> m_elementList;
    private WeaponData _data;
    private DBSingleWeapon _dbData;
    private WeaponSelectPanel _panel;
    /// <summary>
    /// True while some hero wears this weapon and its head icon is shown in m_ct_Head.
    /// </summary>
    private bool _hasHead;
    /// <summary>
    /// True when the hero wearing this weapon is the current fighting hero.
    /// </summary>
    private bool _isWeaponBelongCur;
    private TopData _topData;
    private DBSingleHero _curDBHeroIinfo;
    private GameObject _goWeapon;
    private GameObject _goSkill;
    private GameObject _goElement;
    /// <summary>
    /// Counts loaded icons from InitView: weapon, skill and element. Update acts at exactly 3 and
    /// then resets it.
    /// </summary>
    private int _loadedNum;
    /// <summary>
    /// Counts icons reloaded by RefreshViewByEvolve. This counter is separate, so a refresh does
    /// not trigger the initial auto-select.
    /// </summary>
    private int _refreshLoadedNum;
    /// <summary>
    /// Guards OnClickToggle so that repeated on-notifications are handled once until the toggle
    /// turns off.
    /// </summary>
    private bool _clicked;
    /// <summary>
    /// Set once the auto-select has happened, so Update never reselects a row the player has moved
    /// away from.
    /// </summary>
    private bool _topRefreshed;
    private bool _isFirst;
    void Update()
    {
        if (!_topRefreshed)
        {
            if (_loadedNum == 3)
            {
                // When the fighting hero wears a weapon, only that weapon's row is preselected.
                // Otherwise the row flagged as first is preselected. Any other row keeps
                // _loadedNum at 3 and simply repeats this check each frame.
                if (BaseSingleSceneSingleton<WeaponSelectPanel>.GetInstance().m_fightHeroWearWeapon)
                {
                    if (_isWeaponBelongCur)
                    {
                            m_toggle.isOn = true;
                            _topRefreshed = true;
                            _loadedNum = 0;
                    }
                }
                else if (_isFirst)
                {
                    m_toggle.isOn = true;
                    _topRefreshed = true;
                    _loadedNum = 0;
                }
            }
        }
        if (_refreshLoadedNum == 3)
        {
            // Runs once per evolve refresh, after all three reloaded icons exist, so the panel
            // receives _topData with every icon clone set.
            _panel.RefreshTop(_topData);
            _refreshLoadedNum = 0;
        }
    }
    public void InitView(WeaponData data,WeaponSelectPanel panel,bool isLast=false,bool isFirst=false)
    {
        _data=data;
        // The database record supplies the level and current star. The WeaponData passed in
        // supplies the static stats.
        _dbData=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(_data.m_uid);
        _panel=panel;
        _topData = new TopData();
        m_toggle.group =_panel.m_toggleGroup;
        _isFirst=isFirst;
        // Finds the hero, if any, that wears this weapon. With none, _hasHead and
        // _isWeaponBelongCur keep their current values.
        _curDBHeroIinfo=BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByWearWeaponId(_data.m_uid);
        if (_curDBHeroIinfo != null)
        {
            if (_curDBHeroIinfo.m_id == BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId)
            {
                _isWeaponBelongCur = true;
            }
            else
            {
                _isWeaponBelongCur = false;
            }
            _hasHead = true;
            int heroid = _curDBHeroIinfo.m_id;
            string headResId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetHeadIdById(heroid);
            LoadRequest req=GameTool.GetLoadRequest(headResId,"Prefab/head/"+headResId);
            // The head icon has no callback and is not counted in _loadedNum.
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req,m_ct_Head);
        }

        LoadRequest wreq = GameTool.GetLoadRequest(_data.m_resId, "Prefab/weapon/" + _data.m_resId);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(wreq, m_ctWeapon, delegate(GameObject go) 
        {
            _goWeapon = go;
            
            if (isLast)
            {
                // Only the row marked last opens the scene door, and only once its weapon icon has
                // loaded.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open");
            }
            _loadedNum++;
        });
        m_tfWeaponName.text = _data.m_name;
        m_tfLevel.text = "Lv." + _dbData.m_level;
        _topData.m_tfTitle = m_tfWeaponName.text;
        _topData.m_tfLevel = _dbData.m_level.ToString();
        // m_data returns _data, so this reads the same WeaponData as the lines around it.
        _topData.m_tfElevel = m_data.m_elevel.ToString();
        _topData.m_sStar = _dbData.m_curStar;
        _topData.m_eStar = _data.m_eStar;
        _topData.m_critValue = _data.m_critical;
        _topData.m_score = _data.m_score;
        int skillId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_data.m_id).m_skillId;
        SingleSkillInfo si = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(skillId);
        if (si.m_effects.Count > 0)
        {
            SingleSkillEffectInfo sei;
            // Only the skill's first effect feeds the summary.
            sei = sei = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(si.m_effects[0]);
            _topData.m_duration = sei.m_time;
            string str = GameTool.GetSkillEffectValue(sei, "bulletNum");
            if (str != string.Empty)
            {
                // A missing value is stored as -1. float.Parse throws FormatException when the
                // text is present but not a number.
                _topData.m_skilNum = float.Parse(str);
            }
            else
            {
                _topData.m_skilNum = -1;
            }
            str = GameTool.GetSkillEffectValue(sei, "bulletAtcTakt");
            if (str != string.Empty)
            {
                _topData.m_intervalTime = float.Parse(str);
            }
            else
            {
                _topData.m_intervalTime = -1;
            }
        }
        else
        {
            // Without effects, duration and bullet count become -1. The interval is not assigned
            // here.
            _topData.m_duration = -1;
            _topData.m_skilNum = -1;
        }
        LoadRequest skillReq=GameTool.GetLoadRequest(si.m_icon, "Prefab/skill/" + si.m_icon);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(skillReq, m_ctSkill,delegate(GameObject go)
        {
            _goSkill = go;
            _loadedNum++;
        });
        m_skillName.text = si.m_name;
        _topData.m_tfSkillName = m_skillName.text;
        // Also contributes the third count to _loadedNum, either at once or when the element icon
        // loads.
        SetElementFont(si);
    }

    public void RefreshView()
    {
        // Shows the level string already held in _topData. It does not reread _dbData, so
        // m_tfLevel must be updated first for a new level to appear.
        m_tfLevel.text = "Lv." + _topData.m_tfLevel;
        _panel.RefreshTop(_topData);
    }
    public void RefreshViewByEvolve(DBSingleWeapon dbInfo, SingleWeaponInfo info, SingleWeaponLevelInfo levelInfo,SingleSkillInfo skillInfo,SingleSkillEffectInfo effInfo)
    {
        // The list is rebuilt before the lookup, so GetWeaponDataByUid returns the evolved
        // weapon's data.
        BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();
        _data = BaseAllSceneSingleton<PlayerData>.GetInstance().GetWeaponDataByUid(dbInfo.m_id);
        _dbData = dbInfo;
        _topData.m_critValue=levelInfo.m_criRatio;
        _topData.m_duration = effInfo.m_time;
        _topData.m_elementType=info.m_element;
        _topData.m_eStar = info.m_eStar;
        string str = GameTool.GetSkillEffectValue(effInfo,"bulletAtcTakt");
        if (str != string.Empty)
        {
            _topData.m_intervalTime=float.Parse(str);
        }
        else
        {
            _topData.m_intervalTime=-1;
        }
        str = GameTool.GetSkillEffectValue(effInfo,"bulletNum");
        if (str != string.Empty)
        {
            _topData.m_skilNum = float.Parse(str);
        }
        else 
        {
            _topData.m_skilNum = -1;
        }
        _topData.m_sStar = info.m_sStar;
        _topData.m_tfElevel = info.m_eLevel.ToString();
        _topData.m_tfLevel=_dbData.m_level.ToString();
        _topData.m_tfSkillName=skillInfo.m_name;
        _topData.m_tfTitle=info.m_name;
        m_tfWeaponName.text = _topData.m_tfTitle;
        m_tfLevel.text ="Lv." + _topData.m_tfLevel;
        m_skillName.text = _topData.m_tfSkillName;
        string eresId=GameTool.GetElementResIdByType(info.m_element);
        string wresId=info.m_resId;
        string skillresId=skillInfo.m_icon;
        LoadRequest ereq=new LoadRequest(eresId,"Prefab/element/"+eresId,null);
        LoadRequest wreq = new LoadRequest(wresId,"Prefab/weapon/"+wresId,null);
        LoadRequest sreq = new LoadRequest(skillresId,"Prefab/skill/"+skillresId,null);
        // Each container is emptied before its new icon is requested, so old and new icons do not
        // stack.
        GameTool.ClearParent(m_ctelement);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(ereq, m_ctelement, delegate(GameObject go) 
        {
            Image img=go.GetComponent<Image>();
            if (img != null)
            {
                // Enables the loaded Image if it has one. The row keeps the original icon and
                // gives _topData its own clone.
                img.enabled = true;
            }
            _goElement = go;
            _topData.m_goElement = GameObject.Instantiate(go) as GameObject;
            _refreshLoadedNum++;
        });
        GameTool.ClearParent(m_ctWeapon);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(wreq, m_ctWeapon, delegate(GameObject go) 
        {
            _goWeapon = go;
            _topData.m_goWeapon=GameObject.Instantiate(go) as GameObject;
            _refreshLoadedNum++;
            
        });
        GameTool.ClearParent(m_ctSkill);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(sreq, m_ctSkill, delegate(GameObject go)
        {
            _goSkill = go;
            _topData.m_goSkill = GameObject.Instantiate(go) as GameObject;
            _refreshLoadedNum++;
        });
    }
    public void ResetData()
    {
        _hasHead = false;
        // Clears the wearer state for this row only. The head container is left unchanged.
        _curDBHeroIinfo = null;
    }
    public void OnClickToggle(bool isOn)
    {
        if (isOn)
        {
            if (!_clicked)
            {
                _clicked = true;
                _panel.m_curSelectItem = this;
                // The wear button shows when the fighting hero wears a different weapon. The
                // unequip button shows when the hero wears this one.
                if (_panel.m_curFightingHeroDBInfo.m_wearWeaponId == _dbData.m_id)
                {
                    _panel.m_goWear.SetActive(false);
                    _panel.m_goUnInstall.SetActive(true);
                }
                else
                {
                    _panel.m_goWear.SetActive(true);
                    _panel.m_goUnInstall.SetActive(false);
                }
                // The panel decides whether evolve or upgrade is offered. The two buttons are
                // never shown together.
                if (_panel.CanJinHua())
                {
                    _panel.m_goBtJinHua.SetActive(true);
                    _panel.m_goBtUp.SetActive(false);
                }
                else
                {
                    _panel.m_goBtJinHua.SetActive(false);
                    _panel.m_goBtUp.SetActive(true);
                }
                // Fresh clones are made on every selection, because the panel receives its own
                // copies. Icons that have not loaded yet are left as they were in _topData.
                if (_goElement != null) _topData.m_goElement = GameObject.Instantiate(_goElement) as GameObject;
                if (_goSkill != null) _topData.m_goSkill = GameObject.Instantiate(_goSkill) as GameObject;
                if (_goWeapon != null) _topData.m_goWeapon = GameObject.Instantiate(_goWeapon) as GameObject;
                _panel.RefreshTop(_topData);
            }
        }
        else
        {
            _clicked = false;
        }
    }

    private void SetElementFont(SingleSkillInfo skill)
    {
        Attr type = skill.m_element;
        if (type == Attr.NONE)
        {
            // With no element, no icon is loaded and the count goes up at once, so Update still
            // reaches 3.
            _loadedNum++;
            return;
        }
        string elementResId = string.Empty;
        switch (type)
        {
            case Attr.FIRE:
                _topData.m_elementType = Attr.FIRE;
                elementResId = "e_fire";
                break;
            case Attr.RAY:
                _topData.m_elementType = Attr.RAY;
                elementResId = "e_thunder";
                break;
            case Attr.WATER:
                _topData.m_elementType =Attr.WATER;
                elementResId = "e_water";
                break;
            case Attr.WIND:
                _topData.m_elementType = Attr.WIND;
                elementResId = "e_wind";
                break;
        }
        LoadRequest req = GameTool.GetLoadRequest(elementResId,"Prefab/element/"+elementResId);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req,m_ctelement,delegate(GameObject go)
        {
            _goElement=go;
            _loadedNum++;
        });
    }

    public WeaponData m_data
    {
        get { return _data; }
    }

    /// <summary>
    /// Write-only. WeaponContent.ClearHead and SwitchHead use it to drop the wearer state.
    /// </summary>
    public bool m_hasHead
    {
        set { _hasHead = value; }
    }

    public bool m_isWeaponBelongCur
    {
        set { _isWeaponBelongCur = value; }
    }

    public void WearWeaponForClick()
    {
        // Clears the head icon on the row of the weapon the hero wore before. This must happen
        // before m_wearWeaponId is overwritten below, or the old row could not be found.
        _panel.m_content.SwitchHead(_panel.m_curFightingHeroDBInfo.m_wearWeaponId);
        if (_hasHead)
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            // When another hero wears this weapon, that hero's weapon is set to -1 first, so one
            // weapon never has two wearers.
            DBSingleHero dbinfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByWearWeaponId(_data.m_uid);
            dbinfo.m_wearWeaponId = -1;
            _panel.m_curFightingHeroDBInfo.m_wearWeaponId = _data.m_uid;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        }else
        {
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            _panel.m_curFightingHeroDBInfo.m_wearWeaponId = _data.m_uid;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        }
        GameTool.ClearParent(m_ct_Head);
        // The head always becomes the current fighting hero's, because that hero now wears this
        // weapon.
        string headResId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetHeadIdById(_panel.m_curFightingHeroDBInfo.m_id);
        LoadRequest req=GameTool.GetLoadRequest(headResId, "Prefab/head/"+headResId);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req, m_ct_Head);
        _hasHead = true;
        m_isWeaponBelongCur = true;
        _panel.m_goUnInstall.SetActive(true);
        _panel.m_goWear.SetActive(false);
        // Same evolve and upgrade choice as in OnClickToggle, kept here so the buttons match after
        // wearing.
        if (_panel.CanJinHua())
        {
            _panel.m_goBtJinHua.SetActive(true);
            _panel.m_goBtUp.SetActive(false);
        }
        else
        {
            _panel.m_goBtJinHua.SetActive(false);
            _panel.m_goBtUp.SetActive(true);
        }
    }
    public DBSingleWeapon m_dbSingleWeaponInfo
    {
        get{ return _dbData; }
    }
    public TopData m_topData
    {
        get { return _topData; }
    }
    public int m_weaponUid
    {
        get { return _data.m_uid; }
        // Writes the uid on the WeaponData object itself, so any other holder of that object sees
        // the new value.
        set { this._data.m_uid = value; }
    }
}
