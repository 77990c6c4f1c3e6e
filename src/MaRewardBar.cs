/*
 * Shows battle rewards three at a time in m_gridList, with the page buttons shown only when there
 * are more than three rewards. The left and right handlers move the start index by one step.
 * InitView also opens the scene's door, while RefreshView instead resets the index to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MaRewardBar : MonoBehaviour
{
    public List<GameObject>     m_goBtList;
    public List<MaRewardGrid>   m_gridList;
    private List<SingleBattleRewardInfo> _infoList;
    private int _showIndex;

    public void InitView(List<SingleBattleRewardInfo> list)
    {
        _infoList = list;
        bool b = (list.Count <= 3) ? false : true;
        foreach (var go in m_goBtList)
        {
            go.SetActive(b);
        }
        RefreshRewards(0);

        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,"open");
    }

    public void RefreshView(List<SingleBattleRewardInfo> list)
    {
        _infoList = list;
        _showIndex = 0;
        bool b = (list.Count <= 3) ? false : true;
        foreach (var go in m_goBtList)
        {
            go.SetActive(b);
        }
        RefreshRewards(0);
    }

    private void RefreshRewards(int startIndex)
    {
        // With 3 or more rewards, exactly three slots are filled starting at startIndex; with
        // fewer, all rewards are shown. For example, 5 rewards at index 2 fill the slots with
        // rewards 2, 3 and 4.
        int num = (_infoList.Count >= 3) ? (startIndex + 3) : (_infoList.Count);
        int index = 0;
        for (int i = startIndex; i < num; i++)
        {
            // The grid is indexed by slot, the reward by its index.
            m_gridList[index].InitView(_infoList[i], i);
            index++;
        }
    }

    // 事件处理
    public void OnClickBtLeft()
    {
        // Advances only while more than three rewards remain from the current index, so 5 rewards
        // allow indexes 0 to 2.
        if (_infoList.Count > 3 &&
            (_infoList.Count - _showIndex) > 3)
        {
            _showIndex++;
            RefreshRewards(_showIndex);
        }
    }

    public void OnClickBtRight()
    {
        if (_showIndex > 0)
        {
            _showIndex--;
            RefreshRewards(_showIndex);
        }
    }
}
