/*
 * One row of a chapter's star reward box. InitView shows the star requirement and fills one grid
 * per reward type. It then disables the button, hides it for a reward already taken, or shows a
 * tip and increments the panel's shared claimable count. OnClickBtGet plays a sound, lowers that
 * count and hides the region's new marker at zero. Then, with the database open, it credits each
 * filled grid and marks this row's slot as taken.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StarRewardBar : MonoBehaviour
{
    #region 成员属性
    public List<StarRewardGrid> m_gridList;
    public MyButton m_btGet;
    public GameObject m_goTip;
    public Text m_tfStar;

    /// <summary>
    /// Row position 0 to 2, which selects the m_isGetted1 to m_isGetted3 flag on the chapter
    /// record; any other value matches no case.
    /// </summary>
    private int _barIndex;
    private DBSingleStarReward _dbInfo;
    private BottomRegion _region;
    #endregion


    #region 自定义函数
    public void InitView(SingleStarBoxRewardInfo info, int curStar,int barIndex,BottomRegion region)
    {
        _barIndex = barIndex;
        m_tfStar.text = "x" + info.m_starNum;
        _region = region;
        List<StarBoxRewardType> rewardType = info.m_rewardTypeList;
        Dictionary<string, int> rewardDic = info.m_rewardList;
        List<string> rewardIdList = new List<string>();
        // Reward ids follow the dictionary's key order and are paired by index with
        // m_rewardTypeList, so the type list must be in the same order and no longer than the
        // dictionary.
        foreach (string id in rewardDic.Keys)
        {
            rewardIdList.Add(id);
        }

        for (int i = 0; i < rewardType.Count; i++)
        {
            StarRewardData data = new StarRewardData();
            data.m_id = rewardIdList[i];
            data.m_type = rewardType[i];
            data.m_num = rewardDic[data.m_id];
            m_gridList[i].InitView(data);
        }

        // Below the required star count the button is disabled, and _dbInfo is not read.
        if (curStar < info.m_starNum)
        {
            m_goTip.SetActive(false);
            m_btGet.EnableTouch(false, false);
        }
        else
        {
            // The saved chapter record is read only once the star requirement is met.
            _dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbStarRewardLib.GetInfoByChapterIndex(info.m_chapterIndex);
            bool isGetted = false;
            switch (_barIndex)
            {
                case 0: isGetted = _dbInfo.m_isGetted1; break;
                case 1: isGetted = _dbInfo.m_isGetted2; break;
                case 2: isGetted = _dbInfo.m_isGetted3; break;
            }

            if (isGetted == true)
            {
                m_btGet.gameObject.SetActive(false);
            }
            else
            {
                m_goTip.SetActive(true);
                // Counts unclaimed rewards across all rows; StarRewardPanel resets it to 0 before
                // building its rows.
                StarRewardPanel.m_canGetNum++;
            }
        }
    }
    #endregion

    #region 按钮响应函数
    public void OnClickBtGet()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
        StarRewardPanel.m_canGetNum--;
        if (StarRewardPanel.m_canGetNum <= 0)
        {
            _region.m_goNew.SetActive(false);
        }
        // Grid credits and the slot flag are changed between OpenDB and CloseDB.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        foreach (StarRewardGrid grid in m_gridList)
        {
            // Grids that InitView never filled have no data and are skipped.
            if (grid.m_starRewardData != null)
            {
                grid.RefreshDB();
            }
        }

        switch (_barIndex)
        {
            case 0: _dbInfo.m_isGetted1 = true; break;
            case 1: _dbInfo.m_isGetted2 = true; break;
            case 2: _dbInfo.m_isGetted3 = true; break;
        }
        m_btGet.gameObject.SetActive(false);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
    }
    #endregion
}
