using System;
using UnityEngine;
using Xunit;

/// <summary>Stamina coming back, the midnight reset and the offline bookkeeping, as TimeMgr and PlayerData run them from the start.</summary>
public class TimerTests
{
    [Fact]
    public void SpentStaminaComesBackOnePointEvery300SecondsUpToTen()
    {
        Hub.Enter();
        TopRegion top = StartWorld.TopBar;
        Hub.Player.m_power -= 12;
        World.Do("wait 1.5");
        Assert.Equal("8", top.m_powerNum.text);
        Assert.StartsWith("04 : 5", top.m_recoverTime.text);

        World.Do("wait 297.5");
        Assert.Equal(8, Hub.Player.m_power);
        World.Do("wait 1.5");
        Assert.Equal(9, Hub.Player.m_power);
        Assert.Equal("9", top.m_powerNum.text);
        World.Do("wait 300");
        Assert.Equal(10, Hub.Player.m_power);
        World.Do("wait 301");
        Assert.Equal(10, Hub.Player.m_power);
        Assert.Equal("精力充沛", top.m_recoverTime.text);
    }

    [Fact]
    public void OfflineTimeAfterAQuitOrInTheBackgroundCountsForStamina()
    {
        string save = Hub.Enter();
        Hub.Player.m_power = 5;
        World.Do("wait 100");
        Application.Quit();
        TimeMgr time = BaseAllSceneSingleton<TimeMgr>.GetInstance();
        Assert.Equal(100, Hub.Player.m_powerTimer);
        // 550 s more away: 650 s give two points, 50 s carried into the timer.
        time.m_offlineTime = Convert.ToDateTime(time.m_offlineTime).AddSeconds(-550).ToString("yyyy-MM-dd HH:mm:ss");

        Hub.Enter(save);
        Assert.Equal(7, Hub.Player.m_power);
        Assert.InRange(BaseAllSceneSingleton<TimeMgr>.GetInstance().m_powerTimer, 50, 53);

        // G09: the home key sends the app to the background and back. Going, the timers are saved as whole seconds
        // and the screen as quitPos; on return they are recovered from the save, with the time away.
        time = BaseAllSceneSingleton<TimeMgr>.GetInstance();
        World.Do("wait 10.5");
        int saved = (int)time.m_powerTimer;
        Assert.NotEqual(saved, time.m_powerTimer);
        World.Do("background 2");
        Assert.Equal("主场景", PlayerPrefs.GetString("quitPos"));
        Assert.Equal(saved, Hub.Player.m_powerTimer);
        Assert.True(time.m_canUpdateTimer);
        Assert.InRange(time.m_powerTimer, saved + 2, saved + 4.1f);
    }

    [Fact]
    public void APassedMidnightResetsTheDailyCountsOnce()
    {
        string save = Hub.Enter();
        DataMgr data = BaseAllSceneSingleton<DataMgr>.GetInstance();
        data.m_db.OpenDB();
        data.m_dbToolLib.GetInfoByToolId(500002).m_buyTimes = 2;
        data.m_db.CloseDB();
        Hub.Player.m_hasGetFreeWeapon = true;
        World.Do("wait 1");
        Application.Quit();
        // The last login was yesterday.
        DateTime yesterday = DateTime.Today.AddDays(-1);
        PlayerPrefs.SetInt("loginDay", yesterday.DayOfYear);
        PlayerPrefs.SetInt("lastLoginYear", yesterday.Year);

        int resets = 0;
        Hub.Enter(save);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateReset", d => resets++);
        World.Do("wait 1");
        data = BaseAllSceneSingleton<DataMgr>.GetInstance();
        Assert.Equal(0, data.m_dbToolLib.GetInfoByToolId(500002).m_buyTimes);
        Assert.False(Hub.Player.m_hasGetFreeWeapon);
        Assert.Equal(DateTime.Today.DayOfYear, PlayerPrefs.GetInt("loginDay"));
        Assert.True(BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForLucky);
        World.Do("wait 30");
        Assert.Equal(0, resets);
    }

    [Fact]
    public void TheFreeDrawComesBackAfterItsTimerAndLightsTheLuckyDotOnTheHub()
    {
        Hub.Enter();
        TimeMgr time = BaseAllSceneSingleton<TimeMgr>.GetInstance();
        Main main = BaseSingleSceneSingleton<Main>.GetInstance();
        TipMgr tips = BaseAllSceneSingleton<TipMgr>.GetInstance();
        tips.m_needTipForLucky = false;
        main.SetFunUnlockAndTip();
        Assert.False(main.m_goTipLucky.activeSelf);
        // A free draw was taken: its timer runs.
        Hub.Player.m_hasGetFreeWeapon = true;
        time.m_starFreeTimer = true;
        int refreshed = 0;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateFree", d => refreshed++);

        World.Do("wait 150");
        Assert.StartsWith("02 : 3", time.GetCountDownForNextFree());
        Assert.True(Hub.Player.m_hasGetFreeWeapon);
        World.Do("wait 151");
        Assert.False(Hub.Player.m_hasGetFreeWeapon);
        Assert.False(time.m_starFreeTimer);
        Assert.Equal(1, refreshed);
        Assert.True(main.m_goTipLucky.activeSelf);
    }

    [Fact]
    public void BossAndMaterialRefreshWhenTheirTwelveHourTimersRunOut()
    {
        Hub.Enter();
        TimeMgr time = BaseAllSceneSingleton<TimeMgr>.GetInstance();
        Main main = BaseSingleSceneSingleton<Main>.GetInstance();
        // The boss and limit modes are open, their timers five seconds from the end.
        Hub.Player.SetData("unlockForBoss", 1);
        Hub.Player.SetData("unlockForLimit", 1);
        MSGCenter.GetInstance().RunListener("updateBoss", null);        // the unlock rolls the first boss, as a first clear does
        World.Do("wait 0.1");
        BaseAllSceneSingleton<TipMgr>.GetInstance().m_needTipForBoss = false;
        time.m_bossTimer = 43195;
        time.m_materialTimer = 43195;
        Assert.Equal("00 : 00 : 05", time.GetCountDonwForNextBoss());
        Assert.Equal("00 : 00 : 05", time.GetCountDownForNextMaterial());
        Assert.Equal(1, Hub.Player.m_battleBossCurInfoId);

        World.Do("wait 6");
        Assert.Equal(2, Hub.Player.m_battleBossCurInfoId);
        Assert.True(main.m_goTipBoss.activeSelf);
        Assert.True(main.m_goTipLimit.activeSelf);
        Assert.StartsWith("11 : 59 : 5", time.GetCountDonwForNextBoss());
    }
}
