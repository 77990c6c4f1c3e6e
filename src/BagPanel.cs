/*
 * Bag opened over a weapon upgrade panel, which it receives as _data, listing the player's upgrade
 * materials and the weapons that can feed the selected weapon. Entries are packed five per row
 * into GridBar rows cloned from a template. Close resets the upgrade bar's grids and OK keeps
 * them. Both return the upgrade bar to the upgrade panel's bottom container, refresh it, and
 * destroy this panel and its mask.
 */
using Const;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BagPanel : BasePanel
{
    public Transform m_ctBar;
    public GridBar m_bar;
    public List<GridBar> m_barList;

    private WeaponIntensifyPanel _panel;

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = () =>
        {
            OnClickBtClose();
        };
    }

    public override void ShowUI()
    {
        base.ShowUI();
        _panel = _data as WeaponIntensifyPanel;
        // Shows itself by hand: parented, brought to the front, marked shown and the after-show
        // callback run before the grids are filled.
        transform.SetParent(m_parent, false);
        transform.SetAsLastSibling();
        ShowWay(ShowType.NORMAL);

        gameObject.SetActive(true);
        m_isShowed = true;
        if (_dgtAfterShow != null)
        {
            _dgtAfterShow();
        }
        InitView();
    }

    private void InitView()
    {
        List<DBSingleItem> itemDBList = BaseAllSceneSingleton<PlayerData>.GetInstance().m_weaponUpItemList;
        // The weapons offered depend on the weapon currently selected in WeaponSelectPanel.
        List<DBSingleWeapon> weaponDBList = BaseAllSceneSingleton<PlayerData>.GetInstance().GetweaponUpWeaponList(BaseSingleSceneSingleton<WeaponSelectPanel>.GetInstance().m_curSelectItem.m_weaponUid);

        List<GridData> dataList = new List<GridData>();
        foreach (var item in itemDBList)
        {
            dataList.Add(new GridData(item: item));
        }

        foreach (var item in weaponDBList)
        {
            dataList.Add(new GridData(weapon: item, type: GridType.GRID_WEAPON));
        }

        // Rows are entries divided by five, rounded up, so 12 entries need 3 rows. Zero entries
        // still keep one row.
        int tempItemBarCount = Mathf.CeilToInt(((float)dataList.Count) / 5);

        if (tempItemBarCount == 0)
            tempItemBarCount = 1;

        int count = 0;

        for (int i = 0; i < tempItemBarCount; i++)
        {
            count++;
            if (i >= m_barList.Count)
            {
                count++;
                GameObject tempGameObject = Instantiate(m_bar.gameObject);
                GridBar tempItem = tempGameObject.GetComponent<GridBar>();
                m_barList.Add(tempItem);
                tempGameObject.transform.SetParent(m_ctBar, false);
                tempItem.gameObject.SetActive(true);
            }

        }

        for (int i = count; i < m_barList.Count; i++)
        {
            Destroy(m_barList[i].gameObject);
        }

        List<GridData> tempTempList = new List<GridData>();
        int tempInt = 0;
        // Entries are chunked by five: with 12 entries, rows 0 and 1 get full chunks and the last
        // two go to row 2 at i = 11. A full final chunk is sent by the first branch and cleared,
        // so the second branch skips it.
        for (int i = 0; i < dataList.Count; i++)
        {
            tempTempList.Add(dataList[i]);
            if (tempTempList.Count == 5)
            {
                m_barList[tempInt].InitView(tempTempList);
                tempInt++;
                tempTempList.Clear();
            }
            if (i == dataList.Count - 1 && tempTempList.Count > 0 && tempTempList.Count != 5)
            {
                m_barList[tempInt].InitView(tempTempList);
                tempTempList.Clear();
            }
        }

    }

    public void OnClickBtClose()
    {
        // Clears the selections on the upgrade bar before the shared close path.
        _panel.m_bar.ReseGrids();
        OnClickBtOk();
    }

    /// <summary>
    /// The upgrade bar must be moved back before this panel is destroyed; RefreshAfterCloseBag then
    /// redraws it with whatever selection remains.
    /// </summary>
    public void OnClickBtOk()
    {
        _panel.m_bar.transform.SetParent(_panel.m_ctBottom, false);

        _panel.m_bar.RefreshAfterCloseBag();

        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("bagPanel");
        Destroy(m_goMask);
    }
}
