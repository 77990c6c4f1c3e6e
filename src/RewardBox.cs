/*
 * Generic reward popup with up to four icon slots. Create opens the panel and fills it according
 * to the reward type, from mission, daily mission, daily activity, weapon or activity config, or
 * from a redeem-code string. Each filler maps a reward type and id to a prefab name and folder,
 * scales the slot and loads the icon, then writes a count label. A box opened without a title
 * plays a sound when confirmed, and confirming closes it through the exit animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//**模块名: RewardBox
//**功  能: 通用提示奖励框
public class RewardBox : BasePanel
{
    /// <summary>
    /// The number of icon and count slots; every filler stops at this many rewards.
    /// </summary>
    private const int REWARD_COUNT_MAX = 4;
    private const string TEXT_NUM_PRE = "数量: ";

    public Text m_title;
    /// <summary>
    /// Slot i shows the icon of reward i, and the same index in m_txNum shows its count.
    /// </summary>
    public Transform[] m_icon = new Transform[REWARD_COUNT_MAX];
    public Text[] m_txNum = new Text[REWARD_COUNT_MAX];

    /// <summary>
    /// Set only when Create gets no title, so boxes that keep the default title play the sound on
    /// confirm.
    /// </summary>
    private bool isPlayEffect;

    public override void Awake()
    {
        base.Awake();
        _needMask = true;
        _dgtBackKey = OnClickBtSure;
    }

    // 通过创建对象并设置位置使用
    public static RewardBox Create(RewardType type, BaseSingleInfo info, string data = null, string title = null)
    {
        // Scrolling stays off while the box is open; OnDestroyCallBack turns it back on.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;

        Transform _trfParent = BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("rewardBox", _trfParent, null, () =>
        {
            // The filler is chosen by the type argument, and the info is cast to the matching
            // class, so a mismatched type and info throws an invalid cast.
            RewardBox rewardBox = BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<RewardBox>("rewardBox");
            switch (type)
            {
                case RewardType.MISSION_MAIN:
                    rewardBox.InitView((SingleMainMissionInfo)info);
                    break;
                case RewardType.MISSION_DAY:
                    rewardBox.InitView((SingleDayMissionInfo)info);
                    break;
                case RewardType.MISSION_DAY_ACTIVE:
                    rewardBox.InitView((SingleDayMissionRewardInfo)info);
                    break;
                case RewardType.BOSS_MODEL:
                    rewardBox.InitView((SingleWeaponInfo)info);
                    break;
                case RewardType.ACTIVITY:
                    rewardBox.InitView((SingleActivityInfo)info);
                    break;
                case RewardType.REDEEM_CODE:
                    rewardBox.InitView(data);
                    break;
            }

            if (title != null)
            {
                rewardBox.m_title.text = title;
            }
            else
            {
                rewardBox.isPlayEffect = true;
            }
        });

        // The return value comes from the same UIMgr lookup the callback uses.
        return BaseAllSceneSingleton<UIMgr>.GetInstance().GetUIByKe<RewardBox>("rewardBox");
    }

    private void InitView(SingleMainMissionInfo info)
    {
        int rewardCount = info.m_rewardTypeList.Count;
        // The type, id and count lists are read by the same index, so each must be at least as
        // long as the type list, up to four.
        for (int i = 0; i < rewardCount && i < REWARD_COUNT_MAX; i++)
        {
            MissionRewardType rewardType = info.m_rewardTypeList[i];
            int rewardId = info.m_rewardIdList[i];
            HandleMissionRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + info.m_rewardNumList[i].ToString();
        }
    }

    private void InitView(SingleDayMissionInfo info)
    {
        MissionRewardType rewardType = info.m_rewardType;
        int rewardId = info.m_rewardId;
        // Daily missions hold a single reward, so only the first slot is filled.
        HandleMissionRewardInfo(rewardType, rewardId, m_icon[0]);
        m_txNum[0].text = TEXT_NUM_PRE + info.m_rewardNumber.ToString();
    }

    private void InitView(SingleDayMissionRewardInfo info)
    {
        int rewardCount = info.m_rewardTypeList.Count;
        for (int i = 0; i < rewardCount && i < REWARD_COUNT_MAX; i++)
        {
            MissionRewardType rewardType = info.m_rewardTypeList[i];
            int rewardId = info.m_rewardIdList[i];
            HandleMissionRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + info.m_rewardNumberList[i].ToString();
        }
    }

    private void InitView(SingleWeaponInfo info)
    {
        int rewardCount = 1;
        // The loop runs once: the count reads "数量: 1", and the weapon prefab goes into the first
        // slot scaled to 0.2 of its base size.
        for (int i = 0; i < rewardCount && i < REWARD_COUNT_MAX; i++)
        {
            m_txNum[i].text = TEXT_NUM_PRE + rewardCount;
            m_icon[0].localScale = Vector3.one * 0.2f;
            GameTool.AddPrefab(info.m_resId, "Prefab/weapon/", m_icon[0]);
        }
    }

    private void InitView(SingleActivityInfo info)
    {
        // This loop stops at the four slots, so rewards past the fourth are not shown. If the
        // id list is empty, every id is 0.
        int rewardCount = info.m_rewardType.Count;
        for (int i = 0; i < rewardCount && i < REWARD_COUNT_MAX; i++)
        {
            ActivityRewardType rewardType = info.m_rewardType[i];
            int rewardId = 0;
            if (info.m_rewardId.Count > 0)
            {
                rewardId = info.m_rewardId[i];
            }
            HandleActivityRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + info.m_rewardNumber[i].ToString();
        }
    }

    // 数据格式 类别:id:数量 数据格式 类别:id:数量 数据格式 类别:id:数量
    private void InitView(string data)
    {
        // Colons split the data into groups and pipes split each group into integers: group 0
        // holds types, group 1 ids and group 2 counts. For "1|2:10|20:5|7", slot 0 gets type 1, id
        // 10 and count 5, and slot 1 gets type 2, id 20 and count 7.
        string[] rewardStr = data.Split(':');
        int rewardRealCount = rewardStr.Length;
        List<int>[] rewardData = new List<int>[rewardRealCount];

        for (int i = 0; i < rewardRealCount; i++)
        {
            rewardData[i] = new List<int>();
            string[] oneReward = rewardStr[i].Split('|');
            foreach (string one in oneReward)
            {
                // int.Parse throws if any piece is not a whole number.
                rewardData[i].Add(int.Parse(one));
            }
        }

        // At least three groups are needed here, or indexing rewardData throws; the parsed lists
        // are broadcast before any icon is built.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("redeemCodeReward", new RedeemCodeData(rewardData[0], rewardData[1], rewardData[2]));

        int rewardCount = rewardData[0].Count;
        for (int i = 0; i < rewardCount && i < REWARD_COUNT_MAX; i++)
        {
            // Redeem-code types use the activity reward numbering, so they share the activity icon
            // mapping.
            ActivityRewardType rewardType = (ActivityRewardType)rewardData[0][i];
            int rewardId = rewardData[1][i];
            HandleActivityRewardInfo(rewardType, rewardId, m_icon[i]);
            m_txNum[i].text = TEXT_NUM_PRE + rewardData[2][i].ToString();
        }
    }

    private void HandleMissionRewardInfo(MissionRewardType type, int id, Transform m_icon)
    {
        // Material, weapon, hero and tool rewards look up their config by id to get the icon name;
        // gold and diamond use fixed common icons and ignore the id.
        BaseSingleInfo info = null;
        string iconName = null;
        string loadPath = null;

        switch (type)
        {
            case MissionRewardType.MATERIAL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(id);
                iconName = ((SingleItemInfo)info).m_icon.ToString();
                loadPath = "Prefab/material/";
                break;
            case MissionRewardType.WEAPON:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
                iconName = ((SingleWeaponInfo)info).m_resId.ToString();
                loadPath = "Prefab/weapon/";
                // The scale is divided, not set, so filling the same slot again shrinks it
                // further; the doubling for gold and diamond compounds the same way.
                m_icon.localScale /= 4.8f;
                break;
            case MissionRewardType.HERO:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(id);
                iconName = ((SingleHeroInfo)info).m_headId.ToString();
                loadPath = "Prefab/head/";
                break;
            case MissionRewardType.GOLD:
                iconName = "public_icon_coin";
                loadPath = "Prefab/com/";
                m_icon.localScale *= 2;
                break;
            case MissionRewardType.DIAMOND:
                iconName = "public_icon_diamond";
                loadPath = "Prefab/com/";
                m_icon.localScale *= 2;
                break;
            case MissionRewardType.TOOL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(id);
                iconName = ((SingleToolInfo)info).m_icon.ToString();
                loadPath = "Prefab/skill/";
                break;
        }

        // The icon prefab is loaded by name from the chosen folder into the slot.
        GameTool.AddPrefab(iconName, loadPath, m_icon);
    }

    private void HandleActivityRewardInfo(ActivityRewardType type, int id, Transform m_icon)
    {
        // Same mapping as HandleMissionRewardInfo, but keyed by activity reward type, and weapons
        // shrink by 5 instead of 4.8.
        BaseSingleInfo info = null;
        string iconName = null;
        string loadPath = null;

        switch (type)
        {
            case ActivityRewardType.MATERIAL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(id);
                iconName = ((SingleItemInfo)info).m_icon.ToString();
                loadPath = "Prefab/material/";
                break;
            case ActivityRewardType.WEAPON:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(id);
                iconName = ((SingleWeaponInfo)info).m_resId.ToString();
                loadPath = "Prefab/weapon/";
                // Dividing compounds with any scale already on the slot.
                m_icon.localScale /= 5;
                break;
            case ActivityRewardType.HERO:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(id);
                iconName = ((SingleHeroInfo)info).m_headId.ToString();
                loadPath = "Prefab/head/";
                break;
            case ActivityRewardType.GOLD:
                iconName = "public_icon_coin";
                loadPath = "Prefab/com/";
                m_icon.localScale *= 2;
                break;
            case ActivityRewardType.DIAMOND:
                iconName = "public_icon_diamond";
                loadPath = "Prefab/com/";
                m_icon.localScale *= 2;
                break;
            case ActivityRewardType.TOOL:
                info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(id);
                iconName = ((SingleToolInfo)info).m_icon.ToString();
                loadPath = "Prefab/skill/";
                break;
            default:
                break;
        }

        GameTool.AddPrefab(iconName, loadPath, m_icon);
    }

    public void OnClickBtSure()
    {
        if (isPlayEffect)
        {
            // The sound plays only when Create received no title.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.get_Tool, true));
        }
        PlayOutAct(OnDestroyCallBack);
    }

    private void OnDestroyCallBack()
    {
        // Scrolling is turned back on only when no earlier panel is still open underneath.
        if (!BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        }

        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("rewardBox");
        // The mask is a separate object, so it must be destroyed here along with the panel.
        Destroy(m_goMask);
    }
}
