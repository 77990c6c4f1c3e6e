/*
 * Drives a five-tab activity panel. On ShowUI it reads each tab's activity list from config, hands
 * the first four lists to ActivityContent views, and caches the first entry's description and
 * start and end times; the fifth tab shows the redeem-code view. UpdatePanel is the single refresh
 * path, run after init, after each tag click and on the "refreshActivityPanel" message: it shows
 * only the selected tab's content, locks the selected toggle and shows completion marks. While
 * open the panel sets PlayerData.m_canScroll false, which HeroScroll.Update checks to freeze its
 * carousel; the back button and OnDestroy set it true again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPanel : BasePanel 
{
    public const int TAG_COUNT = 5;                         // 标签数
    private const int DELTA_POS_Y = 65;                     // 选中时的坐标偏移量

    public ActivityBar      m_bar;
    public RedeemCode       m_redeemCode;
    public Toggle[] m_tg = new Toggle[TAG_COUNT];
    public Image[]  m_tgIcon = new Image[TAG_COUNT];
    public Image[]  m_tgName = new Image[TAG_COUNT];
    /// <summary>
    /// Marks, content views and content roots cover only the first four tags, because the fifth tag
    /// is the redeem-code view.
    /// </summary>
    public Image[]  m_tgMark = new Image[TAG_COUNT - 1];
    public ActivityContent[] m_range = new ActivityContent[TAG_COUNT - 1];
    public Transform[] m_content = new Transform[TAG_COUNT - 1];

    public Text m_txDesc;
    public Text m_txStartTime;
    public Text m_txEndTime;

    /// <summary>
    /// Row 0 holds the description, row 1 the start time and row 2 the end time of each tag's first
    /// activity, kept as strings that UpdatePanel parses back with Convert.ToDateTime.
    /// </summary>
    private string[,] m_txContent = new string[3, TAG_COUNT];
    /// <summary>
    /// Per-tag labels sent as the tag parameter of the analytics event in OnClickTag, indexed like
    /// m_tg.
    /// </summary>
    private string[] TAG_ID = new string[]{ "充值返利", "材料大派送", "忍小喵的暴走", "极限奔跑", "兑换礼包" };

    private void OnEnable()
    {
        // Handlers are added on enable and removed in OnDisable with the same delegates, so a
        // disabled panel receives no refresh or reward messages.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("refreshActivityPanel", UpdatePanel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("getRewardCallback", ShowRewardBox);
    }
    private void OnDisable()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("refreshActivityPanel", UpdatePanel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("getRewardCallback", ShowRewardBox);
    }
    #region interface
    public override void ShowUI()
    {
        base.ShowUI();
        // Routes the back key to the same handler as the back button.
        _dgtBackKey = OnClickBtBack;
        InitView();
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;

        // TD
        SDKManager.GetSDKManager().TDGAAddEvent("玩家打开活动界面");
    }
    #endregion

    #region help function
    private void ShowRewardBox(object data)
    {
        RewardData rewardData = (RewardData)data;
        // Reward messages reach every listener, so this panel opens a reward box only for rewards
        // of type ACTIVITY.
        if (rewardData._type != RewardType.ACTIVITY)
        {
            return;
        }
        RewardBox.Create(rewardData._type, rewardData._info);
    }

    private void InitView()
    {
        for (int i = 0; i < TAG_COUNT; i++)
        {
            // Tag i maps to ActivityType i + 1, so tag 0 reads type 1 and the redeem tag 4 reads
            // type 5; list[0] below needs each list to have at least one entry.
            var list = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libActivityInfo.GetInfoListByType((ActivityType)(i + 1));
            if (i < 4)
            {
                m_range[i].InitView(list, m_content[i], m_bar, m_goMask);
            }

            int j = 0;
            m_txContent[j++, i] = list[0].m_activityDesc;
            m_txContent[j++, i] = list[0].m_starTime.ToString();
            m_txContent[j++, i] = list[0].m_endTime.ToString();
        }

        m_redeemCode.InitView();

        // Turning the first tag on before UpdatePanel makes it the tag whose texts and content are
        // shown first.
        m_tg[0].isOn = true;
        UpdatePanel();
    }
    #endregion

    #region on click
    public void OnClickTag(int index)
    {
        // Each on state lifts the mark by 65 and each off state lowers it by 65, so a select
        // followed by a deselect leaves it where it started; the redeem tag has no mark.
        if (index < TAG_COUNT - 1)
        {
            if (m_tg[index].isOn)
            {
                RectTransform rt = m_tgMark[index].gameObject.GetComponent<RectTransform>();
                rt.localPosition += new Vector3(0, DELTA_POS_Y);
            }
            else
            {
                RectTransform rt = m_tgMark[index].gameObject.GetComponent<RectTransform>();
                rt.localPosition -= new Vector3(0, DELTA_POS_Y);
            }
        }
        UpdatePanel();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.btn_Normal));

        // TD
        if (m_tg[index].isOn)
        {
            // The analytics event is sent only when the clicked tag ends up selected.
            SDKManager.GetSDKManager().TDGAAddEvent("玩家在活动界面点击标签"
                , "标签ID", (TAG_ID[index]));
        }
    }

    public void OnClickBtBack()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        // The close door transition runs first, and only in its callback is the panel destroyed
        // and the door reopened, with 0.1f passed as the last argument.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",()=> {
            BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("activityPanel");
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open", null,0.1f);
        });
    }
    #endregion
    private void UpdatePanel(object data = null)
    {
        int i = 0, j = 0;
        // show content
        for (; i < TAG_COUNT - 1; i++)
        {
            m_range[i].gameObject.SetActive(m_tg[i].isOn);
            m_range[i].Refresh();
        }
        m_redeemCode.gameObject.SetActive(m_tg[i].isOn);

        // show text
        for (i = 0; i < TAG_COUNT; i++)
        {
            bool isOn = m_tg[i].isOn;
            // The selected toggle is made non-interactable so clicking it again does nothing.
            m_tg[i].interactable = !isOn;
            m_tgIcon[i].gameObject.SetActive(isOn);
            m_tgName[i].gameObject.SetActive(isOn);
            if (isOn)
            {
                // j ends as the highest selected index; for example, with tag 2 on, j is 2, and
                // with none on it stays 0.
                j = i;
            }
        }

        // show activity desc
        i = 0;
        m_txDesc.text = m_txContent[i++, j];
        DateTime dt = Convert.ToDateTime(m_txContent[i++, j]);
        // The hour is printed without padding or minutes, so an hour of 9 appears as 9.
        m_txStartTime.text = dt.Year + "年" + dt.Month + "月" + dt.Day + "日 " + dt.Hour + "点";
        dt = Convert.ToDateTime(m_txContent[i++, j]);
        m_txEndTime.text = dt.Year + "年" + dt.Month + "月" + dt.Day + "日 " + dt.Hour + "点";

        // show mark
        for (i = 0; i < TAG_COUNT - 1; i++)
        {
            // A mark shows when ActivityMgr reports a completed activity of that tag's type, again
            // using tag i for type i + 1.
            m_tgMark[i].gameObject.SetActive(BaseAllSceneSingleton<ActivityMgr>.GetInstance().HasActivityCompletedByType((ActivityType)(i + 1)));
        }
    }

    #region destroy
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Restores scrolling even when the panel is destroyed without going through the back
        // button.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
    }
    #endregion
}
