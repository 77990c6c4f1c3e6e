/*
 * Shows a newly obtained hero as a chain of stages, each started from the completion callback of
 * the one before. ShowUI reads the hero, level and star count from the panel data and may add the
 * hero to the hero-star unlock list. It then plays a title scale tween, a Spine effect and a
 * sound, loads the avatar in InitView, and finally pops in the buttons in PlayBtAni. As a result
 * the level text, stars and both buttons stay hidden until the avatar prefab has loaded. Sharing
 * is finished in Update, which polls a PlayerData flag and pays the share reward once each time
 * the flag is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Spine.Unity;
using System;

public class HeroGetPanel : BasePanel
{
    //------------------------------------------------------
    public MyButton         m_btShare;//分享
    public MyButton         m_btOk;//确认

    public SkeletonAnimation m_spAni;
    public StarPos          m_starPos;
    public Transform        m_ctHero;
    public GameObject       m_goShareTip;
    public GameObject       m_goTitel;
    public GameObject       m_goDes;

    public Text             m_tfName;
    public Text             m_tfLevel;
    public Text             m_skillDes;

    private SingleHeroInfo  _heroInfo;
    private int             _sLevel;
    private int             _sStar;

    /// <summary>
    /// The flag is cleared before HandleShareSuccessful runs, so one successful share is handled on
    /// one frame only.
    /// </summary>
    public override void Update()
    {
        base.Update();
        // 分享成功
        if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_isShareSuccessful = false;
            HandleShareSuccessful();
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // _data must be a Dictionary holding a SingleHeroInfo under "hero" and boxed ints under
        // "sLevel" and "sStar". A missing key throws, and a non-int value fails the unboxing
        // casts.
        Dictionary<string, object> dic = _data as Dictionary<string, object>;
        _heroInfo = dic["hero"] as SingleHeroInfo;
        _sLevel = (int)dic["sLevel"];
        _sStar = (int)dic["sStar"];
        // Runs only while the hero-star unlock hero is still locked and this hero has reached the
        // required star count. Then its id is appended to the "|"-separated m_hero3StarIdList and
        // "unlockHeroByHeroStar" is fired. The IndexOf test stops a second showing from appending
        // or firing again.
        if (!BaseAllSceneSingleton<PlayerData>.GetInstance().IsHeroUnlock(BaseAllSceneSingleton<PlayerData>.GetInstance().m_heroInfoByHeroStar.m_id))
        {
            if (_sStar >= BaseAllSceneSingleton<PlayerData>.GetInstance().m_starNumForUnlockByHeroStar)
            {
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList.IndexOf(_heroInfo.m_id.ToString())==-1)
                {
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_hero3StarIdList += "|" + _heroInfo.m_id;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("unlockHeroByHeroStar", null);
                }
            }
        }
        // The back key acts like the confirm button and closes the panel.
        _dgtBackKey = OnClickBtSure;
        ///////////////////////////
        m_starPos.gameObject.SetActive(false);
        // These stay hidden until the avatar's load callback and PlayBtAni show them.
        m_tfLevel.gameObject.SetActive(false);
        m_btOk.gameObject.SetActive(false);
        m_btShare.gameObject.SetActive(false);

        TitleAni(()=>
            {
                m_spAni.gameObject.SetActive(true);
                // 特效：
                m_spAni.state.SetAnimation(0, "efect", false);

                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.ui_levelUp, true));

                InitView();
            });
    }
    
    private void TitleAni(Action dgtAfterTitleAni = null)
    {
        // The title starts at twice its size and shrinks to normal over one second. The callback
        // runs only when the tween completes, and the tween is then killed without jumping to its
        // end.
        m_goTitel.transform.localScale = Vector3.one * 2f;
        m_goTitel.SetActive(true);
        Tweener tw1 = m_goTitel.transform.DOScale(1f,1f)
            .SetEase(Ease.InOutBack);
        tw1.OnComplete(()=>
            {
                if(dgtAfterTitleAni !=null)
                    dgtAfterTitleAni();
                tw1.Kill(false); 
            }
        );
    }
    private void InitView()
    {
        // Loads "Prefab/avatar/" plus the avatar id into m_ctHero, keyed by the id plus "new".
        // Texts, stars and the breathe animation are set only in the callback, because the
        // Animator is read from the loaded object.
        LoadRequest bgReq = new LoadRequest( _heroInfo.m_avatarId+"new",
                                             "Prefab/avatar/" + _heroInfo.m_avatarId,
                                             null);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(bgReq,m_ctHero, (go) => 
            { 
                m_tfName.text = _heroInfo.m_name;
                m_skillDes.text = _heroInfo.m_des;
                // For example, _sLevel 3 with m_elevel 10 gives "Lv.3/10".
                m_tfLevel.text = "Lv." + _sLevel + "/" + _heroInfo.m_elevel;

                m_starPos.gameObject.SetActive(true);
                m_tfLevel.gameObject.SetActive(true);
                m_goDes.SetActive(true);

                // The star row is built for the hero's m_estar before _sStar is applied on top.
                m_starPos.SetNoStar(_heroInfo.m_estar, 16f, true, true);                             
                m_starPos.SetStar(_sStar);

                Animator ani = go.GetComponent<Animator>();
                ani.Play("breathe");
                //初始化完成开始播放按钮动画
                PlayBtAni();
            }, null
        );
    }

    private void PlayBtAni()
    {
        // The share button pops to 1.4 and back to 1 over 0.6 seconds. Only then does the callback
        // show the OK button and give it its own pop to 1.3, so the two buttons appear one after
        // the other.
        m_btShare.gameObject.SetActive(true);

        //先前边动画
        var seq = DOTween.Sequence();
        seq.Append(m_btShare.transform.DOScale(1.4f, 0.2f))
            .SetEase(Ease.InOutBack);
        seq.Append(m_btShare.transform.DOScale(1f, 0.4f))
            .SetEase(Ease.InOutBack);
        seq.AppendCallback(()=>{
            m_btOk.gameObject.SetActive(true);
            var seq1 = DOTween.Sequence();
            seq1.Append(m_btOk.transform.DOScale(1.3f, 0.2f))
                .SetEase(Ease.InOutBack);
            seq1.Append(m_btOk.transform.DOScale(1f, 0.4f))
                .SetEase(Ease.InOutBack);
            seq1.SetAutoKill(true).Play();
        });
        seq.SetAutoKill(true).Play();
    }

    public void OnClickBtShare()
    {
        WeChat.Share();
    }

    /// <summary>
    /// Closes this panel by its registered name "heroGetPanel" and lets PlayerData scrolling
    /// resume.
    /// </summary>
    public void OnClickBtSure()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("heroGetPanel");
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
    }

    // 分享成功
    private void HandleShareSuccessful()
    {
        // Adds 5 diamonds, then turns off touch on the share button and hides the share tip so the
        // reward is not offered again on this panel. Any exception raised in these steps is caught
        // and ignored.
        try
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond = BaseAllSceneSingleton<PlayerData>.GetInstance().m_diamond + 5;
            m_btShare.EnableTouch(false,false);
            m_goShareTip.SetActive(false);
        }
        catch(Exception)
        {
        }
    }
}
