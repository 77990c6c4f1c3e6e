/*
 * Shows a story dialogue bar. ShowUI reads the icon id, side and text from a string dictionary,
 * places the bar off-screen on that side and slides it in. It then moves and fades in the
 * background. After that, a timer starts and raises "plotOver" after two seconds of unscaled time;
 * GoToNextPlot skips straight to the end of the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using ALDERO;

public class PlotBar : BaseUI {
    //左边的icon
    public Image m_leftIcon;
    //右边的icon
    public Image m_rightIcon;
    //说话的内容
    public Text m_tfContent;
    //动态的
    public Transform m_bgTransform;
    public CanvasGroup m_bgCanvasGroup;
    [HideInInspector]
    public bool m_canTime;

    //精灵id
    private string _iconId;
    //位置
    private string _pos;
    private float _curTime;

    //持续的时间
    private float _duration = 2.0f;

    public override void Start()
    {
        base.Start();
        // The background starts invisible; MoveBar fades it to 1.
        m_bgCanvasGroup.alpha = 0;
    }

    void Update()
    {
        if (m_canTime)
        {
            // Unscaled time keeps the countdown running even when the game time scale is 0.
            _curTime += Time.unscaledDeltaTime;
            if (_curTime >= _duration)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("plotOver", null);
                _curTime = 0;
                m_canTime = false;
            }
        }
    }

    // ================================= update data ==================================
    //show
    public override void ShowUI()
    {
        base.ShowUI();
        //更新数据
        Dictionary<string, string> data = _data as Dictionary<string, string>;
        // _data must be a Dictionary<string, string> that holds the keys iconId, pos and content;
        // if any key is missing, the indexer throws.
        _iconId = data["iconId"];
        _pos = data["pos"];
        m_tfContent.text = data["content"];

        //判断位置
        LoadRequest lr = GameTool.GetLoadRequest(_iconId, "Texture/" + _iconId, null);
        if (_pos == "left")
        {
            transform.localPosition = new Vector3(-720,24,0);
            m_bgTransform.localPosition = new Vector3(43,38,0);
        }else if(_pos=="right")
        {

            transform.localPosition = new Vector3(720, -195, 0);
            m_bgTransform.localPosition = new Vector3(43, -70, 0);

        }
        MoveBar();
    }

    public void GoToNextPlot()//手指点击去下一个对白
    {

        m_canTime = true;
        // With _curTime set to _duration, the next Update fires plotOver at once and resets the
        // timer.
        _curTime = _duration;
        
    }

    /// <summary>
    /// 移动对话条
    /// </summary>
    private void MoveBar()
    {
        // For example, a "right" bar starts at x 720 and slides to x -87 in 0.3 s, then its
        // background moves to (43,-16) and fades in over 0.5 s before the timer starts. Any other
        // pos slides to x -18.
        if(_pos == "right")
        {
            transform.DOLocalMoveX(-87F, 0.3f).OnComplete(() =>
            {
                //动态对象开启
                m_bgTransform.DOLocalMove(new Vector3(43, -16), 0.5f).OnComplete(() =>
                {
                    m_canTime = true;

                });
                m_bgCanvasGroup.DOFade(1, 0.5f);
            });
           
        }else
        {
            transform.DOLocalMoveX(-18F, 0.3f).OnComplete(() =>
            {
                //动态对象开启
                m_bgTransform.DOLocalMove(new Vector3(43, -16), 0.5f).OnComplete(() =>
                {
                    m_canTime = true;

                });
                m_bgCanvasGroup.DOFade(1, 0.5f);
            });
        }

    }
}
