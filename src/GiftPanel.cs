/*
 * Lists every configured gift as a toggle, tracks the selected one and starts a purchase. InitView
 * clones the template Gift once per config entry, pairs each with its sign record and preselects
 * the first. Gift toggles call ShowAndRefreshGiftInfo, which locks the chosen toggle and resets
 * the rest; the "updateGiftPanel" message clears the selection through Refresh. Buy sends the
 * selected gift's id to GiftMgr behind a screen mask.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : BasePanel {
    public Transform m_content;
    public Gift m_gift;
    public MyButton m_btBuy;

    private List<Gift> _giftList;
    private Gift _curGift;

    /// <summary>
    /// 图片显示表示是否为第一次打开界面
    /// </summary>
    private bool _isFirstTime = true;

    override public void ShowUI() {
        base.ShowUI();
        InitView();

        _dgtBackKey = () => {
            OnClickBtBack();
        };

        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open");
    }

    /// <summary>
    /// The listener exists only while the panel is enabled, so a disabled or destroyed panel
    /// receives no refreshes.
    /// </summary>
    private void OnEnable() {
        MSGCenter.GetInstance().Register("updateGiftPanel", Refresh);
    }

    private void OnDisable() {
        MSGCenter.GetInstance().Remove("updateGiftPanel", Refresh);
    }


    public void InitView() {
        gameObject.SetActive(true);
        m_gift.gameObject.SetActive(false);

        // The list is rebuilt on every InitView call; earlier clones are not removed here.
        _giftList = new List<Gift>();
        List<SingleGiftInfo> giftInfoList = ConfigMgr.GetInstance().m_configParse.libGiftInfo.m_infoList;

        foreach (SingleGiftInfo info in giftInfoList) {
            GameObject go = GameObject.Instantiate(m_gift.gameObject) as GameObject;
            Gift gift = go.GetComponent<Gift>();
            go.gameObject.SetActive(true);
            go.transform.SetParent(m_content, false);

            DBSingleSign db = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT,info.m_id);
            gift.InitView(info,db);

            _giftList.Add(gift);
        }

        // Needs at least one gift config entry. _isFirstTime is still true while isOn is set, so
        // if that change reaches Gift.OnClickTgGift, its sound check skips the click sound; the
        // flag is cleared afterwards so later clicks play it.
        _giftList[0].m_tgGift.isOn = true;
        _giftList[0].m_imgCheckOn.gameObject.SetActive(true);
        _isFirstTime = false;
    }

    void Refresh(object data=null) {
        ShowAndRefreshGiftInfo();
    }

    public void ShowAndRefreshGiftInfo(Gift gift = null) {
        m_btBuy.EnableTouch(true);
        _curGift = gift;

        // The selected toggle is made non-interactable so it cannot be clicked off. Buy is
        // disabled when the gift's m_buyTime is set and its sign record is marked signed.
        if (_curGift != null) {
            _curGift.m_tgGift.interactable = false;

            if(_curGift.m_info.m_buyTime && _curGift.m_db.m_isSigned) {
                m_btBuy.EnableTouch(false);
            }
        }

        // With a null gift, every toggle goes back to interactable and unchecked, and buy stays
        // enabled.
        foreach (Gift item in _giftList) {
            if (item == _curGift) {
                continue;
            } else {
                item.m_tgGift.interactable = true;
                item.m_imgCheckOn.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickBtBack() {
        // The message is broadcast before the panel is destroyed; this panel's own Refresh is
        // still registered, so it clears the selection as well.
        MSGCenter.GetInstance().RunListener("updateGiftPanel");

        if (PanelMgr.GetInstance().m_havePrePanel) {
            UIMgr.GetInstance().DestroyPanel("giftPanel");
        } else {
            PlayerData.GetInstance().m_canScroll = true;

            UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () => {
                UIMgr.GetInstance().DestroyPanel("giftPanel");
                UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            });
        }
    }

    public void OnClickBtBuy() {
        // When nothing is selected, either before any choice or after a refresh, a message box
        // appears instead of a purchase.
        if(_curGift==null) {
            MsgBox.Create("请选择任意礼包！",60,MsgBtType.bt_sure);
            return;
        }

        PayData data = new PayData();
        data._payType = PayType.Pay_Gift;
        data._payId = _curGift.m_info.m_id.ToString();

        // The purchase is sent only once screenMask has been created, and its ScreenMask is passed
        // to GiftMgr.
        UIMgr.GetInstance().ShowUI("screenMask", SceneMgr.GetInstance().m_goCurScene.transform, null, null, (go) => {
            GiftMgr.GetInstance().SendBuyMsg(data, go.GetComponent<ScreenMask>());
        });
    }

    public bool m_isFirstTime {
        get {
            return _isFirstTime;
        }
    }
}
