/*
 * Dialogue bars that count down once shown and then broadcast plotOver a single time. Subclasses
 * start the count by setting m_canTime after their entry animation or content swap, and the
 * listener of plotOver decides what comes next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//**模块名: PlotBar
//**功  能: 剧情对话框
public abstract class BasePlotBar : BaseUI
{
    public CanvasGroup m_bgCanvasGroup;
    public Text m_tfContent;
    public Transform m_bgTransform;

    [HideInInspector]
    public bool m_canTime;
    protected float _duration = 2.0f;
    protected float _curTime;

    protected string _iconId;

    public override void Start()
    {
        base.Start();
        // The bar begins fully transparent so nothing shows before a subclass fades the background
        // in.
        m_bgCanvasGroup.alpha = 0;
    }

    void Update()
    {
        if (m_canTime)
        {
            // Unscaled time keeps the count running even while the game's time scale is zero.
            _curTime += Time.unscaledDeltaTime;
            if (_curTime >= _duration)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("plotOver", null);
                _curTime = 0;
                m_canTime = false;
            }
        }
    }

    public void GoToNextPlot()
    {
        m_canTime = true;
        // Setting the elapsed time to the full duration makes the next Update raise plotOver at
        // once, skipping the rest of the wait.
        _curTime = _duration;
    }

    public abstract void GoOnShow(Dictionary<string, string> dataDic);
}
