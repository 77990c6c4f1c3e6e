/*
 * Lets the player pick upgrade materials for one weapon and spend them to raise its experience and
 * level. Bag picks arrive through the "updateMaterialGrid" message and fill the MaGrid slots in
 * m_gridList. Each change recomputes the previewed experience in UpdateExpBar and pushes the
 * reachable level to the owning panel. DoUp then writes the leftover experience and any new level
 * to the database, consumes the materials and resets the slots. InitView must run first, because
 * UpdateExpBar and DoUp read _dbWeapon and _nextExp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaterialBar : MonoBehaviour
{
    /// <summary>
    /// Owning panel. It decides whether more material is useful, supplies the weapon's level cap
    /// through m_weaponInfo.m_eLevel, and receives the preview and final level info.
    /// </summary>
    public WeaponIntensifyPanel _panel;
    public SkeletonAnimation m_spUpAni;
    public Slider m_expBar;
    public Text m_tfExp;
    public Text m_tfNextExp;
    public List<MaGrid> m_gridList;
    public List<int> m_materialIdList;
    /// <summary>
    /// Sum of m_upExp over the filled slots, rebuilt from zero on every UpdateExpBar call.
    /// </summary>
    private float _sumExp;
    private DBSingleWeapon _dbWeapon;
    /// <summary>
    /// Experience needed to finish the current level. It is the denominator of the bar fill.
    /// </summary>
    private float _nextExp;
    /// <summary>
    /// Stored experience plus the experience of the slotted materials. DoUp reads this, so
    /// UpdateExpBar must have run after the last slot change.
    /// </summary>
    private float _curExp;
    void Awake()
    {
        m_tfExp.text = "0";
        m_materialIdList = new List<int>();
        // Paired with the Remove call in OnDestroy, so a destroyed bar stops receiving bag picks.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateMaterialGrid", HandleUpdateMaterialGridEvent);
    }

    public void InitView(DBSingleWeapon dbInfo)
    {
        _dbWeapon = dbInfo;
        _curExp = dbInfo.m_curExp;
        SingleWeaponLevelInfo li = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(dbInfo.m_weaponId, dbInfo.m_level);
        // When the level table has no entry for this weapon and level, 1000 is used instead so the
        // division below has a non-zero denominator.
        if (li != null) _nextExp = li.m_upExp;
        else
        {
            _nextExp = 1000f;
        }
        // For example, 250 stored out of 1000 needed gives a fill of 0.25.
        float val = _curExp / _nextExp;
        m_expBar.value = val;
        m_tfNextExp.text = string.Empty + _nextExp;
    }

    public void ReseGrids()
    {
        foreach (MaGrid grid in m_gridList)
        {
            if (grid.m_haveMaterial)
            {
                // Hands each filled slot to its own click handler. Empty slots are skipped.
                grid.OnClickBtGrid();
            }
        }
    }
    void HandleUpdateMaterialGridEvent(object obj)
    {
        // Checked before anything else, so nothing is added once the panel reports that no more
        // material is needed.
        if (!_panel.NeedAddMaterial())
        {
            MsgBox.Create("已可强化至最高等级，无需继续添加材料", 40, MsgBtType.bt_sure, null, MsgType.msg_normal);
            return;
        }
        // The payload is expected to be a dictionary whose "grid" entry is the BagGrid that was
        // picked.
        Dictionary<string, object> dict = obj as Dictionary<string, object>;
        BagGrid grid = dict["grid"] as BagGrid;
        foreach (MaGrid mgrid in m_gridList)
        {
            if (mgrid.m_haveMaterial)
            {
                // Stackable items with the same material id share one slot. A bag pick that is not
                // an item skips this branch and takes a new slot.
                if (grid.m_data.m_gridType == GridType.GRID_ITEM && grid.m_data.m_materialId == mgrid.m_materialId)
                {
                    // A count is added only while the bag holds more than the slot already shows.
                    // For example, a bag stack of 3 stops the slot at 3.
                    if (grid.m_data.m_num > mgrid.m_num)
                    {
                        mgrid.AddNum();
                        UpdateExpBar();
                    }
                    // Returns whether or not the count grew, so a matching item never opens a
                    // second slot.
                    return;
                }
            }
        }
        // Only the first empty slot is filled. When every slot is occupied, the pick is ignored.
        foreach (MaGrid mgrid in m_gridList)
        {
            if (!mgrid.m_haveMaterial)
            {
                // Clones the first child of the bag icon, so the bag's own icon stays in place.
                GameObject eqiptItem=GameObject.Instantiate(grid.m_ctIcon.GetChild(0).gameObject) as GameObject;
                mgrid.m_materialId = grid.m_materialId;
                m_materialIdList.Add(mgrid.m_materialId);
                mgrid.InitView(eqiptItem,grid.m_data);
                UpdateExpBar();
                // Sends the whole accumulated id list, so the bag can refresh the grids that have
                // been taken.
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateBagGrid", m_materialIdList);
                break;
            }
        }
    }

    public void HideAddIcon()
    {
        foreach (MaGrid grid in m_gridList)
        {
            // While the bag is open, slots show no add icon and cannot open the bag themselves.
            grid.m_goAddIcon.SetActive(false);
            grid.m_canShowBag = false;
            grid.m_isBelongSelf = false;
        }
    }

    public void RefreshAfterCloseBag()
    {
        foreach (MaGrid grid in m_gridList)
        {
            grid.m_isBelongSelf = true;
            if (!grid.m_haveMaterial)
            {
                grid.m_goAddIcon.SetActive(true);
                // Only empty slots get back the add icon and the ability to open the bag.
                grid.m_canShowBag = true;
            }
            else
            {
                grid.m_goAddIcon.SetActive(false);
            }
        }
    }

    public void UpdateExpBar()
    {
        _sumExp=0f;
        foreach (MaGrid grid in m_gridList)
        {
            if (grid.m_haveMaterial)
            {
                _sumExp += grid.m_upExp;
            }
        }
        m_tfExp.text = _sumExp.ToString();
        // For example, 300 stored plus slots of 200 and 150 gives _sumExp 350, _curExp 650, and a
        // fill of 0.65 against 1000. Slider clamps the value to its range, so overflow shows as a
        // full bar.
        _curExp=_dbWeapon.m_curExp+_sumExp;
        float val = _curExp / _nextExp;
        m_expBar.value = val;
        float surplus;
        // Asks which level _curExp reaches without passing the panel's m_eLevel cap. The leftover
        // experience (surplus) is not used here.
        SingleWeaponLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetNextLevelInfoByUpExp(_dbWeapon.m_weaponId, _dbWeapon.m_level, _panel.m_weaponInfo.m_eLevel, _curExp, out surplus);
        _panel.RefreshByUpdateBar(levelInfo);
    }

    public void DoUp()
    {
        bool b = false;
        foreach (MaGrid grid in m_gridList)
        {
            if (grid.m_haveMaterial)
            {
                b = true;
                break;
            }
        }
        // Without any filled slot nothing is written and a message box is shown instead.
        if (b)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT",new MicData(AudioDefine.ui_levelUp,true));
            float surplus;
            // Same query as in UpdateExpBar, so the level previewed is the level applied. Here the
            // surplus becomes the new stored experience.
            SingleWeaponLevelInfo levelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetNextLevelInfoByUpExp(_dbWeapon.m_weaponId, _dbWeapon.m_level, _panel.m_weaponInfo.m_eLevel, _curExp, out surplus);
            float upexp = 0;
            // All writes to the weapon and material records happen between OpenDB here and CloseDB
            // below.
            _curExp = surplus;
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            _dbWeapon.m_curExp = surplus;
            SDKManager.GetSDKManager().TDGAAddEvent("玩家强化武器", "武器ID",levelInfo.m_name, "强化等级",levelInfo.m_level);
            bool isUpLevelUp = true;
            if (_dbWeapon.m_level == levelInfo.m_level)
            {
                // No level gained, so the threshold for the bar stays unchanged.
                upexp = _nextExp;
            }
            else
            {
                _dbWeapon.m_level = levelInfo.m_level;
                m_spUpAni.gameObject.SetActive(true);
                m_spUpAni.state.SetAnimation(0, "effect", false);
               
                upexp = levelInfo.m_upExp;
            }
            List<int> uidList = new List<int>();
            foreach(MaGrid grid in m_gridList)
            {
                if(grid.m_haveMaterial)
                {
                    if (grid.m_type == GridType.GRID_WEAPON)
                    {
                        // Weapons used as material are deleted and their uids collected for the
                        // weapon list refresh below. Item stacks are reduced by the count in the
                        // slot.
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.DeletInfo(grid.m_materialId);
                        uidList.Add(grid.m_materialId);
                    }
                    else
                    {
                        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.UpdateItemNum(grid.m_materialId, -grid.m_num);
                    }
                }
            }
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
            _nextExp = upexp;
            // For example, a surplus of 120 against a new threshold of 1500 gives a fill of 0.08.
            float val = surplus/_nextExp;
            m_expBar.value = val;
            m_tfExp.text = string.Empty;
            foreach (MaGrid grid in m_gridList)
            {
                grid.ResetGrid();
            }
            BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshWeaponDataList();
            if (isUpLevelUp)
            {
                m_tfNextExp.text = levelInfo.m_upExp.ToString();
                _panel.RefreshView(levelInfo);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateSelectWeaponPanel", uidList);
            }
        }
        else
        {
            MsgBox.Create("请点击材料框添加强化材料",40,MsgBtType.bt_sure,null,MsgType.msg_normal);
        }
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateMaterialGrid", HandleUpdateMaterialGridEvent);
    }
}
