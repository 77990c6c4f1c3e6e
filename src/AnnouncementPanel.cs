/*
 * Modal panel that shows today's date as its title and the SDK's broadcast text as its body, with
 * a hold-to-scroll arrow. Holding the arrow sets a rolling flag, and while it is set Update moves
 * the content up 10 units per frame up to a limit. Page scrolling is turned off while the panel is
 * shown. It is turned back on when the panel is destroyed, which also refreshes Main's unlock tips
 * and raises "GUIDE_ENABLE".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnnouncementPanel : BasePanel
{
    public Text m_txTitle;
    public RectTransform m_range;
    public Transform m_content;
    public Text m_txContent;
    public GameObject m_btArrow;
    public Animator m_aniArrow;

    private bool _isRolling;

    public override void Awake()
    {
        base.Awake();

        _needMask = true;
        _dgtBackKey = this.OnClickBtClose;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        InitView();

        _isRolling = false;
        m_aniArrow.SetBool("isPressed", _isRolling);

        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
    }

    private void InitView()
    {
        DateTime tempTime = DateTime.Today;
        m_txTitle.text = tempTime.Year + "年" + tempTime.Month + "月" + tempTime.Day + "日" + " 游戏公告";
        m_txContent.text = SDKManager.GetSDKManager().BroadText;

       
    }

    public override void Update()
    {
        base.Update();
        float height = m_content.GetComponent<RectTransform>().rect.height;

        // The arrow is shown only when the content is taller than the visible range.
        m_aniArrow.gameObject.SetActive(height > m_range.rect.height);

        if (!_isRolling)
            return;

        // Scrolling stops once y passes the content height minus half the parent's height. Content
        // 1200 tall in a 400-tall parent stops after y exceeds 1000.
        float rollHeight = m_content.GetComponent<RectTransform>().rect.height - m_content.parent.GetComponent<RectTransform>().rect.height/2;
        if (m_content.localPosition.y > rollHeight)
            return;
        // Fixed step per frame, so the scroll speed follows the frame rate.
        m_content.localPosition += new Vector3(0, 10);
    }

    public void OnClickDown()
    {
        _isRolling = true;
        m_aniArrow.SetBool("isPressed",_isRolling);
    }

    public void OnClickUp()
    {
        _isRolling = false;
        m_aniArrow.SetBool("isPressed",_isRolling);
    }

    public void OnClickBtClose()
    {
        // Plays the exit animation, then the callback destroys the panel and its mask.
        this.PlayOutAct(OnDestroyCallBack);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
        BaseSingleSceneSingleton<Main>.GetInstance().SetFunUnlockAndTip();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_ENABLE", null);
    }

    private void OnDestroyCallBack()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("announcementPanel");
        Destroy(m_goMask);
    }
}
