/*
 * Tracks play-time counters for daily and periodic game events and turns them into countdown text.
 * Nothing runs until StartGameTimer sets the day bookkeeping and starts the run-time clock. Update
 * then handles refresh flags set on resume, daily resets when the day-of-year advances, and
 * energy, boss, material and trial-equipment timers, announcing each event through MSGCenter. Day
 * numbers, year and online/offline stamps are stored in PlayerData, not in fields. Pause and quit
 * copy the counters, cut to whole seconds, into PlayerData.
 */
#define LOG
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimeMgr : BaseAllSceneSingleton<TimeMgr> // 计时管理器
{
    /// <summary>
    /// Interval in unscaled seconds at which the two reset countdowns are re-synced to the wall
    /// clock by CheckZeroTime.
    /// </summary>
    private float _checkDuration = 20;//每20秒，检查1次过零点

    public bool m_starFreeTimer; // 是否开始体验装备倒计时的标志
    public bool m_starResetFreeTimer; // 是否开始体验装备重置倒计时的标志
    public bool m_starResetShareTimerForW; // 是否开始分享武器的重置倒计时的标志
    public float m_powerTimer; //计时器，用于计算精力自动恢复
    public float m_bossTimer; //计时器，用于活动Boss刷新
    public float m_materialTimer; //计时器，用于第二天刷新材料
    public float m_freeTimer; //计时器，用于计算体验装备倒计时
    public float m_resetFreeTimer; //计时器，用于计算体验装备重置倒计时
    public float m_resetShareTimerForW; //计时器，用于计算分享武器重置倒计时
    private float _checkTimer;

    public bool m_canStop;//游戏运行时间的计时是从登录开始的，该标志就是控制什么时候停止计时，从而获得运行时间
    private DateTime _gameRunTime;//以前是服务器的时间加上游戏运行的时间，现在是现实时间加上游戏运行的时间
    private bool _startGameTimer;
    private float _gameRunTimer;
    private DateTime _realServerTime;

    public bool m_canUpdateTimer;
    public bool m_isServerUpdateTime;
    private bool _shouldGetServerTime;

    /// <summary>
    /// Day-of-year already handled by the daily reset; -1 until StartGameTimer runs, which keeps
    /// m_isPassZero false.
    /// </summary>
    private int _preLoginDay = -1;// 前一次登录的天数
    /// <summary>
    /// Short date string from the previous Update, compared each frame to spot a change of calendar
    /// date.
    /// </summary>
    string _lastTime;          //纪录的上次的事件

    public override void Awake()
    {
        base.Awake();
        // Seeding from the current date keeps the first Update from firing the zero-clean notice.
        _lastTime = m_curServerTime.ToShortDateString();
    }

    public override void Update()
    {
        base.Update();

        // Everything below waits for StartGameTimer; before that, Update only runs the base class.
        if (_startGameTimer)
        {
            _gameRunTimer += Time.unscaledDeltaTime;
        }
        else
        {
            return;
        }

        // Set on resume from pause: reloads online data once and then re-enables the timer block.
        if (_shouldGetServerTime)
        {
            PlayerData.GetInstance().SetDataByOnline();
            _shouldGetServerTime = false;
            m_isServerUpdateTime = false;
            m_canUpdateTimer = true;
        }

        if (m_canUpdateTimer)
        {
            #region 零点
            // Fires once per new day, because the handled day is moved to today at once; it resets
            // tool buy counts in the database and clears both free-weapon and share-weapon state.
            if (m_isPassZero)
            {
                GameLog.Glog<TimeMgr>(this, "过零点");
                m_loginDay = m_curServerTime.DayOfYear;
                _preLoginDay = m_loginDay;

                // The database is opened only around the reset call and closed right after.
                DataMgr.GetInstance().m_db.OpenDB();
                DataMgr.GetInstance().m_dbToolLib.ResetAllToolBuyTimes();
                DataMgr.GetInstance().m_db.CloseDB();
                MSGCenter.GetInstance().RunListener("updateFightReadyPanel", null);

                PlayerData.GetInstance().m_hasGetFreeWeapon = false;
                m_resetFreeTimer = 0;
                m_starResetFreeTimer = false;
                m_starFreeTimer = false;
                m_freeTimer = 0;
                TipMgr.GetInstance().m_needTipForLucky = true;
                MSGCenter.GetInstance().RunListener("updateTip", ButtonType.bt_lucky);
                MSGCenter.GetInstance().RunListener("updateReset", null);

                PlayerData.GetInstance().m_hasShareForW = false;
                m_resetShareTimerForW = 0;
                m_starResetShareTimerForW = false;
                // -1 marks the share countdown target as not yet computed, so the reset block
                // below recalculates it on its next run.
                PlayerData.GetInstance().m_perShareWeaponToZero = -1;
                MSGCenter.GetInstance().RunListener("resetShareForW", null);
            }
            #endregion

            #region 精力刷新
            if (PlayerData.GetInstance().m_power < PlayerData.GetInstance().m_powerLimit)
            {
                // Unscaled time is used whenever time scale is not 1, so the timer keeps counting
                // when the game is paused or slowed.
                if (Time.timeScale != 1)
                {
                    m_powerTimer += Time.unscaledDeltaTime;
                }
                else
                {
                    m_powerTimer += Time.deltaTime;
                }

                // Each elapsed recovery period adds one point of energy and restarts the period
                // from zero.
                if (m_powerTimer >= PlayerData.GetInstance().m_perPowerRecoverTime)
                {
                    m_powerTimer = 0;
                    if (PlayerData.GetInstance().m_power >= PlayerData.GetInstance().m_powerLimit)
                    {
                        return;
                    }
                    else
                    {
                        PlayerData.GetInstance().m_power++;
                        MSGCenter.GetInstance().RunListener("updateTopRegion", null);
                    }
                }
            }
            #endregion

            #region Boss刷新
            // Boss refresh is timed only once the unlock value is non-zero; the timer repeats with
            // no stop condition.
            if (PlayerData.GetInstance().GetDataInt("unlockForBoss") != 0)
            {
                if (Time.timeScale != 1)
                {
                    m_bossTimer += Time.unscaledDeltaTime;
                }
                else
                {
                    m_bossTimer += Time.deltaTime;
                }

                if (m_bossTimer >= PlayerData.GetInstance().m_perBossRefreshTime)
                {
                    m_bossTimer = 0;
                    MSGCenter.GetInstance().RunListener("updateBoss", null);
                }
            }
            #endregion

            #region 材料刷新
            if (PlayerData.GetInstance().GetDataInt("unlockForLimit") != 0)
            {
                if (Time.timeScale != 1)
                {
                    m_materialTimer += Time.unscaledDeltaTime;
                }
                else
                {
                    m_materialTimer += Time.deltaTime;
                }

                if (m_materialTimer >= PlayerData.GetInstance().m_perMaterialRefreshTime)
                {
                    m_materialTimer = 0;
                    MSGCenter.GetInstance().RunListener("updateMaterial", null);
                }
            }
            #endregion

            #region 体验装备刷新
            // While the free-equipment countdown runs, the reset target is cleared to -1 so a
            // later reset countdown recomputes its seconds to midnight.
            if (m_starFreeTimer)
            {
                if (PlayerData.GetInstance().m_perResetFreeToZero != -1)
                {
                    PlayerData.GetInstance().m_perResetFreeToZero = -1;
                }

                if (Time.timeScale != 1)
                {
                    m_freeTimer += Time.unscaledDeltaTime;
                }
                else
                {
                    m_freeTimer += Time.deltaTime;
                }

                // At the end of the period, free equipment can be claimed again and the lucky red
                // dot is switched on.
                if (m_freeTimer >= PlayerData.GetInstance().m_perFreeRefreshTime)
                {
                    m_freeTimer = 0;
                    m_starFreeTimer = false;
                    PlayerData.GetInstance().m_hasGetFreeWeapon = false;

                    TipMgr.GetInstance().m_needTipForLucky = true;
                    MSGCenter.GetInstance().RunListener("updateTip", ButtonType.bt_lucky);
                    MSGCenter.GetInstance().RunListener("updateFree", null);
                }
            }
            #endregion

            #region 体验装备重置刷新
            if (m_starResetFreeTimer)
            {
                // -1 means no target yet: store the seconds left until next midnight, for example
                // 5400 at 22:30:00, and restart the elapsed count.
                if (PlayerData.GetInstance().m_perResetFreeToZero == -1)
                {
                    m_resetFreeTimer = 0;
                    // Formatting to whole seconds and parsing back drops sub-second parts, so the
                    // difference is a whole number of seconds.
                    DateTime dt1 = Convert.ToDateTime(m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    DateTime dt2 = Convert.ToDateTime(m_curServerTime.AddDays(1).ToString("yyyy-MM-dd 00:00:00"));
                    TimeSpan ts3 = dt2 - dt1;
                    PlayerData.GetInstance().m_perResetFreeToZero = (int)ts3.TotalSeconds;
                }

                if (Time.timeScale != 1)
                {
                    m_resetFreeTimer += Time.unscaledDeltaTime;
                }
                else
                {
                    m_resetFreeTimer += Time.deltaTime;
                }
            }

            if (m_starResetShareTimerForW)
            {
                if (PlayerData.GetInstance().m_perShareWeaponToZero == -1)
                {
                    m_resetShareTimerForW = 0;
                    DateTime dt1 = Convert.ToDateTime(m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    DateTime dt2 = Convert.ToDateTime(m_curServerTime.AddDays(1).ToString("yyyy-MM-dd 00:00:00"));
                    TimeSpan ts3 = dt2 - dt1;
                    PlayerData.GetInstance().m_perShareWeaponToZero = (int)ts3.TotalSeconds;
                }

                if (Time.timeScale != 1)
                {
                    m_resetShareTimerForW += Time.unscaledDeltaTime;
                }
                else
                {
                    m_resetShareTimerForW += Time.deltaTime;
                }
            }

            // Every 20 unscaled seconds the targets are rebuilt from the clock, so target minus
            // elapsed tracks real time even if frames are lost.
            if (m_starResetFreeTimer || m_starResetShareTimerForW)
            {
                _checkTimer += Time.unscaledDeltaTime;
                if (_checkTimer >= _checkDuration)
                {
                    _checkTimer = 0;
                    CheckZeroTime();
                }
            }
            #endregion
        }
        #region 清零通知
        // Runs whenever the game timer is on, even with m_canUpdateTimer false, such as during
        // pause handling.
        if (_lastTime != "1/1/0001")
            if (_lastTime != m_curServerTime.ToShortDateString())
            {
                // The date changed since the last frame: the share count is restored from the SDK
                // limit and the share cooldown stamp is cleared.
                MSGCenter.GetInstance().RunListener("zeroClean", null);

                var dt = PlayerData.GetInstance();
                dt.SetData("shareCount", SDKManager.GetSDKManager().ShareLimit);//恢复
                dt.SetData("shareTime", string.Empty);//为了分享的cd恢复
            }
        _lastTime = m_curServerTime.ToShortDateString();
        #endregion
    }

    /// <summary>
    /// 开始游戏计时，并且在出现对话框的时候要计时
    /// </summary>
    public void StartGameTimer()
    {
        // First login has no stored online time, so today becomes both the stored and the handled
        // day.
        if (m_isFirstLogin)
        {
            m_loginDay = m_curServerTime.DayOfYear;
            _preLoginDay = m_loginDay;
            m_lastLoginYear = m_curServerTime.Year;
        }
        else
        {
            _preLoginDay = m_loginDay;
            var lastLoginYear = m_lastLoginYear;
            if (lastLoginYear < m_curServerTime.Year)
            {
                m_lastLoginYear = m_curServerTime.Year;
                // A newer year sets the handled day to 0; as 0 is below any day-of-year,
                // m_isPassZero becomes true and the daily reset runs on the first update.
                _preLoginDay = 0;
                m_loginDay = m_curServerTime.DayOfYear;
            }
            else if (lastLoginYear == m_curServerTime.Year)
            {
                // Same year: a stored day later than today's day-of-year is kept rather than moved
                // back.
                if (_preLoginDay <= m_curServerTime.DayOfYear)
                {
                    m_loginDay = m_curServerTime.DayOfYear;
                }
                else
                {
                    m_loginDay = _preLoginDay;
                }
            }
        }

        // Setting the base time also zeroes the elapsed run counter through the setter.
        m_gameRunTime = m_curServerTime;
        _startGameTimer = true;
        // Timing has started, so a quit or a pause may now stop it and save the offline time.
        m_canStop = true;
    }

    /// <summary>
    /// Reads the device clock; the setter ignores the value passed and records the current clock.
    /// </summary>
    public DateTime m_curServerTime
    {
        get { return DateTime.Now; }
        set { _realServerTime = DateTime.Now; }
    }

    /// <summary>
    /// 用运行时间的变量取代以前玩家的在线时间
    /// </summary>
    public DateTime m_localServerTime
    {
        get
        {
            // Base time plus whole elapsed run seconds; fractions are cut off by the int cast.
            return m_gameRunTime.AddSeconds((int)_gameRunTimer);
        }
    }

    /// <summary>
    /// 判断是不是已经过了零点
    /// </summary>
    public bool m_isPassZero
    {
        get
        {
            // True only when the stored year is not ahead of the current one and today's
            // day-of-year is greater than the handled day, for example handled 100 and today 101.
            if (_preLoginDay != -1 && _preLoginDay <= m_curServerTime.DayOfYear && m_lastLoginYear <= m_curServerTime.Year)
            {
                return _preLoginDay != m_curServerTime.DayOfYear;
            }
            else
            {
                return false;
            }
        }
    }

    public DateTime m_gameRunTime
    {
        get { return _gameRunTime; }
        // Assigning a base time restarts the run counter, so m_localServerTime counts from this
        // moment.
        set
        {
            _gameRunTime = value;
            _gameRunTimer = 0;
        }
    }

    public string GetCountDownForNextPower() // 下一个精力时间
    {
        string countDownString = String.Empty;
        float currentPower = PlayerData.GetInstance().m_power;
        float maxPower = PlayerData.GetInstance().m_powerLimit;
        float recoverTime = PlayerData.GetInstance().m_perPowerRecoverTime;
        // At full energy the recovery timer is reset, so recovery starts a fresh period after
        // energy is spent.
        if (currentPower >= maxPower)
        {
            m_powerTimer = 0;
            countDownString = "精力充沛";
        }
        else
        {
            int remainderTime = (int)(recoverTime - m_powerTimer);
            countDownString = GetMinFormat(remainderTime);
        }
        return countDownString;
    }


    public string GetCountDonwForNextBoss()
    {
        string countDownString = String.Empty;
        float recoverTime = PlayerData.GetInstance().m_perBossRefreshTime;
        int remainderTime = (int)(recoverTime - m_bossTimer);
        countDownString = GetHFormat(remainderTime);

        return countDownString;
    }

    public string GetCountDownForNextMaterial()
    {
        string countDownString = String.Empty;
        float recoverTime = PlayerData.GetInstance().m_perMaterialRefreshTime;
        int remainderTime = (int)(recoverTime - m_materialTimer);
        countDownString = GetHFormat(remainderTime);
        return countDownString;
    }

    public string GetCountDownForNextFree()
    {
        string countDownString = String.Empty;
        float recoverTime = PlayerData.GetInstance().m_perFreeRefreshTime;
        int remainderTime = (int)(recoverTime - m_freeTimer);

        // Periods under 3599 seconds show minutes and seconds only; longer ones include hours.
        if (recoverTime < 59 * 60 + 59)
        {
            countDownString = GetMinFormat(remainderTime);
        }
        else
        {
            countDownString = GetHFormat(remainderTime);
        }

        return countDownString;
    }

    public string GetCountDownForNextResetFree()
    {
        string countDownString = String.Empty;
        // Seconds-to-midnight target minus elapsed; while the target is the -1 sentinel this comes
        // out negative and is shown as zero.
        float recoverTime = PlayerData.GetInstance().m_perResetFreeToZero;
        int remainderTime = (int)(recoverTime - m_resetFreeTimer);
        countDownString = GetHFormat(remainderTime);
        return countDownString;
    }

    public string GetCountDownForNextResetShareWeapon()
    {
        string countDownString = String.Empty;
        float recoverTime = PlayerData.GetInstance().m_perShareWeaponToZero;
        int remainderTime = (int)(recoverTime - m_resetShareTimerForW);
        countDownString = GetHFormat(remainderTime);
        return countDownString;
    }

    //分享cd倒计时
    public string GetCountDownForWeChatShare()
    {
        string countDownString = String.Empty;
        string theTime = PlayerData.GetInstance().GetDataString("shareTime");
        // An empty stored time means no cooldown, and an empty string is returned; it is also
        // empty once the cooldown has passed.
        if (theTime != string.Empty)
        {
            // The stamp is parsed with the current culture and must be in a form
            // Convert.ToDateTime accepts.
            DateTime share = Convert.ToDateTime(theTime);
            DateTime shareCD = share.AddSeconds(SDKManager.GetSDKManager().ShareCD);
            int remainderTime = (int)(shareCD - m_curServerTime).TotalSeconds;
            if(remainderTime > 0)
                countDownString = GetHFormat(remainderTime);
        }
        return countDownString;
    }

    private string GetMinFormat(int remainderTime)
    {
        // Negative remainders, from a timer past its period, show as zero.
        if (remainderTime < 0)
        {
            remainderTime = 0;
        }

        string countDownString = string.Empty;
        //以下的逻辑是把剩余的时间化简成分钟,秒
        TimeSpan ts3 = new TimeSpan(0, 0, remainderTime);//实际时长
        // Only the minutes component is used, so hours are dropped: 3725 seconds gives "02 : 05".
        int minutes = ts3.Minutes;//分钟数
        int seconds = ts3.Seconds;//秒数
        string tempMinutes = minutes < 10 ? "0" + minutes : minutes + "";//分钟数prefix
        string tempSeconds = seconds < 10 ? "0" + seconds : seconds + "";//秒数prefix  
        countDownString = "" + tempMinutes + " : " + tempSeconds;
        return countDownString;
    }

    /// <summary>
    /// Hours come from TotalHours, so spans over a day keep counting: 3725 seconds gives "01 : 02 :
    /// 05" and 90000 gives "25 : 00 : 00".
    /// </summary>
    private string GetHFormat(int remainderTime)
    {
        if (remainderTime < 0)
        {
            remainderTime = 0;
        }

        TimeSpan ts3 = new TimeSpan(0, 0, remainderTime);//实际时长
        string countDownString = string.Empty;
        int hours = (int)ts3.TotalHours;//小时数
        int minutes = ts3.Minutes;//分钟数
        int seconds = ts3.Seconds;//秒数
        string tempHour = hours < 10 ? "0" + hours : hours + "";//小时数prefix
        string tempMinutes = minutes < 10 ? "0" + minutes : minutes + "";//分钟数prefix
        string tempSeconds = seconds < 10 ? "0" + seconds : seconds + "";//秒数prefix
        countDownString = "" + tempHour + " : " + tempMinutes + " : "
            + tempSeconds;
        return countDownString;
    }

    /// <summary>
    /// 检查零点
    /// </summary>
    public void CheckZeroTime()
    {
        // Gets the whole seconds left until next midnight and restarts each running reset
        // countdown from that target.
        DateTime dt1 = Convert.ToDateTime(m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss"));
        DateTime dt2 = Convert.ToDateTime(m_curServerTime.AddDays(1).ToString("yyyy-MM-dd 00:00:00"));
        TimeSpan ts3 = dt2 - dt1;
        if (m_starResetFreeTimer)
        {
            m_resetFreeTimer = 0;
            PlayerData.GetInstance().m_perResetFreeToZero = (int)ts3.TotalSeconds;
        }

        if (m_starResetShareTimerForW)
        {
            m_resetShareTimerForW = 0;
            PlayerData.GetInstance().m_perShareWeaponToZero = (int)ts3.TotalSeconds;
        }

    }

    void OnApplicationQuit()
    {
        // m_canStop is set only by StartGameTimer, so quitting before timing began saves nothing.
        if (m_canStop)
        {
            // Offline stamp and timers cut to whole seconds are handed to PlayerData.
            m_offlineTime = m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss");
            PlayerData.GetInstance().m_powerTimer = (int)m_powerTimer;
            PlayerData.GetInstance().m_bossTimer = (int)m_bossTimer;
            PlayerData.GetInstance().m_materialTimer = (int)m_materialTimer;
            PlayerData.GetInstance().m_freeTimer = (int)m_freeTimer;
            PlayerData.GetInstance().m_resetFreeTimer = (int)m_resetFreeTimer;
            PlayerData.GetInstance().m_resetShareTimerForW = (int)m_resetShareTimerForW;

        }
    }

    void OnApplicationPause(bool state)
    {
        if (m_canStop)
        {
            // Going into pause saves state like a quit and stops all timer processing until
            // resume.
            if (state)
            {
                m_offlineTime = m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss");

                PlayerData.GetInstance().m_powerTimer = (int)m_powerTimer;
                PlayerData.GetInstance().m_bossTimer = (int)m_bossTimer;
                PlayerData.GetInstance().m_materialTimer = (int)m_materialTimer;
                PlayerData.GetInstance().m_freeTimer = (int)m_freeTimer;
                PlayerData.GetInstance().m_resetFreeTimer = (int)m_resetFreeTimer;
                PlayerData.GetInstance().m_resetShareTimerForW = (int)m_resetShareTimerForW;

                m_canUpdateTimer = false;
                m_isServerUpdateTime = false;
                _shouldGetServerTime = false;
                GameLog.Glog<TimeMgr>(this, "游戏暂停");
            }
            else
            {
                // Resuming does not restart the timers directly; it flags the next Update to
                // reload online data and then enable them.
                _shouldGetServerTime = true;
                m_isServerUpdateTime = false;
                // The stored login day is moved to today while the handled day is left unchanged,
                // so m_isPassZero can still trigger a reset.
                m_loginDay = m_curServerTime.DayOfYear;
                GameLog.Glog<TimeMgr>(this, "游戏恢复");
            }
        }
    }

    #region 属性
    /// <summary>
    /// Backed by the "loginDay" entry in PlayerData, so it persists with player data.
    /// </summary>
    public int m_loginDay
    {
        get { return PlayerData.GetInstance().GetDataInt("loginDay"); }
        set { PlayerData.GetInstance().SetData("loginDay", value); }
    }

    public int m_lastLoginYear
    {
        get { return PlayerData.GetInstance().GetDataInt("lastLoginYear"); }
        set { PlayerData.GetInstance().SetData("lastLoginYear", value); }
    }

    public string m_onlineTime
    {
        get
        {
            return PlayerData.GetInstance().GetDataString("onelineTime");
        }
        set
        {
            PlayerData.GetInstance().SetData("onelineTime", value);
        }
    }
    public string m_offlineTime
    {
        get
        {
            return PlayerData.GetInstance().GetDataString("offlineTime");
        }
        set
        {
            PlayerData.GetInstance().SetData("offlineTime", value);
        }
    }

    public bool m_isFirstLogin
    {
        get
        {
            // No stored online time is read as a first login.
            if (m_onlineTime == String.Empty)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public bool m_haveLogOuted
    {
        get
        {
            // A non-empty offline stamp means a pause or quit has been recorded.
            if (m_offlineTime != String.Empty)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public float m_gameRunTimer
    {
        get
        {
            return _gameRunTimer;
        }
    }
    #endregion
}
