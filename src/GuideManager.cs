using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 新手引导管理器
/// Runs the tutorial one step at a time. The current step id is saved; a guide trigger whose id is
/// the current step shows it (mask, hand, description, background) and sets the back and next
/// steps. When the step ends (a background click that ends it, or the "GUIDE_STEP" message) the
/// next step becomes current; a next step of 0 or less ends the guide. The player may skip the
/// whole guide from the cancel panel. IsGuideActive is true only while a step is on screen, so a
/// player between steps, or past the guide, is not held by it.
/// The guide layer is the prefab "Prefab/guide/guide", a screen of its own kept across scenes.
/// </summary>
public class GuideManager : BaseAllSceneSingleton<GuideManager>
{
    /// <summary>
    /// A fresh save starts at this step.
    /// </summary>
    public const int FIRST_STEP = 1;
    /// <summary>
    /// The current step once the guide is finished or skipped; no guide step may use it.
    /// </summary>
    public const int OVER_STEP = 999;

    private const string KEY_CUR_STEP = "guideCurStep";
    private const string KEY_BACK_STEP = "guideBackStep";

    private GameObject _goLayer;
    private Image _imgBg;
    private Transform _trfMask;
    private Transform _trfHand;
    private Text _txDesc;
    private GameObject _goCancelPanel;

    private int _nextStep;
    /// <summary>
    /// A step is on screen.
    /// </summary>
    private bool _isActive;
    /// <summary>
    /// Cleared while a popup (quit box, daily sign-in) covers the guide.
    /// </summary>
    private bool _isVisible = true;
    private bool _showMask;
    private bool _showHand;

    private UnityAction _dgtBgClick;
    private bool _endStepOnClick;

