/*
 * Shows a window of up to four icons from a list of prefab ids, with optional counts, two arrow
 * buttons and an optional staggered reveal. Refresh stores the ids, the path prefix, the scale and
 * the counts. It then either fills the first window at once through ShowIcon, or starts a timer in
 * Update that reveals one slot per delay with a sound and a Spine effect. _showIndex is the first
 * id in the window; the arrows shift it by one and redraw. An id of "0" leaves its slot untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// 用于显示装备(默认4个),该对象只挂显示对象
/// </summary>
public class ShowBar : MonoBehaviour
{
    public List<GameObject> m_btList;
    public Transform[] m_ctList;
    public Text[] m_tfList;
    public List<SkeletonAnimation> m_spList;
    /// <summary>
    /// Holds a copy of the ids from Refresh; it is created in Awake, so Refresh must not run before
    /// Awake.
    /// </summary>
    List<string> _itemIdList;
    /// <summary>
    /// Counts matched to _itemIdList by index; when null, no count labels are written.
    /// </summary>
    List<int> _numList;
    int _showIndex;
    string headStr;

    float _delayTime = 0f;
    float _timer;
    bool _startDelay;
    bool _spReady;
    /// <summary>
    /// _delayCount is the next slot the staggered reveal fills, and _endIndex is how many slots it
    /// fills in total.
    /// </summary>
    int _delayCount;
    int _endIndex;
    float scale = 1f;
    void Awake()
    {
        _itemIdList = new List<string>();
    }
    void Update()
    {
        // Each time the delay passes, one slot is revealed; with delay 0.3 s and four ids, slots
        // appear at about 0.3, 0.6, 0.9 and 1.2 s, then the reveal stops and its counter resets.
        if (_startDelay)
        {
            _timer += Time.unscaledDeltaTime;
            if (_timer >= _delayTime)
            {
                DelayShowIcon();
                _timer = 0;
                _delayCount++;
                if (_delayCount >= _endIndex)
                {
                    _startDelay = false;
                    _delayCount = 0;
                }
            }
        }

    }
    /// <summary>
    /// 刷新下方头像
    /// </summary>
    /// <param name="idList">id列表</param>
    public void Refresh(List<string> idList, string head = "Prefab/material/", float s = 1, List<int> numList = null, bool startDelay = false, float delayTime = 0.3f)
    {
        headStr = head;
        scale = s;
        // Ids replace the earlier list, so a second Refresh on the same bar starts afresh.
        _itemIdList.Clear();
        _itemIdList.AddRange(idList);
        _showIndex = 0;
        _numList = numList;
        if (startDelay)
        {
            int v_endIndex = 0;
            // The reveal covers at most four ids: 6 ids give 4 slots and 3 ids give 3.
            _endIndex = _itemIdList.Count >= 4
                            ? v_endIndex + 4
                            : _itemIdList.Count;
            _startDelay = true;
            _delayTime = delayTime;
            // The arrows are set for the window 0 to _endIndex before any icon appears.
            SetBtVisible(0, _endIndex);
        }
        else
            ShowIcon(0);

    }
    /// <summary>
    /// 点击向左按钮
    /// </summary>
    public void OnClickBtLeft()
    {
        // The window moves forward only while more than four ids remain from _showIndex: with 6
        // ids it goes from 0 to 1 to 2 and then stops, showing ids 2 to 5.
        if (_itemIdList.Count > 4 && _itemIdList.Count - _showIndex > 4)
        {

            _showIndex++;
            ShowIcon(_showIndex);
        }
    }
    /// <summary>
    /// 点击向右按钮
    /// </summary>
    public void OnClickBtRight()
    {
        // The window moves back toward the start and stops at 0.
        if (_showIndex > 0)
        {

            _showIndex--;
            ShowIcon(_showIndex);
        }
    }
    /// <summary>
    /// 显示指定区间的图片
    /// </summary>
    /// <param name="startIndex">开始点</param>
    void ShowIcon(int startIndex)
    {
        // With four or more ids the window runs from startIndex to startIndex+4. With fewer, it
        // covers all ids, and startIndex is 0 because the arrows cannot move.
        int v_endIndex = _itemIdList.Count >= 4
                        ? startIndex + 4
                        : _itemIdList.Count;
        // k is the slot index; it advances for every id, including skipped "0" ids, so each slot
        // keeps its position in the window.
        int k = 0;
        for (int i = startIndex; i < v_endIndex; i++)
        {
            if (_itemIdList[i] != "0")
            {

                //删除之前的子对象
                GameTool.ClearParent(m_ctList[k]);
                if (m_tfList != null && m_tfList.Length != 0)
                    m_tfList[k].text = string.Empty;
                //根据中心点,Icon索引列表,预制路径生成图片
                LoadRequest v_request = GameTool.GetLoadRequest(_itemIdList[i], headStr + _itemIdList[i]);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(v_request, m_ctList[k], null,scale);
                // Labels need both m_tfList and counts; the label shows x and the count at the
                // same index as the id, e.g. x3.
                if (m_tfList != null && _numList != null)
                {
                    m_tfList[k].text = "x" + _numList[i];
                }
            }
            k++;
        }
        SetBtVisible(startIndex, v_endIndex);
    }
    /// <summary>
    /// 显示一个Icon
    /// </summary>
    void DelayShowIcon()
    {
        // When the list is empty, nothing is revealed.
        if (_itemIdList.Count == 0) return;
        // _delayCount serves as both the list index and the slot index, since the reveal always
        // starts at id 0.
        string iconId = _itemIdList[_delayCount];
        ShowSingleIcon(iconId, _delayCount);
    }
    /// <summary>
    /// 显示一个Icon
    /// </summary>
    /// <param name="iconId"></param>
    /// <param name="iconIndex"></param>
    void ShowSingleIcon(string iconId, int iconIndex)
    {
        if (iconId != "0")
        {


            //删除之前的子对象
            GameTool.ClearParent(m_ctList[iconIndex]);
            if (m_tfList != null && m_tfList.Length != 0)
                m_tfList[iconIndex].text = string.Empty;
            //播放动画
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT",new MicData(AudioDefine.ui_levelUp, true));
            m_spList[iconIndex].gameObject.SetActive(true);
            m_spList[iconIndex].state.SetAnimation(0, "effect", false);
            //根据中心点,Icon索引列表,预制路径生成图片
            LoadRequest v_request = GameTool.GetLoadRequest(iconId, headStr + iconId);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(v_request, m_ctList[iconIndex], null,scale);
            if (m_tfList != null && _numList != null)
            {
                m_tfList[iconIndex].text = "x" + _numList[iconIndex];
            }


        }
    }
    /// <summary>
    /// 设置按钮显示
    /// </summary>
    void SetBtVisible(int leftIndex, int rightIndex)
    {
        // m_btList[1] shows when ids exist before the window and m_btList[0] when ids remain after
        // it; for a window of 2 to 6 over 6 ids, only m_btList[1] shows.
        if (leftIndex > 0 && m_btList[0] != null)
        {
            m_btList[1].SetActive(true);
        }
        else
        {
            m_btList[1].SetActive(false);
        }
        if (rightIndex < _itemIdList.Count && m_btList[1] != null)
        {
            m_btList[0].SetActive(true);
        }
        else
            m_btList[0].SetActive(false);
    }
}
