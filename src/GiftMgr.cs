/*
 * Tracks running time-limited gifts and sold one-time gifts, driven by MSGCenter messages. Awake
 * registers the handlers and seeds both lists from DataMgr's gift and sign tables. Each frame,
 * Update deletes the database rows of gifts queued as trash and queues gifts whose time has run
 * out. Purchases leave through SendBuyMsg as a PAY_REQUEST, and the pay result handlers close the
 * screen mask and show a tip. On success they also fire giftReward and record a one-time sale.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 礼包管理类，录入开启的礼包，处理一些逻辑计算。
/// </summary>
public class GiftMgr : BaseAllSceneSingleton<GiftMgr>
{
    /// <summary>
    /// Ids of one-time gifts already bought; it is seeded from signed GIFT rows in Awake, extended
    /// by OnPaySuccess and read by IsOneTimeGiftSold.
    /// </summary>
    private List<int> _oneTimeGiftIdList = new List<int>();
    /// <summary>
    /// Time-limited gifts now running; GetActiveTimeLimitedGiftDBList hands out this same list.
    /// </summary>
    private List<DBSingleGift> _activeGiftDBList = new List<DBSingleGift>();
    /// <summary>
    /// Entries taken off the active list and waiting for ClearTrash to delete their rows.
    /// </summary>
    private List<DBSingleGift> _trashDBList = new List<DBSingleGift>();

    /// <summary>
    /// Set by SendBuyMsg and destroyed by whichever pay result handler runs.
    /// </summary>
    private ScreenMask _mask;

    public override void Awake()
    {
        base.Awake();
        Init();
        _activeGiftDBList.AddRange(DataMgr.GetInstance().m_dbGiftLib.m_infoList.ToArray());
        List<DBSingleSign> temp = DataMgr.GetInstance().m_dbSignLib.GetDBListByType(SignTable.GIFT);
        // Only GIFT sign rows marked signed count as sold.
        for (int i = 0, length = temp.Count; i < length; i++)
        {
            if (temp[i].m_isSigned)
                _oneTimeGiftIdList.Add(temp[i].m_tableId);
        }
    }

    private void Init()
    {
        MSGCenter.GetInstance().Register("openGiftBox", OpenGiftBox);
        MSGCenter.GetInstance().Register("activeTimeLimitedGift", AddTimeLimitedGiftInfo);
        MSGCenter.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        MSGCenter.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        MSGCenter.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }

    private void Update()
    {
        // Trash is cleared before AutoClean runs, so a gift that expires this frame loses its
        // database row on the next frame.
        ClearTrash();

        AutoClean();
    }

    private void AutoClean()
    {
        // Walks backwards because ThrowTrash removes from this list, which keeps lower indexes
        // valid.
        for (int j = _activeGiftDBList.Count - 1; j >= 0; j--)
        {
            SingleGiftInfo info = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(_activeGiftDBList[j].m_id);
            
            DateTime startTime = Convert.ToDateTime(_activeGiftDBList[j].m_startTime);
            // A gift expires once server time passes its start plus m_timeLimit seconds: one
            // started at 12:00:00 with a limit of 300 goes to the trash after 12:05:00.
            if (TimeMgr.GetInstance().m_curServerTime > startTime.AddSeconds(info.m_timeLimit))
            {
                ThrowTrash(info.m_id);
            }
        }
    }

    public void ThrowTrash(int id)
    {
        // Looks the gift up in DataMgr's gift table, not in the active list; an unknown id does
        // nothing.
        DBSingleGift info = DataMgr.GetInstance().m_dbGiftLib.GetDBById(id);
        if (info != null)
        {
            _activeGiftDBList.Remove(info);
            _trashDBList.Add(info);
        }

    }

    /// <summary>
    /// Opens the database once for the whole batch of deletes, then clears the list after they are
    /// done. The deleted rows also leave DataMgr's copy of the gift table.
    /// </summary>
    private void ClearTrash()
    {
        int count = _trashDBList.Count;
        if (count == 0)
            return;
        GameDB db = DataMgr.GetInstance().m_db;
        db.OpenDB();
        for (int i = 0; i < count; i++)
        {
            db.SQLDelete("gift", new string[] { "id" }, new string[] { _trashDBList[i].m_id.ToString() });
            DataMgr.GetInstance().m_dbGiftLib.m_infoList.Remove(_trashDBList[i]);

        }
        db.CloseDB();
        _trashDBList.Clear();
    }

    public bool IsTimeLimitedGiftActived()
    {
        return _activeGiftDBList != null && _activeGiftDBList.Count > 0;
    }

    public bool IsOneTimeGiftSold(int id)
    {
        return _oneTimeGiftIdList.Contains(id);
    }

    public List<DBSingleGift> GetActiveTimeLimitedGiftDBList()
    {
        return _activeGiftDBList;
    }

    private void OpenGiftBox(object data)
    {
        PlayerData.GetInstance().m_canScroll = false;
        SingleGiftInfo info = (SingleGiftInfo)data;
        // The setup below runs in the panel's load callback, once the GiftBox component can be
        // fetched.
        UIMgr.GetInstance().ShowPanel("giftBox", SceneMgr.GetInstance().m_goCurScene.transform, null, () => 
        {
            GiftBox gb = UIMgr.GetInstance().GetUIByKe<GiftBox>("giftBox");
            //获取金额档位
            int level = info.m_id > 8 ? SDKManager.GetSDKManager().GetPackageLevelById(info.m_id + 10) : SDKManager.GetSDKManager().GetPackageLevelById(info.m_id + 5);
            // The SDK package level is looked up with the gift id plus 10 when the id is above 8,
            // else plus 5, so gift 3 asks for 8 and gift 9 for 19. Level 1 shows only m_btBuy, 2
            // or 3 only m_btGet, any other level neither.
            bool activeHeart = false; bool activePrice = false;
            switch (level)
            {
                case 1:
                    activeHeart = true;
                    break;
                case 2:
                    activePrice = true;
                    break;
                case 3:
                    activePrice = true;
                    break;
                default:
                    break;
            }
            gb.m_btBuy.gameObject.SetActive(activeHeart);
            gb.m_btGet.gameObject.SetActive(activePrice);
            GameTool.AddPrefab(info.m_picture, "Prefab/gift/", gb.m_pic, (go) =>
            {
                GiftPicture gp = go.GetComponent<GiftPicture>();

                int pictureLevel = info.m_id > 8 ? SDKManager.GetSDKManager().GetPackageLevelById(info.m_id+10) : SDKManager.GetSDKManager().GetPackageLevelById(info.m_id + 5);
                gp.InitView(pictureLevel);
                // Weapon gifts with cost type 1 show the cost in yuan with two decimals, so 6
                // becomes ￥6.00, and hide the diamond price.
                if (info.m_type == GiftType.WEAPON && info.m_costType == 1)
                {
                    gp.m_priceBlack.text = "￥" + info.m_cost.ToString("0.00");
                    gp.m_diamondPrice.gameObject.SetActive(false);
                    gp.m_priceWhite.text += "  ￥" + info.m_cost.ToString("0.00");
                }
            });
            gb.m_info = info;
            DBSingleSign tempSn = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, info.m_id);
            // A one-time gift whose sign row is already signed keeps both buttons visible but
            // disables their touch.
            if (info.m_buyTime && tempSn.m_isSigned)
            {
                gb.m_btBuy.EnableTouch(false, false);
                gb.m_btGet.EnableTouch(false, false);
            }
            gb.m_time.text = string.Empty;
        }, false, info.m_isHidePrePanel, string.Empty);
    }

    /// <summary>
    /// The start time is stored as quoted text. AutoClean later parses it back with
    /// Convert.ToDateTime. A gift already running is not added again.
    /// </summary>
    private void AddTimeLimitedGiftInfo(object data)
    {
        int id = (int)data;
        if (_activeGiftDBList.Exists(g => g.m_id == id))
            return;
        SingleGiftInfo info = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(id);

        DBSingleGift db = new DBSingleGift(id, "\"" + TimeMgr.GetInstance().m_curServerTime + "\"");
        _activeGiftDBList.Add(db);
        // The entry also goes into DataMgr's gift table, which is where ThrowTrash and ClearTrash
        // look for it.
        DataMgr.GetInstance().m_dbGiftLib.m_infoList.Add(db);
    }

    private void OnPaySuccess(object data)
    {
        PayData payData = (PayData)data;
        // Only gift payments are handled; other pay types return at once.
        if (payData._payType != PayType.Pay_Gift)
            return;
        SingleGiftInfo info = ConfigMgr.GetInstance().m_configParse.libGiftInfo.GetInfoByID(int.Parse(payData._payId));
        if (info != null)
        {
            MSGCenter.GetInstance().RunListener("giftReward", int.Parse(payData._payId));
        }
        else
        {
            GameLog.GLogWarning(this, "OnPaySuccess: Gift Info Load Failed! ID:" + payData._payId);
        }
        // The mask is closed even when the gift config is missing, before that case returns.
        if (_mask != null)
            Destroy(_mask.gameObject);
        if (info == null)
            return;
        if (info.m_buyTime)
        {
            // The sign write sits between OpenDB and CloseDB because the m_isSigned setter writes
            // the row; the Contains check keeps the sold list free of duplicates.
            DBSingleSign signDB = DataMgr.GetInstance().m_dbSignLib.GetInfoById(SignTable.GIFT, info.m_id);
            GameDB db = DataMgr.GetInstance().m_db;
            db.OpenDB();
            signDB.m_isSigned = true;
            db.CloseDB();
            if (!_oneTimeGiftIdList.Contains(info.m_id))
                _oneTimeGiftIdList.Add(info.m_id);
            MSGCenter.GetInstance().RunListener("updateGiftPanel", null);
        }

        if (info.m_type == GiftType.TIME_LIMIT)
        {
            // A bought time-limited gift leaves the active list at once rather than waiting for
            // its time to run out.
            ThrowTrash(info.m_id);
            MSGCenter.GetInstance().RunListener("buyTimeLimitedGiftSucceed", info.m_id);
        }

        FlyTip.Create("购买成功！");
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
        // Analytics events follow: one for every purchase, one more chosen by m_nextScene and gift
        // name, and one when a time-limited gift came from the quit box.
        SDKManager.GetSDKManager().TDGAAddEvent("玩家购买礼包", "礼包ID", info.m_name, "类型", "购买成功");

        if (SceneMgr.GetInstance().m_nextScene == "Main")
        {
            if (info.m_name == "特惠礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买特惠礼包", "类型", "购买成功");
            }
            else if (info.m_name == "新手礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买新手礼包", "类型", "购买成功");
            }
            else if (info.m_name == "限时礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在主界面购买限时礼包", "类型", "购买成功");
            }
        }
        else if (SceneMgr.GetInstance().m_nextScene == "SelectLevel")
        {
            if (info.m_name == "特惠礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买特惠礼包", "类型", "购买成功");
            }
            else if (info.m_name == "新手礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买新手礼包", "类型", "购买成功");
            }
            else if (info.m_name == "限时礼包")
            {
                SDKManager.GetSDKManager().TDGAAddEvent("玩家在关卡界面购买限时礼包", "类型", "购买成功");
            }
        }

        if (info.m_isQuitBoxCall && info.m_type == GiftType.TIME_LIMIT)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在退出界面购买限时礼包", "类型", "购买成功");
        }
    }

    private void OnPayFail(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType != PayType.Pay_Gift)
            return;
        // Failure and cancel both close the mask and show a tip but leave the gift lists
        // unchanged.
        if (_mask != null)
            Destroy(_mask.gameObject);
        FlyTip.Create("购买失败！");
    }

    private void OnPayCancel(object data)
    {
        PayData payData = (PayData)data;
        if (payData._payType != PayType.Pay_Gift)
            return;
        if (_mask != null)
            Destroy(_mask.gameObject);
        FlyTip.Create("购买已取消！");
    }

    public void SendBuyMsg(object data, ScreenMask mask = null)
    {
        // The mask is stored before the request goes out so the result handler can close it; a
        // second call before a result replaces it, and the default null leaves nothing to close.
        _mask = mask;
        MSGCenter.GetInstance().RunListener("PAY_REQUEST", data);
    }
}
