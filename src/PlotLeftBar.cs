/*
 * Left-side dialogue bar. On show it reads the speaker's icon id and line from the panel data,
 * loads the head icon, then slides in and fades the text box. Only when the slide ends does the
 * base countdown start. GoOnShow swaps the icon and text in place and starts the countdown at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//**模块名: PlotBoxLeft
//**功  能: 剧情对话框
public class PlotLeftBar : BasePlotBar
{
    public Transform m_ctLeft;

    public override void ShowUI()
    {
        base.ShowUI();
        Dictionary<string, string> dataDic = _data as Dictionary<string, string>;

        // Both keys must be present in the data dictionary, or the indexer throws.
        _iconId = dataDic["iconId"];
        m_tfContent.text = dataDic["content"];

        LoadRequest info = GameTool.GetLoadRequest(_iconId, "Prefab/head/" + _iconId);
        // Earlier icons are cleared first so only the current speaker's head stays under the
        // holder.
        GameTool.ClearParent(m_ctLeft);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(info, m_ctLeft, MoveBar);

        // The bar is reset to its start position off to the side before each entry, so repeated
        // shows replay the same slide.
        transform.localPosition = new Vector3(-762, 305, 0);
        m_bgTransform.localPosition = new Vector3(126, 104, 0);
        // MoveBar runs here directly and is also handed to ShowPreIcon as its callback.
        MoveBar();
    }

    private void MoveBar()
    {
        // The bar moves to x = -18 in 0.2 s, then the text box drops to (126, -16) while fading in
        // over 0.3 s.
        transform.DOLocalMoveX(-18, .2f).OnComplete(() =>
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
        GameTool.ClearParent(m_ctLeft);
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(info, m_ctLeft, () => { });
        // No entry animation here, so the countdown starts straight away.
        m_canTime = true;
    }
}
