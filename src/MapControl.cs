/*
 * Drives the vertical, carousel-style scrolling of chapter maps on the level-select screen.
 * SelectLevel's m_mapList has five slots, and each slot has a rest pose made of a Y position, a
 * scale and a grey level; slot 1 holds the focused map. Update turns mouse drags into per-frame
 * _deltaY steps, and HandMove or AutoMove picks a direction. InitFactor computes per-slot rates
 * once per transition, and MoveToUp or MoveToDown applies them after CheckUpLimit or
 * CheckDownLimit tests whether the focused map has reached the far end. When a transition
 * completes, every map snaps to its neighbouring slot's pose, LoadMap requests a new map, and the
 * points, title, stars and sky are refreshed for the new focus.
 */
#define LOG

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class MapControl : MonoBehaviour {
    //lock蒙十0.3f
    private const float _lockColor = 0.3f;

    public MapUnlock m_mapUnlock;

    /// <summary>
    /// Read through the SelectLevel singleton on every access. Slots may hold null where no map
    /// exists beyond either end.
    /// </summary>
    private List<LevelMap> m_mapList
    {
        get
        {
            return BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_mapList;
        }
    }

    /// <summary>
    /// The sky image currently shown, and the one fading in during a crossfade. The tween's
    /// completion callback moves _nextSky into _cuyrSky.
    /// </summary>
    private Image _cuyrSky;
    private Image _nextSky;
    private Tween _skyTween;

    //start（y,rate,color）index:0-4
    private List<float> _startYlist;
    private List<float> _startSlist;
    private List<float> _startClist;

    /// <summary>
    /// Focused (show-all) Y for each map, indexed by LevelMap.m_index rather than by slot, so map
    /// indices must stay within 0 to 11.
    /// </summary>
    private List<float> _ShowAllYList;

    /// <summary>
    /// Per-slot rates that InitFactor rebuilds per transition; one unit of _deltaY changes a slot's
    /// Y, scale and grey by these amounts.
    /// </summary>
    private List<float> _speedFactorList;
    private List<float> _scaleFactorList;
    private List<float> _colorFactorList;

    /// <summary>
    /// Per-frame scroll step: previous mouse Y minus current mouse Y, or ±AUTO_SPEED during
    /// auto-move. Negative runs MoveToUp and positive runs MoveToDown.
    /// </summary>
    private float _deltaY;
    private float _lastTouchY;
    private float _curTouchY;
    /// <summary>
    /// Total absolute drag distance since the press. It separates taps (10 or less) from drags and
    /// decides whether auto-move finishes or reverts.
    /// </summary>
    private float _moveDis;
    /// <summary>
    /// Last non-zero drag step; its sign tells the auto-move which way the drag was heading.
    /// </summary>
    private float _saveLastDeltaY;

    private int _curSkyIndex;

    /// <summary>
    /// True when the next move must recompute the factors. Limit snaps and ResetData set it again,
    /// so a reversal mid-transition keeps the old factors.
    /// </summary>
    private bool _canInitFactor = true;
    /// <summary>
    /// Cleared when a hand drag hits a limit, so the drag stops until the mouse is released.
    /// </summary>
    private bool _canMove = true;
    /// <summary>
    /// False once the mouse is released after a real drag, which hands control to the auto-move
    /// branch in Update.
    /// </summary>
    private bool _canHandMove = true;
    /// <summary>
    /// Lets a sky crossfade start only once per auto transition; it is set back to true after each
    /// completed transition.
    /// </summary>
    private bool _canSwitchSky = true;

    private bool _isInHandMoving;
    private bool _isAutoMoving;

    /// <summary>
    /// Auto-move step per frame. It is reset to 60 on each press and overridden by
    /// AutoMoveAfterWin.
    /// </summary>
    private float AUTO_SPEED = 60f;

    private int _curTotalStar;

    /// <summary>
    /// Gates all dragging in Update. RefreshCurMap clears it, so something outside must set
    /// m_triggerOn again before the next drag.
    /// </summary>
    private bool _triggerOn;
    public bool m_triggerOn
    {
        set
        {
            _triggerOn = value;
        }
    }

    private static Dictionary<string, int> om;
    private static Dictionary<string, int> oo;

    /// <summary>
    /// True when the factors were built for a downward transition (slot 0 rate 0) while the current
    /// move is upward, i.e. the user is reversing. It is only meaningful after InitFactor has
    /// filled the list.
    /// </summary>
    bool isUpInDonw
    {
        get
        {
            return _speedFactorList[0] == 0;
        }
    }

    /// <summary>
    /// Mirror of isUpInDonw: the factors were built for upward (slot 4 rate 0) while the move is
    /// downward.
    /// </summary>
    bool isDownInUp
    {
        get
        {
            return _speedFactorList[4] == 0;
        }
    }

    /// <summary>
    /// Rest poses per slot, 0 to 4. For example, slot 2 rests at Y 1100, scale 0.7, grey 0.4.
    /// </summary>
    void Start()
    {
        _startYlist = new List<float>() { 0, 1058f, 1100f, 1213f, 943f };
        _startSlist = new List<float>() { 1.2f, 1f, 0.7f, 0.6f, 0.5f };
        _startClist = new List<float>() { 1f, 1f, 0.4f, 0.2f, 0.1f };

        _ShowAllYList = new List<float>() { 1058f, 908f, 1058f, 1052f, 1096f, 998f, 1010f, 1096f, 946f, 1096f, 1010f, 1096f };

        _speedFactorList = new List<float>();
        _scaleFactorList = new List<float>();
        _colorFactorList = new List<float>();

    }

    /// <summary>
    /// Runs the drag state machine every frame: a press starts a hand drag, movement past 10 px
    /// moves the maps, and a release either cancels (tap) or switches to auto-move until a limit
    /// check snaps the maps.
    /// </summary>
    void Update()
    {
        if (!PlayerData.GetInstance().m_canScroll)
        {
            #region 碰撞,飞机移动时地图不能滚动逻辑
            // When scrolling is disabled mid-drag, every map snaps back to its rest pose; slot 1
            // goes to its show-all Y. Both signs of the saved step do the same.
            if (_saveLastDeltaY > 0)
            {
                for (int i = 0; i < m_mapList.Count; i++)
                {
                    LevelMap map = m_mapList[i];
                    if (map != null)
                    {
                        if (i == 1)
                        {
                            SetLimit(map, map.m_showAllY, _startSlist[1], _startClist[1]);
                        }
                        else
                        {
                            SetLimit(map, _startYlist[i], _startSlist[i], _startClist[i]);
                        }
                    }
                }
                ShowPointSpecial();
                SetMapUnlockVisible(true);
            }
            else if (_saveLastDeltaY < 0)
            {
                for (int i = 0; i < m_mapList.Count; i++)
                {
                    LevelMap map = m_mapList[i];
                    if (map != null)
                    {
                        if (i == 1)
                        {
                            SetLimit(map, map.m_showAllY, _startSlist[1], _startClist[1]);
                        }
                        else
                        {
                            SetLimit(map, _startYlist[i], _startSlist[i], _startClist[i]);
                        }
                    }
                }
                ShowPointSpecial();
                SetMapUnlockVisible(true);
            }
            // All drag state is cleared. Note that _canHandMove and _canInitFactor are left as
            // they were.
            _isInHandMoving = false;
            _isAutoMoving = false;
            _deltaY = 0;
            _lastTouchY = 0;
            _curTouchY = 0;
            _moveDis = 0;
            _saveLastDeltaY = 0;
            #endregion
            return;
        }
    
        // Mouse input stands in for touch here; more than one touch ignores presses and releases.
        if (_triggerOn && _canMove)
        {
            #region 手触拖动逻辑
            // A new press is ignored while an auto-move is running, so it cannot interrupt the
            // snap.
            if (InputMgr.GetInstance().TouchCount <= 1 && Input.GetMouseButtonDown(0) && !_isAutoMoving)
            {
                #region 输入 
                AUTO_SPEED = 60f;
                if (InputMgr.GetInstance().TouchCount <= 1)
                {
                    _lastTouchY = Input.mousePosition.y;
                }
                _isInHandMoving = true;
                #endregion
            }
            if (InputMgr.GetInstance().TouchCount <= 1 && Input.GetMouseButtonUp(0))
            {
                #region 退出
                // A release within 10 px of total movement counts as a tap: the maps never moved
                // (HandMove needs more than 10), so only the state is cleared.
                if (_moveDis <= 10)
                {
                    _moveDis = 0;
                    _canHandMove = true;
                    _isAutoMoving = false;
                    _deltaY = 0f;
                    _isInHandMoving = false;
                    _moveDis = 0;
                }
                else
                {
                    // A real drag ended, so auto-move takes over on the following frames.
                    _isInHandMoving = false;
                    if (_moveDis != 0f)
                    {
                        _canHandMove = false;
                    }
                }
                #endregion
            }

            if (_isInHandMoving)
            {
                if (InputMgr.GetInstance().TouchCount <= 1)
                {
                    _curTouchY = Input.mousePosition.y;
                }
                // Positive when the mouse moved down the screen, because Unity's mouse Y grows
                // upward.
                _deltaY = _lastTouchY - _curTouchY;
                _lastTouchY = _curTouchY;

                if (_deltaY != 0)
                {
                    _saveLastDeltaY = _deltaY;
                }
            }

            // The first 10 px of a drag only accumulate distance, so small jitters of a tap do not
            // move the maps.
            if (_canHandMove && _deltaY != 0)
            {
                _moveDis += Mathf.Abs(_deltaY);
                if (_moveDis > 10)
                {
                    HandMove();
                }
            }
            else if (!_canHandMove)
            {
                // The last drag was negative (upward). Past 40 px it continues upward at
                // AUTO_SPEED, otherwise it reverses with a positive step to return to rest. The
                // thresholds are 40 this way and 25 the other way.
                if (_saveLastDeltaY < 0)
                {
                    if (_moveDis > 40)
                    {
                        _deltaY = -AUTO_SPEED;
                    }
                    else
                    {
                        _deltaY = AUTO_SPEED;
                    }
                    AutoMove();
                }
                else
                {
                    // The last drag was positive or zero. Past 25 px it continues downward,
                    // otherwise it steps back upward. For example, a 30 px downward flick
                    // completes, while a 30 px upward one reverts.
                    if (_moveDis > 25)
                    {
                        _deltaY = AUTO_SPEED;
                    }
                    else
                    {
                        _deltaY = -AUTO_SPEED;
                    }
                    AutoMove();
                }
            }
            #endregion
        }
        
        // A release anywhere re-enables movement after a hand drag was stopped by a limit.
        if (InputMgr.GetInstance().TouchCount <= 1 && Input.GetMouseButtonUp(0))
        {
            _canMove = true;
        }
    }

    //在返回选关界面时进行自动滚动(win_show_normal是选关)
    public void AutoMoveAfterWin(int deltaY)
    {
        PlayerData.GetInstance().m_canAutoMoveMap = false;//修bug：win界面返回选关后，可以自动移动返回，如果此时，若玩家快速点击屏幕，则会出现移动异常
        PlayerData.GetInstance().m_canMoveLevelSign = false;//修bug：win界面返回选关后的自动移动过程中可以选关，并影响滚动
        // Forcing the auto branch with _moveDis 50 exceeds both the 25 and 40 thresholds, so
        // Update continues in the sign of AUTO_SPEED. With _deltaY at 0, the downward branch is
        // taken and the step equals the argument. Update only acts while _triggerOn and _canMove
        // are set.
        _canHandMove = false;
        _saveLastDeltaY = _deltaY;
        _moveDis = 50;
        AUTO_SPEED = deltaY;
    }

    /// <summary>
    /// Places every loaded map at its slot's rest pose, focuses slot 1 and shows the sky for that
    /// map. Slot 1 must be non-null.
    /// </summary>
    public void InitMaps()
    {
        _curTotalStar = DataMgr.GetInstance().m_dbPointLib.GetAllStar();

        for (int i = 0; i < m_mapList.Count; i++)
        {
            LevelMap map = m_mapList[i];
            if (map != null)
            {
                // The focused slot is placed at its own show-all Y instead of _startYlist[1].
                if (i == 1)
                {
                    DoInitMap(map, _ShowAllYList[map.m_index], _startSlist[i], _startClist[i], _ShowAllYList[map.m_index]);
                }
                else
                {
                    DoInitMap(map, _startYlist[i], _startSlist[i], _startClist[i], _ShowAllYList[map.m_index]);
                }
            }
        }
        // This also clears _triggerOn.
        RefreshCurMap(1);
        m_mapList[1].ShowPoint(true);

        // LocalSky maps the map id to a sky index; that sky is the only one activated here.
        _curSkyIndex = LocalSky(m_mapList[1].m_id);
        _cuyrSky = BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_goSkyList[_curSkyIndex].GetComponent<Image>();
        _cuyrSky.gameObject.SetActive(true);
        SetMapUnlockVisible(true);
    }

    /// <summary>
    /// Computes per-unit rates so that one full transition moves each slot exactly to its
    /// neighbour's rest pose. The lead slot moves 1:1 over showAll1 minus slot 0's Y, and slower
    /// slots move proportionally. For example, with showAll1 1058 and showAll2 908, speed0 is (1100
    /// - 908) / 1058 ≈ 0.18, so slot 1 reaches Y 1100 just as slot 0 travels 1058 to its focus.
    /// </summary>
    private void InitFactor(float showAll1, float showAll2, bool isUp)
    {
        //用相对初始show-0的y坐标作标志，虽然绝对标志会简单，但是把针对屏幕的东西放在内部处理更有封装性，做到不受屏幕的变化影响
        float btw_show0_showAll =  showAll1 - _startYlist[0];
        float targetY = 1f;
        //for y
        float speed0 = targetY / btw_show0_showAll  * (_startYlist[2] - showAll2);
        float speed1 = targetY / btw_show0_showAll * (_startYlist[3] - _startYlist[2]);
        float speed2 = targetY / btw_show0_showAll * (_startYlist[4] - _startYlist[3]);

        _speedFactorList.Clear();
        // Moving up, slot i moves toward slot i+1 and slot 4 stays still. Moving down, every list
        // is shifted by one so slot i moves toward slot i-1 and slot 0 stays still.
        if (isUp)
        {
            _speedFactorList.Add(targetY);
            _speedFactorList.Add(speed0);
            _speedFactorList.Add(speed1);
            _speedFactorList.Add(speed2);
            _speedFactorList.Add(0);
        }
        else
        {
            _speedFactorList.Add(0);
            _speedFactorList.Add(targetY);
            _speedFactorList.Add(speed0);
            _speedFactorList.Add(speed1);
            _speedFactorList.Add(speed2);
        }

        //for scale
        float startUp = targetY / btw_show0_showAll * 0.2f;
        float startLock = targetY / btw_show0_showAll * _lockColor;
        float lock2 = targetY / btw_show0_showAll * 0.1f;
        float lock3 = targetY / btw_show0_showAll * 0.1f;

        _scaleFactorList.Clear();
        if (isUp)
        {
            _scaleFactorList.Add(startUp);
            _scaleFactorList.Add(startLock);
            _scaleFactorList.Add(lock2);
            _scaleFactorList.Add(lock3);
            _scaleFactorList.Add(0);
        }
        else
        {
            _scaleFactorList.Add(0);
            _scaleFactorList.Add(startUp);
            _scaleFactorList.Add(startLock);
            _scaleFactorList.Add(lock2);
            _scaleFactorList.Add(lock3);
        }

        //for color
        float up0 = 0;
        float up1 = targetY / btw_show0_showAll * (_startClist[1] - _startClist[2]);
        float up2 = targetY / btw_show0_showAll * (_startClist[2] - _startClist[3]);
        float up3 = targetY / btw_show0_showAll * (_startClist[3] - _startClist[4]);

        _colorFactorList.Clear();
        if (isUp)
        {
            _colorFactorList.Add(up0);
            _colorFactorList.Add(up1);
            _colorFactorList.Add(up2);
            _colorFactorList.Add(up3);
            _colorFactorList.Add(0);
        }
        else
        {
            _colorFactorList.Add(0);
            _colorFactorList.Add(up0);
            _colorFactorList.Add(up1);
            _colorFactorList.Add(up2);
            _colorFactorList.Add(up3);
        }
    }

    /// <summary>
    /// Sets a map's pose absolutely, stores its show-all Y and hides its level points. Locked maps
    /// always get the _lockColor grey regardless of slot.
    /// </summary>
    private void DoInitMap(LevelMap map, float startY, float startS, float startC, float showAllY)
    {
        Transform trf = map.m_trfSelf;
        trf.localScale = Vector3.one * startS;
        trf.localPosition = new Vector3(trf.localPosition.x, startY);

        Image img = map.m_trfSelf.FindChild("bg").GetComponent<Image>();
        if (map.m_isMapUnlock)
        {
            img.color = new Color(startC, startC, startC);
        }
        else
        {
            img.color = new Color(_lockColor, _lockColor, _lockColor);
        }
        
        map.m_showAllY = showAllY;

        map.ShowPoint(false);
    }

    /// <summary>
    /// Handles one frame of finger drag. At either end of the chain (no map in slot 0 or slot 2) it
    /// stops once the focused map is at its show-all Y. Otherwise it hides the unlock panel and all
    /// points, finishes any sky fade, and moves the maps.
    /// </summary>
    private void HandMove()
    {
        if (_deltaY < 0)
        {
            if (m_mapList[0] == null)
            {
                if (m_mapList[1].m_trfSelf.localPosition.y >= m_mapList[1].m_showAllY)
                {
                    ResetData();
                    return;
                }
            }
            SetMapUnlockVisible(false);
            ShowSkyImmediately();
            // Factors are fixed at the start of a transition and reused until a limit snap, so
            // reversing direction mid-way runs with the old factors, which the limit checks
            // detect.
            if (_canInitFactor)
            {
                InitFactor(m_mapList[0].m_showAllY, m_mapList[1].m_showAllY, true);
                _canInitFactor = false;
            }
            ShowNormalPoint(true, false);

            MoveToUp();
        }
        else
        {
            if (m_mapList[2] == null)
            {
                if (m_mapList[1].m_trfSelf.localPosition.y <= m_mapList[1].m_showAllY)
                {
                    ResetData();
                    return;
                }
            }
            SetMapUnlockVisible(false);
            ShowSkyImmediately();
            if (_canInitFactor)
            {
                InitFactor(m_mapList[1].m_showAllY, m_mapList[2].m_showAllY, false);
                _canInitFactor = false;
            }
            ShowNormalPoint(false, false);
            MoveToDown();
        }
    }

    /// <summary>
    /// Clears all drag and auto state and allows the factors to be recomputed; HandMove uses it
    /// when a drag pushes past an end of the chain.
    /// </summary>
    private void ResetData()
    {
        _isInHandMoving = false;
        _deltaY = 0;
        _lastTouchY = 0;
        _curTouchY = 0;
        _moveDis = 0;
        _saveLastDeltaY = 0;
        _canInitFactor = true;
        _canMove = true;
        _isAutoMoving = false;
    }

    /// <summary>
    /// The limit check runs first. If it snaps the maps it zeroes _deltaY, so the loop below then
    /// applies zero change.
    /// </summary>
    private void MoveToUp()
    {
        CheckUpLimit();
        for (int i = 0; i < m_mapList.Count; i++)
        {
            if (m_mapList[i] != null)
            {
                if (i != 4)
                {
                    DoHandMove(m_mapList[i], _deltaY * _speedFactorList[i], _deltaY * _scaleFactorList[i], _deltaY * _colorFactorList[i]);
                }
                else if (i == 4)
                {
                    // Slot 4 is only moved while above its rest Y, which matters when reversing
                    // with downward factors where its rate is non-zero.
                    if (m_mapList[i].m_trfSelf.localPosition.y > _startYlist[4])
                    {
                        DoHandMove(m_mapList[i], _deltaY * _speedFactorList[i], _deltaY * _scaleFactorList[i], _deltaY * _colorFactorList[i]);
                    }
                }
            }
        }
    }

    private void MoveToDown()
    {
        CheckDownLimit();
        for (int i = 0; i < m_mapList.Count; i++)
        {
            if (m_mapList[i] != null)
            {
                if (i != 0)
                {
                    DoHandMove(m_mapList[i], _deltaY * _speedFactorList[i], _deltaY * _scaleFactorList[i], _deltaY * _colorFactorList[i]);
                }
                else if (i == 0)
                {
                    // Slot 0 is only moved while above its rest Y of 0, the mirror of the slot 4
                    // guard in MoveToUp.
                    if (m_mapList[i].m_trfSelf.localPosition.y > _startYlist[0])
                    {
                        DoHandMove(m_mapList[i], _deltaY * _speedFactorList[i], _deltaY * _scaleFactorList[i], _deltaY * _colorFactorList[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies one relative step: the scale and grey are added to, and Y is decreased by deltaY, so
    /// a negative step raises the map. Locked maps keep their grey.
    /// </summary>
    private void DoHandMove(LevelMap map, float deltaY, float deltaS, float deltaC)
    {
        Transform trf = map.m_trfSelf;
        trf.localScale += Vector3.one * deltaS;
        trf.localPosition = new Vector3(trf.localPosition.x, trf.localPosition.y - deltaY);

        Image img = map.m_trfSelf.FindChild("bg").GetComponent<Image>();
        if (map.m_isMapUnlock)
        {
            img.color = new Color(img.color.r + deltaC, img.color.g + deltaC, img.color.b + deltaC);
        }
    }

    /// <summary>
    /// Tests the predicted next Y of slot 1 against the limit so that the snap happens before
    /// overshooting. On a reversal, reaching the show-all Y returns everything to rest. On a
    /// forward move, passing Y 1100 completes the shift: each map takes the next slot's pose, slot
    /// 0 becomes the focus and a map is requested for the top.
    /// </summary>
    private void CheckUpLimit()
    {
        if (isUpInDonw)
        {
            if (m_mapList[1].m_trfSelf.localPosition.y - _deltaY * _speedFactorList[1] > m_mapList[1].m_showAllY)
            {//第二个图标的位置到达顶端时，此时最上最下的图标的数据不是理想数据，需重置
                for (int i = 0; i < m_mapList.Count; i++)
                {
                    LevelMap map = m_mapList[i];
                    if (map != null)
                    {
                        if (i == 1)
                        {
                            SetLimit(map, map.m_showAllY, _startSlist[1], _startClist[1]);
                        }
                        else
                        {
                            SetLimit(map, _startYlist[i], _startSlist[i], _startClist[i]);
                        }
                    }
                }
                // A hand drag that hits a limit is frozen (_canMove false) until release; an
                // auto-move is not frozen.
                if (_isAutoMoving)
                {
                    _canMove = true;
                }
                else
                {
                    _canMove = false;
                }
                _canHandMove = true;
                _isAutoMoving = false;
                _deltaY = 0;
                _canInitFactor = true;
                _isInHandMoving = false;
                _moveDis = 0;
                ShowPointSpecial();
                SetMapUnlockVisible(true);
            }
        }
        else
        {
            // During auto-move, once slot 1 rises above 958 (1058 - 100), the sky starts
            // crossfading toward slot 0's map, once per transition.
            if (_isAutoMoving)
            {
                if (m_mapList[1].m_trfSelf.localPosition.y > _startYlist[1] - 100 && _canSwitchSky)
                {
                    if (m_mapList[0] != null)
                    {
                        ShowSkyNormal(m_mapList[0].m_id, true);
                        _canSwitchSky = false;
                    }
                }
            }

            // Completion when slot 1 would pass Y 1100, the rest Y of slot 2.
            if (m_mapList[1].m_trfSelf.localPosition.y - _deltaY * _speedFactorList[1] > _startYlist[2])
            {//从1到0的过渡，因为是常量相乘——>startY1.Y - deltaY*speedFactorList[1] != startY2,所以需调整，复杂点可设计数学系数，统一化变量作数学计算，麻烦
                for (int i = 0; i < m_mapList.Count; i++)
                {
                    LevelMap map = m_mapList[i];
                    if (map != null)
                    {
                        if (i == 4)//虽然速度因子是0，但在index=4的for循环中还是要赋给位置，所以跳过第一个循环
                        {
                            continue;
                        }
                        // The map in slot 0 becomes the focus: it takes its show-all Y with slot
                        // 1's scale and grey. Slot 4 is skipped.
                        if (i == 0)
                        {
                            SetLimit(map, map.m_showAllY, _startSlist[i + 1], _startClist[i + 1]);
                        }
                        else
                        {
                            SetLimit(map, _startYlist[i + 1], _startSlist[i + 1], _startClist[i + 1]);
                        }
                    }
                }
                if (_isAutoMoving)
                {
                    _canMove = true;
                }
                else
                {
                    _canMove = false;
                }
                _canHandMove = true;
                _isAutoMoving = false;
                _deltaY = 0;
                _canInitFactor = true;
                _isInHandMoving = false;
                _moveDis = 0;
                ShowNormalPoint(true, true);
                _canSwitchSky = true;
                // Requests the map before slot 0's map, or index -1 when slot 0 is empty.
                if (m_mapList[0] == null)
                {
                    LoadMap(-1, true);
                }
                else
                {
                    LoadMap(m_mapList[0].m_index - 1, true);
                }
                SetMapUnlockVisible(true);
            }
        }
    }

    /// <summary>
    /// Mirror of CheckUpLimit for downward moves: on a reversal it snaps back at the show-all Y,
    /// and on a forward move slot 1 falling below Y 0 completes the shift, making slot 2's map the
    /// focus and requesting a map for the bottom.
    /// </summary>
    private void CheckDownLimit()
    {
        if (isDownInUp)
        {
            if (m_mapList[1].m_trfSelf.localPosition.y - _deltaY * _speedFactorList[1] < m_mapList[1].m_showAllY)
            {
                for (int i = 0; i < m_mapList.Count; i++)
                {
                    LevelMap map = m_mapList[i];
                    if (map != null)
                    {
                        if (i == 1)
                        {
                            SetLimit(map, map.m_showAllY, _startSlist[1], _startClist[1]);
                        }
                        else
                        {
                            SetLimit(map, _startYlist[i], _startSlist[i], _startClist[i]);
                        }
                    }
                }
                if (_isAutoMoving)
                {
                    _canMove = true;
                }
                else
                {
                    _canMove = false;
                }
                _canHandMove = true;
                _isAutoMoving = false;
                _deltaY = 0;
                _canInitFactor = true;
                _isInHandMoving = false;
                _moveDis = 0;
                ShowPointSpecial();
                SetMapUnlockVisible(true);
            }
        }
        else
        {
            if (_isAutoMoving)
            {
                // During auto-move, once slot 1 drops below Y 100, the sky crossfades toward slot
                // 2's map.
                if (m_mapList[1].m_trfSelf.localPosition.y < _startYlist[0] + 100 && _canSwitchSky)
                {
                    if (m_mapList[2] != null)
                    {
                        ShowSkyNormal(m_mapList[2].m_id, false);
                        _canSwitchSky = false;
                    }
                }
            }

            // Completion when slot 1 would pass below slot 0's rest Y of 0.
            if (m_mapList[1].m_trfSelf.localPosition.y - _deltaY * _speedFactorList[1] < _startYlist[0])
            {
                for (int i = 0; i < m_mapList.Count; i++)
                {
                    LevelMap map = m_mapList[i];
                    if (map != null)
                    {
                        if (i == 0)
                        {
                            continue;
                        }
                        // Slot 2 becomes the focus at its own show-all Y; every other slot takes
                        // the previous slot's pose, and slot 0 is skipped.
                        if (i == 2)
                        {
                            SetLimit(map, map.m_showAllY, _startSlist[i - 1], _startClist[i - 1]);
                        }
                        else
                        {
                            SetLimit(map, _startYlist[i - 1], _startSlist[i - 1], _startClist[i - 1]);
                        }
                    }
                }
                if (_isAutoMoving)
                {
                    _canMove = true;
                }
                else
                {
                    _canMove = false;
                }
                _canHandMove = true;
                _isAutoMoving = false;
                _deltaY = 0;
                _canInitFactor = true;
                _isInHandMoving = false;
                _moveDis = 0;
                ShowNormalPoint(false, true);
                _canSwitchSky = true;
                // Requests the map after the last slot's map, or index -1 when that slot is empty.
                if (m_mapList[m_mapList.Count - 1] == null)
                {
                    LoadMap(-1, false);
                }
                else
                {
                    LoadMap(m_mapList[m_mapList.Count - 1].m_index + 1, false);
                }
                SetMapUnlockVisible(true);
            }
        }
    }

    /// <summary>
    /// Snaps a map to an absolute pose; unlike DoInitMap it leaves a locked map's grey and its
    /// stored show-all Y unchanged.
    /// </summary>
    private void SetLimit(LevelMap map, float limitY, float limitS, float limitC)
    {
        //total
        Transform trf = map.m_trfSelf;
        trf.localScale = Vector3.one * limitS;
        trf.localPosition = new Vector3(trf.localPosition.x, limitY);
        //color
        Image img = map.m_trfSelf.FindChild("bg").GetComponent<Image>();
        if (map.m_isMapUnlock)
        {
            img.color = new Color(limitC, limitC, limitC);
        }
    }

    /// <summary>
    /// Same direction choice as HandMove but without hiding panels or finishing sky fades. At an
    /// end of the chain it returns without clearing state. Setting _isAutoMoving blocks new presses
    /// and enables the sky crossfade in the limit checks.
    /// </summary>
    private void AutoMove()
    {
        if (_deltaY < 0)
        {
            if (m_mapList[0] == null)
            {
                if (m_mapList[1].m_trfSelf.localPosition.y >= m_mapList[1].m_showAllY)
                {
                    return;
                }
            }
            if (_canInitFactor)
            {
                InitFactor(m_mapList[0].m_showAllY, m_mapList[1].m_showAllY, true);
                _canInitFactor = false;
            }
            _isAutoMoving = true;
            MoveToUp();
        }
        else
        {
            if (m_mapList[2] == null)
            {
                if (m_mapList[1].m_trfSelf.localPosition.y <= m_mapList[1].m_showAllY)
                {
                    return;
                }
            }

            if (_canInitFactor)
            {
                GameLog.Glog(this, "fffffffffffffffff");
                InitFactor(m_mapList[1].m_showAllY, m_mapList[2].m_showAllY, false);
                _canInitFactor = false;
            }
            _isAutoMoving = true;
            MoveToDown();
        }
    }

    /// <summary>
    /// Builds a zero-padded asset name, for example 5 gives "levelMap005" and 11 gives
    /// "levelMap011". Index 100 or more gets no padding beyond one zero.
    /// </summary>
    private void LoadMap(int index, bool isInsertTop)
    {
        string mapName;
        if (index < 10)
        {
            mapName = "levelMap00" + index;
        }
        else
        {
            mapName = "levelMap0" + index;
        }
        // The callback places the loaded map at slot 0's rest pose for a top insert, or slot 4's
        // for a bottom insert, with its show-all Y taken from its m_index.
        BaseSingleSceneSingleton<SelectLevel>.GetInstance().LoadMap(mapName, isInsertTop, (LevelMap map) => {

            if (isInsertTop)
            {
                DoInitMap(map, _startYlist[0], _startSlist[0], _startClist[0], _ShowAllYList[map.m_index]);
            }
            else
            {
                DoInitMap(map, _startYlist[4], _startSlist[4], _startClist[4], _ShowAllYList[map.m_index]);
            }
        });
    }

    /// <summary>
    /// Maps a map id to a sky index 0 to 6; several ids share a sky, and any unlisted id falls back
    /// to 0. ShowSkyNormal repeats the same table.
    /// </summary>
    private int LocalSky(string mapId)
    {
        int index = 0;
        switch (mapId)
        {
            case "900001":
                index = 0;
                break;
            case "900002":
            case "900003":
                index = 1;
                break;
            case "900004":
            case "900005":
                index = 2;
                break;
            case "900006":
                index = 3;
                break;
            case "900007":
            case "900008":
                index = 4;
                break;
            case "900009":
            case "900010":
                index = 5;
                break;
            case "900011":
            case "900012":
                index = 6;
                break;
        }
        return index;
    }

    /// <summary>
    /// Starts a one-second crossfade to the sky for mapId, doing nothing if it is already the
    /// current sky. _curSkyIndex changes at once, while _cuyrSky only changes when the tween
    /// completes or ShowSkyImmediately forces it.
    /// </summary>
    private void ShowSkyNormal(string mapId, bool isUp)
    {
        int index = 0;
        switch (mapId)
        {
            case "900001":
                index = 0;
                break;
            case "900002":
            case "900003":
                index = 1;
                break;
            case "900004":
            case "900005":
                index = 2;
                break;
            case "900006":
                index = 3;
                break;
            case "900007":
            case "900008":
                index = 4;
                break;
            case "900009":
            case "900010":
                index = 5;
                break;
            case "900011":
            case "900012":
                index = 6;
                break;
        }
        List<GameObject> goSkyList = BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_goSkyList;
        for (int i = 0; i < goSkyList.Count; i++)
        {
            if (i == index && index != _curSkyIndex)
            {
                _nextSky = goSkyList[i].GetComponent<Image>();
                _nextSky.color = new Color(_cuyrSky.color.r, _cuyrSky.color.g, _cuyrSky.color.b, 0);
                _nextSky.gameObject.SetActive(true);

                // Moving up, the new sky is shown fully opaque and the current sky fades out over
                // it; moving down, the new sky fades in from alpha 0.
                if (isUp)
                {
                    _nextSky.color = new Color(_cuyrSky.color.r, _cuyrSky.color.g, _cuyrSky.color.b, 1);
                    _skyTween = _cuyrSky.DOColor(new Color(_cuyrSky.color.r, _cuyrSky.color.g, _cuyrSky.color.b, 0), 1).OnComplete(() => {
                        _cuyrSky.gameObject.SetActive(false);
                        _cuyrSky = _nextSky;
                        _skyTween.Kill(false);
                    });
                }
                else
                {
                    _skyTween = _nextSky.DOColor(new Color(_cuyrSky.color.r, _cuyrSky.color.g, _cuyrSky.color.b, 1), 1).OnComplete(() => {
                        _cuyrSky.gameObject.SetActive(false);
                        _cuyrSky = _nextSky;
                        _skyTween.Kill(false);
                    });
                }
                _curSkyIndex = index;
            }
        }
    }

    /// <summary>
    /// Jumps a running crossfade to its end so a new hand drag never starts mid-fade. A partly
    /// faded current sky is hidden, or a partly shown next sky is made opaque; in either case the
    /// next sky becomes current. Kill(false) skips the OnComplete callback, so the swap is done
    /// here.
    /// </summary>
    private void ShowSkyImmediately()
    {
        if (_cuyrSky != null)
        {
            if (_cuyrSky.color.a > 0)
            {
                if (_cuyrSky.color.a < 1)
                {
                    _cuyrSky.color = new Color(_cuyrSky.color.r, _cuyrSky.color.g, _cuyrSky.color.b, 0);
                    _cuyrSky.gameObject.SetActive(false);
                    _cuyrSky = _nextSky;
                    _skyTween.Kill(false);
                    return;
                }
            }
        }

        // Only reached when the current sky is not mid-fade-out, which is the fade-in case.
        if (_nextSky != null)
        {
            if (_nextSky.color.a > 0)
            {
                if (_nextSky.color.a < 1)
                {
                    _nextSky.color = new Color(_cuyrSky.color.r, _cuyrSky.color.g, _cuyrSky.color.b, 1);
                    _cuyrSky.gameObject.SetActive(false);
                    _cuyrSky = _nextSky;
                    _skyTween.Kill(false);
                }
            } 
        }
    }

    /// <summary>
    /// Shows level points only for the map whose id matches slot 1 and enables the box shared by
    /// SelectLevel.
    /// </summary>
    private void ShowPointSpecial()
    {
        foreach (LevelMap map in m_mapList)
        {
            if (map != null)
            {
                if (map.m_id == m_mapList[1].m_id)
                {
                    BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_ctBox.SetActive(true);
                    map.ShowPoint(true);
                }
                else
                {
                    map.ShowPoint(false);
                }   
            }
        }
    }

    /// <summary>
    /// With isShow false, all points and the shared box are hidden during movement. With isShow
    /// true, the map that becomes focused after a transition (slot 0 moving up, slot 2 moving down)
    /// gets its points and a refresh of the title and stars.
    /// </summary>
    private void ShowNormalPoint(bool isUp, bool isShow)
    {
        int index;
        if (isUp)
        {
            index = 0;
        }
        else
        {
            index = 2;
        }

        if (isShow)
        {
            BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_ctBox.SetActive(true);
            foreach (LevelMap map in m_mapList)
            {
                if (map != null)
                {
                    if (map.m_id == m_mapList[index].m_id)
                    {
                        map.ShowPoint(true);
                        RefreshCurMap(index);
                    }
                    else
                    {
                        map.ShowPoint(false);
                    }
                }
            }
        }
        else
        {
            BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_ctBox.SetActive(false);
            foreach (LevelMap map in m_mapList)
            {
                if (map != null)
                {
                    map.ShowPoint(false);
                }
            }
        }
    }

    /// <summary>
    /// The unlock panel appears only at rest and only when slot 1's chapter is still locked; it is
    /// filled with the total star count read in InitMaps.
    /// </summary>
    private void SetMapUnlockVisible(bool v)
    {
        LevelMap curMap = m_mapList[1];

        if (!v)
        {
            m_mapUnlock.gameObject.SetActive(false);
            return;
        }

        if (GameTool.IsChapterUnlock(curMap.m_mapData.m_map))
        {
            m_mapUnlock.gameObject.SetActive(false);
            return;
        }

        m_mapUnlock.InitView(_curTotalStar, curMap);
        m_mapUnlock.gameObject.SetActive(true);
    }

    //刷新menu.label，明星数
    private void RefreshCurMap(int index)
    {
        // Clears _triggerOn before the null check, so dragging stays disabled even when the slot
        // is empty.
        _triggerOn = false;

        // m_id must parse as an integer, because it is stored as the clicked map id.
        LevelMap curMap = m_mapList[index];
        if (curMap == null)
        {
            return;
        }
        //show cur map info
        PlayerData.GetInstance().m_curClickMapId = int.Parse(curMap.m_id);
        BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_tfTitel.text = curMap.m_chapterInfo.m_name;
        
        int myIndex = BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_curMapIndex;
        int myId = BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_curPointId;

        // Compared with the player's current map index: later maps have every point locked, the
        // current map unlocks points by their records, and earlier maps only refresh stars.
        if (curMap.m_index > myIndex)
        {
            foreach (LevelPoint p in curMap.m_pointList)
            {
                p.SetButtonUnlock(false);
            }
        }
        else if (curMap.m_index == myIndex)
        {
            // Points without a record and with an id up to the current point id are left as they
            // are; later ones are locked. Any point with a record is unlocked and shows its stars,
            // or 0 when there is no record.
            curMap.SetCurGreenSprite(myId);

            foreach (LevelPoint p in curMap.m_pointList)
            {
                DBSinglePoint dbp = DataMgr.GetInstance().m_dbPointLib.GetInfoByPointName(p.m_data.m_levelName);
                int star = dbp == null ? 0 : dbp.m_curStar;//得到当前等级星星数
                p.SetStar(star);//更换图标星星显示，非此处

                if (dbp == null)//未开启状态
                {
                    if (p.m_data.m_id <= myId)
                    {
                        continue;
                    }
                    else
                    {
                        p.SetButtonUnlock(false);
                    }
                }
                else
                {
                    p.SetButtonUnlock(true);
                }
            }
        }
        else
        {
            // On earlier maps, points without a record keep whatever star display they had.
            foreach (LevelPoint p in curMap.m_pointList)
            {
                DBSinglePoint dbp = DataMgr.GetInstance().m_dbPointLib.GetInfoByPointName(p.m_data.m_levelName);
                if (dbp != null)
                {
                    p.SetStar(dbp.m_curStar);
                }
            }
        }

        BaseSingleSceneSingleton<SelectLevel>.GetInstance().m_bottomRegion.InitView(curMap.m_chapterInfo);
    }
}
