/*
 * Fills the weapon selection list with one SelectItem per weapon the player owns. It reuses the
 * bars in m_barList first and then clones the hidden template. It tells each row whether it is
 * first, which lets it auto-select, or last, which opens the scene door once its icon loads.
 * ClearHead and SwitchHead let rows remove the head icon from another row when a weapon changes
 * hands.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class WeaponContent : MonoBehaviour
{

    public Text m_tfDes;
    public List<BaseItemBar> m_barList;
    public BaseItemBar m_itemBar;
    public ScrollRectSizeFit m_sizeFit;
    private List<SelectItem> _selectItemList;
    private List<WeaponData> _dataList;
    private WeaponSelectPanel _panel;
    void Awake()
    {
        // Rows are recorded here in display order. ClearHead and SwitchHead search this list.
        _selectItemList = new List<SelectItem>();
        m_itemBar.gameObject.SetActive(false);
        // This is the player's own list object, so the reordering in InitView also reorders it in
        // PlayerData.
        _dataList = BaseAllSceneSingleton<PlayerData>.GetInstance().m_weaponDataList;
    }
    public void InitView(WeaponSelectPanel panel)
    {
        _panel=panel;
        // During this guide step the weapon with that id is moved to the front. The break right
        // after the move stops the foreach from continuing over a modified list, which would throw
        // InvalidOperationException.
        if (GuideManager.GetInstance().GetCurStep() == 58)
        {
            foreach (WeaponData wdata in _dataList)
            {
                if (wdata.m_id == 300015)
                {
                    _dataList.Remove(wdata);
                    _dataList.Insert(0,wdata);
                    break;
                }
            }
        }
        int len=_dataList.Count;
        // An empty list shows the description text instead of rows.
        if (len == 0)
        {
            m_tfDes.gameObject.SetActive(true);
        }
        // Counts every row used. Both branches increment it, so it ends equal to len.
        int curlen = 0;
        SelectItem item;

        for (int i = 0; i < len; i++)
        {
            if (i < m_barList.Count)
            {
                curlen++;
                item = m_barList[i]as SelectItem;
            }
            else
            {
                curlen++;
                item = GameObject.Instantiate(m_itemBar.gameObject).GetComponent<SelectItem>();
            }
            item.name = "item_" + i;
            _selectItemList.Add(item);
            m_sizeFit.AddItem(item.gameObject);
            item.gameObject.SetActive(true);
            // A single row is both first and last. With 2 to 5 rows, the final row opens the door.
            // With 6 or more, the row at index 5 does. For example, with 8 rows, row 0 is first,
            // row 5 opens the door, and rows 6 and 7 are plain.
            if (len == 1)
            {
                item.InitView(_dataList[i], _panel, true, true);
            }
            else if(len>1&&len<6)
            {
                if (i == 0)
                {
                    item.InitView(_dataList[i], _panel,false,true);
                }
                else if (i == len - 1)
                {
                    item.InitView(_dataList[i], _panel,true);
                }
                else
                {
                    item.InitView(_dataList[i], _panel);
                }
            }else{
               
                if (i == 0)
                {
                    item.InitView(_dataList[i], _panel,false, true);
                }else if (i == 5)
                {
                    item.InitView(_dataList[i], _panel,true);
                }
                else
                {
                    item.InitView(_dataList[i], _panel);
                }
            }
        }
        if (len == 0)
        {
            // With no rows, no icon callback will open the door, so it is opened here directly.
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open");
        }
        // Pre-placed bars beyond the weapon count are hidden.
        for (int i = curlen; i < m_barList.Count; i++)
        {
            m_barList[i].gameObject.SetActive(false);
        }
    }
    public void ClearHead(int weaponUid)
    {
        foreach (SelectItem item in _selectItemList)
        {
            // Stops at the first match and resets both of the row's wearer flags.
            if (item.m_data.m_uid == weaponUid)
            {
                item.m_hasHead = false;
                item.m_isWeaponBelongCur = false;
                GameTool.ClearParent(item.m_ct_Head);
                break;
            }
        }
    }

    /// <summary>
    /// Clears the head on every matching row but leaves m_isWeaponBelongCur unchanged.
    /// </summary>
    public void SwitchHead(int weaponUid)
    {
        foreach (SelectItem item in _selectItemList)
        {
            if (item.m_data.m_uid == weaponUid)
            {
                GameTool.ClearParent(item.m_ct_Head);
                item.m_hasHead = false;
            }
        }
    }
    public List<SelectItem> m_selectItemList
    {
        get { return _selectItemList; }
    }

}
