/*
 * Exercises the hub shell around scenes: the door transition and shop tab chosen by the top bar's
 * plus buttons, the panel stack under the back key, the top bar's number formats, the daily
 * sign-in and announcement, the shared message, reward, rule and floating-tip popups, and the
 * music. Tests observe state through StartWorld (OpenPanel, Door, TopBar, Field) and through
 * MSGCenter listeners they register themselves, and they move time forward with World.Do waits.
 * The sign-in test keeps one save string across several StartGame calls and edits its stored date
 * with ShiftSignInBackADay to play later days.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The door, the panel stack and the back key, the top bar, the day's popups, the common popups, the guide and the sound.</summary>
public class HubPanelTests
{
    [Fact]
    public void PlusButtonsCloseTheDoorOpenTheShopOnTheirTabAndOpenTheDoorAgain()
    {
        Hub.Enter();
        List<string> heard = new List<string>();
        // Counts DOOR_CLOSED so each plus button can be checked to fire it exactly once per
        // opening; heard is cleared before each button.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register(MsgDefine.DOOR_CLOSED, data => heard.Add("closed"));
        // Each tuple pairs a plus button with the shop tab index it must select: power 3, gold 2,
        // diamond 1.
        foreach (var (button, tab) in new[] { ("OnClickBtPlusPower", 3), ("OnClickBtPlusGold", 2), ("OnClickBtPlusDiamond", 1) })
        {
            heard.Clear();
            World.Do("click Main " + button);
            // 0.1 after the click the door is closed and no panel is open yet; the shop only
            // appears after the further 1.5.
            World.Do("wait 0.1");
            Assert.Equal("close", StartWorld.Door);
            Assert.Null(StartWorld.OpenPanel);
            World.Do("wait 1.5");
            ShopPanel shop = Assert.IsType<ShopPanel>(StartWorld.OpenPanel);
            Assert.Equal(new[] { "closed" }, heard);
            Assert.Equal("open", StartWorld.Door);
            // Only the entry of m_tg at index tab is on, and the content group at the same index
            // in the order gift, diamond, coin, power, material is active.
            for (int i = 0; i < 5; i++) Assert.Equal(i == tab, shop.m_tg[i].isOn);
            Assert.True(new Component[] { shop.m_gift, shop.m_diamond, shop.m_coin, shop.m_power, shop.m_material }[tab].gameObject.activeSelf);

            // Back must leave Main with no panel and the door open, so the next loop pass starts
            // from the same state.
            World.Do("click ShopPanel OnClickBtBack");
            World.Do("wait 2");
            Assert.Null(StartWorld.OpenPanel);
            Assert.Equal("open", StartWorld.Door);
            Assert.Equal("Main", World.Scene);
        }
    }

    [Fact]
    public void BackKeyClosesTheOpenPanelBeforeItActsOnTheScene()
    {
        Hub.Enter();
        World.Do("click Main OnClickBtPlusGold");
        World.Do("wait 2");
        Assert.IsType<ShopPanel>(StartWorld.OpenPanel);

        // A message box over the shop: the back key closes the box, then the shop, then asks to quit.
        MsgBox.Create("over the shop");
        World.Do("wait 1");
        Assert.IsType<MsgBox>(StartWorld.OpenPanel);
        // m_havePrePanel is set because the box opened while the shop was still open.
        Assert.True(BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel);
        World.Do("key Escape");
        World.Do("wait 1");
        Assert.IsType<ShopPanel>(StartWorld.OpenPanel);
        World.Do("key Escape");
        World.Do("wait 2");
        Assert.Null(StartWorld.OpenPanel);
        World.Do("key Escape");
        World.Do("wait 1");
        Assert.IsType<QuitBox>(StartWorld.OpenPanel);

        // The grey mask behind a popup sends its tap on.
        int taps = 0;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("screenMaskClick", data => taps++);
        World.Do("click ScreenMask OnClickMask");
        // The mask's tap is passed on within the click: the counter is 1 with no wait.
        Assert.Equal(1, taps);
    }

    [Fact]
    public void TopBarShowsTheFirstLoginValuesAndFollowsSpending()
    {
        Hub.Enter();
        TopRegion top = StartWorld.TopBar;
        Assert.Equal("20", top.m_powerNum.text);
        Assert.Equal("1,400", top.m_goldNum.text);
        Assert.Equal("0", top.m_diamondNum.text);
        // First-login values: 20 power, 1400 coins shown with a thousands separator, 0 diamonds,
        // and the full-stamina text in place of a countdown.
        Assert.Equal("精力充沛", top.m_recoverTime.text);

        Hub.Player.m_coin -= 300;
        Hub.Player.m_diamond += 123456;
        // A short wait lets the bar pick up the changes: 1400 - 300 shows as 1,100, and 123456
        // diamonds are shortened to the form asserted rather than printed in full.
        World.Do("wait 0.1");
        Assert.Equal("1,100", top.m_goldNum.text);
        Assert.Equal("12万", top.m_diamondNum.text);
    }

    [Fact]
    public void WeeklySignInGrantsOneDayAtATimeAndThenShowsTheAnnouncement()
    {
        // StartGame returns the save string, kept so later StartGame calls reload the same
        // profile.
        string save = World.StartGame();
        SignedWeeklyPanel sign = Assert.IsType<SignedWeeklyPanel>(StartWorld.OpenPanel);
        Assert.True(GuideHidden());
        DataMgr data = BaseAllSceneSingleton<DataMgr>.GetInstance();
        // Day 1 is granted as the panel opens, before Sure: one badge is already there and the
        // count is 1, while day 1's mark animates and day 2 shows x500.
        Assert.Equal(1, data.m_dbItemLib.GetInfoByItemId(200005).m_num);
        Assert.Equal(1, Hub.Player.m_signedWeeklyDayCount);
        Assert.True(sign.imgMark[0].gameObject.activeSelf && sign.imgMark[0].GetComponent<Animator>().enabled);
        Assert.Equal("x500", sign.texNum[1].text);

        // Sure closes it; the announcement follows, and closing that gives the guide back.
        World.Do("click SignedWeeklyPanel OnClickBtSure");
        World.Do("wait 1");
        AnnouncementPanel news = Assert.IsType<AnnouncementPanel>(StartWorld.OpenPanel);
        // The title is built from today's date, and the content is the text held by SDKManager's
        // BroadText.
        Assert.Equal(DateTime.Today.Year + "年" + DateTime.Today.Month + "月" + DateTime.Today.Day + "日 游戏公告", news.m_txTitle.text);
        Assert.Equal(SDKManager.GetSDKManager().BroadText, news.m_txContent.text);
        World.Do("click AnnouncementPanel OnClickDown");
        // OnClickDown sets the arrow animator's isPressed; OnClickUp is sent before closing.
        Assert.True(news.m_aniArrow.GetBool("isPressed"));
        World.Do("click AnnouncementPanel OnClickUp");
        World.Do("click AnnouncementPanel OnClickBtClose");
        World.Do("wait 1");
        Assert.Null(StartWorld.OpenPanel);
        Assert.False(GuideHidden());

        // Later the same day nothing pops and nothing more is granted.
        int coins = Hub.Player.m_coin;
        World.StartGame(save);
        Assert.Null(StartWorld.OpenPanel);

        // The next day (the stored sign-in date a day back) gives day 2, the day after day 3.
        foreach (int day in new[] { 2, 3 })
        {
            ShiftSignInBackADay();
            World.StartGame(save);
            Assert.IsType<SignedWeeklyPanel>(StartWorld.OpenPanel);
            Assert.Equal(day, Hub.Player.m_signedWeeklyDayCount);
        }
        // Days 2 and 3 together add 500 coins to the snapshot and bring diamonds to 10.
        Assert.Equal(coins + 500, Hub.Player.m_coin);
        Assert.Equal(10, Hub.Player.m_diamond);

        // A missed day starts the week again from day 1.
        ShiftSignInBackADay();
        // Two shifts leave a gap of more than one day since the stored date, which resets the
        // count to 1 and grants the day-1 badge again, giving 2 badges in total.
        ShiftSignInBackADay();
        World.StartGame(save);
        Assert.Equal(1, Hub.Player.m_signedWeeklyDayCount);
        Assert.Equal(2, BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbItemLib.GetInfoByItemId(200005).m_num);
    }

    static void ShiftSignInBackADay()
    {
        // The date is stored as text; Convert.ToDateTime and ToShortDateString both use the
        // current culture, so the stored string must be in a form that culture parses.
        string day = Hub.Player.GetDataString("signedWeeklyFirstDay");
        Hub.Player.SetData("signedWeeklyFirstDay", Convert.ToDateTime(day).AddDays(-1).ToShortDateString());
    }

    static bool GuideHidden()
    {
        // Reads GuideManager's private _isVisible through StartWorld.Field; a true result here
        // means the guide is not shown.
        return !StartWorld.Field<bool>(GuideManager.GetInstance(), "_isVisible");
    }

    [Fact]
    public void MessageAndRewardBoxesOpenWithTheirDataAndCloseOnTheirButtons()
    {
        Hub.Enter();
        int sure = 0;
        // The action increments sure, so its count shows whether the button ran it.
        MsgBox.Create("sure?", 30, MsgBtType.bt_sure, () => sure++);
        World.Do("wait 1");
        MsgBox box = Assert.IsType<MsgBox>(StartWorld.OpenPanel);
        Assert.Equal("sure?", box.m_txTip.text);
        Assert.NotNull(box.m_goMask);
        World.Do("click MsgBox OnClickBtSure");
        World.Do("wait 1");
        Assert.Null(StartWorld.OpenPanel);
        Assert.Equal(1, sure);
        // No ScreenMask is left after the box closes.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ScreenMask>());

        // Close does not run the box's action; a power-bought box tells its waiters either way.
        int bought = 0;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("msgBuySuccessful", data => bought++);
        MsgBox.Create("bought", 30, MsgBtType.bt_sure, () => sure++, MsgType.msg_buyPowerSuccessful);
        World.Do("wait 1");
        World.Do("click MsgBox OnClickBtClose");
        World.Do("wait 1");
        Assert.Null(StartWorld.OpenPanel);
        // Close left sure at 1, yet the msg_buyPowerSuccessful type still broadcast
        // msgBuySuccessful once.
        Assert.Equal(1, sure);
        Assert.Equal(1, bought);

        // A redeem-code reward box lists each reward with its count.
        RewardBox.Create(RewardType.REDEEM_CODE, null, "4|5:0|0:30|200", "礼包");
        World.Do("wait 1");
        RewardBox reward = Assert.IsType<RewardBox>(StartWorld.OpenPanel);
        Assert.Equal("礼包", reward.m_title.text);
        Assert.Equal("数量: 30", reward.m_txNum[0].text);
        Assert.Equal("数量: 200", reward.m_txNum[1].text);
        Assert.NotNull(reward.m_icon[0].Find("public_icon_coin(Clone)"));
        World.Do("click RewardBox OnClickBtSure");
        World.Do("wait 1");
        Assert.Null(StartWorld.OpenPanel);

        // The help text of a mode, and a floating tip that goes by itself.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("rulePanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, 1);
        World.Do("wait 1");
        RulePanel rule = Assert.IsType<RulePanel>(StartWorld.OpenPanel);
        Assert.Equal("无尽模式", rule.m_tfName.text);
        Assert.Equal("尽可能跑得更远。\n\n距离越远分数越高。", rule.m_tfContent.text);
        World.Do("key Escape");
        World.Do("wait 1");
        Assert.Null(StartWorld.OpenPanel);

        FlyTip tip = FlyTip.Create("金币不足");
        World.Do("wait 0.1");
        Assert.Equal("金币不足", tip.txt.text);
        World.Do("wait 2.5");
        // The tip is gone between 0.1 and 2.6 after creation without any click; the == null check
        // uses Unity's object equality, so a destroyed component compares equal to null.
        Assert.True(tip == null);
    }

    [Fact]
    public void ShopMusicPlaysOverTheHubAndButtonsClick()
    {
        // Called before Hub.Enter so the hub starts with the sound manager this test checks.
        StartWorld.NewSoundManager();
        Hub.Enter();
        AudioSource bgm = BGMPlayer.GetAudioSource();
        World.Do("click Main OnClickBtPlusGold");
        World.Do("wait 2");
        Assert.Equal("bgShop", bgm.clip.name);
        Assert.True(bgm.isPlaying);

        World.Do("click Main SoundBtClick");
        // The click sound is checked as the last one-shot on Main's own AudioSource.
        Assert.Equal("ui_click003", BaseSingleSceneSingleton<Main>.GetInstance().GetComponent<AudioSource>().lastOneShot.name);

        // Music off: the shop opens silent.
        World.Do("click ShopPanel OnClickBtBack");
        World.Do("wait 2");
        SoundManager.GetInstance().CloseBGM();
        World.Do("click Main OnClickBtPlusGold");
        World.Do("wait 2");
        // With BGM closed the shop still opens, but the shop music does not play; OpenBGM then
        // turns music back on.
        Assert.False(bgm.isPlaying);
        SoundManager.GetInstance().OpenBGM();
    }
}
