/*
 * Builds one chapter's level map. InitMap binds each PointData, in order, to a child LevelPoint
 * found by a generated name, records it in m_pointList, and dims the points when the chapter is
 * locked. The other members act on that list. ShowPoint toggles the point and line containers, the
 * green-sprite methods mark the current point, and OpenReadyPanelByPointId opens the fight-ready
 * panel behind a door transition. Awake must run before InitMap because it creates the list, and
 * InitMap must run before everything else because the other members read _data. Progress and
 * scroll state are shared through the PlayerData singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

    public class LevelMap : MonoBehaviour
    {
        /// <summary>
        /// Lines are matched to points by position: ShowPoint activates line n when point n's id is
        /// below the player's current point id.
        /// </summary>
        public List<GameObject> m_lineList;
        public GameObject m_ctLine;
        public GameObject m_ctPoint;
        [HideInInspector]
        public float m_showAllY;
        [HideInInspector]
        public List<LevelPoint> m_pointList;
        public Sprite m_passSprite;
        private MapData _data;
        [HideInInspector]
        public bool m_isMapUnlock;
        /// <summary>
        /// Starts true, so a first ShowPoint(true) returns at once; only a change of state does any
        /// work.
        /// </summary>
        private bool _showing = true;
        public Transform m_trfSelf;
        /// <summary>
        /// Brightness applied to the RGB of every point while the chapter is locked; 0.3 gives a
        /// dark grey tint.
        /// </summary>
        private float _cf = 0.3f;

        private void Awake()
        {
            m_trfSelf = transform;
            m_pointList = new List<LevelPoint>();
        }

        public void InitMap(MapData data)
        {
            _data = data;
            int curStar = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbPointLib.GetAllStar();
            // m_isMapUnlock must be set before the loop, because InitPoint copies it into each
            // point.
            if (GameTool.IsChapterUnlock(_data.m_map))
            {
                m_isMapUnlock = true;
            }
            else
            {
                m_isMapUnlock = false;
            }

            LevelPoint lp;
            string pointName;
            for(int i = 0; i < data.m_pointDataList.Count; i++)
            {
                PointData pd = data.m_pointDataList[i];
                // Builds the child name from the index: i = 0 gives "point_101", i = 8 gives
                // "point_109", and i = 9 gives "point_110". The scene must contain a matching
                // child for every PointData entry.
                if (i < 9)
                {
                    pointName = "point_10" + (i +1);
                }
                else
                {
                    pointName = "point_1" + (i  + 1);
                }
                lp = m_ctPoint.transform.FindChild(pointName).GetComponent<LevelPoint>();
                lp.InitPoint(pd,this);
                m_pointList.Add(lp);
                // Each newly bound point moves to the front of the sibling order, so earlier
                // points end up drawn above later ones.
                lp.transform.SetAsFirstSibling();
                if(!m_isMapUnlock)
                {
                    // Only a locked map dims its points here; on an unlocked map the points keep
                    // their existing colour.
                    lp.RefreshView(_cf,m_isMapUnlock);
                }
            }
        }

        public void SetPointLine()
        {
            // 当前准备打的某一点的等级
            int curMap = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelMap");
            // 当前准备打得某一点的index
            int curPoint = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curLevelPoint");
        }

        public void ShowPoint(bool isShow)
        {
            // Repeated calls with the same value do nothing, so lines and animations are not
            // replayed.
            if (_showing == isShow) return;
            _showing = isShow;
            m_ctPoint.SetActive(isShow);
            m_ctLine.SetActive(isShow);
            int lineIndex = 0;
            foreach (LevelPoint lp in m_pointList)
            {
                if (isShow)
                {
                    if (lineIndex < m_lineList.Count && lp.m_data.m_id < BaseAllSceneSingleton<PlayerData>.GetInstance().m_curPointId)
                    {
                        m_lineList[lineIndex].SetActive(true);
                    }
                    lineIndex++;
                }
                // The pop animation runs for every point even when hiding.
                lp.PlayAni();
            }
        }

        /// <summary>
        /// Gives the pass sprite to the first point whose id matches, then stops searching.
        /// </summary>
        public void SetCurGreenSprite(int pointId)
        {
            foreach(LevelPoint lp in m_pointList)
            {
                if(lp.m_data.m_id == pointId)
                {
                    lp.SetCurGreenSprite(m_passSprite);
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the chapter as unlocked, resets the "bg" child to white, gives the pass sprite to
        /// every matching point, and restores full brightness (1) on all points.
        /// </summary>
        public void SetCurGreenSpriteForUnlock(int pointId)
        {
            m_isMapUnlock = true;
            Image bg = m_trfSelf.FindChild("bg").GetComponent<Image>();
            bg.color = new Color(1,1,1);
            foreach (LevelPoint lp in m_pointList)
            {
                if (lp.m_data.m_id == pointId)
                {
                    lp.SetCurGreenSprite(m_passSprite);
                }
                lp.RefreshView(1,m_isMapUnlock);
            }
            // 解锁第一章的132-1
            string pointName = "point_101";
            // "point_101" is the child that InitMap binds to the first PointData. If the current
            // point's configured level name, parsed as an int, equals this child's level name, the
            // first point is rebound and its button is enabled.
            LevelPoint lp132 = m_ctPoint.transform.FindChild(pointName).GetComponent<LevelPoint>();
            int lvNameId = int.Parse(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libLevelInfo.GetInfoByID(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curPointId).m_levelName);
            int lvNameId2 = lp132.m_data.m_levelName;
            if (lvNameId == lvNameId2)
            {
                PointData pd = _data.m_pointDataList[0];
                lp132.InitPoint(pd, this);
                lp132.SetButtonUnlock(true);
            }
        }
        /// <summary>
        /// Reads _data, so it throws until InitMap has run.
        /// </summary>
        public string m_id
        {
            get
            {
                return _data.m_id.ToString();
            }
        }
        public int m_index
        {
            get
            {
                return _data.m_index;
            }
        }
        public SingleChapterInfo m_chapterInfo
        {
        get
        {
            return _data.m_map;
        }
    }

    /// <summary>
    /// Finds the point by its string name and uses the loop position to index
    /// _data.m_pointDataList; this works because InitMap adds points in the same order as that
    /// list. When no name matches, nothing happens.
    /// </summary>
    public void OpenReadyPanelByPointId(string levelName)
    {
        PointData curPd = null;
        int index = 0;
        foreach (LevelPoint pointData in m_pointList)
        {
            if(pointData.m_data.m_name == levelName)
            {
                curPd = _data.m_pointDataList[index];
                BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName = int.Parse(curPd.m_name);
                useRangeType useType;
                // Fog and Transparent take priority over Boss. For example, Fog|Boss resolves to
                // fogLevel, and Boss alone resolves to bossLevel.
                if ((curPd.m_type & LevelSpecial.Fog) == LevelSpecial.Fog && (curPd.m_type & LevelSpecial.Transparent) == LevelSpecial.Transparent)
                {
                    useType = useRangeType.fogAndBox;
                }
                else if ((curPd.m_type & LevelSpecial.Fog) == LevelSpecial.Fog)
                {
                    useType = useRangeType.fogLevel;
                }
                else if ((curPd.m_type & LevelSpecial.Transparent) == LevelSpecial.Transparent)
                {
                    useType = useRangeType.boxLevel;
                }
                else if ((curPd.m_type & LevelSpecial.Boss) == LevelSpecial.Boss)
                {
                    useType = useRangeType.bossLevel;
                }
                else
                {
                    useType = useRangeType.level;
                }

                Dictionary<string, object> dicData = new Dictionary<string, object>();
                // The tool store list is attached to the point data before the panel receives it.
                curPd.m_toolStoreList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useType);
                dicData.Add("pointData", curPd);
                // The ready panel opens only in the door's "close" callback, which captures
                // dicData.
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", delegate ()
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("fightReadyPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData, null, true, true);
                });

                break;
            }
            index++;
        }
    }

    // 点击刷新滑动时间
    public void OnClickForScroll()
    {
        // Re-enables mouse-driven scrolling through the shared PlayerData flag.
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScrollByMouse = true;
    }

    public MapData m_mapData
    {
        get
        {
            return _data;
        }
    }

    // 获取当前第几关的前一个关卡
    public LevelPoint GetPrePointByCurPoint(int levelName)
    {
        // Matches on level name minus one, for example 12 finds the point named 11. It returns
        // null when no such point exists, such as for the first level.
        LevelPoint pt  = null;
        foreach (LevelPoint lp in m_pointList)
        {
            if(lp.m_data.m_levelName == levelName - 1)
            {
                pt = lp;
                break;
            }
        }
        return pt;

    }
    public void OnClickDownMouseTrigger()
    {
        // Sets the trigger flag on the SelectLevel scene's map control.
        BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_mapControl.m_triggerOn = true;
    }

}
