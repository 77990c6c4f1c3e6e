/*
 * Shows one or more newly obtained weapons with a staged animation, then offers a share button
 * with a limited number of shares. WeaponGetPanel reads the weapon list from its panel data and
 * plays a title pop. It then either animates one large icon itself or hands the list to
 * MutilContent, which fills GWGrid cells one at a time and scrolls them left. Both paths end in
 * PlayBtAni, which pulses the share and OK buttons, destroys the transparent top mask held in the
 * static m_mask2, and calls InitAfterAni. Share counts live in PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;



public class GWGrid : MonoBehaviour
{

    public SkeletonAnimation m_spUpAni;
    public StarPos m_starPos;
    public Toggle m_toggle;
    public Transform m_ctIcon;
    public Text m_tfName;
    public WeaponGetPanel _panel;

    SingleWeaponInfo _wInfo;
    Action _dgtAfterShow;

    bool _isClicked;

    void Awake()
    {
        // The stars stay hidden until InitView fills them, so unused cells show no stars.
        m_starPos.gameObject.SetActive(false);
    }

    //初始化信息和图标
    public void InitView(SingleWeaponInfo info, Action dgtAfterShow = null)
    {
        this._wInfo = info;
        this._dgtAfterShow = dgtAfterShow;
        m_tfName.text = _wInfo.m_name;
        m_starPos.gameObject.SetActive(true);
        m_starPos.SetNoStar(_wInfo.m_eStar, 16f, true, true);
        m_starPos.SetStar(_wInfo.m_sStar);

        LoadRequest lr = new LoadRequest(info.m_resId, "Prefab/weapon/" + info.m_resId);
        // WeaponAni receives the loaded icon and tweens it to scale 1; the other callback turns
        // the toggle on and sets the icon to twice its size.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr, m_ctIcon, WeaponAni, (go) =>
        {
            m_toggle.isOn = true;
            go.transform.localScale = Vector3.one * 2f;
        });
    }


    void WeaponAni(GameObject go)
    {
        if (go != null)
        {
            Tweener tw = go.transform.DOScale(1f, 0.2f);
            tw.SetEase(Ease.InOutBack);
            tw.OnComplete(()=>{
                // Killing the tween inside its own completion releases it at once.
                tw.Kill();
                this.m_spUpAni.gameObject.SetActive(true);
                this.m_spUpAni.state.SetAnimation(0, "effect", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp, true));

                // This callback is how MutilContent moves on to the next cell, so each cell starts
                // only after the previous cell's effect has begun.
                if (_dgtAfterShow != null)
                {
                    _dgtAfterShow();
                }
            });
        }
    }

    /// <summary>
    /// The toggle value passed in is not read. On the first, third and later odd calls, the
    /// weapon's name and description are copied into the panel's shared texts; even calls only
    /// reset _isClicked.
    /// </summary>
    public void OnClickSelf(bool inOn)
    {
        if (!_isClicked)
        {
            _panel.m_tfName.text = _wInfo.m_name;
            _panel.m_tfDes.text = _wInfo.m_des;
            _isClicked = true;
        }
        else
        {
            _isClicked = false;
        }
    }
}

public class MutilContent : MonoBehaviour
{

    //保存格子对象
    public List<GWGrid> m_gridList;

    private List<SingleWeaponInfo> _wInfoList;
    private WeaponGetPanel _panel;

    //初始化页面信息
    public void InitView(List<SingleWeaponInfo> list, WeaponGetPanel panel)
    {
        _wInfoList = list;
        _panel = panel;

        //保证遍历格子的索引不超过给的武器个数
        int i = 0;
        // This starts only cell 0, and only when the list is not empty; later cells are started
        // one by one from each cell's completion callback. m_gridList must hold at least as many
        // cells as there are weapons.
        if (i < list.Count)
        {
            InitGrids(i);
        }

    }

    //通过列表的索引来生成格子
    void InitGrids(int index)
    {
         m_gridList[index].InitView(_wInfoList[index], () =>
         {
            //判断是否播放特效结束
             if (index == _wInfoList.Count - 1)
             {
                  // Only the last cell's callback reaches here, so the buttons appear after every
                  // weapon has been shown.
                  _panel.PlayBtAni(WeaponGetPanel.m_mask2);
             }

             // The increment changes the captured index, so the nested tween callbacks below see
             // the next cell's position. With 6 weapons, the new index 1 gives no scroll, 2 and 3
             // shift the content left by 212 each, 4 (Count - 2) moves it to x = -1522, and 5
             // gives no scroll. After the last cell the new index is 6, and the sequence stops.
             index++;

             if (index >= 2 && index <= _wInfoList.Count - 2)
             {
                 Vector3 tempv = this.transform.localPosition;
                 Tweener tw;
                 if (index == _wInfoList.Count - 2)
                 {
                     // The scroll target at Count - 2 is a fixed position, not a relative step.
                     tw = this.transform.DOLocalMoveX(-1522f, 0.2f);
                 }
                 else
                 {
                     tw = this.transform.DOLocalMoveX(tempv.x - 212f, 0.2f);
                 }

                 tw.OnComplete(() =>
                 {
                     InitGrids(index);
                 });
             }
             else
             {
                 Vector3 tempv = this.transform.localPosition;
                 // Tweening to the current x moves nothing and only adds a 0.2 second pause before
                 // the next cell.
                 Tweener tw = this.transform.DOLocalMoveX(tempv.x, 0.2f);
                 tw.OnComplete(() =>
                 {
                     // This bound stops the chain after the last cell.
                     if (index < _wInfoList.Count)
                     {
                         InitGrids(index);
                     }
                 });
             }
         });
    }

}

public class WeaponGetPanel : BasePanel
{

    public SkeletonAnimation m_spUpAni;
    public MyButton m_btShare;
    public MyButton m_btOk;
    public GameObject m_goShareTip;
    public GameObject m_goTitel;

    public ScrollRect m_scrollRect;
    //多个武器展示
    public MutilContent m_mutilContent;

    //单个武器展示
    public GameObject m_ctSingle;
    public StarPos m_starPos;
    public Transform m_ctWeapon;
    public Text m_tfResetTime;
    public Text m_tfResidueNum;
    public Text m_tfName;
    public Text m_tfDes;
    /// <summary>
    /// The field is static, so MutilContent can pass the same mask to PlayBtAni. ShowUI fills it,
    /// and PlayBtAni or OnClickBtSure destroys it.
    /// </summary>
    public static GameObject m_mask2;

    List<SingleWeaponInfo> _infoList;
    bool _isSingle;

    int _curTime;
    int _residue;
    int _limit;

    //UI初始化
    public override void Awake()
    {
        base.Awake();
        // Scrolling stays off until StartEndCallback, set in InitView, enables it.
        this.m_scrollRect.enabled = false;
        this._needMask = true;
        this._dgtBackKey = OnClickBtSure;
        InitListener();
    }

    public override void Update()
    {
        base.Update();

        // While the reset timer runs, the countdown text is refreshed every frame.
        if (BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW)
        {
            m_tfResetTime.text = "下次分享：" + BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForNextResetShareWeapon();
        }

        // The share result arrives as a PlayerData flag. The flag is cleared before handling, so
        // each success is counted once.
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful = false;
            HandleShareSuccessful();
        }
    }

    void InitListener()
    {
        // This registration is paired with the Remove in OnDestroy.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("resetShareForW", HandleUpdateForResetEvent);
    }

    //加入特效UI
    public override void ShowUI()
    {

        base.ShowUI();
        _limit = BaseAllSceneSingleton<PlayerData>.GetInstance().m_sharForWLimit;

        // _data must be a List<SingleWeaponInfo>. A list of exactly one weapon uses the
        // single-icon layout; any other count goes to MutilContent.
        _infoList = _data as List<SingleWeaponInfo>;

        //是否是单个武器展示
        if (_infoList.Count == 1)
        {
            _isSingle = true;
        }

        m_goTitel.SetActive(false);
        //加载底部遮罩
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI("screenMask", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, () =>
        {
            // InitView runs from the screenMask load callback, so every animation starts after the
            // mask exists.
            InitView();
        }, (go) =>
        {
            //获得上层遮罩
            m_mask2 = go;
            Image image = go.GetComponent<Image>();
            // The mask's colour is made fully transparent, so it is invisible.
            image.color = new Color(0, 0, 0, 0);
        });
    }

    //初始化界面
    void InitView()
    {
        // The buttons and share texts stay hidden until PlayBtAni and InitAfterAni reveal them.
        m_btOk.gameObject.SetActive(false);
        m_btShare.gameObject.SetActive(false);
        m_tfResetTime.gameObject.SetActive(false);
        m_tfResidueNum.gameObject.SetActive(false);
        StartEndCallback = () =>
        {
            m_scrollRect.enabled = true;
        };
        //判断是否是单个展示
        if (_isSingle)
        {
            m_ctSingle.SetActive(true);
            m_mutilContent.gameObject.SetActive(false);
            InitViewForSingle();
        }
        else
        {
            m_mutilContent.gameObject.SetActive(true);
            m_ctSingle.SetActive(false);
            InitViewForMutil();
        }
    }
    //播放特效后初始化分享
    void InitAfterAni()
    {
        m_btShare.gameObject.SetActive(true);
        _curTime = BaseAllSceneSingleton<PlayerData>.GetInstance().m_curShareForWTimes;

        if (!BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW)
        {
            // The share button is usable only while no reset countdown is running.
            m_btShare.EnableTouch(true,false);

            //如果超过1次就不在显示感叹号了
            if (_curTime >= 1)
            {
                // The tip mark shows only before the first share in the current cycle.
                m_goShareTip.SetActive(false);
            }
            else
            {
                m_goShareTip.SetActive(true);
            }

            // For example, with a limit of 3 and 1 share already made, this shows 2/3.
            _residue = _limit - _curTime;
            m_tfResidueNum.text = "分享次数：" + _residue.ToString() + "/" + _limit;

            m_tfResidueNum.gameObject.SetActive(true);
            m_tfResetTime.gameObject.SetActive(false);
        }
        else  //倒计时
        {
            m_btShare.EnableTouch(false,false);
            m_goShareTip.SetActive(false);
            m_tfResidueNum.gameObject.SetActive(false);
            m_tfResetTime.gameObject.SetActive(true);
        }

    }

    //初始化单个武器的展示
    void InitViewForSingle()
    {
        SingleWeaponInfo info = _infoList[0];
        m_tfName.text = info.m_name;
        m_tfDes.text = info.m_des;
        m_starPos.SetNoStar(info.m_eStar, 16f, true, true);
        m_starPos.SetStar(info.m_sStar);

        // The weapon icon is loaded only after the title tween completes.
        TitleAni(() =>
        {
            LoadRequest lr = new LoadRequest(info.m_resId, "Prefab/weapon/" + info.m_resId);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr, m_ctWeapon, WeaponAni, (go) =>
            {
                go.transform.localScale = Vector3.one * 2f;
            });
        });

    }
    //初始化多个武器的展示
    void InitViewForMutil()
    {
        TitleAni(() =>
        {
            m_mutilContent.InitView(_infoList,this);
        });
    }

    void TitleAni(System.Action dgtAfterTitleAni = null)
    {
        // The title starts at 1.5 times its size and shrinks to 1 over 0.8 seconds with an
        // overshooting ease.
        this.m_goTitel.transform.localScale = Vector3.one * 1.5f;
        this.m_goTitel.SetActive(true);
        Tweener tw = m_goTitel.transform.DOScale(1f, 0.8f);
        tw.SetEase(Ease.InOutBack);
        tw.OnComplete(()=>{
            if (dgtAfterTitleAni != null)
            {
                dgtAfterTitleAni();
            }
            tw.Kill();
        });
    }

    void WeaponAni(GameObject go)
    {
        if (go != null)
        {
            Tweener tw = go.transform.DOScale(1f, 0.5f);
            tw.SetEase(Ease.InOutBack);
            tw.OnComplete(() =>
            {
                this.m_spUpAni.gameObject.SetActive(true);
                this.m_spUpAni.state.SetAnimation(0, "effect", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp, true));
                // A single weapon ends the same way as the multi-weapon path, by revealing the
                // buttons and removing the top mask.
                PlayBtAni(WeaponGetPanel.m_mask2);

            });
        }
    }

    //分享事件重置回调
    void HandleUpdateForResetEvent(object obj)
    {
        // The stored count and the local count are both zeroed, so the full limit is available
        // again.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_curShareForWTimes = 0;
        _curTime = 0;
        _residue = _limit - _curTime;
        m_tfResidueNum.text = "分享次数：" + _residue + "/" + _limit;
        m_btShare.EnableTouch(true,false);
        m_goShareTip.SetActive(true);

        m_tfResetTime.gameObject.SetActive(false);
        m_tfResidueNum.gameObject.SetActive(true);
    }

    void HandleShareSuccessful()
    {
        try
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_hasShareForW = true;

            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curShareForWTimes++;
            _curTime++;

            // Only the first share of a cycle grants the 5 diamonds. With a limit of 3, the first
            // success gives _curTime 1, the diamonds and a residue of 2.
            if (_curTime == 1)
            {
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond += 5;
            }

            _residue = _limit - _curTime;

            // When the last share is used, the reset timer starts and the panel swaps the count
            // text for the countdown that Update refreshes.
            if (_residue == 0)
            {
                BaseAllSceneSingleton<TimeMgr>.GetInstance().m_starResetShareTimerForW = true;

                m_tfResidueNum.gameObject.SetActive(false);
                m_tfResetTime.gameObject.SetActive(true);
            }
            else
            {
                m_tfResidueNum.text = "分享次数：" + _residue + "/" + _limit;
            }

            // The button is disabled after every success, until the reset message or the next
            // InitAfterAni enables it again.
            m_btShare.EnableTouch (false, false);
            m_goShareTip.SetActive(false);


        }
        catch (Exception)
        {
        }
    }

    //播放按钮动画
    public void PlayBtAni(GameObject mask)
    {
        Sequence s = DOTween.Sequence();
        // Append returns the Sequence itself, so SetEase applies to the whole sequence, not to the
        // single scale tween.
        s.Append(m_btShare.transform.DOScale(1.4f, 0.2f)).SetEase(Ease.OutBack);
        s.Append(m_btShare.transform.DOScale(1f, 0.4f)).SetEase(Ease.OutBack);
        // The OK button appears only after the share button's pulse ends, and its own pulse then
        // removes the mask and sets up the share state.
        s.AppendCallback(() =>
        {
            m_btOk.gameObject.SetActive(true);
            Sequence s1 = DOTween.Sequence();
            s1.Append(m_btOk.transform.DOScale(1.3f, 0.2f)).SetEase(Ease.InOutBack);
            s1.Append(m_btOk.transform.DOScale(1f, 0.4f)).SetEase(Ease.InOutBack);
            s1.AppendCallback(() =>
            {
                Destroy(mask);
                InitAfterAni();
            });
            s1.SetAutoKill(true);
            s1.Play();
        });
        s.SetAutoKill(true);
        s.Play();
    }

    //分享按钮回调
    public void OnClickBtShare()
    {
        //LuckyBoxPanel的可以按钮可以点击字段改为true
        LuckyBoxPanel.m_canClickBt = true;
        // The panel handles a successful share when Update sees m_isShareSuccessful set.
        WeChat.Share();
    }

    //确定按钮回调
    public void OnClickBtSure()
    {
        //LuckyBoxPanel的可以按钮可以点击字段改为true
        LuckyBoxPanel.m_canClickBt = true;
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("weaponGetPanel");
        // The null check covers a close made before the screenMask callback has stored the mask.
        if (m_mask2 != null)
        {
            Destroy (m_mask2);
        }

        Destroy(this.m_goMask);
    }

    //销毁界面
    public override void OnDestroy()
    {
        base.OnDestroy();

        // Removing the handler here stops the resetShareForW message from reaching a destroyed
        // panel.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("resetShareForW", HandleUpdateForResetEvent);
    }
}
