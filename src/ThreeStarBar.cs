using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 三星宝箱: the three-star box of the lucky box panel. It shows the box's contents, its star odds
/// (column 1 of the odds tables) and prices, draws one or ten weapons for diamonds, and holds the
/// free draw: m_freeTimes free draws a day, each followed by TimeMgr's free timer, the last one by
/// the reset timer that runs to midnight. Drawn weapons are stored and shown in weaponGetPanel.
/// </summary>
public class ThreeStarBar : MonoBehaviour
{
    private const int STAR_COUNT = 5;

    public Transform m_ctReward;
    public Text[] m_tfProbabilityList = new Text[STAR_COUNT];
    public Text m_tfOnceCost;
    public Text m_tfTenCost;
    /// <summary>
    /// Shown instead of the single-draw price while a free draw is ready.
    /// </summary>
    public GameObject m_goFree;
    public GameObject m_goOnceCost;
    /// <summary>
    /// Countdown to the next free draw, or to the midnight reset once today's free draws are used.
    /// </summary>
    public Text m_tfFreeTime;

    private SingleBoxRewardInfo _info;
    private LuckyBoxPanel _panel;

    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateLuckyBoxPanelForFree", HandleRefreshFree);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateLuckyBoxPanelForResetFree", HandleRefreshFree);
    }

    void Update()
    {
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer)
        {
            m_tfFreeTime.text = BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextFree();
        }
        else if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer)
        {
            m_tfFreeTime.text = BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextResetFree();
        }
        else
        {
            m_tfFreeTime.text = string.Empty;
        }
    }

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
        RefreshFree();
    }

    public void OnClickBtOnce()
    {
        if (!LuckyBoxPanel.m_canClickBt)
        {
            return;
        }
        if (CanFree())
        {
            UseFree();
            ShowWeapons(Draw(1));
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

    private void HandleRefreshFree(object obj)
    {
        RefreshFree();
    }

    private void RefreshFree()
    {
        bool canFree = CanFree();
        m_goFree.SetActive(canFree);
        m_goOnceCost.SetActive(!canFree);
    }

    private bool CanFree()
    {
        PlayerData data = BaseAllSceneSingleton<PlayerData>.GetInstance();
        return !data.m_hasGetFreeWeapon && data.m_curFreeTimes < _info.m_freeTimes;
    }

    /// <summary>
    /// Below the daily count the short free timer starts ("updateFree" clears the flag when it
    /// ends); the last free draw starts the midnight reset timer instead ("updateReset" zeroes the
    /// count). -1 makes TimeMgr work out the seconds to midnight when that timer starts.
    /// </summary>
    private void UseFree()
    {
        PlayerData data = BaseAllSceneSingleton<PlayerData>.GetInstance();
        data.m_hasGetFreeWeapon = true;
        data.m_curFreeTimes += 1;
        if (data.m_curFreeTimes < _info.m_freeTimes)
        {
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_freeTimer = 0;
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starFreeTimer = true;
        }
        else
        {
            data.m_perResetFreeToZero = -1;
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetFreeTimer = true;
        }
        BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky = false;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateTip", ButtonType.bt_lucky);
        RefreshFree();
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
        SDKManager.GetSDKManager().TDGAAddConsumeDiamondEvent("三星宝箱", cost);
        return true;
    }

    /// <summary>
    /// Each weapon: a star by the box's star odds, then a weapon of that star weighted by its own
    /// odds (libProbabilityInfo, column 1). Weapons are stored at their start level and stars.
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
                weights[j] = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libProbabilityInfo.GetInfoByWeaponId(idList[j]).m_probability1;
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
            _panel.m_oneStarInfo.m_probability1,
            _panel.m_twoStarInfo.m_probability1,
            _panel.m_threeStarInfo.m_probability1,
            _panel.m_fourStarInfo.m_probability1,
            _panel.m_fiveStarInfo.m_probability1,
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

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateLuckyBoxPanelForFree", HandleRefreshFree);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateLuckyBoxPanelForResetFree", HandleRefreshFree);
    }
}
