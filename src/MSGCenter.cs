/*
 * Queues messages keyed by string ids and delivers them to registered callbacks on a later update
 * pass. Register and Remove keep one MsgGroup per id in dic, each wrapping its callbacks as Msg
 * objects. RunListener calls no one: it looks up the group at that moment and appends it, with its
 * data, to two parallel lists. MyUpdate runs from the singleton's Update, walks those lists in
 * order, runs each group with its matching data and then empties both lists. A message sent while
 * its id has no group is dropped, and listeners run during a MyUpdate pass, never inside
 * RunListener itself.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Holds one callback; the group compares Msg entries by the callback they wrap, so two Msg objects
/// with equal callbacks count as the same listener.
/// </summary>
public class Msg
{
    public delegate void MsgDelegate(object data);
    /// <summary>
    /// May be null; Excute then does nothing.
    /// </summary>
    MsgDelegate _myDelegate;
    public Msg(MsgDelegate callback)
    {
        _myDelegate = callback;
    }
    /// <summary>
    /// An exception thrown by the callback is not caught here; it passes up through MsgGroup.Excute
    /// to MSGCenter.MyUpdate.
    /// </summary>
    public void Excute(object data)
    {
        if (_myDelegate != null)
        {
            _myDelegate.Invoke(data);
        }
    }
    /// <summary>
    /// Uses delegate equality: a callback built again from the same method on the same target
    /// instance matches, so a listener can unregister by passing the same method group it
    /// registered with.
    /// </summary>
    public bool ContainsDelegate(MsgDelegate cb)
    {
        if (_myDelegate == cb)
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// The listeners of one message id, kept in registration order, which is the order Excute calls
/// them in.
/// </summary>
public class MsgGroup
{
    List<Msg> Msgs = new List<Msg>();
    public MsgGroup()
    {

    }
    public void Excute(object data)
    {
        Msg item = null;
        lock (Msgs)
        {
            // The loop runs over a copy, so a listener may add or remove a listener of this same
            // group while it runs. The lock does not stop that, since it is the same thread.
            foreach (Msg msg in Msgs.ToArray())
            {
                item = msg;
                item.Excute(data);
            }


        }
    }
    public void AddMsg(Msg msg)
    {
        lock (Msgs)
        {
            // Does not check for duplicates; MSGCenter.Register calls ContainsMsg first so the
            // same callback is not added twice.
            Msgs.Add(msg);
        }
    }
    public void RemoveMsg(Msg msg)
    {
        lock (Msgs)
        {
            Msgs.Remove(msg);
        }
    }
    /// <summary>
    /// Scans the whole list and keeps the last match, then removes that one entry; with no match
    /// temp stays null, and List.Remove(null) finds nothing and returns false.
    /// </summary>
    public void RemoveMsg(Msg.MsgDelegate callback)
    {
        lock (Msgs)
        {
            Msg temp = null;
            foreach (Msg m in Msgs)
            {
                if (m.ContainsDelegate(callback))
                {
                    temp = m;
                }

            }
            Msgs.Remove(temp);
        }
    }
    /// <summary>
    /// Called from MSGCenter while it holds the dic lock; returns on the first matching callback.
    /// </summary>
    public bool ContainsMsg(Msg.MsgDelegate callback)
    {
        foreach (Msg m in Msgs)
        {
            if (m.ContainsDelegate(callback))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// MSGCenter.Remove uses a count of zero to drop the whole group from its dictionary.
    /// </summary>
    public int GroupLength()
    {
        return Msgs.Count;
    }

}
/// <summary>
/// Message ids for Register, Remove and RunListener. Keys are compared by string value, so a
/// constant's value and not its name decides which group a message reaches, and any string equal to
/// it reaches the same listeners.
/// </summary>
public class MsgDefine
{
    public const string ENDLESS_SPEEDUP = "ENDLESS_SPEEDUP";//持续加速
    public const string SPEED_STATE_CHANGE = "SPEED_STATE_CHANGE";//速度状态变化
    public const string SHOW_ELEMENT_WORD = "SHOW_ELEMENT_WORD";//显示顶部提示
    public const string SHOW_TOOLBAR = "SHOW_TOOLBAR";//显示左上角道具列表
    public const string CHANGE_WEAPON = "CHANGE_WEAPON";//切换武器
    public const string CHANGE_HERO = "CHANGE_HERO";//切换英雄
    public const string LOCK_FEVER = "LOCK_FEVER";//进入或退出玩家fever状态
    public const string ZERO_CLEAN = "zeroClean";//0词条怪物消失
    public const string FEVER_CASE = "FEVER_CASE";//开开关 平板还是手机
    public const string PAUSE_GAME = "PAUSE_GAME";//暂停游戏
    public const string CREATE_MAP = "CREATE_MAP";//开始地图创建
    public const string FORCE_INIT_FOG = "FORCE_INIT_FOG";//强制显示地面雾气
    public const string FORCE_INIT_SPEED = "FORCE_INIT_SPEED";//强制显示地面气流
    public const string GOTO_UNLOCK_HERO = "gotoUnlockHero";//解锁词条
    public const string SHOW_ELEMENT_EFF = "SHOW_ELEMENT_EFF";//获得词条时序列帧
    public const string CLOSE_MSG_BOX = "closeMsgBox";//关闭msgbox
    public const string USE_CDKEY = "USE_CDKEY";//使用CDKEY
    public const string CDKEY_USEABLE = "CDKEY_USEABLE";//CDKEY使用结果
    public const string DISABLE_CARDS="DISABLE_CARDS";//禁用无尽屏
    public const string PLAY_BGM = "PLAY_BGM";//播放背景
    public const string PLAY_EFFECT = "PLAY_EFFECT";//播放音效

    public const string UPDATE_BOSS = "updateBoss";
    public const string UPDATE_WEAPON = "updateWeapon";
    public const string UPDATE_MATERIAL = "updateMaterial";
    public const string UPDATE_CLIP = "updateClip";
    public const string UPDATE_FREE = "updateFree";
    public const string UPDATE_RESET = "updateReset";

    public const string RESET_SHARE_FOR_W = "resetShareForW";

    public const string UPDATE_BOSS_PANEL_FOR_BOSS = "updateBossPanelForBoss";
    public const string UPDATE_BOSS_PANEL_FOR_WEAPON = "updateBossPanelForWeapon";
    public const string UPDATE_LIMIT_PANEL_FOR_MATERIAL = "updateLimitPanelForMaterial";
    public const string UPDATE_LUCKY_BOX_PANEL_FOR_FREE = "updateLuckyBoxPanelForFree";
    public const string UPDATE_LUCKY_BOX_PANEL_FOR_RESET_FREE = "updateLuckyBoxPanelForResetFree";

    public const string UPDATE_WEAPON_GET_PANEL_FOR_SHARE = "updateWeaponGetPanelForShare";
    public const string UPDATE_WEAPON_GET_PANEL_FOR_RESET = "updateWeaponGetPanelForReset";
    public const string UPDATE_POWER_PANEL_FOR_CLIP = "updatePowerPanelForClip";

    public const string UPDATE_CUR_CLIP_GRID = "updateCurClipGrid";
    public const string UPDATE_HERO_ITEM = "updateHeroItem";

    public const string UPDATE_INTENSIFY_PANEL = "updateIntensifyPanel";

    public const string SHOP_BUY = "shopBuy";
    public const string SHOP_BUY_SUCCESS = "shopBuySuccess";
    public const string SHOP_BUY_FAIL = "shopBuyFail";

    public const string UPDATE_GIFT_PANEL = "updateGiftPanel";
    public const string OPEN_GIFT_BOX = "openGiftBox";
    public const string ACTIVE_TIME_LIMITED_GIFT = "activeTimeLimitedGift";
    public const string BUY_TIME_LIMITED_GIFT_SUCCEED = "buyTimeLimitedGiftSucceed";
    public const string GIFT_REWARD = "giftReward";
    public const string SIGNED_WEEKLY_REWARD = "signedWeeklyReward";
    public const string SIGNED_MONTHLY_REWARD = "signedMonthlyReward";
    public const string SIGNED_MONTHLY_COUNT_REWARD = "signedMonthlyCountReward";

    public const string GET_REWARD_CALLBACK = "getRewardCallback";

    public const string UPDATE_ACTIVITY_DB = "updateActivityDB";
    public const string UPDATE_ACTIVITY_STATUS = "updateActivityStatus";
    public const string REFRESH_ACTIVITY_PANEL = "refreshActivityPanel";
    public const string ACTIVITY_REWARD = "activityReward";
    public const string REDEEM_CODE_REWARD = "redeemCodeReward";

    public const string UPDATE_MISSION_DB = "updateMissionDB";
    public const string UPDATE_MISSION_STATUS = "updateMissionStatus";
    public const string REFRESH_MISSION_PANEL = "refreshMissionPanel";
    public const string MISSION_MAIN_REWARD = "missionMainReward";
    public const string MISSION_DAY_REWARD_NORMAL = "missionDayRewardNormal";
    public const string MISSION_DAY_REWARD_ACTIVE = "missionDayRewardActive";

    public const string UPDATE_SELECTWEAPON_PANEL="updateSelectWeaponPanel";
    public const string UPDATE_BAG_GRID="updateBagGrid";
    public const string UPDATE_MATERIAL_GRID="updateMaterialGrid";

    public const string UPDATE_FIGHT_READY_PANEL="updateFightReadyPanel";

    public const string CAN_SHOW_PANEL = "canShowPanel";
    public const string UPDATE_TOPREGION = "updateTopRegion";
    public const string UPDATE_COIN = "updateCoin";
    public const string UPDATE_ITEM = "updateItem";
    public const string UPDATE_TIP_FOR_WEAPON = "updateTipForWeapon";
    public const string SCREEN_MASK_CLICK = "screenMaskClick";
    public const string PLOT_OVER = "plotOver";

    public const string CTRL_SPEEDEFF = "CtrlSpeedEff";//加速动画效果
    public const string ENABLE_HURTEFF = "ENABLE_HURTEFF";//屏幕受伤流血
    public const string ENABLE_SPEEDLINE = "ENABLE_SPEEDLINE";//速度线
    public const string ENABLE_DIECAMERA = "ENABLE_DIECAMERA";//死亡镜头
    public const string ENABLE_REVIVECAMERA = "ENABLE_REVIVECAMERA";//复活镜头
    public const string OVER_PAUSE_CAMERA = "OVER_PAUSE_CAMERA";//结束暂停镜头
    public const string LOCK_CAMERA = "LOCK_CAMERA";
    public const string SLOW_CAMERA = "SLOW_CAMERA";//镜头变慢
    public const string LEVEL_SPEED = "LEVEL_SPEED";//加速级别调整
    public const string SHAKE_CAMERA = "SHAKE_CAMERA";//震屏
    public const string KNIFE_EFF = "KNIFE_EFF";//刀光
    public const string SHOW_SKILLNAME = "SHOW_SKILLNAME";//技能名字
    public const string SHOW_STARTNAME = "SHOW_STARTNAME";//开始名字
    public const string SHOW_ENDNAME = "SHOW_ENDNAME";//结束名字
    public const string SHOW_TIMEBAR = "SHOW_TIMEBAR";//显示距离进度
    public const string SHOW_CHACLABAR = "SHOW_CHACLABAR";//S模式进度条
    public const string SHOW_HEROINFO = "SHOW_HEROINFO";//战斗进度条
    public const string SHOW_SKILL_BTN = "SHOW_SKILL_BTN";//SKILL_BTN
    public const string SHOW_WINEFF = "SHOW_WINEFF";//SHOW_WINEFF
    public const string SHOW_WINREWARD = "SHOW_WINREWARD";//SHOW_WINREWARD
    public const string SHOW_RUSN_BUTTON = "ShowRushButton";//SHOW_RUSN_BUTTON
    public const string HIDE_RUSN_BUTTON = "HIDE_RUSN_BUTTON";//HIDE_RUSN_BUTTON
    public const string REMOVE_BUYPOP = "REMOVE_BUYPOP";//REMOVE_BUYPOP
    public const string TRIG_DIE_SKILL = "TRIG_DIE_SKILL";//TRIG_DIE_SKILL
    public const string TRIG_HURT_SKILL = "TRIG_HURT_SKILL";//TRIG_HURT_SKILL
    public const string CHANGE_SKILL_ICON = "CHANGE_SKILL_ICON";//CHANGE_SKILL_ICON
    public const string ADD_BUFF = "ADD_BUFF";//ADD_BUFF
    public const string REMOVE_BUFF = "REMOVE_BUFF";//REMOVE_BUFF
    public const string HERO_RUSH = "HeroRush";//HERO_RUSH
    public const string HERO_SKILL = "HeroSkill";//HERO_SKILL
    public const string CTRL_RUSH_PROGRESS = "CtrlRushProgress";//CTRL_RUSH_PROGRESS
    public const string BATTLE_END_REWARD_OVER = "BATTLE_END_REWARD_OVER";
    public const string MAP_DATA_PARSED = "MapDataParsed";//MAP_DATA_PARSED
    public const string GAME_OVER_BACK = "GameOverBack";//GAME_OVER_BACK
    public const string HERO_DIE_POS = "HeroDiePos";//HERO_DIE_POS
    public const string ENABLE_SCREENATK = "ENABLE_SCREENATK";//ENABLE_SCREENATK
    public const string SCREENATK_ELE = "SCREENATK_ELE";//SCREENATK_ELE
    public const string ENABLE_RANGEATK = "ENABLE_RANGEATK";//ENABLE_RANGEATK
    public const string ENABLE_NOALLATK = "ENABLE_NOALLATK";//ENABLE_NOALLATK
    public const string ENABLE_NOWALLATK = "ENABLE_NOWALLATK";//ENABLE_NOWALLATK
    public const string ENABLE_BLACKBG = "ENABLE_BLACKBG";//ENABLE_BLACKBG
    public const string ENERGY_OPEN = "ENERGY_OPEN";//ENERGY_OPEN
    public const string COMBO_ONE = "ComboOne";//COMBO_ONE
    public const string POST_SKILL = "POST_SKILL";//POST_SKILL

    public const string SHOW_GAME_PAUSE="ShowGamePause";
    public const string RESUME_GAME="ResumeGame";
    public const string SHOW_COUNTDOWN="ShowCountDown";

    public const string SHOW_BOSS = "SHOW_BOSS";
    public const string SHOW_BOSS_WARN = "SHOW_BOSS_WARN";

    public const string SHOW_REVIVE = "ShowRevive";
    public const string SHOW_INVITE = "ShowInvite";

    public const string PAY_SUCCESS = "PAY_SUCCESS";
    public const string PAY_FAIL = "PAY_FAIL";
    public const string PAY_CANCEL = "PAY_CANCEL";
    public const string PAY_RESULT_SUCCESS = "PAY_RESULT_SUCCESS";
    public const string PAY_RESULT_FAIL = "PAY_RESULT_FAIL";
    public const string PAY_RESULT_CANCEL = "PAY_RESULT_CANCEL";
    public const string PAY_REQUEST = "PAY_REQUEST";
    public const string EXIT_REQUEST = "EXIT_REQUEST";

    public const string DOOR_START_CLOSE = "doorStartClose";
    public const string DOOR_CLOSED = "doorClosed";

    public const string SHARE_SUCCESSFUL = "shareSuccessful";

    public const string DB_CHANGE_By_BuyMATERIAL = "dbChangeByMaterial";

    public const string TIP_UPDATE = "updateTip";

    //unlock hero
    public const string UNLOCK_HERO_BY_LEVEL = "unlockHeroByLevel";
    public const string UNLOCK_HERO_BY_LEVEL_STAR = "unlockHeroByLevelStar";
    public const string UNLOCK_HERO_BY_SOME_COIN = "unlockHeroBySomeCoin";
    public const string UNLOCK_HERO_BY_PASS_LEVEL = "unlockHeroByPassLevel";
    public const string UNLOCK_HERO_BY_SIGN_WEEKLY = "unlockHeroBySignWeekly";
    public const string UNLOCK_HERO_BY_BEAT_BOSS = "unlockHeroByBeatBoss";
    public const string UNLOCK_HERO_BY_HERO_STAR = "unlockHeroByHeroStar";
    public const string UNLOCK_HERO_BY_HERO_CLIPS = "unlockHeroByHeroClips";

    public const string GUIDE_ENABLE = "GUIDE_ENABLE";
    public const string GUIDE_STEP = "GUIDE_STEP";
    public const string GUIDE_STEP_UPDATED = "GUIDE_STEP_UPDATED";
    public const string GUIDE_CANCEL = "GUIDE_CANCEL";

    public const string HERO_HURT = "HERO_HURT";
    public const string MSG_BUY_SUCCESSFUL = "msgBuySuccessful";
}
/// <summary>
/// Listener registry and deferred delivery queue, reached through the singleton instance.
/// </summary>
public class MSGCenter : BaseAllSceneSingleton<MSGCenter>
{
    /// <summary>
    /// Holds an id only while its group has at least one listener, because Register creates a group
    /// with one Msg and Remove deletes a group once it is empty.
    /// </summary>
    Dictionary<string, MsgGroup> dic = new Dictionary<string, MsgGroup>();
    /// <summary>
    /// Queued sends: entry i of waitForRun goes with entry i of _paramList, so both are appended
    /// together in RunListener and cleared together in MyUpdate.
    /// </summary>
    List<MsgGroup> waitForRun = new List<MsgGroup>();
    List<object> _paramList = new List<object>();
    public override void Update()
    {
        base.Update();
        // Drains the queue once for each Update call of the singleton.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().MyUpdate(Time.unscaledDeltaTime);
    }
    /// <summary>
    /// Creates the group on the first registration for an id; a callback already in the group is
    /// not added again, so repeated Register calls with the same method and target leave one
    /// listener.
    /// </summary>
    public void Register(string id, Msg.MsgDelegate callback)
    {
        lock (dic)
        {
            MsgGroup group = ContainsId(id);
            if (group == null)
            {
                group = new MsgGroup();
                Msg msg = new Msg(callback);
                group.AddMsg(msg);
                dic.Add(id, group);
            }

            else
            {
                if (!group.ContainsMsg(callback))
                {
                    Msg msg = new Msg(callback);
                    group.AddMsg(msg);
                }

            }
        }

    }
    /// <summary>
    /// An unknown id or a callback not in the group changes nothing. When the last listener leaves,
    /// the id is removed from dic, and RunListener drops that id until something registers again.
    /// </summary>
    public void Remove(string id, Msg.MsgDelegate callback)
    {
        lock (dic)
        {
            MsgGroup group = ContainsId(id);
            if (group != null)
            {
                bool containsMsg = group.ContainsMsg(callback);
                if (containsMsg)
                {
                    group.RemoveMsg(callback);
                }
                if (group.GroupLength() == 0)
                {
                    dic.Remove(id);
                }
            }
        }
    }
    /// <summary>
    /// Captures the group object at send time, not the id. Listeners added to that group before the
    /// next MyUpdate still get this message, but if every listener is removed and one registers
    /// again before then, the new one sits in a new group and misses it.
    /// </summary>
    public void RunListener(string id, object data = null)
    {
        // Takes waitForRun and then _paramList, the same order MyUpdate takes them in.
        lock (waitForRun)
        {
            lock (_paramList)
            {
                MsgGroup group;
                lock (dic)
                {
                    group = ContainsId(id);
                }
                if (group != null)
                {
                    // A null data is stored too, which keeps the two lists the same length.
                    waitForRun.Add(group);
                    _paramList.Add(data);
                }
            }
        }
    }
    /// <summary>
    /// Runs each queued group with its data in send order. The loop reads Count on every pass, and
    /// the locks are re-entrant, so a listener that calls RunListener on this thread appends to the
    /// same lists and its message runs later in this same pass. The finally block empties both
    /// lists even when a listener throws; the exception still propagates, and the entries after the
    /// failing one are discarded without running.
    /// </summary>
    public void MyUpdate(float t)
    {
        lock (waitForRun)
        {
            lock (_paramList)
            {
                try
                {
                    for (int i = 0; i < waitForRun.Count; i++)
                    {
                        // Example: sending A with data 1, then B with null, gives waitForRun
                        // [groupA, groupB] and _paramList [1, null]; groupA runs with 1, then
                        // groupB with null.
                        waitForRun[i].Excute(_paramList[i]);
                    }
                }
                finally
                {
                    waitForRun.Clear();
                    _paramList.Clear();
                }
            }
        }

    }
    /// <summary>
    /// Returns null for an id with no group; the callers take the dic lock before calling it.
    /// </summary>
    private MsgGroup ContainsId(string id)
    {
        bool containsId = dic.ContainsKey(id);
        if (containsId)
        {
            return dic[id];
        }
        return null;
    }

}
