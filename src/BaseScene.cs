/*
 * Generic base for scene root objects. On Awake it registers itself in SceneMgr as the current
 * scene, which is the parent every panel opened here and in BasePanel uses, so that must happen
 * before any panel is shown. The back-key check is the counterpart of BasePanel's: the scene
 * reacts only when PanelMgr reports no open panel. An active guide takes priority over both.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public abstract class BaseScene<T> : BaseSingleSceneSingleton<T> where T : Component
{
    private AudioSource audioSource;
    protected System.Action _dgtBackKey;

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            if (!GuideManager.GuideOver && GuideManager.GetInstance().IsGuideActive())
            {
                GuideManager.GetInstance().OpenCancelPanel();
            }
            else if (_dgtBackKey != null && BaseAllSceneSingleton<PanelMgr>.GetInstance().m_curOpenPanel == null)
            {
                // Because the check needs no open panel, the scene's back action never fires
                // underneath a panel.
                _dgtBackKey();
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        audioSource = GetComponent<AudioSource>();
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene = this.gameObject;
    }

    public void OnClickBtPlusPower()
    {
        // Scrolling is switched off first. The door call runs on the scene's parent, and shopPanel
        // is opened from its callback.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
        delegate()
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
            BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
            ShopType.SHOP_POWER);
        }
        , 0f);
    }

    public void OnClickBtPlusGold()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
        delegate()
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
            BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
            ShopType.SHOP_COIN);
        }
        , 0f);
    }

    public void OnClickBtPlusDiamond()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close",
        delegate()
        {
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("shopPanel",
            BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform,
            ShopType.SHOP_DIAMOND );
        }
        , 0f);
    }

    public void OnClickBtMission()
    {
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        // Unlike the shop buttons, this opens the mission panel directly, without the door call.
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("missionPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform);
    }

    public void SoundBtClick()
    {
        SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.btn_Normal);
    }
}
