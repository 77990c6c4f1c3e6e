/*
 * Right-side dialogue bar, mirroring the left one with different positions. On show it loads the
 * speaker's head icon, slides in from the right and fades in the text box, starting the countdown
 * when the slide ends. GoOnShow swaps the icon and text in place and starts the countdown at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//**模块名: PlotBoxRight
//**功  能: 剧情对话框
public class PlotRightBar : BasePlotBar
{
    public Transform m_ctRight;

    public override void ShowUI()
    {
        base.ShowUI();
        Dictionary<string, string> dataDic = _data as Dictionary<string, string>;

        // Both keys must be present in the data dictionary, or the indexer throws.
        _iconId = dataDic["iconId"];
        m_tfContent.text = dataDic["content"];

        LoadRequest info = GameTool.GetLoadRequest(_iconId, "Prefab/head/" + _iconId);
        GameTool.ClearParent(m_ctRight);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(info, m_ctRight, MoveBar);

        // The bar starts at (518, 52) with the text box at (126, -104), so each show replays the
        // slide from the same place.
        transform.localPosition = new Vector3(518, 52, 0);
        m_bgTransform.localPosition = new Vector3(126, -104, 0);
        MoveBar();
    }

    private void MoveBar()
    {
        // The bar moves to x = -233 in 0.2 s, then the text box rises to (126, -16) while fading
        // in over 0.3 s.
        transform.DOLocalMoveX(-233, .2f).OnComplete(() =>
        {
            m_bgTransform.DOLocalMove(new Vector3(126, -16), 0.3f).OnComplete(() =>
                {
                    m_canTime = true;
                });
            m_bgCanvasGroup.DOFade(1, 0.3f);
        });
    }

    //滞后上场
    public override void GoOnShow(Dictionary<string, string> dataDic)
    {
        _iconId = dataDic["iconId"];
        m_tfContent.text = dataDic["content"];

        LoadRequest info = GameTool.GetLoadRequest(_iconId, "Prefab/head/" + _iconId);
        GameTool.ClearParent(m_ctRight);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(info, m_ctRight, () => { });
        // No entry animation here, so the countdown starts straight away.
        m_canTime = true;
    }
}
