/*
 * Turns purchase and payment messages into player feedback: Awake subscribes five handlers. For
 * shop payments, the success path credits diamonds and reports activity, analytics and mission
 * progress, while every shop payment outcome removes the mask object held in m_goMask and shows a
 * tip.
 */
using UnityEngine;


public class ShopMgr : BaseAllSceneSingleton<ShopMgr>
{
    public GameObject m_goMask { get; set; }

    public override void Awake()
    {
        base.Awake();

        MSGCenter.GetInstance().Register("shopBuySuccess", OnBuySuccess);
        MSGCenter.GetInstance().Register("shopBuyFail", OnBuyFail);
        MSGCenter.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        MSGCenter.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        MSGCenter.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }

    //-------------------------------------
    private void OnBuySuccess(System.Object data = null)
    {
        FlyTip.Create("购买成功！");
    }
    private void OnBuyFail(System.Object data)
    {
        // The message data for a failed purchase must be a SingleShopInfo, which is handed to the
        // quick-buy dialog.
        SingleShopInfo nodeInfo = (SingleShopInfo)data;
        FastBuyBox.Create("Prefab/shop/", nodeInfo, "fastBuyBoxSub");
    }
    private void OnPaySuccess(System.Object data)
    {
        PayData payData = (PayData)data;
        // Payment messages are shared with other pay types, so each pay handler ignores anything
        // that is not from the shop.
        if (payData._payType != PayType.Pay_Shop)
        {
            return;
        }

        #region 充值逻辑
        // _payId must be a numeric string, since int.Parse throws otherwise; "3" looks up shop
        // entry 3.
        SingleShopInfo shopInfo = ConfigMgr.GetInstance().m_configParse.libShopInfo.GetInfoByID(int.Parse(payData._payId));
        if (shopInfo != null)
        {
            // m_number diamonds are added to the player and reported to the activity listener.
            PlayerData.GetInstance().m_diamond += shopInfo.m_number;
            MSGCenter.GetInstance().RunListener("updateActivityDB", new ActivityData(ActivityType.CHARGE_DIAMOND, shopInfo.m_number));

            SDKManager.GetSDKManager().TDGAAddEvent("商店购买", "物品ID", "钻石", "数量", shopInfo.m_number, "类型", "购买成功");
            SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("买" + shopInfo.m_trueNumber + "赠" + shopInfo.m_plusNumber, shopInfo.m_number);
        }
        else
        {
            GameLog.GLogWarning(this, "OnPaySuccess: Shop Info Load Failed! ID:" + payData._payId);
        }
        #endregion

        // Mask removal, the tip and the sound run even when the shop entry was not found; only the
        // mission update below depends on it.
        GameObject.Destroy(m_goMask);
        FlyTip.Create("购买成功！");

        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_GetGold));

        if (shopInfo != null)
        {
            MSGCenter.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.CHARGE, shopInfo.m_number));
        }
    }
    private void OnPayFail(System.Object data)
    {
        if (((PayData)data)._payType != PayType.Pay_Shop)
        {
            return;
        }

        GameObject.Destroy(m_goMask);
        FlyTip.Create("购买失败！");
    }
    private void OnPayCancel(System.Object data)
    {
        if (((PayData)data)._payType != PayType.Pay_Shop)
        {
            return;
        }

        GameObject.Destroy(m_goMask);
        FlyTip.Create("购买已取消！");
    }

}
