/*
 * Shows a modal message box with text, a set of buttons and an optional callback. Create blocks
 * scrolling and shows the panel. Once loaded, it sets the text and font size, moves the box to the
 * front and enables the one button that matches the MsgBtType. Confirm and close both play the
 * exit animation, then destroy the panel and mask and announce "closeMsgBox". OnDestroy runs the
 * stored callback unless the box was closed with the close button. In the "test" scene, game time
 * is paused after opening unless the battle is over, and restored in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using ALDERO;
using UnityEngine.SceneManagement;

public class MsgBox : BasePanel {
    /// <summary>
    /// 文本框
    /// </summary>
    public Text m_txTip;

    public System.Collections.Generic.List<GameObject> m_btList;
    //点击按钮回调
    private Action _dgtClickBt;
    //类型
    private MsgBtType _type;
    //弹出消息框类型
    private MsgType _msgType;
    //销毁是不是通过关闭按钮
    private bool _destroyByColose;

    public override void Awake()
    {
        base.Awake();
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") {
            DOTween.defaultTimeScaleIndependent = true;
        }
        _needMask = true;
        _dgtBackKey = () =>
        {
            //点击关闭
            OnClickBtClose();
        };
    }

    public override void Start()
    {
        base.Start();
        StartEndCallback = () =>
        {
            // Skips pausing when BattleData reports that the game is over.
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test" && !BattleData.GetInstance().GameOver) {
                GameState.GetInstance().ApplyTimeScale(0);
            }
                
        };
    }

    public static MsgBox Create(string content, int fontSize = 30, MsgBtType type = MsgBtType.bt_sure, Action dgtClickBt = null, MsgType msgType = MsgType.msg_normal)
    {
        //禁止滚动
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        Transform parent = BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("msgBox", parent, null, delegate()
        {
            MsgBox msg = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<MsgBox>("msgBox");
            msg.m_txTip.text = content;
            msg.m_txTip.fontSize = fontSize;
            //先放到父节点最下边显示出来
            msg.transform.SetAsLastSibling();
            //相关的回调
            msg._msgType = msgType;
            msg._type = type;
            msg._dgtClickBt = dgtClickBt;
            // SetBtVisible uses the enum's integer value as an index into m_btList.
            msg.SetBtVisible(type);
        },false,false,string.Empty);

        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<MsgBox>("msgBox");
    }

    /// <summary>
    /// 设置按钮的可见性，切换类型
    /// </summary>
    /// <param name="type"></param>
    private void SetBtVisible(MsgBtType type)
    {
        //遍历所有的按钮
        for (int i = 0; i < m_btList.Count; i++)
        {
            //如果索引相等
            if((int)type==i)
            {
                // Button i is active only when i equals the type's integer value. For example, a
                // value of 1 shows m_btList[1] and hides the rest; a value past the end of the
                // list hides every button.
                m_btList[i].SetActive(true);
            }else
            {
                m_btList[i].SetActive(false);
            }
        }
    }

    #region=============================== click call =========================================
    //点击确认
    public void OnClickBtSure()
    {
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") {
            DOTween.defaultTimeScaleIndependent = true;
        }
        // Unlike OnClickBtClose, this leaves _destroyByColose false, so the callback passed to
        // Create still runs in OnDestroy.
        PlayOutAct(OnDestroyCallBack);

        //解禁滚动
        if (BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel == false)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }

        if (_msgType == MsgType.msg_buyPowerSuccessful)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("msgBuySuccessful", null);
        }
    }

    //打电话
    public void OnClickBtCall()
    {
        // The call button behaves exactly like confirm.
        OnClickBtSure();
    }

    //点击关闭按钮
    public void OnClickBtClose()
    {
        // Set before the exit animation so that OnDestroy skips _dgtClickBt.
        _destroyByColose = true;
        //解禁滚动
        if (BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel == false)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }

        if (_msgType == MsgType.msg_buyPowerSuccessful)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("msgBuySuccessful", null);
        }


        PlayOutAct(OnDestroyCallBack);
    }

    #endregion

    #region ==================================== execute logic =========================

    public override void OnDestroy()
    {
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test")
        {
            DOTween.defaultTimeScaleIndependent = false;
        }
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") {
            GameState.GetInstance().RemoveTimeScale();
        }
        //没有点击关闭
        if (_dgtClickBt != null && _destroyByColose == false)
        {
            // The back key also goes through OnClickBtClose, so it suppresses this callback too.
            // Only confirm and call let it run.
            _dgtClickBt();
        }
    }

    private void OnDestroyCallBack()
    {
        // Destroys the panel first, then the mask, then sends the closeMsgBox notice.
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("msgBox");
        Destroy(m_goMask);
        //通知消息销毁
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("closeMsgBox", null);
    }
    #endregion
}
