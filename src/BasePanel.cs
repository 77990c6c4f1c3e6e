/*
 * Base for pop-up panels. It plays a scale-in entrance, handles the back and Home keys, can show a
 * screen mask before the panel, and opens the shop or mission panel from shared buttons. Awake
 * shrinks the panel to zero when HasEnterAct is set. Start then caches the transform and
 * AudioSource, moves the panel to the last sibling and calls PlayEnterAct, which grows it back and
 * fires StartEndCallback. PlayOutAct depends on Start having run, because it tweens the cached
 * transform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public abstract class BasePanel : BaseUI
{

    /// <summary>
    /// Used by the SMALL_TO_BIG show, which sets the panel to 0.7 of full size and tweens it to 1
    /// over 0.3 seconds.
    /// </summary>
    protected float _startScale = 0.7f;
    protected float _scaleTime = 0.3f;
    /// <summary>
    /// When true, ShowUI loads the screen mask first and shows this panel only from the mask
    /// request's callback. Subclasses set it in Awake.
    /// </summary>
    protected bool _needMask;
    [HideInInspector]
    public GameObject m_goMask;
    /// <summary>
    /// When set, Awake zeroes the scale and PlayEnterAct animates it back to 1. When clear, the
    /// scale is left as it is.
    /// </summary>
    public bool HasEnterAct;

    private Transform myTransform;
    private AudioSource audioSource;

    public System.Action EndCallback { get; set; }
    public System.Action StartEndCallback { get; set; }
    /// <summary>
    /// _dgtBackKey is the action for the back and Home keys. _dgtAfterLoadMask runs just after the
    /// loaded mask is stored in m_goMask.
    /// </summary>
    protected System.Action _dgtBackKey;
    protected System.Action _dgtAfterLoadMask;

    public override void Awake()
    {
        base.Awake();
        // Zero scale gives the entrance tween in PlayEnterAct its starting point.
        if (HasEnterAct)
        {
            transform.localScale = new Vector3(.0f, .0f, .0f);
        }
    }

    public virtual void Start()
    {
        base.Start();

        // When Main is the scene being loaded, the panel moves to a local z of -1100 and keeps its
        // x and y.
        if (BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene == "Main")
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1100f);
        }

        // These must stay before PlayEnterAct, which plays its sound through audioSource.
        // PlayOutAct later tweens myTransform.
        myTransform = transform;
        audioSource = GetComponent<AudioSource>();
        if (myTransform.parent != null)
        {
            // The last sibling is drawn over the other children of the same parent, so this panel
            // covers the ones opened before it.
            myTransform.SetAsLastSibling();
        }
        PlayEnterAct();
    }

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            // An active, unfinished guide takes the key and opens only its cancel panel, so the
            // panel's own back action is skipped.
            if (!GuideManager.GuideOver && GuideManager.GetInstance().IsGuideActive())
            {
                GuideManager.GetInstance().OpenCancelPanel();
            }
            else if (_dgtBackKey != null)
            {
                //是否为当前Panel
                if (BaseAllSceneSingleton<PanelMgr>.GetInstance().m_curOpenPanel != null && BaseAllSceneSingleton<PanelMgr>.GetInstance().m_curOpenPanel.GetType() == this.GetType())
                {
                    // Runs only when PanelMgr's current panel has exactly this class, so a panel
                    // that is not the current one ignores the key.
                    _dgtBackKey();
                }
            }
        }
    }

    public override void ShowUI()
    {
        // With a mask, base.ShowUI is delayed into one callback of the mask request. The other
        // callback receives the mask object, stores it, then runs _dgtAfterLoadMask.
        if (_needMask)
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI("screenMask",
            BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
            null,
            () =>
            {
                base.ShowUI();
            },
            (go) =>
            {
                m_goMask = go;
                if (_dgtAfterLoadMask != null)
                    _dgtAfterLoadMask();
            });
        }
        else
        {
            base.ShowUI();
        }
    }

    protected override void ShowWay(ShowType type = ShowType.NORMAL)
    {
        switch (type)
        {
            case ShowType.SMALL_TO_BIG:
                // InOutBack overshoots a little at both ends, so the panel dips under 0.7 and
                // passes 1 before settling.
                transform.localScale = Vector3.one * _startScale;
                Tween t1 = transform.DOScale(1f, _scaleTime);
                t1.SetEase(Ease.InOutBack);
                break;
            case ShowType.RIGHT_TO_LEFT:

                break;
        }

    }

    /// <summary>
    /// The three plus buttons open the same shopPanel under the current scene object, differing
    /// only in the ShopType passed.
    /// </summary>
    public virtual void OnClickBtPlusPower()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
        ShopType.SHOP_POWER);
    }

    public virtual void OnClickBtPlusGold()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
        ShopType.SHOP_COIN);
    }

    public virtual void OnClickBtPlusDiamond()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
        ShopType.SHOP_DIAMOND);
    }

    public void OnClickBtMission()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("missionPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, false, false, System.String.Empty);
    }
    public void SoundBtClick()
    {
        SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.btn_Normal);
    }

    public virtual void PlayEnterAct()
    {
        // Activated even without an entrance animation, so a panel that starts hidden becomes
        // visible here.
        gameObject.SetActive(true);

        if (HasEnterAct)
        {
            SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.panel_PopIn);

            gameObject.SetActive(true);
            Sequence s = DOTween.Sequence();
            // Order: grow from the Awake scale to 1 over 0.3 seconds with OutBack, call
            // EnterOverDeal, then wait 0.02 seconds.
            s.Append(transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack));
            s.AppendCallback(EnterOverDeal);
            s.AppendInterval(0.02f);
            s.SetAutoKill();
            s.Play();
        }
    }

    void EnterOverDeal()
    {
        if (StartEndCallback != null)
        {
            StartEndCallback();
        }
    }

    /// <summary>
    /// The shrink to 0.3 over 0.2 seconds and the separate 0.2-second delay before callBack are two
    /// independent tweens. callBack therefore fires at about the time the panel deactivates, but is
    /// not chained to the shrink.
    /// </summary>
    public virtual void PlayOutAct(TweenCallback callBack)
    {
        SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.panel_PopIn);


        Tweener t3 = myTransform.DOScale(0.3f, 0.2f)
            .SetEase(Ease.InSine)
            .OnComplete(() =>
            {
                myTransform.gameObject.SetActive(false);
            });

        Sequence s = DOTween.Sequence();
        s.PrependInterval(0.2f);
        s.AppendCallback(callBack);
        s.SetAutoKill();
        s.Play();

    }

    void OutAct()
    {
        gameObject.SetActive(false);
    }

    void OutActDes()
    {
        gameObject.SetActive(false);
        GameObject.Destroy(this.gameObject);
    }

    void EndDelagate()
    {
        if (EndCallback != null)
        {
            EndCallback();
        }
    }

}
