/*
 * End-of-level gift offer popup. Start instantiates the gift prefab named by
 * MapRoot.Instance.LevelGiftImg under gift, fills in its level and price, picks the hero or normal
 * buy button from the gift type, plays the enter animation and logs a popup event. Buying sends a
 * PAY_REQUEST message and leaves the popup open; only a PAY_RESULT_SUCCESS message logs the
 * purchase and plays the exit animation, while fail and cancel do nothing. Endcb, stored as
 * EndCallback, sends BATTLE_END_REWARD_OVER.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndBuyPop : PopPanelBase
{
    public Transform gift;
    public GameObject btnNormal;
    public GameObject btnHero;

    public Transform root;

    void Awake()
    {
        // The three pay-result handlers are removed in OnDestroy with the same names and methods.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }

	// Use this for initialization
    override public void Start()
    {
        base.Start();

        //礼品
        UnityEngine.Object resObj = UnityEngine.Resources.Load(MapRoot.Instance.LevelGiftImg);
        // When the prefab cannot be loaded no gift is shown, but the buttons, enter animation and
        // event below still run.
        if (resObj != null)
        {
            //礼包数据
            SingleGiftInfo singleGift = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId);


            //获得关卡等级（用于计算礼包价格）
            int level = -1;
            // The ID passed for the level is offset by 10 above ID 8 and by 5 otherwise: ID 9 asks
            // for 19, ID 8 for 13.
            if (MapRoot.Instance.LevelGiftId >8)
            {
                level = SDKManager.GetSDKManager().GetPackageLevelById(MapRoot.Instance.LevelGiftId + 10);
            }
            else
            {
                level = SDKManager.GetSDKManager().GetPackageLevelById(MapRoot.Instance.LevelGiftId + 5);
            }

            GameObject giftObj = (GameObject)GameObject.Instantiate(resObj);
            GiftPicture currGift = giftObj.GetComponent<GiftPicture>();
            currGift.InitView(level);
            // Only a weapon gift with cost type 1 gets a cash price: a cost of 6 becomes "￥6.00",
            // the diamond price is hidden and the same price is appended to the white price text.
            if (singleGift.m_type == GiftType.WEAPON&& singleGift.m_costType==1)
            {
                currGift.m_priceBlack.text = "￥" + singleGift.m_cost.ToString("0.00");
                currGift.m_diamondPrice.gameObject.SetActive(false);
                currGift.m_priceWhite.text = currGift.m_priceWhite.text + "  ￥" + singleGift.m_cost.ToString("0.00");
            }

            //礼包图层
            giftObj.transform.parent = gift;
            giftObj.transform.localPosition = new Vector3(0, 0, 0);
            giftObj.transform.localScale = new Vector3(0.8f, 0.85f, 1.0f);
        }


        PlayEnterAct(transform);

        EndCallback = Endcb;

        //根据礼包类型设置购买按钮表现
        if (BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_type == GiftType.HERO)
        {
            btnHero.SetActive(true);
            btnNormal.SetActive(false);
        }
        else
        {
            btnHero.SetActive(false);
            btnNormal.SetActive(true);
        }

        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID",
            BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_name, "类型", "弹出");
    }

    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_CANCEL", OnPayCancel);
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
    }

    //关闭
    public void OnclickClose()
    {
        // A time-limited gift sends activeTimeLimitedGift with its ID before the popup plays its
        // exit animation.
        if (BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_type == GiftType.TIME_LIMIT)
		{
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("activeTimeLimitedGift", MapRoot.Instance.LevelGiftId);
		}
        PlayOutAct(false,root);

    }

    //购买
   public void OnclickBuy()
    {
        PayData data;
        data = new PayData();
        data._payId = MapRoot.Instance.LevelGiftId.ToString();
        data._payType = PayType.Pay_Gift;
        // The popup stays open here; it closes in OnPaySuccess.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
    }

    public void Endcb()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER");
    }

    public void OnPaySuccess(object data)
    {
        SDKManager.GetSDKManager().TDGAAddEvent("关卡结束礼包的弹出和购买", "礼包ID", 
            BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(MapRoot.Instance.LevelGiftId).m_name, "类型", "购买成功");
        PlayOutAct(false, root);
    }

    public void OnPayFail(object data)
    {

    }

    public void OnPayCancel(object data)
    {

    }
}
