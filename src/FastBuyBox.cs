/*
 * Shows a quick-purchase popup for one shop item. Create blocks scrolling and asks UIMgr to show
 * the panel. In the load callback it fills the icon, amount and price, restyles the button for the
 * best diamond pack according to the SDK package level, and logs a "shown" analytics event.
 * OnClickBtBuy logs the click, then either raises a pay request for diamond packs or deducts coin
 * or diamond through isPlayerPayByType to grant coins or power, and closes through
 * OnDestroyCallBack. When the next scene is "test", the panel applies a time scale of 0 after
 * opening and removes it on close.
 */
using UnityEngine;
using UnityEngine.UI;
using ALDERO;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class FastBuyBox : BasePanel {
    //盒子图片
    public Transform m_icon;
    //数量描述
    public Text m_txNum;
    //按钮描述
    public Text m_txBtName;
    //货币图标
    public Image m_costIcon;
    //货币数量描述
    public Text m_txPrice;

    //当前显示的商品信息
    private SingleShopInfo _info;

    public override void Awake()
    {
        base.Awake();
        // Makes DOTween tweens ignore Time.timeScale, so the panel's own animations keep running
        // after the time scale is set to 0.
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") {
            DOTween.defaultTimeScaleIndependent = true;
        }
        _needMask = true;
        // The back key closes the panel the same way as the close button, with the exit animation.
        _dgtBackKey = OnClickBtClose;
    }

    public override void Start()
    {
        base.Start();
        // This goes into the base panel's StartEndCallback. In the "test" scene it applies a time
        // scale of 0, which OnDestroyCallBack undoes with RemoveTimeScale.
        StartEndCallback = () =>
        {
            if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") {
                GameState.GetInstance().ApplyTimeScale(0);
            }
                
        };
    }

    public static FastBuyBox Create(string path,SingleShopInfo info, string key="fastBuyBox")
    {
        //禁止滚动
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fastBuyBox", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, delegate()
        {
            FastBuyBox box = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FastBuyBox>(key);
            // _info is kept so that OnClickBtBuy can later read the item's type, cost and amounts.
            box._info = info;
            //添加礼包
            GameTool.AddPrefab(info.m_icon, "Prefab/shop/", box.m_icon, null);
            //数量
            box.m_txNum.text = info.m_number.ToString();
            //判断是不是推荐
            if (info == BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond() )
            {
                // The == is a reference comparison, so only the exact object returned by
                // getBestDiamond matches. Level 1 keeps the prefab's label, level 2 only relabels
                // the button, and level 3 also enlarges the label, adds a wider outline, and moves
                // and greys the price text.
                int iRet = SDKManager.GetSDKManager().GetPackageLevelById(1);
                switch (iRet)
                {
                    case 1:break;
                    case 2:
                        box.m_txBtName.text = "领   取";
                        break;
                    case 3:
                        box.m_txBtName.text = "领  取";
                        box.m_txBtName.fontSize = 60;
                        box.m_txBtName.transform.localPosition = new Vector3(0, 5);
                        box.m_txBtName.gameObject.GetComponent<Outline>().effectDistance = new Vector2(6, 6);
                        box.m_txPrice.fontSize = 24;
                        box.m_txPrice.color = new Color32(67,67,67,255);
                        box.m_txPrice.transform.localPosition = new Vector3(0, -60);
                        break;
                }
                
                
            }
            //货币选择
            string currText = null;
            string iconName = null;
            // Casting m_costType picks the price prefix. RMB gets a currency sign and no icon
            // name, DIAMOND and GOLD get spaces plus an icon name, and any other value leaves both
            // null.
            switch((BaseItemBar.CostType)info.m_costType)
            {
                case BaseItemBar.CostType.RMB:
                    currText = "￥ ";
                    break;
                case BaseItemBar.CostType.DIAMOND:
                    currText = "  ";
                    iconName = "public_icon_diamond";
                    break;
                case BaseItemBar.CostType.GOLD:
                    currText = "  ";
                    iconName = "public_icon_coin";
                    break;
            }
            //如果是人民币不换图标
            if (iconName != null) {
                GameTool.AddPrefab(info.m_icon, "Prefab/com/", box.m_icon, null);
            } else {
                box.m_costIcon.gameObject.SetActive(false);
            }
            
            // For example, RMB with m_cost 6 gives "￥ 6". For an unlisted cost type currText is
            // null, which string concatenation treats as empty, giving just "6".
            box.m_txPrice.text = currText + info.m_cost;
            // Logs the "popped up" analytics event for each shop type; any other type logs
            // nothing.
            switch (info.m_type) {
            case ShopType.SHOP_COIN:
                SDKManager.GetSDKManager().TDGAAddEvent("金币不够弹出最大金币包", "类型", "弹出");
                break;
            case ShopType.SHOP_DIAMOND:
                SDKManager.GetSDKManager().TDGAAddEvent("钻石不够弹出最大钻石包", "类型", "弹出");
                break;
            case ShopType.SHOP_POWER:
                SDKManager.GetSDKManager().TDGAAddEvent("体力不够弹出体力包", "类型", "弹出");
                break;
            default:
                break;
            }
        },false,false,key);


        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<FastBuyBox>("fastBuyBox");
    }



    #region ================================== click call ==========================================
    /// <summary>
    /// 点击购买
    /// </summary>
    public void OnClickBtBuy()
    {
        // 敲代码四:	打点加功能:
        switch (_info.m_type)
        {
            case ShopType.SHOP_COIN:
                SDKManager.GetSDKManager().TDGAAddEvent("金币不够弹出最大金币包", "类型", "点击购买");
                break;
            case ShopType.SHOP_DIAMOND:
                SDKManager.GetSDKManager().TDGAAddEvent("钻石不够弹出最大钻石包", "类型", "点击购买");
                break;
            case ShopType.SHOP_POWER:
                SDKManager.GetSDKManager().TDGAAddEvent("体力不够弹出体力包", "类型", "点击购买");
                break;
            default:
                break;
        }
        // Diamond packs go to real-money payment through PAY_REQUEST, while coin and power packs
        // are paid with in-game currency. Any other type makes no purchase and just closes.
        switch(_info.m_type)
        {
            case ShopType.SHOP_DIAMOND:
                PayData data = new PayData();
                data._payType = PayType.Pay_Shop;
                data._payId = _info.m_id.ToString();
                // The screen mask is created first and stored in ShopMgr.m_goMask, and PAY_REQUEST
                // is raised only inside the callback that receives the mask object.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI("screenMask", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, delegate (GameObject go) {
                    BaseAllSceneSingleton<ShopMgr>.GetInstance().m_goMask = go;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", data);
                });
                break;
            case ShopType.SHOP_COIN:
                // isPlayerPayByType both checks and deducts the cost, so coins are added only
                // after a successful deduction.
                if(isPlayerPayByType((BaseItemBar.CostType)_info.m_costType,_info.m_cost)==true)
                {
                    // m_number is the full amount granted. The analytics label below splits it
                    // into m_trueNumber bought plus m_plusNumber as a bonus.
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += _info.m_number;
                    //播放音效
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT",new MicData(AudioDefine.ui_GetGold,true));
                    //添加每日任务
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BUY_GOLD, _info.m_number));
                    SDKManager.GetSDKManager().TDGAAddEvent("金币不够弹出最大金币包", "类型", "购买成功");
                    //打点
                    SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("买" + _info.m_trueNumber + "赠" + _info.m_plusNumber, _info.m_number);
                    
                }else
                {
                    //播放资源不足
                    showMsgByType((BaseItemBar.CostType)_info.m_costType);
                }
                break;
            case ShopType.SHOP_POWER:
                if (isPlayerPayByType((BaseItemBar.CostType)_info.m_costType, _info.m_cost) == true)
                {
                    // Unlike the coin branch, a successful power purchase also raises
                    // "msgBuySuccessful".
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_power += _info.m_number;
                    //播放音效
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_GetHeart, true));
                    SDKManager.GetSDKManager().TDGAAddEvent("体力不够弹出体力包", "类型", "购买成功");
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("msgBuySuccessful", null);
                }
                else
                {
                    //播放资源不足
                    showMsgByType((BaseItemBar.CostType)_info.m_costType);
                }
                break;
        }
        // Reached on every path, including failed payments and the diamond pay request, so the
        // panel closes without the exit animation that OnClickBtClose plays.
        OnDestroyCallBack();
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClickBtClose()
    {
        // OnDestroyCallBack is passed as the completion callback, so cleanup runs after the exit
        // animation.
        PlayOutAct(OnDestroyCallBack);
    }
    #endregion

    #region======================= execute logic =======================
    //销毁回调
    private void OnDestroyCallBack()
    {
        //解禁滚动
        if (BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel == false)
        {
            // Scrolling, which Create blocked, is re-enabled only when PanelMgr reports no earlier
            // panel still open.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        // Pairs with the ApplyTimeScale(0) set in StartEndCallback.
        if(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "test") {
            //恢复时间
            GameState.GetInstance().RemoveTimeScale();
        }

        // Destroys the panel under the fixed "fastBuyBox" key, then destroys its mask.
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("fastBuyBox");
        Destroy(m_goMask);
    }

    /// <summary>
    /// 判断玩家能否支付
    /// </summary>
    /// <returns></returns>
    private bool isPlayerPayByType(BaseItemBar.CostType type, int cost)
    {
        PlayerData data = BaseAllSceneSingleton<PlayerData>.GetInstance();
        switch (type)
        {
            case BaseItemBar.CostType.DIAMOND:
                // Besides checking, this method changes PlayerData. For example, with m_diamond 50
                // and cost 60 it returns false and changes nothing; with m_diamond 80 it leaves 20
                // and returns true.
                if (data.m_diamond < cost)
                {
                    return false;
                }
                data.m_diamond -= cost;
                // This check uses the active scene name, not SceneMgr.m_nextScene. Diamonds spent
                // in the "test" scene are also added to m_costDiamondInBattle.
                if (SceneManager.GetActiveScene().name == "test") {
                    data.m_costDiamondInBattle += cost;
                }
                break;
            case BaseItemBar.CostType.GOLD:
                if (data.m_coin < cost)
                {
                    return false;
                }
                data.m_coin -= cost;
                break;
        }
        //金钱发生变化
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("shopBuySuccess", null);
        return true;
    }

    /// <summary>
    /// 不足弹出消息
    /// </summary>
    /// <param name="type"></param>
    protected void showMsgByType(BaseItemBar.CostType type)
    {
        // Looks up the best diamond or coin pack for the missing currency and sends it with
        // "shopBuyFail". For any other cost type the payload is null.
        SingleShopInfo _info = null;
        switch (type)
        {
            case BaseItemBar.CostType.DIAMOND:

                _info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                break;
            case BaseItemBar.CostType.GOLD:
                
                _info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
                break;
        }

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("shopBuyFail", _info);
        
    }

    #endregion
}
