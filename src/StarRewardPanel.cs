/*
 * Chapter star reward panel, built from a BottomRegion passed as panel data. InitView shows the
 * chapter's level range and star count, resets the shared claimable counter, and lets each
 * StarRewardBar set itself up from the chapter's box reward config. It then logs an open event.
 * Closing re-enables scrolling and destroys the mask and the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 说明：地图通过奖励界面
/// </summary>
public class StarRewardPanel : BasePanel
{
    #region 成员属性
    /// <summary>
    /// Claim counter shared with the bars: each bar adds one per claimable reward and subtracts one
    /// per claim.
    /// </summary>
    public static int m_canGetNum = 0;
    public List<StarRewardBar> m_barList;
    public Text m_tfLevel;
    public Text m_tfStar;

    private SingleChapterInfo _chapterInfo;
    private int _sumStar;
    private int _curStar;
    private BottomRegion _region;
    #endregion

    #region 系统函数
    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = delegate ()
        {
            OnClickBtClose();
        };
    }

    public override void ShowUI()
    {
        base.ShowUI();
        _region = _data as BottomRegion;
        _chapterInfo = _region.m_info;
        InitView();
    }

    private void InitView()
    {
        m_canGetNum = 0;
        // Ten levels per chapter, so index 2 gives levels 21 to 30.
        int minLevel = _chapterInfo.m_index * 10 + 1;
        int maxLevel = (_chapterInfo.m_index + 1) * 10;

        m_tfLevel.text = "第 " + minLevel + "-" + maxLevel + " 关";

        _sumStar = _chapterInfo.m_sumeStar;

        _curStar = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetCurStarById(_chapterInfo.m_id);
        m_tfStar.text = _curStar + "/" + _sumStar;

        List<SingleStarBoxRewardInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libStarBoxRewardInfo.GetInfoListByChapterIndex(_chapterInfo.m_index);
        // infoList must have at least as many entries as m_barList. Bar i receives its index so it
        // can pick the matching taken flag.
        for (int i = 0; i < m_barList.Count; i++)
        {
            m_barList[i].InitView(infoList[i], _curStar,i,_region);
        }

        SDKManager.GetSDKManager().TDGAAddEvent("打开通过奖励", "当前所在关卡ID", _chapterInfo.m_name, "星星数", _curStar);
    }
    #endregion

    #region 按钮响应函数
    public void OnClickBtClose()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        GameObject.Destroy(m_goMask);
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("starRewardPanel");
    }
    #endregion
}
