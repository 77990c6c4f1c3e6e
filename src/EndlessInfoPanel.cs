/*
 * Info panel for endless mode: it fills its tool list shortly after it is created, starts an
 * endless battle on request, or closes itself along with its mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessInfoPanel : BasePanel {
    public EndlessContent m_barContent;
    public Text m_tfMaxScore;

    private float _timer;
    private float _delayTime = 0.1f;

    private bool _canGo = true;

    public override void Awake() {
        base.Awake();
        _canGo = true;
        _needMask = true;

        _dgtBackKey = () => {
            OnClickBtBack();
        };
    }

    public override void Update() {
        base.Update();

        // The list is built only once, after more than 0.1 s of unscaled time, so it still happens
        // while timeScale is zero; clearing _canGo stops it from being rebuilt.
        if (_canGo) {
            _timer += Time.unscaledDeltaTime;
            if (_timer > _delayTime) {
                _timer = 0;
                _canGo = false;
                InitView();
            }
        }
    }

    void InitView() {
        m_barContent.InitView(PlayerData.GetInstance().m_toolInfoList);
    }

    public void OnClickBtGameStart() {
        // The battle model is set inside the door-close callback, just before the "test" scene
        // loads, so it changes only once the door has closed.
        UIMgr.GetInstance().ShowDoor(SceneMgr.GetInstance().m_goCurScene.transform.parent, "close", () => {
            PlayerData.GetInstance().m_curBattleModel = BattleModel.BATTLE_ENDLESS;
            SceneMgr.GetInstance().LoadScene("test", true);
        });
    }

    public void OnClickBtBack() {
        // The mask is destroyed separately because this panel asked for one through _needMask.
        UIMgr.GetInstance().DestroyPanel("endlessModelInfoPanel");
        Destroy(m_goMask);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        // Scrolling is turned back on whenever the panel is destroyed, not only through back.
        PlayerData.GetInstance().m_canScroll = true;
    }
}
