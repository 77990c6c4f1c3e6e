/*
 * Builds the diamond tab of the shop. DiamondContent clones a hidden DiamondBar template for each
 * diamond entry in the shop config and adds the clones to the scroll fitter. The bars display like
 * coin bars, but a buy click makes no local payment. Instead it raises a "shopBuy" message
 * carrying a shop PayData, and ShopPanel forwards that message as a payment request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiamondBar : BaseItemBar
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
        // Only the shop entry id, as a string, identifies the purchase; no diamonds are credited
        // here.
        PayData payData;
        payData = new PayData();
        payData._payType = PayType.Pay_Shop;
        payData._payId = _info.m_id.ToString();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("shopBuy", payData);
        SDKManager.GetSDKManager().TDGAAddEvent("商店购买", "物品ID", "钻石", "数量", _info.m_number, "类型", "点击购买");
    }
}

public class DiamondContent : MonoBehaviour
{
	public ScrollRectSizeFit m_sizeFit;
	public DiamondBar m_diamondBar;

	public void InitView()
	{
		m_sizeFit.Init();

		List<SingleShopInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.m_diamondInfoList;

		int count = infoList.Count;

		m_diamondBar.gameObject.SetActive(false);
		for (int i = 0; i < count; ++i)
		{
            GameObject go = Instantiate(m_diamondBar.gameObject);
			DiamondBar bar = go.GetComponent<DiamondBar>();
			m_sizeFit.AddItem(go);

			go.SetActive(true);
			// The index test flags the final entry as last: with 4 entries, only i = 3 passes
			// true.
			if (i == count - 1)
			{
				bar.InitView(infoList[i],true);
			}
			else
			{
				bar.InitView(infoList[i], false);
			}
		}
	}
}
