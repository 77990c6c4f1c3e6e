/*
 * One material slot: InitView looks up the item's config and inventory record, caches the owned
 * and needed counts, shows them and loads the icon.
 */
using UnityEngine;

public class HeroUpGrid : MonoBehaviour
{
    public Transform m_ctIcon;
    public UnityEngine.UI.Text m_tfNum;
    [HideInInspector]
    public bool m_haveItem;      // 是否有东西

    private int _curNum;    // 当前数量
    private int _needNum;   // 需求量

    private HeroUpData _data;
    private DBSingleItem _dbInfo;
    private SingleItemInfo _info;
    private void Awake()
    {
        m_tfNum.text = string.Empty;
    }

    public void InitView(HeroUpData data)
    {
        _data = data;
        m_haveItem = true;

        _info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(data.m_itemId);
        // The record is kept so RefreshView can re-read its m_num later.
        _dbInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(_info.m_id);

        _curNum = _dbInfo.m_num;
        _needNum = data.m_needNum;

        m_tfNum.text = GameTool.GetColorFormat(_curNum, _needNum);

        LoadRequest req = new LoadRequest(_info.m_icon, "Prefab/material/" + _info.m_icon);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req, m_ctIcon);
    }

    public void Reset()
    {
        m_haveItem = false;

        _curNum = 0;
        _needNum = 0;

        m_tfNum.text = string.Empty;
        GameTool.ClearParent(m_ctIcon);
    }

    public void RefreshDB()
    {
        // Deducts the required amount by passing its negative; _curNum changes only when
        // RefreshView runs.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.UpdateItemNum(_data.m_itemId, -_data.m_needNum);
    }

    public void RefreshView()
    {
        _curNum = _dbInfo.m_num;
        m_tfNum.text = GameTool.GetColorFormat(_curNum, _needNum);
    }

    public bool m_isEnough
    {
        get
        {
            // An exact match counts as enough.
            if (_needNum <= _curNum)
                return true;
            else
                return false;
        }
    }

    public string m_name
    {
        get { return _info.m_name; }
    }

    public int m_needBuyNum
    {
        // Example: need 5 with 3 owned gives 2; zero or negative means nothing is missing.
        get { return _needNum - _curNum; }
    }

    public int m_totalCost
    {
        get
        {
            var shopInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.GetInfoByItemId(_info.m_id);
            // Example: 2 missing at a shop cost of 50 gives 100.
            int result = m_needBuyNum * shopInfo.m_cost;
            return result;
        }
    }

    public DBSingleItem m_dbInfo
    {
        get { return _dbInfo; }
    }
}
