using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 幸运宝箱: the lucky box of the lucky box panel. It shows the box's contents, its star odds
/// (column 2 of the odds tables) and prices, and draws one or ten weapons for diamonds; drawn
/// weapons are stored and shown in weaponGetPanel. The three-star and five-star boxes are the same
/// box on columns 1 and 3.
/// </summary>
public class LuckyBar : MonoBehaviour
{
    private const int STAR_COUNT = 5;

    public Transform m_ctReward;
    public Text[] m_tfProbabilityList = new Text[STAR_COUNT];
    public Text m_tfOnceCost;
    public Text m_tfTenCost;

    protected SingleBoxRewardInfo _info;
    private LuckyBoxPanel _panel;

    /// <summary>
    /// The box's name in the diamond-spending record.
    /// </summary>
    protected virtual string BoxName
    {
        get { return "幸运宝箱"; }
    }

    /// <summary>
    /// The box's column of a star's odds.
    /// </summary>
    protected virtual double StarOdds(SingleOtherProbabilityInfo info)
    {
        return info.m_probability2;
    }

    /// <summary>
    /// The box's column of a weapon's odds within its star.
    /// </summary>
    protected virtual double WeaponOdds(SingleProbabilityInfo info)
    {
        return info.m_probability2;
    }

    /// <summary>
    /// The panel has already read the star odds and the per-star weapon lists the draw uses.
    /// </summary>
    public virtual void InitView(SingleBoxRewardInfo info, LuckyBoxPanel panel)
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

    public virtual void OnClickBtOnce()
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
    /// Takes the diamonds, or offers the best diamond pack when they are short; nothing when the box
    /// has no weapon left to give.
    /// </summary>
    protected bool Pay(int cost)
    {
        if (!CanDraw())
        {
            FlyTip.Create("唯一武器已拥有！");
            return false;
        }
        if (!GameTool.IsDiamondEnough(cost))
        {
            SingleShopInfo bestInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.getBestDiamond();
            FastBuyBox.Create("Prefab/shop/", bestInfo, "fastBuyBox");
            return false;
        }
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= cost;
        SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent(BoxName, cost);
        return true;
    }

    /// <summary>
    /// Each weapon: a star by the box's star odds, then a weapon of that star weighted by its own
    /// odds (libProbabilityInfo). Weapons are stored at their start level and stars. A unique weapon
    /// (唯一武器) the player owns is not drawn; the draws end when the box has nothing left.
    /// </summary>
    protected List<SingleWeaponInfo> Draw(int times)
    {
        List<SingleWeaponInfo> list = new List<SingleWeaponInfo>();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        for (int i = 0; i < times && CanDraw(); i++)
        {
            List<int> idList = GetStarIdList(PickIndex(GetDrawableStarOdds())).FindAll(IsDrawable);
            double[] weights = new double[idList.Count];
            for (int j = 0; j < idList.Count; j++)
            {
                weights[j] = WeaponOdds(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetInfoByWeaponId(idList[j]));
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
    protected void ShowWeapons(List<SingleWeaponInfo> list)
    {
        LuckyBoxPanel.m_canClickBt = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("weaponGetPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, list, null, false, false);
    }

    private double[] GetStarOdds()
    {
        return new double[]
        {
            StarOdds(_panel.m_oneStarInfo),
            StarOdds(_panel.m_twoStarInfo),
            StarOdds(_panel.m_threeStarInfo),
            StarOdds(_panel.m_fourStarInfo),
            StarOdds(_panel.m_fiveStarInfo),
        };
    }

    /// <summary>
    /// The box's star odds, 0 for a star with no weapon that can be drawn.
    /// </summary>
    private double[] GetDrawableStarOdds()
    {
        double[] odds = GetStarOdds();
        for (int i = 0; i < STAR_COUNT; i++)
        {
            if (!GetStarIdList(i).Exists(IsDrawable))
            {
                odds[i] = 0;
            }
        }
        return odds;
    }

    private bool CanDraw()
    {
        return System.Array.Exists(GetDrawableStarOdds(), odds => odds > 0);
    }

    private bool IsDrawable(int weaponId)
    {
        return !BaseAllSceneSingleton<PlayerData>.GetInstance().m_uniWeaponIdList.Contains(weaponId)
            || !BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetAllWeaponIdList().Contains(weaponId);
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
