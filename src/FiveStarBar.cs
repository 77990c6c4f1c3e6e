using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 五星宝箱: the five-star box of the lucky box panel. It shows the box's contents, its star odds
/// (column 3 of the odds tables) and prices, and draws one or ten weapons for diamonds; drawn
/// weapons are stored and shown in weaponGetPanel.
/// </summary>
public class FiveStarBar : MonoBehaviour
{
    private const int STAR_COUNT = 5;

    public Transform m_ctReward;
    public Text[] m_tfProbabilityList = new Text[STAR_COUNT];
    public Text m_tfOnceCost;
    public Text m_tfTenCost;

    private SingleBoxRewardInfo _info;
    private LuckyBoxPanel _panel;

    /// <summary>
    /// The panel has already read the star odds and the per-star weapon lists the draw uses.
    /// </summary>
    public void InitView(SingleBoxRewardInfo info, LuckyBoxPanel panel)
    {
        _info = info;
        _panel = panel;
        m_tfOnceCost.text = info.m_onceCost.ToString();
        m_tfTenCost.text = info.m_tenCost.ToString();

        double[] odds = GetStarOdds();
        for (int i = 0; i < STAR_COUNT; i++)
        {
            m_tfProbabilityList[i].text = odds[i] + "%";
        }

        GameTool.ClearParent(m_ctReward);
        foreach (int weaponId in info.m_rewardIdList)
        {
            string resId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetResIdById(weaponId);
            GameTool.AddPrefab(resId, "Prefab/weapon/", m_ctReward);
        }
    }

    public void OnClickBtOnce()
    {
        if (!LuckyBoxPanel.m_canClickBt)
        {
            return;
        }
        if (Pay(_info.m_onceCost))
        {
            ShowWeapons(Draw(1));
        }
    }

    public void OnClickBtTen()
    {
        if (!LuckyBoxPanel.m_canClickBt)
        {
            return;
        }
        if (Pay(_info.m_tenCost))
        {
            ShowWeapons(Draw(10));
        }
    }

    /// <summary>
    /// Takes the diamonds, or offers the best diamond pack when they are short.
    /// </summary>
    private bool Pay(int cost)
    {
        if (!GameTool.IsDiamondEnough(cost))
        {
            SingleShopInfo bestInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            FastBuyBox.Create("Prefab/shop/", bestInfo, "fastBuyBox");
            return false;
        }
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= cost;
        SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("五星宝箱", cost);
        return true;
    }

    /// <summary>
    /// Each weapon: a star by the box's star odds, then a weapon of that star weighted by its own
    /// odds (libProbabilityInfo, column 3). Weapons are stored at their start level and stars.
    /// </summary>
    private List<SingleWeaponInfo> Draw(int times)
    {
        List<SingleWeaponInfo> list = new List<SingleWeaponInfo>();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        for (int i = 0; i < times; i++)
        {
            List<int> idList = GetStarIdList(PickIndex(GetStarOdds()));
            double[] weights = new double[idList.Count];
            for (int j = 0; j < idList.Count; j++)
            {
                weights[j] = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetInfoByWeaponId(idList[j]).m_probability3;
            }
            SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(idList[PickIndex(weights)]);
            BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.AddSingleInfo(weaponInfo.m_id, weaponInfo.m_sLevel, weaponInfo.m_sStar, 0);
            list.Add(weaponInfo);
        }
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        return list;
    }

    /// <summary>
    /// The bar's buttons stay blocked until the weapon-get panel is closed or shared
    /// (WeaponGetPanel sets m_canClickBt back).
    /// </summary>
    private void ShowWeapons(List<SingleWeaponInfo> list)
    {
        LuckyBoxPanel.m_canClickBt = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("weaponGetPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, list, null, false, false);
    }

    private double[] GetStarOdds()
    {
        return new double[]
        {
            _panel.m_oneStarInfo.m_probability3,
            _panel.m_twoStarInfo.m_probability3,
            _panel.m_threeStarInfo.m_probability3,
            _panel.m_fourStarInfo.m_probability3,
            _panel.m_fiveStarInfo.m_probability3,
        };
    }

    /// <summary>
    /// index 0 is one star.
    /// </summary>
    private List<int> GetStarIdList(int index)
    {
        switch (index)
        {
            case 0: return _panel.m_oneIdList;
            case 1: return _panel.m_twoIdList;
            case 2: return _panel.m_threeIdList;
            case 3: return _panel.m_fourIdList;
            default: return _panel.m_fiveIdList;
        }
    }

    /// <summary>
    /// A random index, each weighted by its share of the total. Random.value may return exactly 1,
    /// which falls to the last index.
    /// </summary>
    private int PickIndex(double[] weights)
    {
        double total = 0;
        foreach (double w in weights)
        {
            total += w;
        }
        double r = Random.value * total;
        for (int i = 0; i < weights.Length; i++)
        {
            r -= weights[i];
            if (r < 0)
            {
                return i;
            }
        }
        return weights.Length - 1;
    }
}
