/*
 * Masked panel for a level point. It keeps the PointData passed in and opens the level info panel
 * with it. On close or revive it broadcasts a message, then removes itself and its mask.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InvitePanel : BasePanel
{
    private PointData _pointData;
    public override void Awake()
    {
        base.Awake();
        _needMask = true;

        // The back key does the same as the close button.
        _dgtBackKey = delegate () { OnClickBtClose(); };
    }

    public override void ShowUI()
    {
        // This only stores the data. `as` leaves _pointData null when _data is not a PointData,
        // and base.ShowUI is not called.
        _pointData = _data as PointData;
    }

    public void OnClickBtStartGame()
    {
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("levelInfoPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, _pointData);
       
    }

    public void OnClickBtClose()
    {
        // Close and revive differ only in the message sent before teardown: ShowRevive here,
        // ShowCountDown for revive.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ShowRevive", null);
        gameObject.SetActive(false);
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("invitePanel");
        GameObject.Destroy(this.m_goMask);
    }

    public void OnClickBtRevive()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ShowCountDown", null);
        gameObject.SetActive(false);
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("invitePanel");
        GameObject.Destroy(this.m_goMask);
    }

    public void Destory()
    {
        // Removes the panel and its mask without hiding it first or sending a message.
        BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("invitePanel");
        GameObject.Destroy(this.m_goMask);
    }
}
