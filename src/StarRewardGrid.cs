/*
 * Shows and grants one star box reward. Awake empties the icon holder and the label. InitView
 * keeps the StarRewardData, shows the amount, and loads a coin, diamond or item icon into the
 * holder. RefreshDB, called by the owning bar on claim, applies that stored reward to the player's
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarRewardGrid : MonoBehaviour
{
    #region 成员属性
    public Transform m_ctIcon;
    public Text m_tfNum;

    private StarRewardData _data;
    #endregion


    #region 系统函数
    void Awake()
    {
        GameTool.ClearParent(m_ctIcon);
        m_tfNum.text = string.Empty;
    }
    #endregion


    #region 自定义函数
    public void InitView(StarRewardData data)
    {
        _data = data;
        m_tfNum.text = "x" + data.m_num;
        LoadRequest req = null;
        switch (data.m_type)
        {
            case StarBoxRewardType.coin:
                {
                    req = new LoadRequest("public_icon_coin", "Prefab/com/public_icon_coin");
                    // The coin and diamond cases reset the holder's scale to one; the material
                    // case leaves the scale as it is.
                    m_ctIcon.transform.localScale = Vector3.one;
                    break;
                }
            case StarBoxRewardType.diamond:
                {
                    req = new LoadRequest("public_icon_diamond", "Prefab/com/public_icon_diamond");
                    m_ctIcon.transform.localScale = Vector3.one;
                    break;
                }
            case StarBoxRewardType.material:
                {
                    // For items, m_id must parse as an integer item id; a non-numeric id makes
                    // int.Parse throw.
                    string icon = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(int.Parse(data.m_id)).m_icon;
                    req = new LoadRequest(icon, "Prefab/material/" + icon);
                    break;
                }
        }
        // If the type matches no case, req stays null and is passed on as it is.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req, m_ctIcon);
    }

    public void RefreshDB()
    {
        // Uses the data saved by InitView, so it must run after InitView. Coins and diamonds are
        // added to the player's totals and reported through SDKManager. Items write the amount to
        // the stored item record's m_num.
        switch (_data.m_type)
        {
            case StarBoxRewardType.coin:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += _data.m_num;
                SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("地图宝箱", _data.m_num);
                break;
            case StarBoxRewardType.diamond:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += _data.m_num;
                SDKManager.GetSDKManager().TDGAAddObtainDiamondEvent("地图宝箱", _data.m_num);
                break;
            case StarBoxRewardType.material:
                DBSingleItem info = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(int.Parse(_data.m_id));
                info.m_num = _data.m_num;
                break;
        }
    }
    #endregion


    #region get/set
    public StarRewardData m_starRewardData
    {
        // StarRewardBar reads this to skip grids that were never filled.
        get { return _data; }
    }
    #endregion
}
