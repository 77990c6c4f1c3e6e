/*
 * Shows a chapter's collected-star count against its total and lights the m_goNew marker when a
 * star-box reward threshold is reached but its claim flag is not set. InitView must run first,
 * because it fills m_info and _curStar, which TipForStarReward reads. OnClickBtBox turns off
 * scrolling and opens starRewardPanel, passing this component to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BottomRegion : MonoBehaviour {

    public GameObject m_goNew;
    public Text m_tfNum;
    private int _sumStar;
    private int _curStar;
    [HideInInspector]
    public SingleChapterInfo m_info;

    /// <summary>
    /// Reads the current star count by chapter id and shows it as "current/total", for example 7 of
    /// 30 stars gives "7/30". It then refreshes the reward marker.
    /// </summary>
    public void InitView(SingleChapterInfo info)
    {
        m_info = info;
        _sumStar = info.m_sumeStar;
        _curStar = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetCurStarById(info.m_id);
        m_tfNum.text = _curStar + "/" + _sumStar;
        TipForStarReward();
    }
    // 已解锁点击星星宝箱弹出框
    public void OnClickBtBox()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("starRewardPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,this);
    }

    // 判断有没有奖励可以领取
    private void TipForStarReward()
    {
        // Walks the chapter's reward entries in order and picks each claim flag by list position:
        // entry 0 uses m_isGetted1, entry 1 uses m_isGetted2, and any later entry uses
        // m_isGetted3. For example, with thresholds 10, 20 and 30, 22 stars, and flags true then
        // false, entry 1 is reached but unclaimed, so the marker shows.
        List<SingleStarBoxRewardInfo> list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libStarBoxRewardInfo.GetInfoListByChapterIndex(m_info.m_index);
        // 数据库取出数据
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].m_starNum <= _curStar)
            {
                DBSingleStarReward dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbStarRewardLib.GetInfoByChapterIndex(list[i].m_chapterIndex);
                bool started = true;
                if (i == 0)
                {
                    started = dbInfo.m_isGetted1;
                }
                else if (i == 1)
                {
                    started = dbInfo.m_isGetted2;
                }
                else
                {
                    started = dbInfo.m_isGetted3;
                }
                if (!started)
                {
                    m_goNew.SetActive(true);
                    return;
                }
            }
        }
        m_goNew.SetActive(false);

    }
}
