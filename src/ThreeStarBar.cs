using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 三星宝箱: the three-star box of the lucky box panel: the lucky box on column 1 of the odds
/// tables, which also holds the free draw: m_freeTimes free draws a day, each followed by TimeMgr's
/// free timer, the last one by the reset timer that runs to midnight.
/// </summary>
public class ThreeStarBar : LuckyBar
{
    /// <summary>
    /// Shown instead of the single-draw price while a free draw is ready.
    /// </summary>
    public GameObject m_goFree;
    public GameObject m_goOnceCost;
    /// <summary>
    /// Countdown to the next free draw, or to the midnight reset once today's free draws are used.
    /// </summary>
    public Text m_tfFreeTime;

    protected override string BoxName
    {
        get { return "三星宝箱"; }
    }

    protected override double StarOdds(SingleOtherProbabilityInfo info)
    {
        return info.m_probability1;
    }

    protected override double WeaponOdds(SingleProbabilityInfo info)
    {
        return info.m_probability1;
    }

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

    public override void InitView(SingleBoxRewardInfo info, LuckyBoxPanel panel)
    {
        base.InitView(info, panel);
        RefreshFree();
    }

    public override void OnClickBtOnce()
    {
        if (LuckyBoxPanel.m_canClickBt && CanFree())
        {
            UseFree();
            ShowWeapons(Draw(1));
            return;
        }
        base.OnClickBtOnce();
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

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateLuckyBoxPanelForFree", HandleRefreshFree);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateLuckyBoxPanelForResetFree", HandleRefreshFree);
    }
}
