/*
 * Runs the monthly sign-in panel. InitView resets the monthly counters when the stored last-sign
 * month differs from the server month. It then sets up the milestone reward buttons and a progress
 * slider, builds one grid per calendar day, queues missed unsigned days and scrolls to today.
 * Signing today, re-signing the oldest missed day for diamonds, and re-signing all missed days at
 * once each raise the persisted signed-day count and call Refresh to unlock milestones and move
 * the slider. Claiming a milestone marks its record and broadcasts its id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignedMonthlyPanel : BasePanel
{
    public const int REWARD_COUNT = 6;
    /// <summary>
    /// The pixel length that slider positions are divided by; each GAP entry is the pixel width of
    /// one milestone segment.
    /// </summary>
    private const int MAX_GAP = 664;

    public Text m_txTitle;
    public Text m_txDayCount;
    public Text m_txResignCost;

    public Slider m_slider;
    public Transform m_content;

    public SignedMonthlyGrid m_grid;

    public MyButton m_btSign;
    public MyButton m_btResign;

    public MyButton[] m_btReward = new MyButton[REWARD_COUNT];

    public Image[] m_imgMark = new Image[REWARD_COUNT];

    /// <summary>
    /// Day labels for every milestone except the last, which InitView leaves unlabelled.
    /// </summary>
    public Text[] m_txName = new Text[5];

    /// <summary>
    /// indexBG and indexBtm values are cast to int to index the grid's sprite name arrays.
    /// </summary>
    enum indexBG
    {
        PRE,
        FUTR,
        NOW
    };

    enum indexBtm
    {
        PRE,
        PRE_SP,
        FUTR,
        NOW,
        FUTR_SP
    };

    private DateTime _dt;

    private SignedMonthlyGrid _curGrid;

    /// <summary>
    /// Missed, unsigned days before today in calendar order, so re-signing always takes the oldest
    /// first.
    /// </summary>
    private Queue<SignedMonthlyGrid> unsignedQue = new Queue<SignedMonthlyGrid>();

	private int _signedDayCount;

    private int _resignedDayCount;

    private List<SingleSignedRewardInfo> _infoList;

    /// <summary>
    /// Per-segment factor that turns a fraction of the month into slider units; it is filled in
    /// InitView.
    /// </summary>
    float[] ratio = new float[REWARD_COUNT];

    int[] GAP = new int[] { 30, 110, 110, 120, 130, 130 };

    public override void ShowUI()
    {
		base.ShowUI ();
		InitView ();
		_dgtBackKey = delegate() {
			OnClickBtBack();
		} ;
    }

    public void InitView()
    {
        // Scrolling elsewhere stays blocked until OnClickBtBack or OnDestroy sets the flag back.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        _dt = BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime;
        m_txTitle.text = _dt.Month.ToString();
        string lastSignDateString = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataString("lastSignDate");
        DateTime lastSignDate = new DateTime();
        if (lastSignDateString != string.Empty)
            lastSignDate = Convert.ToDateTime(lastSignDateString);
        if (lastSignDate.Year != _dt.Year || lastSignDate.Month != _dt.Month)
        {
            ResetData();
            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("lastSignDate", _dt.ToString());
        }
		_signedDayCount = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("signedMonthlyDayCount");
        m_txDayCount.text = _signedDayCount.ToString();

        _resignedDayCount = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("resignedMonthlyDayCount");
        // The next re-sign costs m_resign of the monthly entry numbered by the re-sign count plus
        // one; for example, after two re-signs that is entry 3.
        int resignCost = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedMonthlyInfo.GetInfoByID(_resignedDayCount + 1).m_resign;
        m_txResignCost.text = resignCost.ToString();

        _infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedRewardInfo.m_infoList;
        int signedRewardCount = _infoList.Count;
        int daysInMonth = DateTime.DaysInMonth(_dt.Year, _dt.Month);
        int index = 0;
        int remainDays = 0;
        // This loop indexes m_btReward, m_imgMark, GAP and ratio, so the reward config list must
        // hold no more than REWARD_COUNT entries.
        for (int i = 0; i < signedRewardCount; i++)
        {
            DBSingleSign dbSignedReward = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.REWARD, _infoList[i].m_id);
            // A milestone is claimable only when it is unclaimed and the signed count has reached
            // its day count.
            m_btReward[i].interactable = (!dbSignedReward.m_isSigned && !(_signedDayCount < _infoList[i].m_dayCount));
            m_btReward[i].GetComponentInParent<Animator>().enabled = (!dbSignedReward.m_isSigned && !(_signedDayCount < _infoList[i].m_dayCount));
            m_imgMark[i].gameObject.SetActive(dbSignedReward.m_isSigned);
            if (i < signedRewardCount - 1)
            {
                m_txName[i].text = _infoList[i].m_dayCount.ToString() + "天";
            }
            // remainDays/daysInMonth × ratio[i] works out to remainDays/segmentDays ×
            // GAP[i]/MAX_GAP. The Convert.ToInt32 terms give a previous day count of 0 at i = 0
            // without reading index -1. Example: with milestones at 3 and 7 in a 30-day month,
            // ratio[1] = (110/664) / (4/30) ≈ 1.24.
            ratio[i] = ((float)GAP[i] / (float)MAX_GAP / ((float)(_infoList[i].m_dayCount - Convert.ToInt32(i > 0) * _infoList[i - Convert.ToInt32(i > 0)].m_dayCount) / daysInMonth));
            // The comparison is strict, so landing exactly on a milestone does not advance. index
            // ends one past the last milestone passed, and remainDays counts the days beyond it.
            if (_signedDayCount > _infoList[i].m_dayCount)
            {
                index = i + 1;
                remainDays = _signedDayCount - _infoList[i].m_dayCount;
            }
        }
        float px = 0;
        for (int i = 0; i < index; i++)
        {
            px += GAP[i];
        }
        // Full segments already passed come first. Example: 5 days signed, milestones at 3 and 7,
        // 30 days gives index 1 and remainDays 2, so the value is 30/664 + 2/30 × 1.24 ≈ 0.045 +
        // 0.083 = 0.128.
        m_slider.value = px / MAX_GAP;
        // When the count passes every milestone index equals the array length and no segment is
        // added.
        if (index < ratio.Length)
            m_slider.value += (float)remainDays / daysInMonth * ratio[index];

        m_grid.gameObject.SetActive(false);
        // One grid per calendar day, using the monthly config entry whose id is the day number.
        for (int i = 0; i < daysInMonth; i++)
        {
            SignedMonthlyGrid grid = GameObject.Instantiate(m_grid.gameObject).GetComponent<SignedMonthlyGrid>();
            grid.gameObject.SetActive(true);
            grid.transform.SetParent(m_content, false);
            SingleSignedMonthlyInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedMonthlyInfo.GetInfoByID(i + 1);
            DBSingleSign db = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.MONTHLY, info.m_id);
            grid.InitView(info, db);
            // Every grid starts with past styling, and the checks below override it for today,
            // future days and marked days.
            grid.ChangeBG((int)indexBG.PRE);
            grid.ChangeBtm((int)indexBtm.PRE);
            if (i + 1 == _dt.Day)
            {
                _curGrid = grid;
            }
            // Only past days still unsigned can be re-signed.
            if (i + 1 < _dt.Day && !db.m_isSigned)
            {
                unsignedQue.Enqueue(grid);
            }
            if (i + 1 > _dt.Day)
            {
                grid.ChangeBG((int)indexBG.FUTR);
                grid.ChangeBtm((int)indexBtm.FUTR);
                grid.m_imgUnsigned.gameObject.SetActive(false);
            }
            // A non-empty mark names a bottom sprite directly, replacing the index-based choice.
            if (info.m_mark != string.Empty)
            {
                grid.ChangeBtm(info.m_mark);
            }
        }
        // _curGrid is the grid whose day equals today's date, so a day config entry must exist for
        // today. It gets today's styling, and its day number is replaced by fixed text.
        _curGrid.ChangeBG((int)indexBG.NOW);
        _curGrid.ChangeBtm((int)indexBtm.NOW);
        _curGrid.m_imgUnsigned.gameObject.SetActive(false);
        _curGrid.m_txDay.text = "今日";

        if (_curGrid.m_db.m_isSigned)
        {
            m_btSign.EnableTouch(false, false);
        }

        if (unsignedQue.Count == 0)
        {
            m_btResign.EnableTouch(false, false);
        }

        GridLayoutGroup contentGrid = m_content.GetComponent<GridLayoutGroup>();
        // Moves the content up by the rows above today's cell. For example, day 15 with 7 columns
        // per row moves it by 2 × (cell height + spacing).
        float scrollY = (_curGrid.m_info.m_day - 1) / contentGrid.constraintCount * (contentGrid.cellSize.y + contentGrid.spacing.y);
        m_content.position = new Vector3(m_content.position.x, m_content.position.y + scrollY);
    }

    private void ResetData()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedMonthlyDayCount", 0);
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("resignedMonthlyDayCount", 0);
    }

    /// <summary>
    /// Only enables buttons; disabling happens in OnClickBtReward. It loops over m_btReward.Length,
    /// so _infoList must hold at least that many entries.
    /// </summary>
    private void Refresh()
    {
        int btCount = m_btReward.Length;
        int daysInMonth = DateTime.DaysInMonth(_dt.Year, _dt.Month);
        int index = 0;
        int remainDays = 0;
        for (int i = 0; i < btCount; i++)
        {
            DBSingleSign dbSignedReward = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.REWARD, _infoList[i].m_id);
            if (_signedDayCount >= _infoList[i].m_dayCount && !dbSignedReward.m_isSigned)
            {
                m_btReward[i].interactable = true;
                m_btReward[i].GetComponentInParent<Animator>().enabled = true;
            }
            if (_signedDayCount > _infoList[i].m_dayCount)
            {
                index = i + 1;
                remainDays = _signedDayCount - _infoList[i].m_dayCount;
            }
        }
        float px = 0;
        for(int i = 0; i < index; i++)
        {
            px += GAP[i];
        }
        m_slider.value = px / MAX_GAP;
        if (index < ratio.Length)
            m_slider.value += (float)remainDays / daysInMonth * ratio[index];
    }

    /// <summary>
    /// The button is disabled before the record changes, and the claimed state is written between
    /// OpenDB and CloseDB. The config id is then broadcast so a listener can grant the milestone
    /// reward.
    /// </summary>
    public void OnClickBtReward(int index)
    {
        m_btReward[index].interactable = false;
        List<SingleSignedRewardInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedRewardInfo.m_infoList;
        DBSingleSign dbSignedReward = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbSignLib.GetInfoById(SignTable.REWARD, infoList[index].m_id);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        dbSignedReward.m_isSigned = true;
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        m_imgMark[index].gameObject.SetActive(true);
        m_btReward[ index].GetComponentInParent<Animator>().enabled = false;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("signedMonthlyCountReward", infoList[index].m_id);
    }

    public void OnClickBtSign()
    {
        // The grid writes today's record and broadcasts the daily reward before the counter is
        // raised and persisted.
        _curGrid.Signed();
        m_btSign.EnableTouch(false, false);
        _signedDayCount++;
        m_txDayCount.text = _signedDayCount.ToString();
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedMonthlyDayCount", _signedDayCount);

        Refresh();
    }

    public void OnClickBtResign()
    {
        // The cost is read back from the label, which always shows the next re-sign price. Without
        // enough diamonds the method returns with nothing changed.
        int resign = int.Parse(m_txResignCost.text);
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= resign)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= resign;
        }
        else
        {
            return;
        }
        SignedMonthlyGrid grid = unsignedQue.Dequeue();
        grid.Signed();

        if (unsignedQue.Count == 0)
        {
            m_btResign.EnableTouch(false, false);
        }

        _signedDayCount++;
        m_txDayCount.text = _signedDayCount.ToString();
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedMonthlyDayCount", _signedDayCount);

        _resignedDayCount++;
        // Past the last configured entry the lookup gives null and the shown cost becomes 0.
        SingleSignedMonthlyInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedMonthlyInfo.GetInfoByID(_resignedDayCount + 1);
        int cost = 0;
        if(info != null)
        {
            cost = info.m_resign;
        }
        m_txResignCost.text = cost.ToString();
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("resignedMonthlyDayCount", _resignedDayCount);

        Refresh();
    }

    public void OnClickBtOneKeyResign()
    {
        int totalCost = 0;
        int cost = 0;
        // Each queued day prices the next entry id in turn. The counters are advanced along the
        // way and rolled back if payment fails. Example: two queued days after one earlier re-sign
        // sum the costs of entries 2 and 3.
        for (int i = 0; i < unsignedQue.Count; i++ )
        {
            SingleSignedMonthlyInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSignedMonthlyInfo.GetInfoByID(_resignedDayCount + 1);
            if (info != null)
            {
                cost = info.m_resign;
                totalCost += info.m_resign;
            }
            _signedDayCount++;
            _resignedDayCount++;
        }
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond >= totalCost)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond -= totalCost;
        }
        else
        {
            _signedDayCount -= unsignedQue.Count;
            _resignedDayCount -= unsignedQue.Count;
			MsgBox.Create("您的余额不足!", 30, MsgBtType.bt_sure, null);
            return;
        }
        foreach(SignedMonthlyGrid grid in unsignedQue)
        {
            grid.Signed();
        }
        unsignedQue.Clear();

        m_btResign.EnableTouch(false, false);

        m_txDayCount.text = _signedDayCount.ToString();
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("signedMonthlyDayCount", _signedDayCount);

        m_txResignCost.text = cost.ToString();
        BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("resignedMonthlyDayCount", _resignedDayCount);

        Refresh();
    }

    public void OnClickBtBack()
    {
        // With a previous panel the panel is just destroyed. Otherwise the scene door closes, the
        // panel is destroyed in the callback and the door reopens.
        if (BaseAllSceneSingleton<PanelMgr>.GetInstance().m_havePrePanel)
            BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("signMonthlyPanel");
        else
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate()
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("signMonthlyPanel");
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open", null, 0.1f);
            }, 0f);
        }
    }

    public override void OnDestroy()
    {
		base.OnDestroy();
        // Restores scrolling even when the panel is destroyed without the back button.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
    }
}
