/*
 * Runs the revive countdown shown after the hero falls. Update counts from 0 toward Limite and,
 * unless a revive comes first, closes the panel, records the lost battle through GameOverCase and
 * loads the end scene for the current battle mode. A revive can spend a stored revive through
 * OnClickReviveWithChance, or be bought: the purchase buttons post PAY_REQUEST and wait for the
 * pay result messages registered in Awake. Either way counter is reset, the hero is moved to its
 * revive position, ShowCountDown is posted and the panel hides.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RevivePanel : MonoBehaviour 
{
	public Text txt;
	public Text reviveTime;
    public Text desc;
    public Text price;
    public Text first;
    public GameObject btnRevive1;
    public GameObject btnRevive2;
    public GameObject btnRevive10;

	/// <summary>
	/// Seconds elapsed in the current countdown, scaled by ratio.
	/// </summary>
	float counter;
    public float Count
    {
        get { return counter; }
        set { counter = value; }
    }
    /// <summary>
    /// Countdown length in seconds; with 5 the label reads 5, 4, 3, 2, 1.
    /// </summary>
    float Limite = 5;
    float ratio = 1;
    bool inited;

	void Awake()
	{
        // Pay results are listened for during the panel's whole lifetime, not only while it is
        // shown, and each handler filters on PayType.Pay_Battle; OnDestroy removes the same three
        // handlers.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_RESULT_CANCEL", OnPayCancel);
    }
    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_RESULT_CANCEL", OnPayCancel);
    }

	void OnEnable()
    {
        // Makes Update rerun InitUI, which also resets counter, so every showing starts a fresh
        // countdown with current buttons.
        inited = false;
        SoundManager.GetInstance().PauseBGM();
        MicData md = new MicData(AudioDefine.panel_Revive);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", md);
    }

	// Use this for initialization
	void Start () 
	{
        counter = 0;
    }
	
	// Update is called once per frame
	void Update () 
	{
        if (!inited)
        {
            InitUI();
        }
		if (counter < Limite)
		{
            // Whole seconds left, rounded up: counter 0 shows 5, 0.5 shows 5, 1.0 shows 4.
            txt.text = Mathf.CeilToInt(Limite - counter).ToString();
            counter += Time.deltaTime * ratio;
            // Times out 0.2 s early so the label never shows 0; OnClickPannel caps counter at
            // Limite minus 0.3, just under this threshold.
            if (counter >= Limite - 0.2f)
			{
                // Hiding first stops Update being called again, so this branch runs once.
                gameObject.SetActive(false);
                GameState.Instance.RemoveTimeScale();
                
                GameOverCase();

                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
                {
                    PassData pd = new PassData(ExitBattleReason.FAILED, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel, null);
                    SDKManager.GetSDKManager().EndMission(pd);
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("EndBoss");
                }
                else if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_ENDLESS)
                {
                    PassData pd = new PassData(ExitBattleReason.FAILED, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel, null);
                    SDKManager.GetSDKManager().EndMission(pd);
                    BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("EndEndless");
                }
                else
                {
					PlayerData pd = BaseAllSceneSingleton<PlayerData>.GetInstance();
					ConfigParse cp = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse;
					DBSingleHero shd = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.GetInfoByHeroId(pd.m_curFightingHeroId);
					SingleWeaponInfo swi = null;
					SingleHeroInfo shi = null;
					if (shd != null)
					{
						swi = cp.libWeaponInfo.GetInfoByID(pd.GetCurWeaponId());
						shi = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoByID(pd.m_curFightingHeroId);
					}
					// Key and value are built in parallel and joined with "-", so the single
					// dictionary entry pairs a composite field list with the matching composite
					// values; hero and weapon fall back to fixed text when no hero record or
					// weapon info is found.
					string key = string.Empty;
					string value = string.Empty;
					key += "关卡ID"; 
					value += (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString();
					key += "-";
					value += "-";
					key += "英雄ID";
					value += shd == null ? "没有英雄" : shi.m_name;
					key += "-";
					value += "-";
					key += "武器ID";
					value += swi == null ? "未装备武器" : swi.m_name;
					key += "-";
					value += "-";
					key += "米数";
					value += BattleData.GetInstance().meter.ToString("0");
					Dictionary<string, object> kvs = new Dictionary<string, object>();
					kvs.Add(key, value);
					TalkingDataGA.OnEvent("战斗失败", kvs);
                    
                    SceneManager.LoadSceneAsync("Lose");
                }
            }
		}
	}

    /// <summary>
    /// Records the end of a battle: posts mission updates for coins and for the mode played, posts
    /// activity updates for the hero's round and the diamonds spent, then consumes the rush tool
    /// used. m_costDiamondInBattle and rushToolId are zeroed afterward so the next battle counts
    /// from zero.
    /// </summary>
    void GameOverCase()
    {
        MissionData md;

        // 获得金币次数
        md = new MissionData();
        md.m_type = MissionType.GET_GOLD;
        md.m_num = BattleData.GetInstance().coin;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", md);

        // Only limit, boss and endless battles add a per-mode mission count; limit also stores the
        // total score.
        switch (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel)
        {
            case BattleModel.BATTLE_LIMIT:
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleLimitCurScore = BattleData.GetInstance().GetTotalScore();

                // 通过限时关卡次数
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.LIMIT, 1));
                break;
            case BattleModel.BATTLE_BOSS:
                // 刷新boss关奖励状态
                BaseAllSceneSingleton<PlayerData>.GetInstance().RefreshBattleBossRewardState();

                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.BOSS, 1));
                break;
            case BattleModel.BATTLE_ENDLESS:
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateMissionDB", new MissionData(MissionType.ENDLESS, 1));
                break;
            default:
                break;
        }

        // 记录当前英雄战斗局数【活动】
        ActivityData ad = new ActivityData(ActivityType.HERO_MODEL_ROUND, 1, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId, BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateActivityDB", ad);

        // 记录钻石消耗【活动】
        ActivityData ad1 = new ActivityData(ActivityType.EXPEND_DIAMOND, BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle, -1, BattleModel.NULL);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("updateActivityDB", ad1);
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_costDiamondInBattle = 0;

        // 使用跳关道具后 道具-1
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.OpenDB();
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbToolLib.UpdateToolNum(BattleData.GetInstance().rushToolId, -1);
        BaseAllSceneSingleton<DataMgr>.GetInstance().m_db.CloseDB();
        BattleData.GetInstance().rushToolId = 0;
    }

	/// <summary>
	/// A tap skips one second, capped at Limite minus 0.3: counter 2.0 becomes 3.0, while 4.2 would
	/// be 5.2 and is held at 4.7, so the label still shows 1 until the timeout.
	/// </summary>
	public void OnClickPannel()
	{
        if (counter + 1f < Limite - .3f)
        {
            counter += 1f;
        }
        else
        {
            counter = Limite - .3f;
        }
	}
    /// <summary>
    /// The PlayerPrefs flag firstRevive stays 0 until the first-revive purchase succeeds, so the
    /// first purchase uses item 15 and later ones item 13. Time scale goes to 0 before the request
    /// and is restored by whichever pay result handler runs.
    /// </summary>
    public void OnClickRevive()
    {
        GameState.Instance.ApplyTimeScale(0f);
        PayData pd = new PayData();
        if (PlayerPrefs.GetInt("firstRevive", 0) == 0)
        {
            pd._payId = "15";
            pd.payName = "首次复活";
            pd.value = 0.1d;
        }
        else
        {
            pd._payId = "13";
            pd.payName = "复活一次";
            pd.value = 2d;
        }
        pd._payType = PayType.Pay_Battle;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", pd);
    }
    /// <summary>
    /// On success OnPaySuccess revives at once and adds 4 stored revives.
    /// </summary>
    public void OnClickRevive10()
    {

        GameState.Instance.ApplyTimeScale(0f);
        PayData pd = new PayData();
        pd._payId = "14";
        pd.payName = "复活10次";
        pd.value = 6d;
        pd._payType = PayType.Pay_Battle;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_REQUEST", pd);
    }
    /// <summary>
    /// The button calling this is the one InitUI shows when m_reviveTimes is above zero.
    /// </summary>
    public void OnClickReviveWithChance()
    {
        SDKManager.GetSDKManager().TDGAAddEvent("关卡中复活", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes--; // 复活次数减1
		counter = 0;
        BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().ForceSetRevivePos();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ShowCountDown");
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Item 14 adds 4 stored revives; item 15 adds 100 diamonds and sets firstRevive so later
    /// single revives use item 13. Every battle purchase then revives the hero the same way
    /// OnClickReviveWithChance does.
    /// </summary>
    public void OnPaySuccess(object data)
    {
        PayData pd = (PayData)data;
        if (pd._payType == PayType.Pay_Battle)
        {
            SDKManager.GetSDKManager().TDGAAddEvent("关卡中复活", "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
            if (pd._payId == "14")
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes += 4; //复活次数加4 
            }
            else if (pd._payId == "15")
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += 100;
                PlayerPrefs.SetInt("firstRevive", 1);
            }
            counter = 0;
            GameState.Instance.RemoveTimeScale();
            BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().ForceSetRevivePos();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ShowCountDown");
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// A failed or cancelled purchase only restores the time scale; the countdown goes on from
    /// where it stood.
    /// </summary>
    public void OnPayFail(object data)
    {
        PayData pd = (PayData)data;
        if (pd._payType == PayType.Pay_Battle)
        {
            GameState.Instance.RemoveTimeScale();
        }
    }
    public void OnPayCancel(object data)
    {
        PayData pd = (PayData)data;
        if (pd._payType == PayType.Pay_Battle)
        {
            GameState.Instance.RemoveTimeScale();
        }
    }
    /// <summary>
    /// The package level for item 14 names the child to show under both purchase buttons; the
    /// single-revive button also shows its first or price child by the firstRevive flag. inited is
    /// set last, so this runs once per showing.
    /// </summary>
    void InitUI()
    {
        counter = 0f;

        // 显示购买按钮
        int id = SDKManager.GetSDKManager().GetPackageLevelById(14);

        reviveTime.text = BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes.ToString();
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT)
        {
            // Meters left to the level end, truncated: length 1000 at meter 812.6 shows 187.
            desc.text = "距离终点只有" + ((int)(MapRoot.Instance.LevelLengh - BattleData.GetInstance().meter)).ToString() + "米";
        }
        else
        {
            desc.text = string.Empty;
        }
        // With no stored revives only the purchase button shows; otherwise only the stored-revive
        // button.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_reviveTimes <= 0)
        {
            btnRevive2.SetActive(false);
            btnRevive1.SetActive(true);
        }
        else
        {
            btnRevive2.SetActive(true);
            btnRevive1.SetActive(false);
        }
        bool firstRevive = PlayerPrefs.GetInt("firstRevive", 0) == 0;
        if (btnRevive1.activeSelf)
        {
            Transform t = btnRevive1.transform.FindChild(id.ToString());
            t.gameObject.SetActive(true);
            t.FindChild("first").gameObject.SetActive(firstRevive);
            t.FindChild("price").gameObject.SetActive(!firstRevive);
        }
        Transform t1 = btnRevive10.transform.FindChild(id.ToString());
        t1.gameObject.SetActive(true);
        inited = true;
    }
}
