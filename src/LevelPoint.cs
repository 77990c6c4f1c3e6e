/*
 * Drives one level node on the map. It shows the node's name and stars, loads overlay icons for
 * the fog, chest and boss flags, dims them while the chapter is locked, and on click opens a
 * detail panel chosen by the point's type. LevelMap calls InitPoint first and then RefreshView or
 * SetCurGreenSprite. InitPoint must follow Awake, because Awake finds _tfNum. SetCurGreenSprite
 * places the target sign, either snapping it onto this icon or animating it from the previous
 * point through DoMoveSign. The choice depends on the shared PlayerData flags m_canMoveLevelSign,
 * m_canAutoMoveMap and m_openInfoForLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

    public class LevelPoint : MonoBehaviour
    {

        /// <summary>
        /// SetStar indexes entries 0 and 1 directly, so at least two entries are needed for two
        /// stars; three stars turns on every entry.
        /// </summary>
        public List<GameObject> m_starList;
        private Text _tfNum;
        public Image m_icon;
        public Image m_friendHead;
		public Button m_button;
        private PointData _data;
        private PlotData _ploatData;
        private int _residuePlotCount;
        private int _rightPlotIndex;
        private int _leftPlotIndex = 1;
        private bool _isShowRightPlot = true;
        private LevelSign _sign;
        private LevelMap _map;
        public Transform m_trfSelf;
        /// <summary>
        /// Brightness last set by RefreshView. The icon-load callbacks read it at the moment they
        /// run.
        /// </summary>
        private float _cf;
        private bool _isMapUnlock;
        // icon的Img
        private Image _ptImg;
        /// <summary>
        /// The overlay images below stay null unless their icon loads while the map is locked,
        /// which is why RefreshView checks each one for null.
        /// </summary>
        private Image _fogImg;
        private Image _boxImg;
        private Image _bossImg;
        private Image _bossHead;
        /// <summary>
        /// Set true once DoMoveSign starts moving the sign. SetCurGreenSprite reads it to choose
        /// where the sign starts, and then clears it.
        /// </summary>
        private bool _hasMoved;

        private void Awake()
        {
            m_trfSelf = transform;
            foreach (GameObject go in m_starList)
            {
                go.SetActive(false);
            }
            _tfNum = m_trfSelf.FindChild("tfNum").GetComponent<Text>();
            // Fixes the number label at 64 by 32 units.
            _tfNum.GetComponent<RectTransform>().sizeDelta = new Vector2(64, 32);
            // The click listener is added once, here.
            m_button.onClick.AddListener(OnClickPoint);
        }

        private void Start()
        {
            // 将icon移到最上边
            m_icon.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Copies the map's locked state, so the map must set m_isMapUnlock first. RefreshView uses
        /// _ptImg, so RefreshView must not run before this method.
        /// </summary>
        public void InitPoint(PointData data, LevelMap map)
        {
            _data = data;
            _map = map;
            _tfNum.text = _data.m_name;

            _ptImg = GetComponent<Image>();
            _isMapUnlock = map.m_isMapUnlock;

            SetIcon();
        }

        public void RefreshView(float cf, bool isMapUnlock)
        {
            _cf = cf;
            _isMapUnlock = isMapUnlock;
            // For example, cf = 0.3 tints the images dark grey, while cf = 1 gives white and shows
            // the sprites' own colours; alpha stays at 1.
            Color color = new Color(cf, cf, cf);
            _ptImg.color = color;
            if (_bossImg != null)
            {
                _bossImg.color = color;
            }
            if (_boxImg != null)
            {
                _boxImg.color = color;
            }
            if (_fogImg != null)
            {
                _fogImg.color = color;
            }
            if(_bossHead != null)
            {
                _bossHead.color = color;
            }
        }
        // 显示几颗星
        public void SetStar(int num)
        {
            // Any value other than 1, 2 or 3 changes nothing, and stars are only switched on here,
            // never off.
            switch (num)
            {
                case 1:
                    m_starList[0].SetActive(true);
                    break;
                case 2:
                    m_starList[0].SetActive(true);
                    m_starList[1].SetActive(true);
                    break;
                case 3:
                    foreach (GameObject go in m_starList)
                    {
                        go.SetActive(true);
                    }
                    break;
            }
        }
        // 是否能点击点(按钮是否锁住)
        public void SetButtonUnlock(bool isLock)
        {
            // true makes the button clickable and shows the number label; false does the reverse.
            if (isLock)
            {
                m_button.interactable = true;
                _tfNum.gameObject.SetActive(true);
            }
            else
            {
                m_button.interactable = false;
                _tfNum.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each flag is checked on its own, so a point with both Fog and Boss loads both overlays
        /// under m_icon. The loaded images are kept only when the map is locked at callback time,
        /// so that they can be dimmed later.
        /// </summary>
        public void SetIcon()
        {
            if ((_data.m_type & LevelSpecial.Fog) == LevelSpecial.Fog)
            {
                // 注意！！动态加载使用path而不是prefab的name!!!!!!!!!!!!
                string namePrefix = "Prefab/com/fog01";

                LoadRequest data = new LoadRequest("fog01", namePrefix, null);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(data, m_icon.transform, delegate (UnityEngine.GameObject go)
                {
                    if (!_isMapUnlock)
                    {
                        _fogImg = go.GetComponent<Image>();
                        _fogImg.color = new Color(_cf, _cf, _cf);
                    }
                });

            }
            if ((_data.m_type & LevelSpecial.Transparent) == LevelSpecial.Transparent)
            {
                string namePrefix = "Prefab/com/chest01";

                LoadRequest data = new LoadRequest("chest01", namePrefix, null);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(data, m_icon.transform, delegate (UnityEngine.GameObject go)
                {
                    if (!_isMapUnlock)
                    {
                        _boxImg = go.GetComponent<Image>();
                        _boxImg.color = new Color(_cf, _cf, _cf);
                    }
                });
            }
            if ((_data.m_type & LevelSpecial.Boss) == LevelSpecial.Boss)
            {
                string namePrefix = "Prefab/com/bossHead01";

                LoadRequest data = new LoadRequest("bossHead01", namePrefix, null);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(data, m_icon.transform, delegate (UnityEngine.GameObject go)
                {
                    if (!_isMapUnlock)
                    {
                        _bossImg = go.GetComponent<Image>();
                        _bossImg.color = new Color(_cf, _cf, _cf);
                        // The boss prefab must have a child named "Image".
                        _bossHead = go.transform.Find("Image").GetComponent<Image>();
                        _bossHead.color = new Color(_cf, _cf, _cf);
                    }
                });
            }
        }
        public void OnClickPoint()
        {
            // Pops the node up to 1.1 scale over 0.3 s, then back to 1 over 0.2 s.
            Tween t = transform.DOScale(1.1f, 0.3f).OnComplete(() =>
            {
                transform.DOScale(1f, 0.2f);
            });
            t.SetLoops(1);
            // m_name must hold a numeric string, or int.Parse throws.
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName = int.Parse(_data.m_name);
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            useRangeType useType;
            // Uses the same priority as LevelMap.OpenReadyPanelByPointId, so Transparent|Boss
            // resolves to boxLevel.
            if ((_data.m_type & LevelSpecial.Fog) == LevelSpecial.Fog && (_data.m_type & LevelSpecial.Transparent) == LevelSpecial.Transparent)
            {
                useType = useRangeType.fogAndBox;
            }
            else if ((_data.m_type & LevelSpecial.Fog) == LevelSpecial.Fog)
            {
                useType = useRangeType.fogLevel;
            }
            else if ((_data.m_type & LevelSpecial.Transparent) == LevelSpecial.Transparent)
            {
                useType = useRangeType.boxLevel;
            }
            else if ((_data.m_type & LevelSpecial.Boss) == LevelSpecial.Boss)
            {
                useType = useRangeType.bossLevel;
            }
            else
            {
                useType = useRangeType.level;
            }

            _data.m_toolStoreList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolStoreInfo.GetInfoListByUseRange(useType);
            Dictionary<string, object> dicData = new Dictionary<string, object>();
            dicData.Add("pointData", _data);

            // Any m_restrict other than -1 routes to levelHeroPanel, even when the point is also a
            // boss.
            if (_data.m_restrict != -1)
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("levelHeroPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData);
            }
            else if ((_data.m_type & LevelSpecial.Boss) == LevelSpecial.Boss)
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("levelBossPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData);
            }
            else
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPanel("levelNormalPanel", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, dicData);
            }     

        }

        /// <summary>
        /// Applies the pass sprite, enables the button, and then chooses where a new sign appears.
        /// When a sign move is allowed and the map is not auto-moving, a sign that has not yet
        /// moved starts on the previous point's icon so it can travel here; in that branch a
        /// previous point must exist.
        /// </summary>
        public void SetCurGreenSprite(Sprite sp)
        {
            m_button.GetComponent<Image>().sprite = sp;
            m_button.interactable = true;
            Transform iconTsf;
            LevelPoint prePoint = null;
            if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign && !BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap)
            {
                if(_hasMoved)
                {
                    // After a completed move, clears the shared flag so that later calls place the
                    // sign directly on this icon.
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign = false;
                    _hasMoved = false;
                    iconTsf = m_icon.transform;
                }
                else
                {
                    prePoint = _map.GetPrePointByCurPoint(_data.m_levelName);
                    iconTsf = prePoint.m_icon.transform;
                }
                
            }
            else
            {
                iconTsf = m_icon.transform;
            }
            LoadRequest data = new LoadRequest("tarSign01", "Prefab/com/tarSign01", null);
            // The sign is loaded once and kept in _sign; later calls reuse it.
            if (_sign == null)
            {
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(data, iconTsf, delegate (UnityEngine.GameObject go)
                {
                    _sign = go.GetComponent<LevelSign>();
                    if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign && !BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap && !BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForLevel)
                    {
                        // worldPositionStays is true, so the sign keeps its spawn position over
                        // the previous icon before moving.
                        go.transform.SetParent(m_icon.transform, true);
                        DoMoveSign();
                    }
                    else
                    {
                        _sign.transform.localScale = Vector3.one;
                        // Otherwise the sign snaps 38 units above the icon's centre. Passing false
                        // keeps these local values after reparenting.
                        _sign.transform.localPosition = new Vector3(0, 38, 0);
                        go.transform.SetParent(m_icon.transform, false);
                    }

                });

            }
            else
            {
                if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign && !BaseAllSceneSingleton<PlayerData>.GetInstance().m_canAutoMoveMap && !BaseAllSceneSingleton<PlayerData>.GetInstance().m_openInfoForLevel)
                {
                    _sign.transform.SetParent(m_icon.transform, true);
                    DoMoveSign();
                }
                else
                {
                    _sign.transform.localScale = Vector3.one;
                    _sign.transform.localPosition = new Vector3(0, 38, 0);
                    _sign.transform.SetParent(m_icon.transform, false);
                }

            }
        }

        /// <summary>
        /// Raises m_startMoveLevelSign, disables scrolling, and shows a screenMask whose image is
        /// made fully transparent. It then moves the sign over 2 s to the world position of local
        /// (0, 38, 0) on this icon, the same spot the snap path uses.
        /// </summary>
        private void DoMoveSign()
        {

            BaseAllSceneSingleton<PlayerData>.GetInstance().m_startMoveLevelSign = true;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowUI("screenMask", BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, null, null, delegate (GameObject mask)
                {
                    Image image = mask.GetComponent<Image>();
                    image.color = new Color(0, 0, 0, 0);
                    _hasMoved = true;
                Vector3 worldTsf = m_icon.transform.TransformPoint(new Vector3(0, 38, 0));
                    _sign.StartMove(worldTsf, delegate ()
                {
                    // On arrival, clears both sign flags. If the mask still exists, it re-enables
                    // scrolling and destroys the mask.
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_startMoveLevelSign = false;
                    BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign = false;
                        if (mask != null)
                        {
                            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;
                            Destroy(mask);
                        }

                    }, 2f);

                });



        }
        public void PlayAni()
        {
            // Pops the node in from scale 0 to 1 over 0.2 s, and skips this while a sign move is
            // pending.
            if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canMoveLevelSign)
            {
                m_trfSelf.localScale = Vector3.zero;
                m_trfSelf.DOScale(1f, 0.2f);
            }
        }

        public PointData m_data
        {
            get
            {
                return _data;
            }
        }

        public void ClearSign()
        {
            // Destroys the sign's object if one was created.
            if(_sign != null)
            {
                Destroy(_sign.gameObject);
            }
           
        }
    }
