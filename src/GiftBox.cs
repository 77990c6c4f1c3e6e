/*
 * Gift pack panel that shows a live countdown for time-limited gifts and handles buying with real
 * money or diamonds. Buying logs analytics events by scene and gift name, then closes the panel at
 * once. When the next scene is "test", the panel freezes the game's time scale once it has
 * finished opening, and restores it when it is destroyed. The close button instead plays the exit
 * animation before tearing down.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//**模块名: GiftBox
//**功  能: 礼包界面
public class GiftBox : BasePanel
{
    private enum costType
    {
        /// <summary>
        /// The numeric values must match m_info.m_costType, which is cast straight to this enum.
        /// </summary>
        RMB = 1,
        DIAMOND,
    }

    public Transform m_pic;

    public MyButton m_btBuy;
    public MyButton m_btGet;
    public Text m_time;

    public SingleGiftInfo m_info;

    public override void Awake()
    {
        base.Awake();
        // Requests a background mask, and routes the back key to the same close path as the close
        // button.
        _needMask = true;
        _dgtBackKey = OnClickBtClose;
    }

    public override void Start()
    {
        base.Start();
        // The time scale drops to zero only after the opening animation ends, and OnDestroy undoes
        // it under the same "test" check, so the two stay paired.
        StartEndCallback += () =>
        {
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") GameState.GetInstance().ApplyTimeScale(0);
        };
    }

    public override void Update()
    {
        base.Update();
        if (m_info != null && m_info.m_type == GiftType.TIME_LIMIT)
        {
            DBSingleGift info = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbGiftLib.GetDBById(m_info.m_id);
            if (info != null)
            {
                // The end is the stored start time plus m_timeLimit seconds, and the remaining
                // span is measured against server time, not the device clock.
                DateTime endTime = System.Convert.ToDateTime(info.m_startTime).AddSeconds(m_info.m_timeLimit);
                TimeSpan interval = endTime - BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
                // Rebuilding the span from days, hours, minutes and seconds drops milliseconds, so
                // 90061 seconds left prints as "1.01:01:01".
                m_time.text = new TimeSpan(interval.Days, interval.Hours, interval.Minutes, interval.Seconds).ToString();
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") GameState.GetInstance().RemoveTimeScale();
    }

    public void OnClickBtClose()
    {
        PlayOutAct(OnDestroyCallBack);
    }

    private void OnDestroyCallBack()
    {
        // Scrolling is turned back on only when no earlier panel is still open underneath.
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("giftBox");
        // The mask is a separate object, so it must be destroyed here along with the panel.
        Destroy(m_goMask);
    }

    public void OnClickBtBuy()
    {
        switch ((costType)m_info.m_costType)
        {
            case costType.RMB:
                {
                    // The gift id, as a string, identifies the purchase to the payment request.
                    PayData pd = new PayData();
                    pd._payType = PayType.Pay_Gift;
                    pd._payId = m_info.m_id.ToString();

                    ScreenMask sm = null;
                    // The purchase message is sent only once the screen mask has loaded, so the
                    // mask can be handed to GiftMgr along with the request.
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI("screenMask", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, go =>
                    {
                        sm = go.GetComponent<ScreenMask>();

                        BaseAllSceneSingleton<GiftMgr>.GetInstance().SendBuyMsg(pd, sm);
                    });
                }
                break;
            case costType.DIAMOND:
                {
                    // With too few diamonds, a fast-buy box opens for the best diamond shop offer,
                    // and nothing is deducted or awarded.
                    if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond < m_info.m_cost)
                    {
                        SingleShopInfo next = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                        FastBuyBox.Create("Prefab/shop/", next, "fastBuyBox");
                    }
                    else
                    {
                        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= m_info.m_cost;
                        // Other code receives the gift id through the giftReward message and
                        // grants the contents.
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("giftReward", m_info.m_id);

                        FlyTip.Create("购买成功！");
                    }
                }
                break;
        }

        // The analytics events below are logged on every click, whatever the cost type and whether
        // or not the purchase went through.
        SDKManager.GetSDKManager().TDGAAddEvent("玩家购买礼包", "礼包ID", m_info.m_name, "类型", "点击购买");

        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
        {
            if (m_info.m_name == "特惠礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买特惠礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "新手礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买新手礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "限时礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买限时礼包", "类型", "点击购买");
            }
        }
        else if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "SelectLevel")
        {
            if (m_info.m_name == "特惠礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买特惠礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "新手礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买新手礼包", "类型", "点击购买");
            }
            else if (m_info.m_name == "限时礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买限时礼包", "类型", "点击购买");
            }
        }

        if (m_info.m_isQuitBoxCall && m_info.m_type == GiftType.TIME_LIMIT)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在退出界面购买限时礼包", "类型", "点击购买");
        }

        // The panel closes right away, without the exit animation, in every branch.
        OnDestroyCallBack();
    }
}
