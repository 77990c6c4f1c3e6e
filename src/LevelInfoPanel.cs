/*
 * Level info panel that receives a PointData through SetData. Its content is built once, shortly
 * after the panel appears: Update adds up unscaled time and, after 0.05 s, calls InitView to show
 * stars, description, reward icons and the tool list. Start sets the battle mode, then either
 * plays the level's plot before closing a door and loading the test scene, or loads that scene at
 * once when there is no plot list. Closing hides the panel and destroys the mask. Scrolling is
 * re-enabled both on close and on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoPanel : BasePanel
{
    public Text m_tfIntroduce;
    public ShowBar m_showBar;
    PointData _pointData;
    public ThreeStar m_threeStar;
    public ItemContent m_barContent;
    float _timer;
    private float _delayTime = 0.05f;
    /// <summary>
    /// Arms the one-time delayed build in Update.
    /// </summary>
    private bool _canGo = true;
    public override void Awake()
    {
        base.Awake();
        _canGo = true;
        _needMask = true;
        _dgtBackKey = () => OnClickBtBack();
    }
    public override void Update()
    {
        base.Update();
        if (_canGo)
        {

            // Unscaled time lets the delay finish even when the time scale is zero.
            _timer += Time.unscaledDeltaTime;
            if (_timer > _delayTime)
            {
                _timer = 0;
                // Cleared before InitView so the full build runs only once; later updates use
                // RefreshView, which does not rebuild the tool list.
                _canGo = false;
                InitView();

            }
        }
    }
    public override void SetData(object data, Action dgtAfterShow = null)
    {
        base.SetData(data, dgtAfterShow);
        // Data that is not a PointData leaves _pointData null.
        this._pointData = data as PointData;
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    void InitView()
    {
        RefreshTop();
        RefreshItemsBar();
        // Builds one tool row per entry; calling it a second time would add a second set of rows.
        m_barContent.InitView(_pointData);
    }
    public void RefreshView()
    {
        RefreshTop();
        RefreshItemsBar();
    }
    /// <summary>
    /// 刷新上方信息
    /// </summary>
    void RefreshTop()
    {
        // A level with no saved record shows zero stars.
        DBSinglePoint v_point = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetInfoByPointName(_pointData.m_id);
        int v_levelStar;
        if (v_point == null) v_levelStar = 0;
        else v_levelStar = v_point.m_curStar;
        m_threeStar.ShowStar(v_levelStar);
        m_tfIntroduce.text = _pointData.m_des;
    }
    /// <summary>
    /// 刷新底部道具
    /// </summary>
    void RefreshItemsBar()
    {
        // No counts are passed, so the reward icons appear without number labels.
        m_showBar.Refresh(_pointData.m_remardResIdList, "Prefab/material/");
    }
    /// <summary>
    /// 点击进入
    /// </summary>
    public void OnClickBtGameStart()
    {
        List<int> v_idList = _pointData.m_plotIdList;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel = BattleModel.BATTLE_LEVEL;
        // A null plot list means there is no story, so the scene loads straight away.
        if (v_idList != null)
        {
            List<SinglePlotInfo> v_list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libPlotInfo.GetInfoListByIdList(v_idList);
            PlotData data = new PlotData(v_list);

            // The panel is hidden and the mask destroyed before the plot plays; the door close and
            // the scene load run later, from m_dgtAfterPlot.
            gameObject.SetActive(false);
            GameObject.Destroy(m_goMask);
            BaseSingleSceneSingleton<PlotMgr>.GetInstance().ShowPlot(data);
            BaseSingleSceneSingleton<PlotMgr>.GetInstance().m_dgtAfterPlot = () =>
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
                {
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
                }, 0f);

            };
        }
        else
        {
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("test", true);
        }

    }
    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClickBtBack()
    {
        // The panel is only hidden, not destroyed, so it can be shown again with its content
        // already built.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        gameObject.SetActive(false);
        GameObject.Destroy(m_goMask);
    }

    /// <summary>
    /// 界面消失需要还原stage运动
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Scrolling is re-enabled here as well, so destroying the panel by any route restores it.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
    }
}
