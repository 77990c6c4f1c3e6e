/*
 * Panel for unlocking a locked chapter, opened with a MapUnlock as its data. ShowUI reads the
 * current stars, chapter config and cost from it. InitView shows the needed and owned stars, the
 * coin or diamond cost, and the money price. The chapter is unlocked either by spending coins or
 * diamonds, or by sending a pay request and waiting for the pay result messages registered in
 * Awake. Both routes end in DoUnlock, which records the chapter, hides the lock, refreshes level
 * selection and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 说明：解锁章节界面
/// </summary>
public class TipUnlockChapterPanel : BasePanel
{
    #region 成员属性
    public Text m_tfTitle;
    public Text m_tfNeedNum;
    public Text m_tfCurNum;
    public Text m_tfCost;
    public Text m_tfRMBCost;
    public System.Collections.Generic.List<GameObject> m_icon;

    /// <summary>
    /// Copied from m_costValue in ShowUI; this is the amount checked and deducted, in coins or
    /// diamonds depending on m_costType.
    /// </summary>
    private int _cost;
    private int _curNum;
    private SingleChapterInfo _info;
    private MapUnlock _mapUnlock;
    private GameObject _goMask2;
    #endregion

    #region 系统函数

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = delegate ()
        {
            OnClickBtClose();
        };
        // Pay listeners are registered once per panel in Awake and removed in OnDestroy.
        InitListener();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        _mapUnlock = _data as MapUnlock;
        _curNum = _mapUnlock.m_curStar;
        _info = _mapUnlock.m_chapterInfo;
        _cost = _info.m_costValue;
        InitView();
    }
    #endregion

    #region 自定义函数
    private void InitView()
    {
        m_tfCurNum.text = _curNum.ToString();
        m_tfNeedNum.text = _info.m_unlockStar.ToString();

        m_tfCost.text = _info.m_costValue.ToString();
        m_tfRMBCost.text = "¥ " + _info.m_rmbCostValue.ToString();

        // Entry 0 is shown for a coin cost and entry 1 for a diamond cost; any other cost type
        // leaves both as they were.
        switch (_info.m_costType)
        {
            case costType.coin:
                {
                    m_icon[0].SetActive(true);
                    m_icon[1].SetActive(false);
                    break;
                }
            case costType.diamond:
                {
                    m_icon[0].SetActive(false);
                    m_icon[1].SetActive(true);
                    break;
                }
        }
    }


    #endregion

    #region 充值响应
    private void InitListener()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }

    private void OnPaySuccess(object data)
    {
        // The message data must be a PayData. Only results of type Pay_UnlockChapter are handled,
        // so results for other purchases are ignored here.
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_UnlockChapter)
        {
            DoUnlock();
        }
    }

    private void OnPayFail(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_UnlockChapter)
        {
            MsgBox.Create("解锁失败！", 60, MsgBtType.bt_sure, null);
        }
    }

    private void OnPayCancel(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType == PayType.Pay_UnlockChapter)
        {
            MsgBox.Create("解锁已取消！", 60, MsgBtType.bt_sure, null);
        }
    }
    #endregion

    #region 按钮响应函数

    public void OnClickBtCollect()
    {
        // Stores the current map id as the jump target, then reloads the SelectLevel scene.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_jumpMapId = BaseAllSceneSingleton<PlayerData>.GetInstance().m_curMapId;
        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("SelectLevel",false);
    }

    public void OnClickBtRmbUnlock()
    {
        PayData payData;
        payData = new PayData();
        // The request carries a fixed id, the chapter name and the money price; the unlock itself
        // waits for OnPaySuccess.
        payData._payId = "17";
        payData._payType = PayType.Pay_UnlockChapter;
        payData.payName = _info.m_name;
        payData.value = _info.m_rmbCostValue;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", payData);
    }

    /// <summary>
    /// 金币/钻石解锁
    /// </summary>
    public void OnClickBtUnlock()
    {
        switch (_info.m_costType)
        {
            case costType.coin:
                // The balance is deducted only when it covers the full cost. Otherwise the shop
                // entry from getBestCoin or getBestDiamond is offered in a quick buy box, and
                // nothing else changes.
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin >= _cost)
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin -= _cost;
                    DoUnlock();
                }
                else
                {
                    SingleShopInfo parInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
                    FastBuyBox.Create("Prefab/shop/", parInfo, "fastBuyBox");
                }

                break;
            case costType.diamond:
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= _cost)
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _cost;
                    // Only the diamond route reports the spend through SDKManager.
                    SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("解锁章节", _cost);
                    DoUnlock();
                }
                else
                {
                    SingleShopInfo parInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                    FastBuyBox.Create("Prefab/shop/", parInfo, "fastBuyBox");
                }
                break;
        }
    }

    private void DoUnlock()
    {
        PlayerData pd = BaseAllSceneSingleton<PlayerData>.GetInstance();
        // Appends '|' and the chapter id to the unlocked chapter string; for example, "1" becomes
        // "1|3" for id 3.
        pd.m_unlockChapter = pd.m_unlockChapter + '|' + _info.m_id;

        // Hides the lock object on the map before the level data is refreshed.
        _mapUnlock.gameObject.SetActive(false);

        BaseAllSceneSingleton<PlayerData>.GetInstance().UpdateByUnlockChapter(_info);
        BaseSingleSceneSingleton<SelectLevel>.GetInstance().RefreshData();
        // This chapter's map must already be in SelectLevel's list, because the result is used
        // directly.
        LevelMap levelMap = BaseSingleSceneSingleton<SelectLevel>.GetInstance().GetMapFromList(_mapUnlock.m_chapterInfo.m_id);
        levelMap.SetCurGreenSpriteForUnlock(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curPointId);

        // The panel is closed before the success box is created.
        OnClickBtClose();

        MsgBox.Create("恭喜解锁新地图", 40, MsgBtType.bt_sure, null);
    }

    public void OnClickBtClose()
    {
        // Shared by the Close button, the back key and DoUnlock.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("tipUnlockChapterPanel");

        GameObject.Destroy(m_goMask);
    }



    #endregion


    public override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the three pay listeners added by InitListener.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_CANCEL", OnPayCancel);
    }
}
