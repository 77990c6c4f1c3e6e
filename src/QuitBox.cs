/*
 * Shows the quit dialog. Create blocks scrolling, shows the gift configured for the quit screen,
 * moves the panel to the front and hides the guide. For a time-limited gift, Update refreshes the
 * remaining time every frame. Clicking the gift opens it and closes the dialog, cancel or back
 * plays the exit animation first, and quit logs out and raises "EXIT_REQUEST".
 */
using UnityEngine;
using UnityEngine.UI;
using ALDERO;
using System;

public class QuitBox : BasePanel {
    //圆形展示区域
    public Transform m_picture;
    //右侧的倒计时
    public Text m_time;

    //礼包显示内容(默认 钻石)
    private SingleGiftInfo _info;
    //上一次发送的数据
    private int _lastTime;

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = OnClickBtCancel;
    }

    //这个界面比较特殊不需要用基类控制
    public static QuitBox Create()
    {
        //禁止滚动
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("quitBox", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, delegate()
        {
            QuitBox quit = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<QuitBox>("quitBox");
            //取出退出界面是主界面的配置表
            quit._info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetQuitShowInfo();
            // Cleared so no text shows until Update fills it. For a gift that isn't time-limited
            // it stays empty.
            quit.m_time.text = string.Empty;
            //添加礼包对象
            GameTool.AddPrefab(quit._info.m_picture, "Prefab/gift/", quit.m_picture);
            //滚动到最上方
            quit.transform.SetAsLastSibling();
            //关闭光波
            GuideManager.SetGuideVisible(false);
            
        },false,false,string.Empty);

        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<QuitBox>("quitBox");
    }

    public override void Update()
    {
        base.Update();
        //更新时间
        if (_info != null && _info.m_type == GiftType.TIME_LIMIT)
        {
            // Without a stored gift record, no countdown text is written this frame.
            DBSingleGift dbGift = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbGiftLib.GetDBById(_info.m_id);
            if (dbGift != null)
            {
                //获取结束时间
                DateTime endTime = Convert.ToDateTime(dbGift.m_startTime).AddSeconds(_info.m_timeLimit);
                //获取时间差
                TimeSpan ts1 = endTime - BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
                // For example, m_startTime 10:00:00 with m_timeLimit 3600 ends at 11:00:00. At
                // server time 10:15:30.4 this shows 00:44:29, because rebuilding the TimeSpan
                // drops the milliseconds. Past the end time, the text turns negative.
                m_time.text = new TimeSpan(ts1.Days, ts1.Hours, ts1.Minutes, ts1.Seconds).ToString();
            }
        }
        
    }

    #region======================= click call =======================
    //点击礼包图片
    public void OnClickGiftPic()
    {
        // Marks the gift as opened from the quit dialog before the openGiftBox listeners receive
        // it.
        _info.m_isQuitBoxCall = true;
        //打开礼包
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("openGiftBox", _info);
        if (_info.m_type == GiftType.TIME_LIMIT) {
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在退出界面点击限时礼包");
        }
        // Closes at once, without the exit animation.
        OnDestroyCallBack();
    }

    //点击取消
    public void OnClickBtCancel()
    {
        PlayOutAct(OnDestroyCallBack);
    }

    //点击退出
    public void OnClickBtQuit()
    {
        //退出登录
        KTAccountManager.logout();
    
        //直接退出游戏
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("EXIT_REQUEST", false);
    }
    #endregion

    #region=========================== execute logic =======================
    //销毁回调
    private void OnDestroyCallBack()
    {
        //解禁滚动
        if (BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel == false)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        //开启光波
        GuideManager.SetGuideVisible(true);
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("quitBox");
        Destroy(m_goMask);
    }

    #endregion
}
