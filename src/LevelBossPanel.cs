/*
 * Boss-level info panel. ShowUI reads a PointData from the passed dictionary and fills the level
 * name, description, saved score, star count and reward icons with their counts. Back, the back
 * key and a click on the screen mask each re-enable scrolling, destroy the panel through UIMgr and
 * destroy the mask. Start closes a door transition and, once it has closed, opens fightReadyPanel
 * with the same data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelBossPanel : BasePanel
{

    public StarBar m_starBar;
    public ShowBar m_showBar;
    public ThreeStar m_3Star;
    public Text m_tfLevelNum;
    public Text m_tfDes;
    PointData _pointData;
    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = () => OnClickBtBack();
        // Registered here and removed in OnDestroy, so the mask handler lasts exactly as long as
        // the panel.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("screenMaskClick", HandleClickMask);
    }
    public override void ShowUI()
    {
        base.ShowUI();
        // _data must be a Dictionary<string, object> holding a PointData under the key pointData;
        // otherwise this line throws before InitView runs.
        _pointData = (_data as Dictionary<string, object>)["pointData"] as PointData;
        InitView(); 
    }
    void InitView()
    {
        // The level name is wrapped in the "level N" text, e.g. 3 becomes 第 3 关.
        m_tfLevelNum.text = "第 " + _pointData.m_levelName.ToString() + " 关";
        m_tfDes.text = _pointData.m_des;
        DBSinglePoint v_point = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetInfoByPointName(_pointData.m_levelName);
        float v_score;
        int v_star;
        // With no saved record for this level, the panel shows zero score and zero stars.
        if (v_point == null)
        {
            v_score = 0;
            v_star = 0;
        }
        else
        {
            v_score = v_point.m_curScore;
            v_star = v_point.m_curStar;
        }
        // The star bar gets the current score together with the level's score thresholds.
        m_starBar.InitView(v_score, _pointData.m_scoreList);
        m_3Star.ShowStar(v_star);
        // Rewards load from material prefabs at scale 1, with m_rewardNumList supplying the count
        // under each icon.
        m_showBar.Refresh(_pointData.m_remardResIdList, "Prefab/material/", 1f, _pointData.m_rewardNumList);
    }
    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnClickBtBack()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("levelBossPanel");
        GameObject.Destroy(m_goMask);
    }
    /// <summary>
    /// 点击开始
    /// </summary>
    public void OnClickBtStart()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
         {
             // The original _data dictionary is passed on unchanged to fightReadyPanel. The mask
             // is destroyed only after the door has closed.
             BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel",BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,_data,null,true,true,string.Empty);
             GameObject.Destroy(m_goMask);
         }, 0f);

    }
    /// <summary>
    /// 遮罩
    /// </summary>
    /// <param name="obj"></param>
    public void HandleClickMask(object obj)
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("levelBossPanel");
        GameObject.Destroy(m_goMask);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("screenMaskClick", HandleClickMask);
    }
}
