using System;
using System.Collections.Generic;

/// <summary>
/// 剧情管理器. Plays a level's plot lines one after another with the left and right speaker bars
/// ("plotLeftBar" / "plotRightBar", both BasePlotBar). A bar sends "plotOver" when its line has
/// been read (its timer ran out or the player tapped GoToNextPlot); then the next line is shown and
/// after the last one m_dgtAfterPlot runs.
/// </summary>
public class PlotMgr : BaseSingleSceneSingleton<PlotMgr>
{
    private const string LEFT_BAR_ID = "plotLeftBar";
    private const string RIGHT_BAR_ID = "plotRightBar";

    /// <summary>
    /// Runs once the last line is over. Callers set it right after ShowPlot, which is in time
    /// because the first line only starts on the next message drain.
    /// </summary>
    public Action m_dgtAfterPlot;

    private PlotData _data;
    private int _index;
    private int _preHeroId;
    private bool _isLeft;

    /// <summary>
    /// The listener stays for the life of this scene object: removing it from inside its own
    /// "plotOver" call would change the listener list MSGCenter is walking.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("plotOver", HandlePlotOver);
    }

    public void ShowPlot(PlotData data)
    {
        _data = data;
        _index = -1;
        _preHeroId = -1;
        _isLeft = false;
        // The first line goes through the same message as every later one.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("plotOver", null);
    }

    /// <summary>
    /// A speaker who talks again keeps his side and his bar only changes its text (GoOnShow);
    /// a new speaker takes the other side, whose bar slides in the first time it is used.
    /// </summary>
    private void HandlePlotOver(object obj)
    {
        _index++;
        if (_index >= _data.m_infoList.Count)
        {
            EndPlot();
            return;
        }

        Dictionary<string, string> dataDic = new Dictionary<string, string>();
        dataDic.Add("iconId", _data.GetHeadResIdByIndex(_index));
        dataDic.Add("content", _data.GetContentByIndex(_index));

        int heroId = _data.m_infoList[_index].m_heroId;
        if (heroId != _preHeroId)
        {
            _isLeft = !_isLeft;
            _preHeroId = heroId;
        }

        string barId = _isLeft ? LEFT_BAR_ID : RIGHT_BAR_ID;
        BasePlotBar bar = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<BasePlotBar>(barId);
        if (bar == null)
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI(barId, BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dataDic);
        }
        else
        {
            bar.GoOnShow(dataDic);
        }
    }

    private void EndPlot()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestrdoyUINotMask(LEFT_BAR_ID);
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestrdoyUINotMask(RIGHT_BAR_ID);
        if (m_dgtAfterPlot != null)
        {
            m_dgtAfterPlot();
        }
    }

    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("plotOver", HandlePlotOver);
    }
}
