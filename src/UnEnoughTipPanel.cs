using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "unEnoughTipPanel": opened when a hero level-up/star-up (HeroInfo) or a weapon evolve
/// (WeaponUpPanel) lacks materials, with {"list": List&lt;TipData&gt;, "tfTop": title,
/// "tfMid": cost caption}. It lists each missing material with the number short and offers to buy
/// them all at once for the summed shop price in diamonds; a purchase adds the missing counts to
/// the item table and sends "dbChangeByMaterial" so the opener recounts its material bar.
/// </summary>
public class UnEnoughTipPanel : BasePanel
{
    public Text m_tfTop;
    public Text m_tfMid;
    /// <summary>
    /// One line per missing material: its name and how many are short.
    /// </summary>
    public Text m_tfList;
    public Text m_tfCost;

    private List<TipData> _tipList;
    private int _totalCost;

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        Dictionary<string, object> dic = _data as Dictionary<string, object>;
        _tipList = dic["list"] as List<TipData>;
        m_tfTop.text = dic["tfTop"] as string;
        m_tfMid.text = dic["tfMid"] as string;
        _dgtBackKey = OnClickBtClose;
        InitView();
    }

    private void InitView()
    {
        string lines = string.Empty;
        _totalCost = 0;
        foreach (TipData tip in _tipList)
        {
            if (lines != string.Empty)
            {
                lines += "\n";
            }
            lines += tip.m_name + " x" + tip.m_needNum;
            _totalCost += tip.m_totalCost;
        }
        m_tfList.text = lines;
        m_tfCost.text = _totalCost.ToString();
    }

    public void OnClickBtBuy()
    {
        if (!GameTool.IsDiamondEnough(_totalCost))
        {
            SingleShopInfo bestInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            FastBuyBox.Create("Prefab/shop/", bestInfo, "fastBuyBox");
            return;
        }
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= _totalCost;
        SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("购买材料", _totalCost);

        // DBSingleItem.m_num adds the assigned amount.
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        foreach (TipData tip in _tipList)
        {
            tip.m_dbInfo.m_num = tip.m_needNum;
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("dbChangeByMaterial", null);
        OnClickBtClose();
    }

    public void OnClickBtClose()
    {
        PlayOutAct(OnDestroyCallBack);
    }

    /// <summary>
    /// Scrolling comes back only when no earlier panel is still open underneath.
    /// </summary>
    private void OnDestroyCallBack()
    {
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("unEnoughTipPanel");
        Destroy(m_goMask);
    }
}
