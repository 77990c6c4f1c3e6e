/*
 * Popup for a regular level point. It follows the same flow as the hero variant but has no
 * pictures and no hero info. ShowUI reads a PointData from the dictionary panel data under
 * "pointData", and InitView shows the level label, description, score bar, stars and rewards from
 * it and from the saved record. Start plays the closing door and then opens fightReadyPanel with
 * the same data. Back, the back key and every mask click re-enable scrolling and destroy the panel
 * and its mask.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelNormalPanel : BasePanel
{
    #region 成员属性
    public StarBar m_starBar;
    public ShowBar m_showBar;
    public ThreeStar m_3Star;
    public Text m_tfLevelNum;
    public Text m_tfDes;

    private PointData _pointData;
    #endregion

    #region 系统函数
    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = delegate ()
        {
            OnClickBtBack();
        };
        // Every screenMaskClick closes this panel, with no guard flag; the handler is removed in
        // OnDestroy.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("screenMaskClick", HandleClickMask);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // This throws if the data is not a dictionary with a "pointData" entry; a value of another
        // type leaves _pointData null, and InitView then throws.
        _pointData = (_data as Dictionary<string, object>)["pointData"] as PointData;
        InitView();
    }
    #endregion
    #region 自定义函数
    void InitView()
    {
        m_tfLevelNum.text = "第 " + _pointData.m_levelName.ToString() + " 关";
        m_tfDes.text = _pointData.m_des;
        // With no saved record, the level is shown with 0 score and 0 stars.
        DBSinglePoint curDBPoint = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetInfoByPointName(_pointData.m_levelName);
        float resScore;
        int resStar;
        if (curDBPoint == null)
        {
            resScore = 0;
            resStar = 0;
        }
        else
        {
            resScore = curDBPoint.m_curScore;
            resStar = curDBPoint.m_curStar;
        }
        m_starBar.InitView(resScore, _pointData.m_scoreList);
        m_3Star.ShowStar(resStar);
        m_showBar.Refresh(_pointData.m_remardResIdList, "Prefab/material/", 1, _pointData.m_rewardNumList,false,0.3f);
    }
    #endregion

    #region 按钮响应函数
    public void OnClickBtBack()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("levelNormalPanel");
        GameObject.Destroy(m_goMask);
    }

    public void OnClickBtStart()
    {
        // The mask is destroyed only in the door callback, once fightReadyPanel has been shown.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor
            (
                BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent,
                "close",
                delegate ()
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel",
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
                    _data, null, true, true, string.Empty);
                    GameObject.Destroy(m_goMask);
                }
            );
    }
    #endregion


    #region 遮罩响应
    public void HandleClickMask(object obj)
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("levelNormalPanel");
        GameObject.Destroy(m_goMask);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("screenMaskClick", HandleClickMask);
    }
    #endregion
}
