/*
 * Drives a sideways-scrolling carousel of hero avatars. InitView loads one prefab per hero and
 * places each at a fixed slot. ResetHero then rotates the list so the saved fighting hero sits in
 * the centre slot. Update turns mouse drags into per-frame offsets, which HandMove applies during
 * the drag and AutoMove applies after release, moving every item while growing one and shrinking
 * another. The Check methods notice when an item reaches the centre slot, rotate the list with
 * SortItemList if needed, snap every item back to its slot and call ShowHeroData to fill the
 * level, star, weapon and element panels. Drags are read only after OnClickDownMouseTrigger sets
 * _triggerOn, and each ShowHeroData call clears it again.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HSInHeroInfo : MonoBehaviour
{
    public HeroUpBar m_bar; // 练级条
    public GameObject m_ctElement;
    public List<GameObject> m_eList;
    public GameObject m_btAdd;
    public GameObject m_goWeapon;
    public Transform m_ctWeapon;
    public Transform m_ctSkill;
    public Text m_tfNameLevel;
    public Text m_tfScore;
    public Text m_tfCirt;
    public Text m_tfSkillName; // 英雄固有技能
    public Transform m_ctItem;
    public StarPos m_starPos;
    public GameObject m_goCtStar;
    /// <summary>
    /// The hero in the centre slot; the panels read from it, and SortItemList reassigns it on every
    /// rotation.
    /// </summary>
    private HeroItem _curItem;
    private HeroItem _preCenterItem;
    public Text m_tfName;
    public Text m_tfLevel;

    private bool _canMove = true;
    private bool _canHandMove = true;
    private bool _canSortItem = true;
    private bool _canCheckScale = true;
    /// <summary>
    /// Rest x of each slot (0, _gap, 2 * _gap and so on); items drift off these values during a
    /// move and are always snapped back onto them when it ends.
    /// </summary>
    private List<float> _xList;
    /// <summary>
    /// Items in slot order: index i rests at _xList[i], so rotating this list is how a hero changes
    /// slot.
    /// </summary>
    private List<HeroItem> _curItemList;
    /// <summary>
    /// Slot shown in the middle of the screen, heroNum / 2, so both 5 and 4 heroes give slot 2.
    /// </summary>
    private int _centerIndex;
    /// <summary>
    /// Avatar resource ids kept in the same order as _curItemList; SortItemList rotates both
    /// together so ResetHero can find a hero's slot by its id.
    /// </summary>
    private List<string> _resIdList;

    private float _ctHeroY = -210f;
    /// <summary>
    /// Scale of every item off centre; the centre item rests at scale 1.
    /// </summary>
    private float _littleScale = 0.7f;
    /// <summary>
    /// Distance between slots, which is also the drag length that carries a neighbour fully into
    /// the centre slot.
    /// </summary>
    private float _gap = 400f;
    /// <summary>
    /// Offset per frame during an auto move, so crossing one 400-unit gap takes about ten frames.
    /// </summary>
    private float _autoSpeed = 40f;
    private const float _speedFactor = 1f;
    /// <summary>
    /// Set by OnClickDownMouseTrigger and cleared in ShowHeroData; Update reads no drag while it is
    /// false.
    /// </summary>
    private bool _triggerOn;

    private float _lastTouchX;
    private float _curTouchX;
    /// <summary>
    /// Sum of this press's per-frame offsets; its sign and size decide whether the auto move after
    /// release finishes or undoes the switch.
    /// </summary>
    private float _moveDis;
    /// <summary>
    /// Offset for the current frame, previous x minus current x, so dragging right gives a negative
    /// value and DoHandMove moves items right.
    /// </summary>
    private float _deltaX;
    private float _saveLastDeltaX;
    /// <summary>
    /// Scale change per unit moved, set at the end of InitView.
    /// </summary>
    private float _scaleFactor;

    /// <summary>
    /// While true a new press cannot start a hand drag, and the Check methods hand control back to
    /// the drag code when they end the move.
    /// </summary>
    private bool _isAotoMoving;
    private bool _isInHandMoving;
    /// <summary>
    /// Direction latched at the start of a move while _canCheckScale is true; it chooses which
    /// neighbour grows and which Check method ends the move, even if the drag reverses later.
    /// </summary>
    private bool _isMoveToRight;

    private void Awake()
    {
        _curItemList = new List<HeroItem>();
        _xList = new List<float>();
        m_goCtStar.SetActive(false);
        m_tfLevel.gameObject.SetActive(false);
        // RefreshHeroItem runs on each "updateHeroItem" message; OnDestroy removes the handler.
        // The star row and level text stay hidden until ShowHeroData shows them.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateHeroItem", RefreshHeroItem);
    }

    private void Update()
    {
        // With scrolling disabled, any half-finished move is dropped: items snap back to their
        // slots with no rotation, and all drag state is cleared.
        if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll)
        {
            if (_saveLastDeltaX > 0) SetLimitToRightCenter();
            else if (_saveLastDeltaX < 0) SetLimitToLeftCenter();
            _isInHandMoving = false;
            _isAotoMoving = false;
            _canHandMove = true;
            _deltaX = 0;
            _lastTouchX = 0;
            _curTouchX = 0;
            _moveDis = 0;
            _saveLastDeltaX = 0;
            return;
        }

        if (_triggerOn && _canMove)
        {
            // A press starts a hand drag unless an auto move is running; both press and release
            // are ignored when more than one touch is down.
            if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1 && Input.GetMouseButtonDown(0) && !_isAotoMoving)
            {
                // 手动接管自动移动
                if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1)
                {
                    _lastTouchX = Input.mousePosition.x;
                }
                _isInHandMoving = true;
                _moveDis = 0;
            }
            // On release the drag stops; if the press moved at all, _canHandMove goes false and
            // later frames take the auto-move branch instead.
            if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1 && Input.GetMouseButtonUp(0))
            {
                _isInHandMoving = false;
                // 除去无意义的手动取消自动移动
                if (_moveDis != 0) _canHandMove = false;
            }

            if (_isInHandMoving)
            {
                if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1)
                {
                    _curTouchX = Input.mousePosition.x;
                }
                // Example: previous x 500 and current x 520 give _deltaX -20, a move to the right
                // by 20.
                _deltaX = _lastTouchX - _curTouchX;
                _lastTouchX = _curTouchX;
                // 上次不为0时，记录上次手移动的方向和距离
                if (_deltaX != 0f)
                {
                    _saveLastDeltaX = _deltaX;

                }
            }

            // Frames with no motion leave the items untouched during a hand drag.
            if (_canHandMove && _deltaX != 0)
            {
                // 手动移动
                _moveDis += _deltaX;
                HandMove();
            }
            else if (!_canHandMove)
            {
                // 自动移动
                if (_saveLastDeltaX < 0)
                {
                    // After a last step to the right, the move keeps going right at _autoSpeed if
                    // the whole press went more than 10 units right (_moveDis below -10) or ended
                    // net left. A net move of at most 10 units right goes back left instead.
                    if (_moveDis < -10)
                    {
                        _deltaX = -_autoSpeed;
                    }
                    else if (_moveDis > 0)
                    {
                        _deltaX = -_autoSpeed;
                    }
                    else
                    {
                        _deltaX = _autoSpeed;
                    }
                    AutoMove();
                }
                else if (_saveLastDeltaX > 0)
                {
                    // Mirror case after a last step to the left: more than 10 units left, or net
                    // right, keeps going left; otherwise the move goes back right.
                    if (_moveDis > 10)
                    {
                        _deltaX = _autoSpeed;
                    }
                    else if (_moveDis < 0)
                    {
                        _deltaX = _autoSpeed;
                    }
                    else
                    {
                        _deltaX = -_autoSpeed;
                    }
                    AutoMove();
                }

            }
        }

        // Release re-enables movement. A Check method turns it off when a hand drag completes a
        // snap, so one held drag cannot cross more than one slot.
        if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1 && Input.GetMouseButtonUp(0))
        {
            _canMove = true;
        }
    }
    // 初始化界面
    public void InitView()
    {
        // The sorted avatar ids set the slot order; each item is paired with heroList by the same
        // index in SetData below.
        _resIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetHeroAvatarIdListWidthSort();

        var heroList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoList();

        int loadedNum = 0;
        int heroNum = _resIdList.Count;
        _centerIndex = heroNum / 2;
        // Loads may finish in any order, so each item is stored at its request index, and the list
        // is built only when the count reaches heroNum.
        HeroItem[] loadedItems = new HeroItem[heroNum];
        // 创建所有HeroItem
        for (int i = 0; i < heroNum; i++)
        {
            LoadRequest req = GameTool.GetLoadRequest(_resIdList[i], "Prefab/avatar/" + _resIdList[i]);
            int reqIndex = i;

            // heroitem 原先大小必须要和其等比大小或等大
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req, m_ctItem, (go) =>
            {
                //创建CurrtentItem，加入ItemList
                loadedNum++;
                HeroItem heroItem = go.GetComponent<HeroItem>();
                loadedItems[reqIndex] = heroItem;
                // 隐藏所有锁靠左
                var lockPos = heroItem.m_goLock.transform.localPosition;
                // Keeps the lock icon's x but zeroes its y and z.
                heroItem.m_goLock.transform.localPosition = new Vector3(lockPos.x, 0, 0);
                // Items stay hidden until ResetHero has placed and scaled them.
                go.SetActive(false);

                // 数量到齐，重置每个HeroItem的position
                if (loadedNum == heroNum)
                {
                    _curItemList.AddRange(loadedItems);
                    for (int j = 0; j < heroNum; j++)
                    { 
                        // Slot j gets x = j * _gap (0, 400, 800 for three heroes), and that value
                        // is recorded in _xList.
                        _curItemList[j].m_trfSelf.localPosition = new Vector3(j * _gap, 0, 0);
                        _curItemList[j].SetData(heroList[j]);
                        //记录当前列表中每个set的ccpoisition
                        _xList.Add(_curItemList[j].m_trfSelf.localPosition.x);
                    }

                    ResetHero();
                }

                // The lambda captures reqIndex, a per-iteration copy of i, so
                // this tests the index of the request that issued this callback.
                if (reqIndex == heroNum - 1)
                {
                    // Fires in the callback for the last request index, which need not be the last
                    // load to finish.
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open", null, 0f);
                }
            });
        }
        // (1 / 400) * 0.3 = 0.00075 per unit, so a full 400-unit move changes scale by 0.3, taking
        // an item from 0.7 to 1 or back.
        _scaleFactor = 1f / _gap * (1f - _littleScale);
    }

    private void RefreshHeroItem(object obj)
    {
        // Handler for "updateHeroItem": resets every item's view, then redraws the panels for the
        // centre hero.
        foreach (var item in _curItemList)
        {
            item.ResetView();
        }

        m_tfLevel.text = "LV." + _curItem.m_level + "/" + _curItem.m_heroInfo.m_elevel;
        m_starPos.SetNoStar(_curItem.m_heroInfo.m_estar, 16, true, true);
        m_starPos.SetStar(_curItem.m_sStar);

        BaseSingleSceneSingleton<HeroInfo>.GetInstance().RefreshView(_curItem);
        ShowHeroData(_curItem);
    }

    /// <summary>
    /// 游戏结束后，reset界面中英雄位置
    /// </summary>
    public void ResetHero()
    {
        // Zero means no hero is saved; the first default-unlocked hero is then used and saved.
        int heroId = BaseAllSceneSingleton<PlayerData>.GetInstance().GetDataInt("curFightingHeroId");

        // 如果没有默认英雄重置英雄
        if (heroId == 0)
        {
            var defaultHeroInfoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoListByUnlockType(HeroUnlockType.unlock_default);
            heroId = defaultHeroInfoList[0].m_id;
            BaseAllSceneSingleton<PlayerData>.GetInstance().SetData("curFightingHeroId", heroId);
        }
        // 查找正确的资源顺序
        int order = 0;
        string icon = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetAvatarIdById(heroId);
        // If the id is not in the list, order stays 0.
        foreach (var i in _resIdList)
        {
            if (i == icon)
            {
                order = _resIdList.IndexOf(i);
                break;
            }
        }

        // 计算当前的资源顺序和正确顺序的差值，进行sort，得到centerIndex资源id即为当前要找的资源
        int _stepIndex = _centerIndex - order;

        // Example: with 5 heroes, centre 2 and the saved hero at index 4, the step is -2 and
        // SortItemList moves that hero from slot 4 to slot 2.
        SortItemList(_stepIndex);

        for (int i = 0; i < _curItemList.Count; i++)
        {
            _curItemList[i].m_trfSelf.localPosition = new Vector3(_xList[i], 0, 0);
            _curItemList[i].m_trfSelf.localScale = Vector3.one * _littleScale;
            _curItemList[i].m_goSelf.SetActive(true);
        }
        // Shifts the container left by the centre slot's x (-800 when the centre is slot 2) so the
        // centre item appears at x 0, lowered by _ctHeroY.
        m_ctItem.localPosition = new Vector3(-_centerIndex * _gap, _ctHeroY, 0);
        _curItem.m_trfSelf.localScale = Vector3.one;

        ShowHeroData(_curItem);
    }

    /// <summary>
    /// 排序，当前使用英雄跳到中央
    /// </summary>
    private void SortItemList(int stepNum)
    {
        _preCenterItem = _curItemList[_centerIndex];

        int heroNum = _curItemList.Count;

        int index;
        List<HeroItem> _newList = new List<HeroItem>();
        List<string> _newIconList = new List<string>();
        for (int i = 0; i < heroNum; i++)
        {
            _newList.Add(null);
            _newIconList.Add(null);
        }

        // Item i moves to i + stepNum, wrapped by a single add or subtract of the count, so
        // stepNum must lie between -(count - 1) and count - 1. Example: [A,B,C,D,E] with stepNum 1
        // becomes [E,A,B,C,D], putting B in centre slot 2.
        if (stepNum > 0)
        {
            for (int i = 0; i < heroNum; i++)
            {
                index = i + stepNum;
                if (index >= heroNum) index = index - heroNum;
                _newList[index] = _curItemList[i];
                _newIconList[index] = _resIdList[i];
            }
        }
        else
        {
            for (int i = 0; i < heroNum; i++)
            {
                index = i + stepNum;
                if (index < 0) index = index + heroNum;
                _newList[index] = _curItemList[i];
                _newIconList[index] = _resIdList[i];
            }
        }

        _curItemList = _newList;
        _resIdList = _newIconList;
        // The new centre is saved as the selected hero and, as last sibling, drawn above the
        // others.
        _curItem = _curItemList[_centerIndex];

        _curItem.SaveSelectedHeroId();
        _curItem.m_trfSelf.SetAsLastSibling();
    }
    #region 自动移动界面
    private void HandMove()
    {
        // Panels are hidden for the whole move; a negative offset goes right and a positive one
        // goes left, and the direction latches once per move.
        HideOrShowHeroData(false); // 隐藏HeroItem信息
        if (_deltaX < 0f)
        {
            //往右移动
            if (_canCheckScale)
            {
                _isMoveToRight = true;
                _canCheckScale = false;
            }
            MoveToRight();
        }
        else
        {
            //往左移动
            if (_canCheckScale)
            {
                _isMoveToRight = false;
                _canCheckScale = false;
            }
            MoveToLeft();
        }
    }

    private void MoveToRight()
    {
        // Latched right: the centre shrinks and its left neighbour grows by equal amounts;
        // CheckToRightNormal switches when that neighbour reaches the centre slot.
        if (_isMoveToRight) // 右边比较大才向右移动
        {
            CheckToRightNormal();

            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    // Example: _deltaX -40 gives a scale change of 0.03, so the centre goes 1 to
                    // 0.97 while the left neighbour goes 0.7 to 0.73.
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, -_deltaX * _scaleFactor);
                }
                else if (i == _centerIndex - 1)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, _deltaX * _scaleFactor);
                }
                else
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, 0);
                }
            }
        }
        else// 中间比较大
        {
            // Latched left but now moving right: this undoes a partial left move, so the centre
            // grows back and its right neighbour shrinks until CheckToRightCenter finds the centre
            // back at its slot.
            CheckToRightCenter();

            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, _deltaX * _scaleFactor);
                }
                else if (i == _centerIndex + 1)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, -_deltaX * _scaleFactor);
                }
                else
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, 0);
                }
            }
        }
    }
    private void MoveToLeft()
    {
        // Latched right but now moving left: this undoes a partial right move until
        // CheckToLeftCenter finds the centre back at its slot.
        if (_isMoveToRight)
        {
            CheckToLeftCenter();
            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, -_deltaX * _scaleFactor);
                }
                else if (i == _centerIndex - 1)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, _deltaX * _scaleFactor);
                }
                else
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, 0);
                }
            }
        }
        else
        {
            // Latched left: CheckToLeftNormal switches when the right neighbour reaches the centre
            // slot.
            CheckToLeftNormal();
            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, _deltaX * _scaleFactor);
                }
                else if (i == _centerIndex + 1)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, -_deltaX * _scaleFactor);
                }
                else
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, 0);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same paths as a hand drag, driven by the fixed _autoSpeed offset.
    /// </summary>
    private void AutoMove()
    {
        if (_deltaX < 0)
        {
            _isAotoMoving = true;
            MoveToRight();
        }
        else
        {
            _isAotoMoving = true;
            MoveToLeft();
        }
    }

    private void DoHandMove(HeroItem item, float deltaX, float deltaS)
    {
        var ct = item.transform;
        // Subtracting the offset moves items right for negative values; y and z are forced to 0
        // and scale drops by deltaS.
        ct.localPosition = new Vector3(ct.localPosition.x - deltaX, 0, 0);
        ct.localScale -= Vector3.one * deltaS;
    }

    #region 移动判定
    /// <summary>
    /// 检查是否到达右边该end，限制移动
    /// 向左起作用
    /// </summary>
    private void CheckToRightCenter()
    {
        // Tests the centre's x after this frame's offset. Once it would reach or pass its slot,
        // every item snaps to _xList, and _deltaX is set to 0 so the DoHandMove calls that follow
        // in this frame change nothing.
        if (_curItem.m_trfSelf.localPosition.x - _deltaX * _speedFactor >= _xList[_centerIndex])
        {
            // 到达极限，自动将所有HeroItem的resetPosition，结束自动移动，取消手动加自动移动
            for (int i = 0; i < _curItemList.Count; i++)
            {
                var ct = _curItemList[i].m_trfSelf;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                }
                else
                {
                    _curItemList[i].m_trfSelf.localScale = Vector3.one * _littleScale;
                }
            }

            if (_isAotoMoving)
            {
                _canMove = true;
                _isAotoMoving = false;
                _canHandMove = true;
            }
            else
            {
                // A hand drag that snaps blocks further movement until release.
                _canMove = false;
                _isInHandMoving = false;
            }
            ShowHeroData(_curItem);
            _isMoveToRight = false;
            _canCheckScale = true;
            _deltaX = 0;
        }
    }
    /// <summary>
    /// 设置到达右边该end，限制移动
    /// 向左起作用
    /// </summary>
    private void SetLimitToRightCenter()
    {
        // Snap with no rotation, used when scrolling is disabled; the partial move is discarded.
        for (int i = 0; i < _curItemList.Count; i++)
        {
            var ct = _curItemList[i].m_trfSelf;
            ct.localPosition = new Vector3(_xList[i], 0, 0);
            if (i == _centerIndex)
            {
                ct.localScale = Vector3.one;
            }
            else
            {
                _curItemList[i].m_trfSelf.localScale = Vector3.one * _littleScale;
            }
        }
        _isInHandMoving = false;
        ShowHeroData(_curItem);
        _isAotoMoving = false;
        _isMoveToRight = false;
        _canCheckScale = true;
        _canMove = true;
        _deltaX = 0;
    }
    /// <summary>
    /// 设置到达左边该end，限制移动
    /// </summary>
    private void SetLimitToLeftCenter()
    {
        // Same snap with no rotation as SetLimitToRightCenter.
        for (int i = 0; i < _curItemList.Count; i++)
        {
            var ct = _curItemList[i].m_trfSelf;
            ct.localPosition = new Vector3(_xList[i], 0, 0);
            if (i == _centerIndex)
            {
                ct.localScale = Vector3.one;
            }
            else
            {
                _curItemList[i].m_trfSelf.localScale = Vector3.one * _littleScale;
            }
        }

        ShowHeroData(_curItem);
        _isAotoMoving = false;
        _isInHandMoving = false;
        _isMoveToRight = false;
        _canCheckScale = true;
        _canMove = true;
        _deltaX = 0;
    }

    /// <summary>
    /// 检查是否到达左边该end，限制移动
    /// 向右起作用
    /// </summary>
    private void CheckToLeftCenter()
    {
        // Mirror of CheckToRightCenter: stops once the centre's next x would reach its slot from
        // the right.
        if (_curItem.m_trfSelf.localPosition.x - _deltaX * _speedFactor <= _xList[_centerIndex])
        {
            for (int i = 0; i < _curItemList.Count; i++)
            {
                var ct = _curItemList[i].m_trfSelf;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                }
                else
                {
                    _curItemList[i].m_trfSelf.localScale = Vector3.one * _littleScale;
                }
            }
            if (_isAotoMoving)
            {
                _canMove = true;
                _isAotoMoving = false;
                _canHandMove = true;
            }
            else
            {
                _canMove = false;
                _isInHandMoving = false;
            }
            ShowHeroData(_curItem);
            _isMoveToRight = false;
            _canCheckScale = true;
            _deltaX = 0;
        }
    }

    private void CheckToRightNormal()
    {
        // 中间push的上一个小于中间索引时，则将对应item移至中间，排序，强制指定等位，切换
        if (_curItemList[_centerIndex - 1].m_trfSelf.localPosition.x - _deltaX * _speedFactor >=
            _xList[_centerIndex])
        {
            // The left neighbour's next x has reached the centre slot. Rotating by 1 gives it the
            // centre index, so snapping to _xList leaves it in the middle, and its "breathe"
            // animation starts. This needs a hero left of centre.
            SortItemList(1);

            for (int i = 0; i < _curItemList.Count; i++)
            {
                var ct = _curItemList[i].m_trfSelf;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                    _curItemList[i].m_aniBreathe.Play("breathe");
                }
                else
                {
                    _curItemList[i].m_trfSelf.localScale = Vector3.one * _littleScale;
                }
            }
            if (_isAotoMoving)
            {
                _canMove = true;
                _isAotoMoving = false;
                _canHandMove = true;
            }
            else
            {
                _canMove = false;
                _isInHandMoving = false;
            }
            ShowHeroData(_curItem);
            _isMoveToRight = false;
            _canCheckScale = true;
            _deltaX = 0;
        }
    }

    private void CheckToLeftNormal()
    {
        // Mirror switch: needs a hero right of centre, and SortItemList(-1) brings that hero into
        // the centre index.
        if (_curItemList[_centerIndex + 1].m_trfSelf.localPosition.x - _deltaX * _speedFactor <= _xList[_centerIndex])
        {
            SortItemList(-1);

            for (int i = 0; i < _curItemList.Count; i++)
            {
                var ct = _curItemList[i].m_trfSelf;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                }
                else
                {
                    _curItemList[i].m_trfSelf.localScale = Vector3.one * _littleScale;
                }
            }
            if (_isAotoMoving)
            {
                _canMove = true;
                _isAotoMoving = false;
                _canHandMove = true;
            }
            else
            {
                _canMove = false;
                _isInHandMoving = false;
            }
            ShowHeroData(_curItem);
            _isMoveToRight = false;

            _canCheckScale = true;
            _deltaX = 0;
        }
    }
    #endregion
    #endregion
    private void ShowHeroData(HeroItem item)
    {
        // Clearing the trigger means the next drag needs a fresh OnClickDownMouseTrigger.
        _triggerOn = false;

        m_tfName.text = item.m_heroName;
        m_tfLevel.text = "LV." + item.m_level + "/" + item.m_elevelByStar;

        m_goCtStar.SetActive(true);

        m_starPos.SetStar(item.m_sStar);
        m_starPos.SetNoStar(item.m_eStar, 16, true, true);

        // A hero with no database record and a hero wearing weapon id -1 both get an empty weapon
        // panel and the add button.
        if (_curItem.m_dbHeroInfo == null) // 是否解锁
        {
            GameTool.ClearParent(m_ctWeapon);
            GameTool.ClearParent(m_ctSkill);
            m_tfNameLevel.text = string.Empty;
            m_tfScore.text = string.Empty;
            m_tfCirt.text = string.Empty;
            m_tfSkillName.text = string.Empty;

            m_btAdd.SetActive(true);
        }
        else
        {
            int wearWeaponId = _curItem.m_dbHeroInfo.m_wearWeaponId;

            if (wearWeaponId == -1) // 装备哪件武器
            {
                GameTool.ClearParent(m_ctWeapon);
                GameTool.ClearParent(m_ctSkill);
                m_tfNameLevel.text = string.Empty;
                m_tfScore.text = string.Empty;
                m_tfCirt.text = string.Empty;
                m_tfSkillName.text = string.Empty;

                m_btAdd.SetActive(true);
            }
            else
            {
                m_btAdd.SetActive(false);
                // Lookup chain: worn weapon record by uid, then weapon config, then the level
                // config for that weapon and level, then the weapon's skill config.
                var dbSingle = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(wearWeaponId);

                var gunInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(dbSingle.m_weaponId);
                var gunLvInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(gunInfo.m_id, dbSingle.m_level);
                var skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(gunInfo.m_skillId);

                m_tfNameLevel.text = gunInfo.m_name + " Lv." + dbSingle.m_level + "/" + gunInfo.m_eLevel;
                m_tfScore.text = "得分加成 " + gunLvInfo.m_scrBuff + "%";
                m_tfCirt.text = "暴击几率 " + gunLvInfo.m_criRatio + "%";

                GameTool.ClearParent(m_ctWeapon);
                GameTool.ClearParent(m_ctSkill);
                LoadRequest req = new LoadRequest(gunInfo.m_resId, "Prefab/weapon/" + gunInfo.m_resId);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req, m_ctWeapon);
                LoadRequest req2 = new LoadRequest(skillInfo.m_icon, "Prefab/skill/" + skillInfo.m_icon);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(req2, m_ctSkill);
            }
        }
        // Every caller in this class passes _curItem, so item and _curItem refer to the same hero
        // here.
        SetElementVisible(item.m_heroInfo.m_element);
        HideOrShowHeroData(true);
        BaseSingleSceneSingleton<HeroInfo>.GetInstance().RefreshView(_curItem);
    }
    // 移动时关闭， 停下开启武器相关信息栏
    private void HideOrShowHeroData(bool isShow)
    {
        if (isShow)
        {
            _curItem.PlayAni();
        }
        else
        {
            _curItem.StopAni();
        }

        m_tfName.transform.parent.gameObject.SetActive(isShow);
        m_goCtStar.SetActive(isShow);
        m_tfLevel.gameObject.SetActive(isShow);
        m_ctElement.SetActive(isShow);
        // For a hero with no database record the weapon panel stays hidden even when showing.
        if (_curItem.m_dbHeroInfo == null) // 未解锁时这些控件处理
        {
            m_goWeapon.SetActive(false);
        }
        else
        {
            m_goWeapon.SetActive(isShow);
        }
    }
    private void SetElementVisible(Attr type)
    {
        int index = 0;
        // FIRE, RAY, WATER and WIND map to 0 to 3; any other value keeps 0, so the first icon
        // shows. Exactly one icon in m_eList is left active.
        switch (type)
        {
            case Attr.FIRE:
                index = 0;
                break;
            case Attr.RAY:
                index = 1;
                break;
            case Attr.WATER:
                index = 2;
                break;
            case Attr.WIND:
                index = 3;
                break;
            default:
                break;
        }

        for (int i = 0; i < m_eList.Count; i++)
        {
            if (i == index)
            {
                m_eList[i].SetActive(true);
            }
            else
            {
                m_eList[i].SetActive(false);
            }
        }
    }
    #region mono

    private void OnDestroy()
    {
        // Removes the handler registered in Awake.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateHeroItem", RefreshHeroItem);
    }

    public void OnClikcBtAddWeapon()
    {
        // 切换到装备武器界面
        BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "close", () =>
        {
            // The scene loads only in the callback, after the close transition.
            BaseAllSceneSingleton<SceneMgr>.GetInstance().LoadScene("WeaponSelect", false);
        }, 0f);
    }
    public void OnClickDownMouseTrigger()
    {
        // Lets Update read drags until ShowHeroData clears the flag.
        _triggerOn = true;
    }
    #endregion
}
