/*
 * One material shop row. InitView resolves the shop entry's item config and the player's stored
 * record for that item to show name, price, owned count, icon and an optional label. OnClickBtBuy
 * passes the price check in the base class and then adds one unit to the stored count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialItemBar : BaseItemBar
{
    public Text m_tfName;
    public Text m_curNum;
    public Text m_tfPrice;

    private SingleItemInfo _itemInfo;
    private SingleShopInfo _shopInfo;
    private DBSingleItem _dbItem;

    public void InitView(SingleShopInfo info)
    {
        InitView();
        _shopInfo = info;
        // The shop entry points at the item config through m_itemid, and the item's own id is then
        // used to find the player's record.
        _itemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_itemid);
        if(_itemInfo == null)
        {
            MonoBehaviour.print("Load Item Info Failed!");
		}
		m_tfName.text = _itemInfo.m_name;
		// The price text is the currency icon string for the cost type followed by the cost.
		m_tfPrice.text = getPriceIconByType ((CostType)info.m_costType) + info.m_cost.ToString ();

		_dbItem = BaseAllSceneSingleton<DataMgr>.GetInstance ().m_dbItemLib.GetInfoByItemId (_itemInfo.m_id);
		m_curNum.text = "当前拥有：" + _dbItem.m_num.ToString ();

		string itemName = _itemInfo.m_icon;
		var loadRequest = new LoadRequest (itemName, "Prefab/material/" + itemName, null);

        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(loadRequest, m_icon);

        // An empty label name attaches no label prefab and leaves the label object as it was.
        if (info.m_label != string.Empty)
        {
			GameTool.AddPrefab(info.m_label, "Prefab/shop/", m_label, null);
			m_label.gameObject.SetActive(true);
        }
    }

    public void OnClickBtBuy()
    {
		SDKManager.GetSDKManager().TDGAAddEvent ("商店购买","物品ID","材料","类型","点击购买");
        if (isPlayerPayByType((CostType)_shopInfo.m_costType, _shopInfo.m_cost, "购买材料"))
        {
            // The count change sits between OpenDB and CloseDB, and the owned-count text is then
            // rebuilt from the stored record.
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.UpdateItemNum(_itemInfo.m_id, 1);
			m_curNum.text = "当前拥有：" + _dbItem.m_num.ToString();
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
			SDKManager.GetSDKManager().TDGAAddEvent ("商店购买","物品ID","材料","类型","购买成功");

        }
        else
        {
            // When the check returns false, only the message for that cost type is shown, and
            // nothing is stored.
            showMsgByType((CostType)_shopInfo.m_costType);
        }
    }
}
