using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面板管理器
/// Keeps the open panels in the order they were opened; the last one is the current panel. A new
/// panel opens over the current one, which is destroyed, hidden or left visible as the caller asks.
/// Closing the current panel brings back the one beneath it. A scene change disposes them all.
/// </summary>
public class PanelMgr : BaseAllSceneSingleton<PanelMgr>
{
    private List<BasePanel> _panelList;

    public override void Awake()
    {
        base.Awake();
        _panelList = new List<BasePanel>();
    }

    /// <summary>
    /// The panel on top, or null when no panel is open. The back key acts on it first.
    /// </summary>
    public BasePanel m_curOpenPanel
    {
        get
        {
            RemoveDestroyedPanel();
            if (_panelList.Count == 0)
            {
                return null;
            }
            return _panelList[_panelList.Count - 1];
        }
    }

    /// <summary>
    /// True when another panel is still open beneath the current one.
    /// </summary>
    public bool m_havePrePanel
    {
        get
        {
            RemoveDestroyedPanel();
            return _panelList.Count > 1;
        }
    }

    /// <summary>
    /// Makes panel the current one and shows it with data. A panel just instantiated shows itself
    /// on its Start (BaseUI.Start calls ShowUI), so here it only gets its data; a panel shown before
    /// is shown again at once. The previous current panel is destroyed when destroyPrePanel is set,
    /// otherwise hidden when hidePrePanel is set, otherwise left visible beneath. Showing the
    /// current panel again only refreshes it.
    /// </summary>
    public void ShowPanel(BasePanel panel, object data, Action dgtAfterShow, bool destroyPrePanel, bool hidePrePanel)
    {
        BasePanel prePanel = m_curOpenPanel;
        // A panel still in the list or hidden earlier has already run Start.
        bool hasShowed = _panelList.Contains(panel) || !panel.gameObject.activeSelf;
        _panelList.Remove(panel);

        if (prePanel != null && prePanel != panel)
        {
            if (destroyPrePanel)
            {
                _panelList.Remove(prePanel);
                DestroyPanelObj(prePanel);
            }
            else if (hidePrePanel)
            {
                HidePanelObj(prePanel);
            }
        }

        _panelList.Add(panel);
        panel.SetData(data, dgtAfterShow);
        if (hasShowed)
        {
            // ShowUI makes a new mask for a panel that needs one, so the old one goes first.
            if (panel.m_goMask != null)
            {
                Destroy(panel.m_goMask);
            }
            panel.ShowUI();
        }
    }

    /// <summary>
    /// Destroys the current panel and brings back the one beneath. The panel's own close code
    /// destroys its mask.
    /// </summary>
    public void DestroyPanel()
    {
        BasePanel curPanel = m_curOpenPanel;
        if (curPanel == null)
        {
            return;
        }
        _panelList.RemoveAt(_panelList.Count - 1);
        curPanel.DestroyUI();
        ShowCurPanelAgain();
    }

    /// <summary>
    /// Hides the current panel, keeping it for a later ShowPanel, and brings back the one beneath.
    /// </summary>
    public void HidePanel()
    {
        BasePanel curPanel = m_curOpenPanel;
        if (curPanel == null)
        {
            return;
        }
        _panelList.RemoveAt(_panelList.Count - 1);
        HidePanelObj(curPanel);
        ShowCurPanelAgain();
    }

    /// <summary>
    /// Called on every scene change: destroys every open panel with its mask and forgets them.
    /// </summary>
    public void Dispose()
    {
        foreach (BasePanel panel in _panelList)
        {
            if (panel != null)
            {
                DestroyPanelObj(panel);
            }
        }
        _panelList.Clear();
    }

    /// <summary>
    /// The panel now on top comes back as it was left, with its mask, if it had been hidden.
    /// </summary>
    private void ShowCurPanelAgain()
    {
        BasePanel curPanel = m_curOpenPanel;
        if (curPanel == null || curPanel.gameObject.activeSelf)
        {
            return;
        }
        if (curPanel.m_goMask != null)
        {
            curPanel.m_goMask.SetActive(true);
        }
        curPanel.gameObject.SetActive(true);
        curPanel.m_isShowed = true;
    }

    private void HidePanelObj(BasePanel panel)
    {
        if (panel.m_goMask != null)
        {
            panel.m_goMask.SetActive(false);
        }
        panel.HideUI();
    }

    private void DestroyPanelObj(BasePanel panel)
    {
        if (panel.m_goMask != null)
        {
            Destroy(panel.m_goMask);
        }
        panel.DestroyUI();
    }

    /// <summary>
    /// A panel destroyed by other means (or with its scene) reads as null and is dropped.
    /// </summary>
    private void RemoveDestroyedPanel()
    {
        _panelList.RemoveAll(p => p == null);
    }
}
