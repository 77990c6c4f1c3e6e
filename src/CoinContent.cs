/*
 * Builds the coin tab of the shop. CoinContent clones a hidden CoinBar template once for each coin
 * entry in the shop config and adds each clone to the scroll fitter. Each bar shows the amount,
 * bonus, price and icons. On a buy click, the bar asks the base class whether the player can pay
 * the cost. On success it credits the coins locally and plays a sound, updates mission progress
 * and sends analytics events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinBar : BaseItemBar
{
    public Text tfNm;
    public Text tfPlusNm;
    public Image bgPlusNm;
    public Text tfPrice;

    private SingleShopInfo _info;

    public void InitView(SingleShopInfo info, bool isLast = false)
    {
        base.InitView();

        _info = info;
        tfNm.text = "x" + info.m_trueNumber.ToString();
        // A zero bonus hides the bonus badge; otherwise the badge text shows the bonus amount.
        if (info.m_plusNumber == 0)
        {
            bgPlusNm.gameObject.SetActive(false);
        }
        else
        {
            tfPlusNm.text = "送" + info.m_plusNumber.ToString();
        }
        tfPrice.text = getPriceIconByType((CostType)info.m_costType) + info.m_cost.ToString();
        GameTool.AddPrefab(info.m_icon, "Prefab/shop/", m_icon);
        if (info.m_label != string.Empty)
        {
            GameTool.AddPrefab(info.m_label, "Prefab/shop/", m_label);
            m_label.gameObject.SetActive(true);
        }
    }

    public void OnClickBtBuy()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("商店购买", "物品ID", "金币", "数量", _info.m_number, "类型", "点击购买");
        if (isPlayerPayByType((CostType)_info.m_costType, _info.m_cost, "购买金币"))
        {
            // The credited amount is m_number, a field separate from the m_trueNumber and
            // m_plusNumber shown on the bar.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += _info.m_number;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_GetGold));
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BUY_GOLD, _info.m_number));
            SDKManager.GetSDKManager().TDGAAddEvent("商店购买", "物品ID", "金币", "数量", _info.m_number, "类型", "购买成功");
            SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("买" + _info.m_trueNumber + "赠" + _info.m_plusNumber, _info.m_number);
        }
        else
        {
            showMsgByType((CostType)_info.m_costType);
        }
    }
}

public class CoinContent : MonoBehaviour
{
	public ScrollRectSizeFit m_sizeFit;
	public CoinBar m_coinBar;

	public void InitView()
	{
		m_sizeFit.Init();

		List<SingleShopInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.m_coinInfoList;

		// The template stays hidden so that only clones appear, and an empty list leaves the tab
		// with no bars.
		m_coinBar.gameObject.SetActive(false);
		foreach(SingleShopInfo info in infoList)
		{
            GameObject go = Instantiate(m_coinBar.gameObject);
			CoinBar bar = go.GetComponent<CoinBar>();
			m_sizeFit.AddItem(go);

			go.SetActive(true);
			// The last entry is found by comparing each item with the final element of the list.
			if (info == infoList[infoList.Count - 1])
			{
				bar.InitView(info,true);
			}
			else
			{
				bar.InitView(info,false);
			}
		}
	}
}
