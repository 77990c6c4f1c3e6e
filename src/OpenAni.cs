/*
 * Plays an opening sequence made of pages. OpenAni shows each OnePage in turn, and each page plays
 * its DOTween clips one after another. When a page's last clip finishes, the page's Update timer
 * waits m_durationForPage seconds and then calls back into the OpenAni singleton. OpenAni then
 * hides that page and shows the next one, and after the final page it loads the GameStart scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class OnePage : MonoBehaviour
{
    public List<DOTweenAnimation> m_doTweenList;

    public float m_speed = 10;
    public float m_durationForPage = 1;
    public float m_durationForClip = 0.5f;

    int _curIndex;
    int _aniIndex;
    float _pageTimer;
    bool _startPageTimer;

    // Update is called once per frame
    void Update()
    {
        if (_startPageTimer)
        {
            _pageTimer += Time.deltaTime;

            if (_pageTimer>= m_durationForPage)
            {
                // The timer and the flag are cleared before the call back, so this page does not
                // advance the sequence a second time.
                _pageTimer = 0;
                _startPageTimer = false;
                BaseSingleSceneSingleton<OpenAni>.GetInstance().PlayAni();
            }
        }
    }

    public void SetData()
    {
        foreach (DOTweenAnimation DoTA in m_doTweenList)
        {
            // InitView runs this for every page before any page plays, so all clips share this
            // length.
            DoTA.duration = m_durationForClip;
        }
    }

    public void PlayAni()
    {
        if (_aniIndex<m_doTweenList.Count)
        {
            _curIndex = _aniIndex;
            m_doTweenList[_aniIndex].DOPlayForward();
            // The completion handler chains the clips: HandleCompleteAni increments _aniIndex and
            // calls PlayAni for the next clip until the list runs out.
            m_doTweenList[_aniIndex].onComplete.AddListener(HandleCompleteAni);
        }
    }

    void HandleCompleteAni()
    {
        _aniIndex++;

        if (_aniIndex>=m_doTweenList.Count)
        {
            _startPageTimer = true;
            return;
        }
        PlayAni();
    }

    public void AddSpeed()
    {
    }
}

public class OpenAni : BaseScene<OpenAni>
{
    public List<OnePage> m_pageList;

    int _curIndex;
    int _pageIndex;

    public override void Start()
    {
        base.Start();
        InitView();
    }

    void InitView()
    {
        foreach (OnePage onePage in m_pageList)
        {
            onePage.SetData();
        }
        PlayAni();
    }

    public void PlayAni()
    {
        int lastIndex = this._pageIndex - 1;
        // The upper bound keeps the last page visible. With 3 pages, the call made after page 2
        // finishes has lastIndex 2, and 2 < 2 fails, so that page stays on while GameStart loads.
        if (lastIndex >= 0 && lastIndex < m_pageList.Count - 1)
        {
            m_pageList[lastIndex].gameObject.SetActive(false);
        }

        if (_pageIndex < m_pageList.Count)
        {
            _curIndex = _pageIndex;
            m_pageList[_pageIndex].gameObject.SetActive(true);
            m_pageList[_pageIndex].PlayAni();
            // After this, _pageIndex points past the page just shown, and the next call subtracts
            // one from it to find the page to hide.
            _pageIndex++;
            return;
        }

        BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("GameStart",false);

    }

    public void AddSpeed()
    {
        GameLog.Glog<OpenAni>(this,"11111111111111111111");
        m_pageList[_curIndex].AddSpeed();
    }
}
