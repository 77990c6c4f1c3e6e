/*
 * Shows a locked chapter's star progress against its unlock requirement as "(current/required)";
 * for example, 12 stars against 20 gives "(12/20)". InitView needs a LevelMap that has already run
 * InitMap, because it reads m_mapData.
 */
using UnityEngine;
using UnityEngine.UI;

    public class MapUnlock : MonoBehaviour
    {
        public Text m_tfStarNum;
        private int _curStar;
        private SingleChapterInfo _chapterInfo;
        private LevelMap _levelMap;

        public void InitView(int curStar, LevelMap level)
        {
            _levelMap = level;
            _curStar = curStar;
            _chapterInfo = level.m_mapData.m_map;
            m_tfStarNum.text = "(" + _curStar + "/" + _chapterInfo.m_unlockStar + ")";
        }

        // 点击打开解锁章节的弹出框
        public void OnClickSelf()
        {
            // Turns off scrolling and opens tipUnlockChapterPanel with this component, from which
            // the panel can read m_curStar and m_chapterInfo.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("tipUnlockChapterPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, this);
        }

        public int m_curStar
        {
            get
            {
                return _curStar;
            }
        }

        public SingleChapterInfo m_chapterInfo
        {
            get
            {
                return _chapterInfo;
            }
        }
    }
