/*
 * Shows the materials needed to level a hero. InitView hands each data entry to the grid at the
 * same index, and the bar passes reset, inventory deduction and redraw on to its grids. m_isEnough
 * checks each grid holding an item and rebuilds m_tipDataList with what every short grid still
 * needs and costs.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroUpBar : MonoBehaviour
{
    public List<HeroUpGrid> gridList;
    [HideInInspector]
    public List<TipData> m_tipDataList;
    List<HeroUpData> _dataList;

    public void InitView(List<HeroUpData> list)
    {
        // The list must not be longer than gridList; grids past its end keep their earlier state.
        _dataList = list;
        for (int i = 0; i < list.Count; i++)
        {
            gridList[i].InitView(list[i]);
        }
    }
    // 重置
    public void Reset()
    {
        foreach (var grid in gridList)
        {
            if (grid.m_haveItem)
            {
                grid.Reset();
            }
        }
    }
    // 更新实体数值
    public void RefreshDB()
    {
        foreach (var grid in gridList)
        {
            if (grid.m_haveItem)
            {
                grid.RefreshDB();
            }
        }
    }
    // 刷新视图
    public void RefreshView()
    {
        // Returns without drawing before the first InitView.
        if (_dataList == null)
            return;
        for (int i = 0; i < _dataList.Count; i++)
        {
            gridList[i].RefreshView();
        }
    }
    // 升级条数值不足，没项提示，则购买界面弹出
    public bool m_isEnough
    {
        get
        {
            bool result = true;
            // Each read replaces the list. The result is true when no grid is short, including
            // when no grid holds an item.
            m_tipDataList = new List<TipData>();

            foreach (var grid in gridList)
            {
                if (grid.m_haveItem)
                {
                    if (!grid.m_isEnough)
                    {
                        result = false;
                        TipData tipData = new TipData();
                        tipData.m_dbInfo = grid.m_dbInfo;
                        tipData.m_name = grid.m_name;
                        tipData.m_needNum = grid.m_needBuyNum;
                        tipData.m_totalCost = grid.m_totalCost;
                        m_tipDataList.Add(tipData);
                    }
                }
            }
            return result;
        }
    }
}
/// <summary>
/// Item id and required count for one grid.
/// </summary>
public class HeroUpData
{
    public int m_itemId;   // 物品ID
    public int m_needNum;  // 需求量
}
