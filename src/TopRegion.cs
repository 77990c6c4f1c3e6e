/*
 * Top bar showing power, gold, diamonds and the countdown to the next power point, plus
 * mission-complete markers. InitView fills the numbers from PlayerData and, outside the listed
 * result scenes, loads the two marker prefabs. Update refreshes the countdown once a second and
 * toggles the markers every frame. The updateTopRegion message is registered in Awake and removed
 * in OnDestroy. It redraws the numbers and bounces any gold or diamond value that changed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TopRegion : MonoBehaviour {

    public Text m_powerNum;
    public Text m_recoverTime;
    public Text m_goldNum;
    public Text m_diamondNum;
    /// <summary>
    /// Assigned by the prefab load callbacks and null until then, so Update skips them.
    /// </summary>
    GameObject _missionMark;
    GameObject _missionTip;
    /// <summary>
    /// Last gold and diamond values drawn, used to skip the redraw and the bounce when a number has
    /// not changed.
    /// </summary>
    int _curGold;
    int _curDiamond;
    bool _updated;
    float _timer;
    /// <summary>
    /// Bounce tuning: _scaleK multiplies each peak scale and _time multiplies each step duration.
    /// </summary>
    float _scaleK = 1.3f;
    float _time = 2f;
    int _size = 18;
    float _duration = 1f;

    void Awake() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateTopRegion", HandleUpdateTopRegionEvent);
    }

    void Start() {
        InitView();
    }

    void Update() {
        if (m_recoverTime != null) {
            // The first frame writes the countdown at once. After that it is rewritten only when a
            // full second has built up, and the timer restarts from 0.
            if (!_updated) {
                m_recoverTime.text = BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextPower();
                _updated = true;
            }
            else {
                _timer += Time.deltaTime;
                if (_timer >= 1f) {
                    _timer = 0f;
                    m_recoverTime.text = BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextPower();
                }
            }
        }

        // Unity's bool test on a GameObject is false before the prefab has loaded and after it is
        // destroyed.
        if (_missionMark)
        {
            // Mark and tip both follow the same MissionMgr check, so they are shown and hidden
            // together.
            if (BaseAllSceneSingleton<MissionMgr>.GetInstance().HasAnyMissionCompleted())
            {
                _missionMark.SetActive(true);
            }
            else
            {
                _missionMark.SetActive(false);
            }
        }

        if (_missionTip)
        {
            if (BaseAllSceneSingleton<MissionMgr>.GetInstance().HasAnyMissionCompleted())
            {
                _missionTip.SetActive(true);
            }
            else
            {
                _missionTip.SetActive(false);
            }
        }
    }

    void InitView() {
        m_recoverTime.fontSize = 20;
        m_diamondNum.fontSize = _size;
        m_goldNum.fontSize = _size;
        if (m_powerNum != null) {
            m_powerNum.text = BaseAllSceneSingleton<PlayerData>.GetInstance().m_power.ToString();
        }
        if (m_goldNum != null) {
            // canChange is true, so the first values drawn also play the bounce.
            SetTfNumFormat(m_goldNum, BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin, true);
            _curGold = BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin;
        }
        if (m_diamondNum) {
            SetTfNumFormat(m_diamondNum, BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond, true);
            _curDiamond = BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond;
        }

        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // Mission markers are not loaded in these end-of-game scenes.
        if (sceneName != "Win" && sceneName != "Lose" && sceneName != "EndBoss" && sceneName != "EndLimite" && sceneName != "EndEndless")
        {
            LoadRequest lr = GameTool.GetLoadRequest("missionMark", "Prefab/com/missionMark");

            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr,
            transform,
            go =>
            {
                _missionMark = go;
            },
            null);

            lr = GameTool.GetLoadRequest("aniTaskTip", "Prefab/com/aniTaskTip");
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr,
            transform,
            go =>
            {
                _missionTip = go;
            },
            null);
        }
    }

    void HandleUpdateTopRegionEvent(object obj) {
        if (m_powerNum != null) {
            // Power is rewritten every time with no animation. Gold and diamonds are redrawn and
            // bounced only when they differ from the last value drawn.
            m_powerNum.text = BaseAllSceneSingleton<PlayerData>.GetInstance().m_power.ToString();
        }

        if (m_goldNum != null) {
            if (_curGold != BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin) {
                SetTfNumFormat(m_goldNum, BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin, true);
                _curGold = BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin;
            }
        }
        if (m_diamondNum != null) {
            if (_curDiamond != BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond) {
                SetTfNumFormat(m_diamondNum, BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond, true);
                _curDiamond = BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond;
            }
        }
    }

    void RefreshView(object data) {
        if (m_powerNum != null) {
            m_powerNum.text = BaseAllSceneSingleton<PlayerData>.GetInstance().m_power.ToString();
        }

        if (m_goldNum != null) {
            if (_curGold != BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin) {
                SetTfNumFormat(m_goldNum, BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin, true);
                _curGold = BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin;
            }
        }
        if (m_diamondNum != null) {
            if (_curDiamond != BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond) {
                SetTfNumFormat(m_diamondNum, BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond, true);
                _curDiamond = BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond;
            }
        }
    }

    void SetTfNumFormat(Text tf, int num, bool canChange = false) {
        // Example: 12345 formats in en-US as $12,345.00. Cutting at the last dot and removing the
        // dollar sign leaves 12,345.
        if (num <= 99999) {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            tf.text = num.ToString("C", culture).Substring(0, num.ToString("C", culture).LastIndexOf('.'))
                .Replace("$", System.String.Empty);
        }
        else {
            // Above 99999, integer division drops the remainder, so 123456 shows as 12 followed by
            // 万.
            int result = num / 10000;
            tf.text = result + "万";
        }

        if (canChange) {
            ChangeAni(tf.transform);
        }
    }


    void ChangeAni(Transform trf) {
        // Starts from scale 1. With _scaleK 1.3 and _time 2, the steps reach 1.456, 1.144, 1.404
        // and then 1, taking 0.28, 0.24, 0.12 and 0.12 seconds, 0.76 seconds in all.
        trf.localScale = Vector3.one;
        //1.12·0.14·0.88·0.12·1.08·0.06·1
        Sequence cs = DOTween.Sequence();
        cs.Append(trf.DOScale(1.12f * _scaleK, 0.14f * _time).SetEase(Ease.InBack));
        cs.Append(trf.DOScale(0.88f * _scaleK, 0.12f * _time).SetEase(Ease.InBack));
        cs.Append(trf.DOScale(1.08f * _scaleK, 0.06f * _time).SetEase(Ease.InBack));
        cs.Append(trf.DOScale(1f, 0.06f * _time).SetEase(Ease.InBack));
        cs.SetAutoKill();
        cs.Play();
    }

    void OnDestroy() {
        // Removes the handler registered in Awake, so the message centre stops calling into this
        // destroyed bar.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateTopRegion", HandleUpdateTopRegionEvent);
    }
}
