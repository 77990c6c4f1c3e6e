#define LOG

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;

/// <summary>
/// 7日签
/// </summary>
public class SignedWeeklyPanel : BasePanel
{
    const int WEEK_DAYS = 7;

    public Image[] imgDay = new Image[WEEK_DAYS];
    public Text[] texDay = new Text[WEEK_DAYS - 1];
    public Image[] imgToday = new Image[WEEK_DAYS - 1];
    public Transform[] ct_icon = new Transform[WEEK_DAYS];
    public Text[] texNum = new Text[WEEK_DAYS];
    public Image[] imgMark = new Image[WEEK_DAYS];
    public Image[] imgMask = new Image[WEEK_DAYS - 1];

    private DateTime dt;
    private List<SingleSignedWeeklyInfo> _infoList;

    //UI初始化
    public override void Awake()
    {
        base.Awake();
        this._needMask = true;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        InitView();
        this._dgtBackKey = OnClickBtSure;
    }
    //签到界面初始封装
    public void InitView()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        this.gameObject.SetActive(true);

        dt = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
        //总签到列表
        List<SingleSignedWeeklyInfo> totalInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedWeeklyInfo.m_infoList;

        //获取上次签到的日期
        string firstDay = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataString ("signedWeeklyFirstDay");

        //获取已经签到了的天数
        int signedWeek_dayCount = BaseAllSceneSingleton<PlayerData>.GetInstance().m_signedWeeklyDayCount;

        //上一次签到的周数
        int weeklyCount = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt ("signedWeeklyWeekCount");

        _infoList = new List<SingleSignedWeeklyInfo>();
        int startCount = weeklyCount * 7;
        if (startCount >= totalInfo.Count) {
            startCount = 0;
        }
        for (int i = startCount; i < startCount + 7; i++) {
            _infoList.Add(totalInfo[i]);
        }

        //每天是不是第一次打开签到界面？
        bool isToday = false;

#if LOG
        GameLog.Glog<SignedWeeklyPanel>(this, "FirstDay = " + firstDay);
        GameLog.Glog<SignedWeeklyPanel>(this, "DayCount = " + signedWeek_dayCount.ToString());
        GameLog.Glog<SignedWeeklyPanel>(this, "Today = " + dt.ToShortDateString());
#endif

        bool isCon = false;

        do
        {
            if (firstDay == string.Empty)
            {
                firstDay = dt.ToShortDateString();
                signedWeek_dayCount = 0;
                isToday = true;
                isCon = false;
            }
            else if (Convert.ToDateTime(firstDay).AddDays(1).Date < dt.Date)
            {
                firstDay = string.Empty;
                isCon = true;
            }
            else
            {
                isToday = Convert.ToDateTime(firstDay).AddDays(1).Date == dt.Date;
                isCon = false;
            }
        } while (isCon);

        for (int i = 0; i < WEEK_DAYS - 1; i++)
        {
            imgToday[i].gameObject.SetActive(false);
        }
        for (int i = signedWeek_dayCount; i < WEEK_DAYS; i++)
        {
            imgMark[i].gameObject.SetActive(false);
            if (i != WEEK_DAYS - 1){
                imgMask[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < WEEK_DAYS; i++)
        {
            ShowIconByInfo(_infoList[i], ct_icon[i]);
            texNum[i].text = "x" + _infoList[i].m_number;
        }

        int todayIndex = 0;
        if (isToday && signedWeek_dayCount < WEEK_DAYS - 1)
        {
            todayIndex = signedWeek_dayCount;
        }
        else
        {
            todayIndex = signedWeek_dayCount - 1;
        }

        imgToday[todayIndex].gameObject.SetActive(true);

        if(isToday )
        {

            imgMark[signedWeek_dayCount].gameObject.SetActive(true);
            this.imgMark[signedWeek_dayCount].GetComponent<Animator>().enabled = true;

            //奖励
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("signedWeeklyReward", _infoList[signedWeek_dayCount].m_id);

            firstDay = dt.ToShortDateString();
            signedWeek_dayCount = (signedWeek_dayCount + 1) % WEEK_DAYS;

            if (signedWeek_dayCount == 0)
            {
                weeklyCount = (weeklyCount + 1) % (totalInfo.Count / 7);
            }

            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedWeeklyFirstDay", firstDay);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_signedWeeklyDayCount = signedWeek_dayCount;
            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedWeeklyWeekCount", weeklyCount);
        }

        SDKManager.GetSDKManager().TDGAAddEventWithAccountInfo("签到", "签到进度", signedWeek_dayCount + "/" + WEEK_DAYS);
    }

    //关闭界面
    public void OnClickBtSure()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        PlayOutAct(OnDestroyCallBack);
    }

    //根据签到奖励信息改变图标资源
    void ShowIconByInfo(SingleSignedWeeklyInfo info, Transform icon)
    {
        BaseSingleInfo item = null;
        string head = null;
        string path = null;

        //通过奖励信息的类型加载对应类型的图片
        switch (info.m_type)
        {
            case SignRewardType.MATERIAL:
                item = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(info.m_typeId);
                head = ((SingleItemInfo)item).m_icon.ToString();
                path = "Prefab/material/";
                break;
            case SignRewardType.WEAPON:
                item = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(info.m_typeId);
                head = ((SingleWeaponInfo)item).m_resId.ToString();
                path = "Prefab/weapon/";
                icon.localScale = icon.localScale / 5f;
                break;
            case SignRewardType.HERO:
                item = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(info.m_typeId);
                head = ((SingleHeroInfo)item).m_headId.ToString();
                path = "Prefab/head/";
                break;
            case SignRewardType.GOLD:
                head = "public_icon_coin";
                path = "Prefab/com/";
                icon.localScale = icon.localScale * 2f;
                break;
            case SignRewardType.DIAMOND:
                head = "public_icon_diamond";
                path = "Prefab/com/";
                icon.localScale = icon.localScale * 2f;
                break;
            case SignRewardType.TOOL:
                item = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(info.m_typeId);
                head = ((SingleToolInfo)item).m_icon.ToString();
                path = "Prefab/skill/";
                break;
        }

        if (info.m_isSpecial)
        {
            head = info.m_icon;
            path = "Prefab/signWeekly/";
            icon.localScale = new Vector3(1f, 1f);
        }
        GameTool.AddPrefab(head, path, icon, null);
    }

    //销毁界面
    public override void OnDestroy()
    {
        base.OnDestroy();
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("announcementPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, true, true);
    }
    //销毁回调
    private void OnDestroyCallBack()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("signWeeklyPanel");
        Destroy(this.m_goMask);
    }
}
