/*
 * Drives the monthly sign-in panel with World.Do clicks and Hub.Tap calls, then checks the sign
 * table, the player's holdings and the panel's texts and buttons. OpenSignIn opens the panel from
 * Main and hands it back. Holding reads the player's current amount of a row's reward kind, so a
 * test can check a tap as a before-and-after difference. Signed reads one day's flag from the
 * monthly table.
 */
using System;
using Xunit;

/// <summary>Job D08: the monthly sign-in (today, make-up days for diamonds, milestone rewards).</summary>
public class SignInTests
{
    static SignedMonthlyPanel OpenSignIn()
    {
        // The two-second wait lets the panel show before the assertion, so callers get a panel
        // whose buttons and texts are already set.
        World.Do("click Main OnClickBtSignMonthly");
        World.Do("wait 2");
        Assert.True(Hub.Showing("signMonthlyPanel"));
        return Hub.Panel<SignedMonthlyPanel>("signMonthlyPanel");
    }

    /// <summary>How much the player holds of what a sign-in row gives.</summary>
    static int Holding(SignRewardType type, int typeId)
    {
        switch (type)
        {
            case SignRewardType.GOLD: return Hub.Player.m_coin;
            case SignRewardType.DIAMOND: return Hub.Player.m_diamond;
            case SignRewardType.MATERIAL: return Hub.Data.m_dbItemLib.GetInfoByItemId(typeId).m_num;
            case SignRewardType.TOOL: return Hub.ToolCount(typeId);
        }
        // Reward kinds other than these four have no count here, so a test on such a row fails at
        // once.
        throw new InvalidOperationException("no count for " + type);
    }

    static bool Signed(int day)
    {
        return Hub.Data.m_dbSignLib.GetInfoById(SignTable.MONTHLY, day).m_isSigned;
    }

    [Fact]
    public void SigningInTodayMarksTheDayAndGrantsItsReward()
    {
        Hub.Enter();
        // Today's row is looked up by the calendar day number: on the 14th it is the row with ID
        // 14.
        SingleSignedMonthlyInfo today = ConfigMgr.GetInstance().m_configParse.libSignedMonthlyInfo.GetInfoByID(DateTime.Now.Day);
        // Read before the panel opens, so the reward can be checked as a difference: 1000 held
        // plus a row of 100 expects 1100.
        int held = Holding(today.m_type, today.m_typeId);
        SignedMonthlyPanel panel = OpenSignIn();
        Assert.True(panel.m_btSign.interactable);

        Hub.Tap(panel.OnClickBtSign);
        Assert.True(Signed(today.m_id));
        Assert.Equal(held + today.m_number, Holding(today.m_type, today.m_typeId));
        Assert.Equal("1", panel.m_txDayCount.text);
        Assert.Equal(1, Hub.Player.GetDataInt("signedMonthlyDayCount"));
    }

    [Fact]
    public void SigningTwiceTheSameDayIsRefused()
    {
        string save = Hub.Enter();
        SignedMonthlyPanel panel = OpenSignIn();
        Hub.Tap(panel.OnClickBtSign);
        Assert.False(panel.m_btSign.interactable);

        // Entering again with the value the first Enter returned checks that the signed state
        // outlasts a re-entry.
        Hub.Enter(save);
        panel = OpenSignIn();
        Assert.False(panel.m_btSign.interactable);
        Assert.Equal("1", panel.m_txDayCount.text);
    }

    [Fact]
    public void MissedDayCostsDiamondsToMakeUpAndIsRefusedWithout()
    {
        // Missed days are the earlier days of this month (the game's clock is the machine's); a make-up of two of
        // them with today reaches the first milestone (3 days).
        if (DateTime.Now.Day < 3) return;
        Hub.Enter();
        SignedMonthlyPanel panel = OpenSignIn();
        Assert.Equal("5", panel.m_txResignCost.text);
        // No diamonds have been set yet, so this make-up leaves day 1 unsigned and the count at 0.
        Hub.Tap(panel.OnClickBtResign);
        Assert.False(Signed(1));
        Assert.Equal("0", panel.m_txDayCount.text);
        Hub.Tap(panel.OnClickBtOneKeyResign);
        Assert.Equal("您的余额不足!", Hub.Panel<MsgBox>("msgBox").m_txTip.text);
        Assert.False(Signed(1));
        World.Do("click MsgBox OnClickBtClose");
        World.Do("wait 1");

        // Ten diamonds pay for exactly two make-ups at 5 each: 10, then 5, then 0.
        Hub.Player.m_diamond = 10;
        int coins = Hub.Player.m_coin;
        Hub.Tap(panel.OnClickBtResign);
        Assert.True(Signed(1));
        Assert.Equal(5, Hub.Player.m_diamond);
        Assert.Equal(coins + 100, Hub.Player.m_coin);
        Assert.Equal("1", panel.m_txDayCount.text);
        Assert.Equal(1, Hub.Player.GetDataInt("resignedMonthlyDayCount"));

        // Two made-up days do not reach the 3-day milestone, so reward button 0 stays off until
        // today is signed.
        Hub.Tap(panel.OnClickBtResign);
        Assert.True(Signed(2));
        Assert.Equal(0, Hub.Player.m_diamond);
        Assert.False(panel.m_btReward[0].interactable);
        Hub.Tap(panel.OnClickBtSign);
        Assert.True(panel.m_btReward[0].interactable);
        coins = Hub.Player.m_coin;
        // Claiming milestone 0 adds 500 coins, turns its button off and shows its mark.
        Hub.Tap(() => panel.OnClickBtReward(0));
        Assert.Equal(coins + 500, Hub.Player.m_coin);
        Assert.False(panel.m_btReward[0].interactable);
        Assert.True(panel.m_imgMark[0].gameObject.activeSelf);
    }
}
