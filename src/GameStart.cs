/*
 * Start-up scene. It sets global settings, fetches the shared managers, spins a loading icon, and
 * holds back entry until the server time arrives or five seconds pass. Update hides the waiting
 * overlay on whichever comes first. OnClickEnter ignores taps until then and requests the Main
 * scene at most once.
 */
using UnityEngine;

public class GameStart : BaseScene<GameStart>
{
    public GameObject m_ctWaite;
    public GameObject m_waitLoading;
    /// <summary>
    /// Wait limit in seconds, and spinner speed in degrees per second.
    /// </summary>
    float _duration = 5f;
    float _speed = 180f;
    float _waitTimer;
    bool _canEnter = true;
    bool _startWaitTimer = true;

    public override void Update()
    {
        base.Update();
        // The icon keeps turning at 180 degrees per second, whether or not the wait is over.
        m_waitLoading.transform.eulerAngles -= new Vector3(0, 0, Time.deltaTime * _speed);

        if (_startWaitTimer)
        {
            _waitTimer += Time.deltaTime;
            // Example: if the server time arrives at 2.3 seconds, the overlay hides then. If it
            // never arrives, the overlay hides once _waitTimer reaches 5.
            if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_isServerUpdateTime)
            {
                m_ctWaite.SetActive(false);
                _startWaitTimer = false;
                _waitTimer = 0f;
            }
            else if (_waitTimer >= _duration)
            {
                m_ctWaite.SetActive(false);
                _startWaitTimer = false;
                _waitTimer = 0f;
            }
        }
    }

    public override void Start()
    {
        base.Start();
        if (Macros.GetInstance().HasMacroDefine("DELETE_ALL"))
        {
            PlayerPrefs.DeleteAll();
        }

        Application.targetFrameRate = 45;
        SoundManager.GetInstance();
        SDKManager.GetSDKManager();
        BaseSingleSceneSingleton<PayResultCenter>.GetInstance();
        GameState.GetInstance();

        GuideManager.GetInstance();
        // A fixed seed of 0 makes UnityEngine.Random give the same sequence on every launch.
        Random.seed = 0;

        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "mirador");
        TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());

        // With no panel open, the back key quits the application.
        _dgtBackKey = Application.Quit;
    }

    public void OnClickEnter()
    {
        if(_startWaitTimer)
        {
            return;
        }
        if (_canEnter)
        {
            // Cleared before loading, so repeated taps cannot request Main a second time.
            _canEnter = false;
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("Main", true);
        }
    }
}
