/*
 * Base for a shop item row whose subclass fills in details. InitView hides the price icon and
 * label. getPriceIconByType returns the text placed before a price and, for diamond or gold, puts
 * a currency icon under m_costIcon. isPlayerPayByType deducts the player's balance and logs the
 * spend. showMsgByType opens a fast-buy box for the matching currency.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseItemBar : MonoBehaviour {

    /* 用于存放分享出去的界面上的购买项目的。建议用Layout，方便做出的
     * 页面通用
     */
    public Transform m_icon;
    public Transform m_label;
    /// <summary>
    /// 价格右侧的小图标
    /// </summary>
    public Transform m_costIcon;

    /// <summary>
    /// 刷新界面，这个要放详细信息
    /// </summary>
    public virtual void InitView()
    {
        // The cost icon stays hidden until getPriceIconByType adds an icon, so an override should
        // still call this base method.
        m_costIcon.gameObject.SetActive(false);
        m_label.gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据币种设置钱icon
    /// m_costIcon只是一个放钱图标的容器，用于生成小icon
    /// </summary>
    /// <returns></returns>
    protected string getPriceIconByType(CostType type)
    {
        // RMB returns "￥" with no icon, diamond and gold return two spaces that leave room for the
        // icon, and any other value returns null.
        string str = null;
        string iconString = null;
        switch (type)
        {
            case CostType.RMB:
                str = "￥";
                break;
            // DIAMOND and GOLD share the same label spacing; each shows its own currency icon.
            case CostType.DIAMOND:
            case CostType.GOLD:
                str = "  ";
                iconString = type == CostType.GOLD ? "public_icon_coin" : "public_icon_diamond";
                break;
            default:
                break;
        }
        if (null != iconString)
        {
            // Adds a new child under m_costIcon each time this is called.
            GameTool.AddPrefab(iconString, "Prefab/com/", m_costIcon, null);
            m_costIcon.gameObject.SetActive(true);
        }
        return str;
    }

    protected void showMsgByType(CostType type)
    {
        SingleShopInfo info = null;
        switch (type)
        {
            case CostType.DIAMOND:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
                FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
                break;
            case CostType.GOLD:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestCoin();
                FastBuyBox.Create("Prefab/shop/", info, "fastBuyBox");
                break;
            default:
                break;
        }
    }

    protected bool isPlayerPayByType(CostType type, int cost, string pos)
    {
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        switch (type)
        {

            case CostType.DIAMOND:
                // The balance is only checked and reduced on success. For example, 50 diamonds at
                // cost 30 leaves 20, while cost 60 returns false and keeps 50.
                if (playerData.m_diamond < cost)
                {
                    return false;
                }
                playerData.m_diamond -= cost;
                SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent(pos, cost);
                break;
            case CostType.GOLD:
                if (playerData.m_coin < cost)
                {
                    return false;
                }
                playerData.m_coin -= cost;
                SDKManager.GetSDKManager().TDGAAddConsumeCoinEvent(pos, cost);
                break;
            default:
                break;
        }
        // Shown on every true return, including RMB, which deducts nothing here.
        FlyTip.Create("购买成功！");
        return true;
    }


    /// <summary>
    /// RMB starts at 1, so a default value of 0 matches no case above.
    /// </summary>
    public enum CostType { RMB = 1, DIAMOND, GOLD }//付款类型
}
