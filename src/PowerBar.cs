/*
 * One stamina shop row. InitView shows the pack count, an optional bonus badge, the price, the
 * icon and the label. OnClickBtBuy adds the pack to the player's power and asks for the pickup
 * sound through the message center.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerBar : BaseItemBar
{
    public Text tfNm;
    public Text tfPlusNm;
    public Image bgPlusNm;
    public Text tfPrice;

    private SingleShopInfo _info;

    public void InitView(SingleShopInfo info, bool isLast = false)
    {
        InitView();
        _info = info;
        tfNm.text = "x" + info.m_trueNumber.ToString();

        // A bonus of zero hides the whole badge; otherwise the badge text is the bonus after a
        // fixed prefix.
        if (info.m_plusNumber == 0)
        {
            bgPlusNm.gameObject.SetActive(false);
        }
        else
        {
            tfPlusNm.text = "送" + info.m_plusNumber.ToString();
        }
        tfPrice.text = getPriceIconByType((CostType)info.m_costType) + info.m_cost.ToString();
        GameTool.AddPrefab(info.m_icon, "Prefab/shop/",m_icon);

        if (info.m_label != string.Empty)
        {
			GameTool.AddPrefab(info.m_label, "Prefab/shop/", m_label);
			m_label.gameObject.SetActive(true);
        }
    }

    public void OnClickBtBuy()
    {
		SDKManager.GetSDKManager().TDGAAddEvent ("商店购买","物品ID","体力","数量",_info.m_number,"类型","点击购买");
        if (isPlayerPayByType((CostType)_info.m_costType, _info.m_cost, "购买体力"))
        {
            // The amount granted is m_number, not the displayed m_trueNumber or m_plusNumber.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_power += _info.m_number;
            MicData micData = new MicData(AudioDefine.ui_GetHeart, true);
            // The sound is requested by message, so any listener registered for PLAY_EFFECT plays
            // it.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", micData);
			SDKManager.GetSDKManager().TDGAAddEvent ("商店购买","物品ID","体力","数量",_info.m_number,"类型","购买成功");

        }
        else
        {

            showMsgByType((CostType)_info.m_costType);
        }
    }
}
