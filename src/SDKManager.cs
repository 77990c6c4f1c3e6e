/*
 * Bridges the game to its online and native services: a Bmob backend for player rows, broadcast
 * text, package tables and gift codes; a native billing library reached through the Android
 * activity; KTPlay leaderboards; TalkingData analytics; and a remote time page. GetSDKManager
 * builds one persistent GameObject carrying this component and its helpers. Awake then loads local
 * config and registers message handlers, and Start fires the first network requests. Other code
 * reaches it mostly through the message center, sending PAY_REQUEST or EXIT_REQUEST and listening
 * for PAY_SUCCESS, PAY_FAIL, PAY_CANCEL and USE_CDKEY. Results come back either in backend
 * callbacks or from native code that calls a method by name on this GameObject, while most lasting
 * state is written into other singletons such as PlayerData and TimeMgr.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.InteropServices;

public class SDKManager : MonoBehaviour
{
	/// <summary>
	/// Set only by GetSDKManager; Start calls through it, so the manager must be created that way
	/// before its first frame.
	/// </summary>
	private static SDKManager _instance;
    /// <summary>
    /// Backend client living on the same GameObject; every backend call in this class goes through
    /// it, so it is null until GetSDKManager has run.
    /// </summary>
    private static cn.bmob.api.BmobUnity _bmob;
    /// <summary>
    /// Cleared by TryGetNetTime after connectCounter failed time requests in a row, and set again
    /// on its first success.
    /// </summary>
    public bool connect = true;
    /// <summary>
    /// Backend object id used as both login name and password; the literal text "null" marks that
    /// none has been assigned yet, and CreateUser replaces it.
    /// </summary>
    public static string user = "null";
    /// <summary>
    /// Failures left before connect is cleared: starting at 5, the fifth failure in a row brings it
    /// to 0 and flips connect, and any success resets it to 5.
    /// </summary>
    private int connectCounter = 5;
    private float counter = 0f;
    /// <summary>
    /// Waiting panel made by ShowNetBox and destroyed by TryGetNetTime once a time request
    /// succeeds.
    /// </summary>
    private GameObject netBox;
    /// <summary>
    /// Becomes true once GetBroadText has received the broadcast record, so readers can tell server
    /// share settings from the defaults below.
    /// </summary>
    private bool getInfoSuccess = false;
    public bool GetInfoSuccess
    {
        get { return getInfoSuccess; }
    }

    /// <summary>
    /// Built by PayRequest from the pay type and server time and kept until the next request.
    /// </summary>
    private string _orderID = null;
    public string orderID
    {
        get { return _orderID; }
    }

    /// <summary>
    /// Last values sent to each leaderboard; KTReportScore compares live player data with these so
    /// each change is reported once rather than every frame.
    /// </summary>
    private int _passLevelName = 0;
    private int _totalLevelStar = 0;
    private int _endlessScore = 0;
    private int _BOSSHurtBlood = 0;
    /// <summary>
    /// Gate for KTReportScore; nothing is reported until other code sets this after player data is
    /// ready.
    /// </summary>
    public bool isPlayerDataDone = false;

    /// <summary>
    /// Holds the reward text of the gift code found by GiftContent between the lookup and the
    /// delete callback that sends it.
    /// </summary>
    private string content = string.Empty;
    private int pointNum = 20;                                          //每个资源包中关卡的数量
    /// <summary>
    /// One entry per level point, addressed 1-based by id; InitPackageList fills pointNum defaults
    /// and SplitPackageList replaces them with received values.
    /// </summary>
    private List<int> packageList = new List<int>(); 
    /// <summary>
    /// Builds the single manager on first use. A new GameObject gets this component, whose Awake
    /// runs inside AddComponent before _bmob exists, then the backend client with its keys and the
    /// KTPlay component. The object is named "SDKManager" because the native pay and exit calls
    /// send their results to a GameObject of that name, and DontDestroyOnLoad keeps it across scene
    /// loads. Later calls return the same instance.
    /// </summary>
    public static SDKManager GetSDKManager()
    {
        if (_instance == null)
        {
            GameObject obj = new GameObject();
            _instance = obj.AddComponent<SDKManager>();
            _bmob = obj.AddComponent<cn.bmob.api.BmobUnity>();
            _bmob.ApplicationId = "YOUR_BMOB_APPLICATION_ID";
            _bmob.RestKey = "YOUR_BMOB_REST_KEY";

            obj.AddComponent<KTPlay>();

            obj.name = "SDKManager";
            DontDestroyOnLoad(obj);
        }
        return _instance;
    }
    /// <summary>
    /// Returns the shared backend client, creating the manager first if needed so the client exists
    /// before it is handed out.
    /// </summary>
    public static cn.bmob.api.BmobUnity GetBmobUnity()
    {
        if (_instance == null)
        {
            _instance = GetSDKManager();
        }
        return _bmob;
    }
    /// <summary>
    /// Runs during AddComponent in GetSDKManager, so it must not touch _bmob; it only prepares
    /// default packages, reads the local config files and registers message handlers.
    /// </summary>
    public void Awake()
    {
        InitPackageList();
        ReadChannel();
        ReadTimeUrl();
        RegisterMsgs();
    }

    /// <summary>
    /// Runs on the first frame, after GetSDKManager has set _instance and _bmob. It starts the
    /// broadcast fetch, the repeating time request and the leaderboard login, and on Android it
    /// hands the current activity to the native billing library's init.
    /// </summary>
    public void Start()
    {
        _instance.GetBroadText();
        StartCoroutine(GetNetTime());
        LoginKTPlay(TalkingDataGA.GetDeviceId());
        
        if(Application.platform == RuntimePlatform.Android)
        {
		    using(AndroidJavaClass jj=new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			    using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject> ("currentActivity")) {
				    onInit(jo.GetRawObject());
			    }
		    }
        }
    }

    /// <summary>
    /// Closes the analytics session when the manager is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }

    private string currentChannel = string.Empty;
    /// <summary>
    /// Editor runs use the fixed channel "TEST"; elsewhere the trimmed contents of Channel.txt in
    /// streaming assets are used, and a missing file leaves the channel empty. The channel is
    /// passed to the charge record in PayRequest.
    /// </summary>
    public void ReadChannel()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            currentChannel = "TEST";
            return;
        }
        string path = Application.streamingAssetsPath+"/Channel.txt";
        
        FileInfo fileInfo = new FileInfo(path);
        if (fileInfo.Exists)
        {
            string temp = File.ReadAllText(path);
            currentChannel = temp.Trim();
        }
        
    }

    private string timeUrl = string.Empty;
    /// <summary>
    /// Reads the time page address from TimeUrl.txt; if the file is missing, timeUrl stays empty
    /// and both time coroutines request an empty URL.
    /// </summary>
    public void ReadTimeUrl()
    {
        string path = Application.streamingAssetsPath+"/TimeUrl.txt";
        if (new FileInfo(path).Exists)
        {
            timeUrl = File.ReadAllText(path).Trim();
        }
    }
    #region MSG
    /// <summary>
    /// Handlers stay registered for the manager's life; PAY_REQUEST must carry a PayData and
    /// EXIT_REQUEST a bool, since both handlers cast without checks.
    /// </summary>
    private void RegisterMsgs()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_REQUEST", PayRequest);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("EXIT_REQUEST", ExitMsg);
        
    }
    #endregion

    #region PackageList
    /// <summary>
    /// Resets the list to pointNum entries of 1, so every level reads package 1 until other data
    /// arrives.
    /// </summary>
    private void InitPackageList()
    {
        packageList.Clear();
        //默认初始化列表
        for (int i = 0; i < pointNum; i++)
        {
            packageList.Add(1);
        }
    }

    /// <summary>
    /// Parses "|" separated integers, so "3|1|2" becomes [3, 1, 2] and replaces the whole list. An
    /// empty string keeps the current list, and a part that is not an integer makes int.Parse throw
    /// after the list has already been cleared.
    /// </summary>
    private void SplitPackageList(string s)
    {
        if (s.Length == 0)
        {
            return;
        }
        packageList.Clear();
        string[] stringList = s.Split('|');
        foreach (string stringInt in stringList)
        {
            packageList.Add(int.Parse(stringInt.Trim()));
        }
    }

    /// <summary>
    /// Ids are 1-based: with the list [3, 1, 2], id 1 returns 3 and id 3 returns 2, while any id
    /// above the count, such as 4, falls back to package 1.
    /// </summary>
    public int GetPackageLevelById(int id)
    {
        if (id > packageList.Count)
        {
            return 1;
        }
        return packageList[id-1];
    }
    #endregion
    #region 支付方面

    /// <summary>
    /// Last pay request, kept so the asynchronous PayResult can send the same data back to
    /// listeners.
    /// </summary>
    public PayData payData {get;set;}

    /// <summary>
    /// Pauses the game with time scale 0, then derives a display name and cost from the pay type:
    /// shop items from the shop config, gifts from the gift config, and chapter unlocks and battle
    /// buys straight from the request. After the charge request is logged under a new order id,
    /// editor and TEST builds report success at once. Other builds tell the native billing library
    /// about the purchase, and it later calls PayResult on the "SDKManager" object.
    /// </summary>
    public void PayRequest(object data)
    {
        GameState.GetInstance().ApplyTimeScale(0);

        payData = (PayData)data;

        PayType type = payData._payType;
        // _payId must hold integer text; it is parsed for the config lookups but passed to the
        // native calls unchanged.
        int payId = int.Parse(payData._payId);
        string packageName = string.Empty;
        double packageCost = 0;
        switch (type)
        {
            case PayType.Pay_Shop:
                SingleShopInfo ssi = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libShopInfo.GetInfoByID(payId);
                string typeString = string.Empty;
                switch (ssi.m_type)
                {
                    case ShopType.SHOP_DIAMOND:
                        typeString = "钻石：";
                        break;
                    default:
                        break;
                }
                // With m_trueNumber 100 and m_plusNumber 10, a diamond pack is named "钻石：买100赠10";
                // other shop types get the same text without the prefix.
                packageName = typeString + "买" + ssi.m_trueNumber + "赠" + ssi.m_plusNumber;
                packageCost = ssi.m_cost;
                break;
            case PayType.Pay_Gift:
                SingleGiftInfo sgi = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libGiftInfo.GetInfoByID(payId);
                packageName = sgi.m_name.ToString();
                packageCost = sgi.m_cost;
                break;
            case PayType.Pay_UnlockChapter:
                packageName = payData.payName;
                packageCost = payData.value;
                break;
            case PayType.Pay_Battle:
                packageName = payData.payName;
                packageCost = payData.value;
                break;
            default:
                break;
        }
        // Order id is the pay type's name followed by the server time to the millisecond as 17
        // digits in yyyyMMddHHmmssfff form.
        _orderID = type.ToString() +BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToString("yyyyMMddHHmmssfff");
        TDGAVirtualCurrency.OnChargeRequest(_orderID, packageName, packageCost, "人民币", 0, currentChannel);
        //测试专用
        if (Application.platform == RuntimePlatform.WindowsEditor || Macros.GetInstance().HasMacroDefine("TEST"))
        {
            // The derived cost is written onto the data sent with PAY_SUCCESS, so listeners see
            // the config cost for shop and gift items too.
            PayData data2 = payData;
            data2.value = packageCost;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_SUCCESS",data2);
            return;
        }

        // Native agent call made with the raw pay id before payment starts; PayResult later makes
        // the matching MggameAgentEn call.
        MggameAgentJd(payData._payId);

        using (AndroidJavaClass jj=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject> ("currentActivity"))
			{
                // Both native calls take the activity's raw pointer as context; the last two
                // arguments of pay name the GameObject and method that receive the result text.
                setPaid(jo.GetRawObject(), payData._payId);
				pay(jo.GetRawObject(), payData._payId, "SDKManager",  "PayResult");
			}
		}
    }

    /// <summary>
    /// Expects a bool: true asks the native library for its exit dialog and routes the outcome to
    /// ExitResult, false calls the plain native exit.
    /// </summary>
    public void ExitMsg(object data)
    {
        bool isUI = (bool)data;
        if(isUI)
        {
            using (AndroidJavaClass jj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    onExitWithUI(jo.GetRawObject(),"SDKManager", "ExitResult");
                }
            }
        }
        else
        {
            using (AndroidJavaClass jj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    onExit(jo.GetRawObject());
                }
            }
        }
    }

    /// <summary>
    /// Result callback named in onExitWithUI; it only logs the returned text.
    /// </summary>
    public void ExitResult(string result)
    {
        GameLog.Glog<SDKManager>(this, result);
    }
    
    /// <summary>
    /// //支付结果的回调
    /// </summary>
    private void PayResult(string result)
    {
        // Reached from native code by its method name, so it must keep this name. A result of "0",
        // "1" or "2" sends PAY_SUCCESS, PAY_FAIL or PAY_CANCEL with the stored payData. Any other
        // value sends nothing, but MggameAgentEn still runs in every case.
        SFJSONObject _jsonO = new SFJSONObject(result);
        string state = (string)_jsonO.get("result");  //0 支付成功 1 支付失败 2 支付取消 
        if("0" == state)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_SUCCESS", payData);
		}
        else if("1" == state)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_FAIL", payData);
        }
        else if("2" == state)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_CANCEL", payData);
        }

        MggameAgentEn();
    }
    #endregion
    #region  网络功能

    /// <summary>
    /// Creates a backend UserInfo row with starting coin, diamond and heart values. On success its
    /// object id becomes user, is saved in PlayerPrefs under "username", and is used as both name
    /// and password for a backend sign-up. Errors at either step end the chain without any report.
    /// </summary>
    private void CreateUser()
    {
        UserInfo info = new UserInfo("userinfo");
        info.userCoin= 1000000;
        info.userDiamond = 100000;
        info.userHeart = 60;
        _bmob.Create(info, (resp, exception) =>
        {
            if (exception != null)
            {
                return;
            }
            user = resp.objectId;
            PlayerPrefs.SetString("username", user);
            cn.bmob.io.BmobUser bu = new cn.bmob.io.BmobUser();
            bu.username = user;
            bu.password = user;
            _bmob.Signup(bu, (resp1, exception1) =>
            {
                if (exception1 != null)
                {
                    return;
                }
            });
        });
    }
    /// <summary>
    /// Signs in with user as both name and password, matching what CreateUser registers; the result
    /// is not used.
    /// </summary>
    private void Login()
    {
        _bmob.Login(user, user, (resp, exception) =>
        {
            if (exception != null)
            {
                return;
            }
        });
    }

    private void LoginKTPlay(string userId)
    {
        // The passed id is replaced by the analytics device id, so every caller logs into the
        // leaderboards with the device-based account.
        userId = TalkingDataGA.GetDeviceId();
        KTAccountManager.loginWithGameUser( userId, this, onAccountManager);
    }

    /// <summary>
    /// Called every frame from Update. For each of four boards it compares the live value with the
    /// cached one and reports only on change. For example, if m_totalLevelStar goes from 12 to 15,
    /// one report of 15 goes to XS_02, the cache becomes 15, and later frames send nothing until it
    /// changes again.
    /// </summary>
    private void KTReportScore()
    {
        if (isPlayerDataDone == false)
        {
            return;
        }
        PlayerData data = BaseAllSceneSingleton<PlayerData>.GetInstance();
        //主线关卡
        if (_passLevelName != data.m_passLevelName)
        {
            _passLevelName = data.m_passLevelName;
            KTPlayLeaderboard.ReportScore((long)_passLevelName , "CG_01", "闯关排行", this, onReportScore);
        }
        //星数排行
        if (_totalLevelStar != data.m_totalLevelStar)
        {
            _totalLevelStar = data.m_totalLevelStar;
            KTPlayLeaderboard.ReportScore((long)_totalLevelStar, "XS_02", "星数排行", this, onReportScore);
        }
        //无尽社区
        if (_endlessScore != (int)data.m_bestScoreEndless)
        {
            _endlessScore = (int)data.m_bestScoreEndless;
            KTPlayLeaderboard.ReportScore((long)_endlessScore, "WJ_03", "无尽排行", this, onReportScore);
        }
        //BOSS排行
        if (data.m_isBossModelUnlock)
        {
            // Boss score is total minus current boss blood, truncated to int, and is only checked
            // once boss mode is unlocked.
            if (_BOSSHurtBlood != (int)(data.m_battleBossTotalBlood - data.m_battleBossCurBlood))
            {
                _BOSSHurtBlood = (int)(data.m_battleBossTotalBlood - data.m_battleBossCurBlood);
                KTPlayLeaderboard.ReportScore((long)_BOSSHurtBlood, "BS_04", "BOSS排行", this, onReportScore);
            }
        }
    }

    /// <summary>
    /// Parses the callback text into leaderboard event parameters; neither handled event changes
    /// any state here.
    /// </summary>
    private void onReportScore(string param)
    {
        KTPlayLeaderboard.KTLeaderboardCallbackParams kTLeaderboardCallbackParams = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);
        switch (kTLeaderboardCallbackParams.leaderboardEventResult)
        {
            case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLeaderboardEventCloseView:
                break;
            case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLeaderboardEventError:
                KTError error = kTLeaderboardCallbackParams.playError;
                break;
        }
    }

    /// <summary>
    /// On login success, posts a score of 0 to all four boards. On error, shows a
    /// community-login-failed tip and logs the error code and description.
    /// </summary>
    private void onAccountManager(string param)
    {
        KTAccountManager.KTAccountManagerCallbackParams kTAccountManagerCallbackParams = new KTAccountManager.KTAccountManagerCallbackParams(param);
        switch (kTAccountManagerCallbackParams.accountManagerEventResult)
        {
            case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventLoginSuccess:
                KTUser kTUser = kTAccountManagerCallbackParams.oneUser;
                KTPlayLeaderboard.ReportScore((long)0, "CG_01", "闯关排行", this, onReportScore);
                KTPlayLeaderboard.ReportScore((long)0, "XS_02", "星数排行", this, onReportScore);
                KTPlayLeaderboard.ReportScore((long)0, "WJ_03", "无尽排行", this, onReportScore);
                KTPlayLeaderboard.ReportScore((long)0, "BS_04", "BOSS排行", this, onReportScore);
                break;

            case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventError:
                KTError error = kTAccountManagerCallbackParams.playError;
                FlyTip.Create("社区登录失败！");
                GameLog.Glog<SDKManager>(this, "KTPlay登录失败!ErrorCode:"+error.code.ToString()+"ErrorDes:"+error.description);
                break;
        }
    }
    
    /// <summary>
    /// Loads the current user's UserInfo row into PlayerData; if the lookup fails, coin and diamond
    /// are set to 100000 and power to 60 instead.
    /// </summary>
    private void InitUserInfo()
    {
        _bmob.Get<UserInfo>("UserInfo", user, (resp, exception) =>
        {

            if (exception != null)
            {
                Debug.Log("查询失败, 失败原因为： " + exception.Message);
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin = 100000;
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond = 100000;
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = 60;
                return;
            }
            UserInfo info11 = resp;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin = info11.userCoin.Get();
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond = info11.userDiamond.Get();
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_power = info11.userHeart.Get();
        });
    }
    /// <summary>
    /// Writes the given fields to the current user's row; failures are only logged.
    /// </summary>
    public void UpdateTable(UserInfo info)
    {
        _bmob.Update("UserInfo", user, info, (resp, exception) =>
        {
            if (exception != null)
            {
                Debug.Log("修改失败, 失败原因为： " + exception.Message);
                return;
            }
        });
    }

    public void UpdateUserInfo()
    {
    }

    /// <summary>
    /// Fetches the time page, sets TimeMgr's server time, then starts itself again, so it keeps
    /// polling for the object's life. An error marks server time as not updated, logs, and restarts
    /// right away. The page must contain "0=" followed by at least eleven digits, and the ten right
    /// after "0=" are read as Unix seconds.
    /// </summary>
    public IEnumerator GetNetTime()
    {
        string url = timeUrl;
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (www.error != null)
            {

                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime = false;
                GameLog.Glog<SDKManager>(this, www.error);
                www.Dispose();
                www = null;

                StartCoroutine(GetNetTime());
                yield break;
            }
            // For a match "0=15000000001234", Substring gives "1500000000"; appending seven zeros
            // gives 15000000000000000 ticks of 100 ns, which is 1500000000 seconds, added to the
            // epoch converted to local time.
            string time = GetRegexStr(www.text, "0=(?<timestamp>\\d{10})\\d+").Substring(2, 10);
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lTime = long.Parse(time + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime = dtStart.Add(toNow);
            BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime = true;

            StartCoroutine(GetNetTime());
        }
    }

    /// <summary>
    /// One-shot variant used for reconnecting. A failure counts down connectCounter and clears
    /// connect at zero. A success resets the counter, sets connect, removes the waiting panel and
    /// updates server time the same way GetNetTime does.
    /// </summary>
    public IEnumerator TryGetNetTime()
    {
        string url = timeUrl;
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (www.error != null)
            {
                connectCounter--;
                if (connectCounter <= 0)
                {
                    connect = false;
                }
            }
            else
            {
                connect = true;
                connectCounter = 5;
                Destroy(netBox);
                string time = GetRegexStr(www.text, "0=(?<timestamp>\\d{10})\\d+").Substring(2, 10);
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                long lTime = long.Parse(time + "0000000");
                TimeSpan toNow = new TimeSpan(lTime);
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime = dtStart.Add(toNow);
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime = true;
            }
        }
    }
    /// <summary>
    /// Returns the text of the first match; input with no match makes mc[0] throw, which stops the
    /// calling coroutine.
    /// </summary>
    private static string GetRegexStr(string html, string regex)
    {
        Regex re = new Regex(regex);
        MatchCollection mc = re.Matches(html);
        string res = mc[0].Value;
        return res;
    }
    #endregion

    /// <summary>
    /// Drives the leaderboard check once per frame; KTReportScore returns early until
    /// isPlayerDataDone is set.
    /// </summary>
    public void Update()
    {
        KTReportScore();
    }

    /// <summary>
    /// Loads the NetBox prefab under the object named "Canvas", resets its scale and position, puts
    /// it on the MYUI layer and makes it the last sibling so it draws above the others. The
    /// reference stays in netBox for TryGetNetTime to destroy.
    /// </summary>
    private void ShowNetBox()
    {
        UnityEngine.Object box = Resources.Load("Prefab/net/NetBox");
        netBox = Instantiate(box) as GameObject;
        netBox.transform.parent = GameObject.Find("Canvas").transform;
        netBox.transform.localScale = new Vector3(1f, 1f, 1f);
        netBox.transform.localPosition = new Vector3(0f, 0f, 0f);
        netBox.layer = LayerMask.NameToLayer("MYUI");
        netBox.transform.SetAsLastSibling();
    }

    #region 网络取值
    //分享文字
    [HideInInspector]
    public string ShareTitle = string.Empty;
    [HideInInspector]
    public string ShareUrl = string.Empty;
    [HideInInspector]
    public string ShareDesc = string.Empty;
    /// <summary>
    /// ShareCD and ShareLimit keep these defaults until GetBroadText succeeds; a failed fetch never
    /// changes them.
    /// </summary>
    [HideInInspector]
    public int ShareCD = 120;
    //一天分享多少次
    [HideInInspector]
    public int ShareLimit = 5;
    [HideInInspector]
    public string BroadText = string.Empty;

    /// <summary>
    /// Fetches one fixed BroadMsg record, sets getInfoSuccess, and copies its text and share
    /// settings into the public fields. On error it logs and asks again at once, so it repeats
    /// until a fetch succeeds.
    /// </summary>
    private void GetBroadText()
    {
        _bmob.Get<BroadMsg>("BroadMsg", "TwQZCCCD", (resp, exception) =>
        {
            if (exception != null)
            {
                Debug.Log("查询失败, 失败原因为： " + exception.Message);
                GetBroadText();
                return;
            }
            getInfoSuccess = true;
            BroadMsg msg = resp;
            BroadText = msg.txt;
            ShareDesc = msg.desc;
            ShareTitle = msg.title;
            ShareUrl = msg.url;
            ShareCD = msg.cd;
            ShareLimit = msg.limit;
        });
    }

    /// <summary>
    /// Same retry pattern for the PackageMode record; its levelstr goes through SplitPackageList,
    /// so it must be "|" separated integers.
    /// </summary>
    private void GetPackageList()
    {
        _bmob.Get<PackageMode>("PackageMode", "pH85TTTn", (resp, exception) =>
        {
            if (exception != null)
            {
                Debug.Log("查询失败, 失败原因为： " + exception.Message);
                GetPackageList();
                return;
            }
            PackageMode msg = resp;
            SplitPackageList(msg.levelstr);
        });
    }
    /// <summary>
    /// Redeems a gift code. The key is upper-cased before the lookup, so typed case does not
    /// matter. The first matching row's content is kept and the row is deleted, and USE_CDKEY
    /// carries the content only after the delete succeeds. A failed query, no match or a failed
    /// delete sends the text "null" instead.
    /// </summary>
    public void GiftContent(string key)
    {
        key = key.ToUpper();
        cn.bmob.io.BmobQuery qu = new cn.bmob.io.BmobQuery();
        qu.WhereEqualTo("key", key);
        _bmob.Find<CDKeys>("CDKeys", qu, (resp, exception) =>
        {
            if (exception != null)
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", "null");
                return;
            }
            List<CDKeys> tmp = resp.results;
            if (tmp.Count > 0)
            {
                CDKeys cdKey = tmp[0];
                content = cdKey.content;
                _bmob.Delete("CDKeys", tmp[0].objectId, (resp1, exception1) =>
                {
                    if (exception1 != null)
                    {
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", "null");
                        return;
                    }
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", content);
                });
            }
            else
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("USE_CDKEY", "null");
            }
        });
    }
    #endregion

    #region 微信分享

    private void ShareToWeChatCallBack(string result)
    {
        // The result text must be an integer; int.Parse throws otherwise, and the number is cast
        // to WeChatSharedResult before being passed on.
        WeChat.SharedCallBack((WeChatSharedResult)Int32.Parse(result));
    }
    #endregion

    #region TD
    /// <summary>
    /// Starts an analytics mission named after the battle mode, or after the clicked level point in
    /// level mode; any other mode begins a mission with an empty name.
    /// </summary>
    public void StartMission(BattleModel model)
    {
        string missionName = string.Empty;
        switch (model)
        {
            case BattleModel.BATTLE_BOSS:
                missionName = "BOSS模式";
                break;
            case BattleModel.BATTLE_LIMIT:
                missionName = "限时模式";
                break;
            case BattleModel.BATTLE_ENDLESS:
                missionName = "无尽模式";
                break;
            case BattleModel.BATTLE_LEVEL:
                missionName = "关卡" + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName;
                break;
        }
        TDGAMission.OnBegin(missionName);
    }

    /// <summary>
    /// Data must be a PassData. The mission name is rebuilt the same way as in StartMission, so
    /// m_curClickPointName must not change between the two calls or the end will not match the
    /// begin. A win completes the mission and a loss fails it with a death reason. An exit sends a
    /// separate exit event with the pass data's dictionary instead of closing the mission.
    /// </summary>
    public void EndMission(object data)
    {
        PassData pd = (PassData)data;
        string missionName = string.Empty;
        switch (pd.model)
        {
            case BattleModel.BATTLE_BOSS:
                missionName = "BOSS模式";
                break;
            case BattleModel.BATTLE_LIMIT:
                missionName = "限时模式";
                break;
            case BattleModel.BATTLE_ENDLESS:
                missionName = "无尽模式";
                break;
            case BattleModel.BATTLE_LEVEL:
                missionName = "关卡" + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName;
                break;
        }
        switch (pd.reason)
        {
            case ExitBattleReason.WIN:
                TDGAMission.OnCompleted(missionName);
                break;
            case ExitBattleReason.FAILED:
                TDGAMission.OnFailed(missionName, "死亡");
                break;
            case ExitBattleReason.EXIT:
                Dictionary<string, object> tmpDic = pd.dic;
                TalkingDataGA.OnEvent("退出关卡", tmpDic);
                break;
        }
    }
    #endregion

    #region MG

    //计费载荷方法返回的结果
    //若为空则失败，重新请求
    private void MggameOnResult(string data)
    {
        // An empty result requests the config again; any other text is parsed as the "|" separated
        // package list.
        if (data == string.Empty)
        {
            MggameGetConfig();
            GameLog.Glog<SDKManager>(this, "MggameOnResult:Get Data Failed!");
        }
        else
        {
            SplitPackageList(data);
            GameLog.Glog<SDKManager>(this, "MggameOnResult:" + data);
        }
    }

    //计费方法
    private void MggameGetConfig()
    {
        // Only acts on Android, calling the activity's mggameGetConfig with no arguments.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("mggameGetConfig",null);
                }
            }
        }
    }

    //表单计费接口需调用
    private void MggameAgentJd(string id)
    {
        // Only acts on Android; passes the pay id to the activity's mggameAgentJd, and PayRequest
        // calls it before starting payment.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("mggameAgentJd", id);
                }
            }
        }
    }

    //表单计费接口需调用
    private void MggameAgentEn()
    {
        // Android-only counterpart with no arguments, called by PayResult after every result.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("mggameAgentEn", null);
                }
            }
        }
    }
    //当游戏被退到后台
    void OnApplicationPause(bool state)
    {
        // Going to the background ends the analytics session and saves a readable label for
        // SceneMgr's next scene under "quitPos", with unknown scene names saved as "未知". Returning
        // restarts the session with a fixed app id and channel label.
        if (state)
        {
            TalkingDataGA.OnEnd();
            string pos = string.Empty;
            switch (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene)
            {
                case "BattleBoss":
                    pos = "BOSS模式";
                    break;
                case "BattleLimit":
                    pos = "限时模式";
                    break;
                case "EndBoss":
                    pos = "BOSS模式结算";
                    break;
                case "EndEndless":
                    pos = "无尽模式结算";
                    break;
                case "HeroInfo":
                    pos = "英雄详情";
                    break;
                case "EndLimite":
                    pos = "限时模式结算";
                    break;
                case "Loading":
                    pos = "Loading";
                    break;
                case "Lose":
                    pos = "失败结算";
                    break;
                case "Main":
                    pos = "主场景";
                    break;
                case "SelectLevel":
                    pos = "关卡选择";
                    break;
                case "GameStart":
                    pos = "开始界面";
                    break;
                case "test":
                    pos = "战斗场景";
                    break;
                case "WeaponSelect":
                    pos = "武器";
                    break;
                case "Win":
                    pos = "胜利结算";
                    break;
                default:
                    pos = "未知";
                    break;
            }
            PlayerPrefs.SetString("quitPos", pos);
        }
        else
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "咪咕");
        }
    }


    //写入事件
    //【参数1】：事件的键
    public void TDGAAddEvent(string eventName)
    {
        // Sends the event with no parameters; any exception from analytics is logged rather than
        // thrown.
        try
        {
            TalkingDataGA.OnEvent(eventName, new Dictionary<string, object>());
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEvent:" + e.Message);
        }
    }

    //写入事件
    //【参数1】：事件的键
    //【参数2】：事件的值
    public void TDGAAddEvent(string eventName, string key, object value)
    {
        // The value is converted with ToString, so a null value throws and the event is only
        // logged, not sent.
        try
        {
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(key, value.ToString());
            TalkingDataGA.OnEvent(eventName, tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEvent_1:" + e.Message);
        }
    }

    //写入事件
    //【参数1】：事件的键1
    //【参数2】：事件的值1
    //【参数1】：事件的键2
    //【参数2】：事件的值2
    public void TDGAAddEvent(string eventName, string key1, object value1, string key2, object value2)
    {
        try
        {
            // Both pairs fold into one dictionary entry: keys and values are each joined with "-",
            // so ("a", 3, "b", "x") gives the single key "a-b" mapped to "3-x".
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey += key1;
            strValue += value1.ToString();
            strKey += "-";
            strValue += "-";
            strKey += key2;
            strValue += value2.ToString();
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent(eventName, tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEvent_2:" + e.Message);
        }
        
    }


    //写入事件
    //【参数1】：事件的键1
    //【参数2】：事件的值1
    //【参数1】：事件的键2
    //【参数2】：事件的值2
    //【参数1】：事件的键3
    //【参数2】：事件的值3
    public void TDGAAddEvent(string eventName, string key1, object value1, string key2, object value2, string key3, object value3)
    {
        try
        {
            // Same folding with three pairs: keys "a", "b", "c" and values 1, 2, 3 give "a-b-c"
            // mapped to "1-2-3".
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey += key1;
            strValue += value1.ToString();
            strKey += "-";
            strValue += "-";
            strKey += key2;
            strValue += value2.ToString();
            strKey += "-";
            strValue += "-";
            strKey += key3;
            strValue += value3.ToString();
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent(eventName, tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEvent_3:" + e.Message);
        }
    }

    /// <summary>
    /// Sends one entry whose key joins the account and platform labels with "-" and whose value
    /// joins the device id and a fixed platform name the same way.
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName)
    {
        try
        {
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey += "账号ID";
            strValue += TalkingDataGA.GetDeviceId();
            strKey += "-";
            strValue += "-";
            strKey += "平台ID";
            strValue += "咪咕".ToString();
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent(eventName, tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEventWithAccountInfo:" + e.Message);
        }
    }


    /// <summary>
    /// Extends the account prefix by one pair: key "x" and value 5 add "-x" to the key and "-5" to
    /// the value.
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName, string key1, object value1)
    {
        try
        {
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey += "账号ID";
            strValue += TalkingDataGA.GetDeviceId();
            strKey += "-";
            strValue += "-";
            strKey += "平台ID";
            strValue += "咪咕".ToString();
            strKey += "-";
            strValue += "-";
            strKey += key1;
            strValue += value1.ToString();
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent(eventName, tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEventWithAccountInfo_1:" + e.Message);
        }
    }

    /// <summary>
    /// Same prefix followed by two pairs, each added with its own "-" separator to the key and the
    /// value.
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName, string key1, object value1, string key2, object value2)
    {
        try
        {
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey += "账号ID";
            strValue += TalkingDataGA.GetDeviceId();
            strKey += "-";
            strValue += "-";
            strKey += "平台ID";
            strValue += "咪咕".ToString();
            strKey += "-";
            strValue += "-";
            strKey += key1;
            strValue += value1.ToString();
            strKey += "-";
            strValue += "-";
            strKey += key2;
            strValue += value2.ToString();
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent(eventName, tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEventWithAccountInfo_2:" + e.Message);
        }
    }

    /// <summary>
    /// Same prefix followed by three pairs; any null value throws in ToString and the event is only
    /// logged.
    /// </summary>
    public void TDGAAddEventWithAccountInfo(string eventName, string key1, object value1, string key2, object value2, string key3, object value3)
    {
        try
        {
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey += "账号ID";
            strValue += TalkingDataGA.GetDeviceId();
            strKey += "-";
            strValue += "-";
            strKey += "平台ID";
            strValue += "咪咕".ToString();
            strKey += "-";
            strValue += "-";
            strKey += key1;
            strValue += value1.ToString();
            strKey += "-";
            strValue += "-";
            strKey += key2;
            strValue += value2.ToString();
            strKey += "-";
            strValue += "-";
            strKey += key3;
            strValue += value3.ToString();
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent(eventName, tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddEventWithAccountInfo_3:" + e.Message);
        }
    }

    //是否有获得钻石事件
    //有就传这块
    //没有 不用往下面传了
    public void TDGAAddObtainDiamondEvent(string pos, object num)
    {
        // Sends a custom get-diamond event with the source and amount folded into one entry, then
        // records a virtual-currency reward. num must convert to double, and if it does not, the
        // custom event has already been sent when the exception is logged.
        try
        {
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey = "类型";
            strValue = pos;
            strKey += "-";
            strValue += "-";
            strKey += "数量";
            strValue += num.ToString();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent("获得钻石", tmpDic);
            //获得虚拟币
            //amount 	double 	是 	奖励虚拟币的数量
            //reason 	String 	是 	原因
            TDGAVirtualCurrency.OnReward(Convert.ToDouble(num), pos);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddObtainDiamondEvent:" + e.Message);
        }
    }

    //是否有消耗钻石事件
    //有就传这块
    //没有 不用往下面传了
    public void TDGAAddConsumeDiamondEvent(string pos, object num)
    {
        // Sends the custom consume-diamond event, then records an item purchase of one unit named
        // after pos with num as its price.
        try
        {
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey = "类型";
            strValue = pos;
            strKey += "-";
            strValue += "-";
            strKey += "数量";
            strValue += num.ToString();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent("消耗钻石", tmpDic);
            TDGAItem.OnPurchase(pos, 1, Convert.ToDouble(num));
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddConsumeDiamondEvent:" + e.Message);
        }
    }

    //是否有获得金币事件
    //有就传这块
    //没有 不用往下面传了
    public void TDGAAddObtainCoinEvent(string pos, object num)
    {
        // Coin gains send only the custom event, with no currency or item record.
        try
        {
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey = "类型";
            strValue = pos;
            strKey += "-";
            strValue += "-";
            strKey += "数量";
            strValue += num.ToString();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent("获得金币", tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddObtainCoinEvent:" + e.Message);
        }
    }

    //是否有消耗金币事件
    //有就传这块
    //没有 不用往下面传了
    public void TDGAAddConsumeCoinEvent(string pos, object num)
    {
        // Same shape as the coin-gain event, sent under the consume-coin event name.
        try
        {
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            string strKey = string.Empty;
            string strValue = string.Empty;
            strKey = "类型";
            strValue = pos;
            strKey += "-";
            strValue += "-";
            strKey += "数量";
            strValue += num.ToString();
            tmpDic.Add(strKey, strValue);
            TalkingDataGA.OnEvent("消耗金币", tmpDic);
        }
        catch (Exception e)
        {
            GameLog.Glog<SDKManager>(this, "TDGAAddConsumeCoinEvent:" + e.Message);
        }
    }
    #endregion
#region C#声明方法
    /// <summary>
    /// Native billing library entry points. Each takes the current activity's raw pointer as
    /// context, and those with gameObject and method parameters report back by calling that method
    /// on the GameObject with that name.
    /// </summary>
    [DllImport("sfunityoffline")]
    private static extern void onInit(System.IntPtr context);
    [DllImport("sfunityoffline")]
    private static extern void onInit_listener(System.IntPtr context,string gameObject, string listener);
    [DllImport("sfunityoffline")]
    private static extern void onExit(System.IntPtr context);
    [DllImport("sfunityoffline")]
    private static extern void onExitWithUI(System.IntPtr context,string gameObject, string runtimeScriptMethod);
    [DllImport("sfunityoffline")]
    private static extern void pay(System.IntPtr context,string id,string gameObject,string runtimeScriptMethod);
    [DllImport("sfunityoffline")]
    private static extern int isPaid(System.IntPtr context,string id);
    [DllImport("sfunityoffline")]
    private static extern void viewMoreGames(System.IntPtr context);
    [DllImport("sfunityoffline")]
    private static extern int isMusicEnabled(System.IntPtr context);
    [DllImport("sfunityoffline")]
    private static extern void onPause(System.IntPtr context);
    [DllImport("sfunityoffline")]
    private static extern void onResume(System.IntPtr context);
    [DllImport("sfunityoffline")]
    private static extern void setPaid(System.IntPtr context, string id);
    [DllImport("sfunityoffline")]
    private static extern void extend(System.IntPtr context,string data, string gameObject,string listener);
    #endregion
}
