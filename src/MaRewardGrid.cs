/*
 * Displays one battle reward. InitView reads the reward's row in the limit-reward table, maps its
 * stored state to one of three state objects, and for material rewards loads the item's name,
 * amount and icon. The row must exist before InitView runs, since its m_isGet is read straight
 * away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MaRewardGrid : MonoBehaviour
{
    /// <summary>
    /// The order matters: ChangeState shows m_stateList entry 0, 1 or 2 for UnGet, Have and Getted.
    /// </summary>
    private enum State
    {
        UnGet,
        Have,
        Getted
    }

    public List<GameObject> m_stateList;
    public Transform m_ctIcon;
    public Text m_tfName;
    public Text m_tfNum;

    private SingleBattleRewardInfo _rewardInfo;
    private SingleItemInfo _itemInfo;
    private DBSingleLimitReward _dbInfo;
    private Button _btSelf;
    private State _curState;
    private int _gridIndex;

    /// <summary>
    /// Clears the texts and hides every state object, so nothing shows before InitView.
    /// </summary>
    void Awake()
    {
        //init view
        m_tfName.text = string.Empty;
        m_tfNum.text = string.Empty;
        foreach (var go in m_stateList)
        {
            go.SetActive(false);
        }
        
    }

    public void InitView(SingleBattleRewardInfo info, int gridIndex)
    {
        _gridIndex = gridIndex;
        _rewardInfo = info;
        _dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbLimitRewardLib.GetInfoByRewardId(info.m_rewardId);
        // Texts and the icon container are cleared first, so a reused grid shows nothing from its
        // previous reward. For non-material rewards they stay empty.
        m_tfName.text = string.Empty;
        m_tfNum.text = string.Empty; 
        GameTool.ClearParent(m_ctIcon);

        // Any stored value other than Getted or Have maps to UnGet.
        if (_dbInfo.m_isGet == RewardState.Getted)
        {
            _curState = State.Getted;
        }
        else if (_dbInfo.m_isGet == RewardState.Have)
        {
            _curState = State.Have;
        }
        else
        {
            _curState = State.UnGet;
        }

        ChangeState(_curState);

        //读物品表，加载物品！
        if (info.m_type == BattleRewardType.MATERIAL)
        {
            _itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_rewardId);
            m_tfName.text = _itemInfo.m_name;
            m_tfNum.text = "x" + info.m_num;

            LoadRequest icoReq1 = new LoadRequest(_itemInfo.m_icon,
                                                 "Prefab/material/" + _itemInfo.m_icon,
                                                  null);
            // The Button is added to the loaded icon object, not to the grid, and calls
            // OnClickSelf, whose body is empty.
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(icoReq1, m_ctIcon, (go) =>
                {
                    _btSelf = go.AddComponent<Button>();
                    _btSelf.onClick.AddListener(OnClickSelf);
                }, null
            );
        }
    }

    public void OnClickSelf()
    {
    }

    private void ChangeState(State state)
    {
        int index = 0;
        switch (state)
        {
            case MaRewardGrid.State.UnGet:
                break;
            case MaRewardGrid.State.Have:
                index = 1;
                break;
            case MaRewardGrid.State.Getted:
                index = 2;
                break;
            default:
                break;
        }

        // Only the entry at the state's index is active. If the list has no entry at that index,
        // no state object shows.
        for (int i = 0; i < m_stateList.Count; i++)
        {
            if (index == i)
            {
                m_stateList[i].SetActive(true);
            }
            else
            {
                m_stateList[i].SetActive(false);
            }
        }
    }
}