    public override void Awake()
    {
        base.Awake();

        // The layer is a screen of its own, kept across scenes and shown only while it has
        // something to show.
        GameObject go = Instantiate(Resources.Load("Prefab/guide/guide")) as GameObject;
        DontDestroyOnLoad(go);
        _goLayer = go;
        _imgBg = go.transform.Find("bg").GetComponent<Image>();
        _imgBg.GetComponent<Button>().onClick.AddListener(OnClickBg);
        _trfMask = go.transform.Find("mask");
        _trfHand = go.transform.Find("hand");
        _txDesc = go.transform.Find("desc").GetComponent<Text>();
        _goCancelPanel = go.transform.Find("cancelPanel").gameObject;
        go.transform.Find("cancelPanel/btSure").GetComponent<Button>().onClick.AddListener(OnClickBtCancelSure);
        go.transform.Find("cancelPanel/btClose").GetComponent<Button>().onClick.AddListener(OnClickBtCancelClose);
        _goCancelPanel.SetActive(false);
        RefreshView();

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("GUIDE_STEP", HandleGuideStep);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("GUIDE_ENABLE", HandleGuideEnable);
    }

    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("GUIDE_STEP", HandleGuideStep);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("GUIDE_ENABLE", HandleGuideEnable);
    }

    /// <summary>
    /// True once every step is done or the guide was skipped.
    /// </summary>
    public static bool GuideOver
    {
        get { return GetInstance().GetCurStep() >= OVER_STEP; }
    }

    /// <summary>
    /// Shows or hides the guide layer of the step on screen, without ending the step.
    /// </summary>
    public static void SetGuideVisible(bool visible)
    {
        GuideManager guide = GetInstance();
        guide._isVisible = visible;
        guide.RefreshView();
    }

    public bool IsGuideActive()
    {
        return _isActive && !GuideOver;
    }

    #region 步骤
    public int GetCurStep()
    {
        return PlayerPrefs.GetInt(KEY_CUR_STEP, FIRST_STEP);
    }

    public void SetCurStep(int step)
    {
        PlayerPrefs.SetInt(KEY_CUR_STEP, step);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_STEP_UPDATED", step);
    }

    /// <summary>
    /// The step a failed or abandoned battle sends the guide back to.
    /// </summary>
    public int GetBackToStep()
    {
        return PlayerPrefs.GetInt(KEY_BACK_STEP, FIRST_STEP);
    }

    public void SetBackToStep(int step)
    {
        PlayerPrefs.SetInt(KEY_BACK_STEP, step);
    }

    /// <summary>
    /// The step that becomes current when the step on screen ends.
    /// </summary>
    public void SetNextStep(int step)
    {
        _nextStep = step;
    }

    /// <summary>
    /// "GUIDE_STEP": the step has been done.
    /// </summary>
    private void HandleGuideStep(object data)
    {
        _isActive = false;
        RefreshView();
        if (GuideOver)
        {
            return;
        }
        SetCurStep(_nextStep > 0 ? _nextStep : OVER_STEP);
        _nextStep = 0;
    }

    /// <summary>
    /// "GUIDE_ENABLE": the popups that covered the guide are gone.
    /// </summary>
    private void HandleGuideEnable(object data)
    {
        SetGuideVisible(true);
    }
    #endregion

    #region 遮罩、手指、描述
    /// <summary>
    /// Puts the step on screen: the background takes every click, with the dark mask when showMask
    /// is set.
    /// </summary>
    public void EnableMask(bool showMask)
    {
        _isActive = true;
        _showMask = showMask;
        RefreshView();
    }

    /// <summary>
    /// Takes the step off screen: mask and hand go, and the background too unless keepBg is set.
    /// </summary>
    public void DisableMask(bool keepBg)
    {
        _isActive = keepBg;
        _showMask = false;
        _showHand = false;
        RefreshView();
    }

    public void SetMaskPos(Vector3 pos)
    {
        _trfMask.position = pos;
    }

    public void ShowHand(Vector3 pos, bool isShow)
    {
        _trfHand.position = pos;
        _showHand = isShow;
        RefreshView();
    }

    public void SetDesc(string desc)
    {
        _txDesc.text = desc;
    }

    /// <summary>
    /// alpha of the background, 0 (clear) to 1.
    /// </summary>
    public void SetBgAlpha(float alpha)
    {
        Color color = _imgBg.color;
        color.a = alpha;
        _imgBg.color = color;
    }

    private void RefreshView()
    {
        bool show = _isActive && _isVisible;
        _goLayer.SetActive(show || _goCancelPanel.activeSelf);
        _imgBg.gameObject.SetActive(show);
        _txDesc.gameObject.SetActive(show);
        _trfMask.gameObject.SetActive(show && _showMask);
        _trfHand.gameObject.SetActive(show && _showHand);
    }
    #endregion

    #region 点击事件
    /// <summary>
    /// action runs when the background is clicked. With endStepOnClick the click also ends the step
    /// (the event is removed, the step leaves the screen and "GUIDE_STEP" is sent); otherwise the
    /// action's own code ends it later.
    /// </summary>
    public void AddBgClickEvent(UnityAction action, bool endStepOnClick)
    {
        _dgtBgClick += action;
        _endStepOnClick = endStepOnClick;
    }

    public void RemoveClickEvent()
    {
        _dgtBgClick = null;
    }

    public void OnClickBg()
    {
        if (_dgtBgClick == null)
        {
            return;
        }
        UnityAction action = _dgtBgClick;
        if (_endStepOnClick)
        {
            RemoveClickEvent();
            DisableMask(false);
        }
        action();
        if (_endStepOnClick)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_STEP", null);
        }
    }
    #endregion

    #region 跳过引导
    /// <summary>
    /// Asks whether to skip the guide (back key while a step is on screen).
    /// </summary>
    public void OpenCancelPanel()
    {
        _goCancelPanel.SetActive(true);
        RefreshView();
    }

    /// <summary>
    /// Skips the rest of the guide. The step's click action still runs, so a battle frozen by the
    /// step gets its time and controls back.
    /// </summary>
    public void OnClickBtCancelSure()
    {
        _goCancelPanel.SetActive(false);
        UnityAction action = _dgtBgClick;
        RemoveClickEvent();
        DisableMask(false);
        SetCurStep(OVER_STEP);
        if (action != null)
        {
            action();
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_CANCEL", null);
    }

    public void OnClickBtCancelClose()
    {
        _goCancelPanel.SetActive(false);
        RefreshView();
    }
    #endregion
}
