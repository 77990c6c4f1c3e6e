/*
 * Runs a horizontal carousel of hero avatars whose centre item is the selected hero. InitView
 * loads one avatar prefab per configured id, spaces them _gap apart and keeps those x values in
 * _xList as fixed slots; ResetHero rotates _curItemList and _resIdList together so the current
 * fighting hero fills the centre slot. Update turns mouse drags into per-frame deltas for
 * HandMove, and after release AutoMove continues at _autoSpeed until a Check method snaps items
 * back to slots, rotating by one when a neighbour took the centre. Each snap calls ShowHeroData
 * for the new centre. PlayerData.m_canScroll false freezes everything.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class HeroScroll : MonoBehaviour
{
    private const float _speedFactor = 1.0f;

    public Transform m_ctItem;
    public StarPos m_starPos;
    public GameObject m_ctElement;
    public List<GameObject> m_eList;
    public GameObject m_goCtStar;
    public GameObject m_goWeapon;
    public GameObject m_goAdd;
    public Transform m_ctWeapon;
    public Transform m_ctSkill;
    public Text m_tfNameLevel;
    public Text m_tfScore;
    public Text m_tfCirt;
    public Text m_tfSkillName;

    /// <summary>
    /// Set by SortItemList to the item at _centerIndex; the info panel, animations and weapon
    /// section all follow it.
    /// </summary>
    private HeroItem _curItem;
    private HeroItem _preCenterItem;
    public Text m_tfName;
    public Text m_tfLevel;
    /// <summary>
    /// Slot x positions, index-aligned with _curItemList: item i is snapped back to _xList[i].
    /// _curItemList and _resIdList are always rotated together so their pairing holds.
    /// </summary>
    private List<float> _xList;
    private List<HeroItem> _curItemList;
    /// <summary>
    /// Set to count / 2, for example 2 for five avatars and also 2 for four.
    /// </summary>
    private int _centerIndex;
    private List<string> _resIdList;
    private bool _hasWeapon;

    #region scroll control
    private bool _triggerOn;
    private float _lastTouchX;
    private float _curTouchX;
    /// <summary>
    /// _moveDis sums the signed deltas of one press. _deltaX is the last minus the current mouse x,
    /// so a finger moving right gives a negative value and moves items right.
    /// </summary>
    private float _moveDis;
    private float _deltaX;
    /// <summary>
    /// Last non-zero drag delta. Its sign picks the auto-move direction after release and which
    /// snap Update applies when scrolling is disabled.
    /// </summary>
    private float _saveLastDeltaX;

    private float _scaleFactor;
    private bool _isAotoMoving;
    private bool _isInHandMoving;
    /// <summary>
    /// Latches the first direction of a gesture while _canCheckScale is true, and decides which
    /// neighbour is scaled and which Check method runs.
    /// </summary>
    private bool _isMoveToRight;
    /// <summary>
    /// Cleared when a snap lands during a finger drag, so the rest of that drag is ignored; any
    /// mouse up sets it again.
    /// </summary>
    private bool _canMove = true;
    /// <summary>
    /// False means the finger was released after moving, so Update drives AutoMove instead of
    /// HandMove.
    /// </summary>
    private bool _canHandMove = true;
    private bool _canSortItem = true;
    private bool _canCheckScale = true;
    #endregion

    #region adjust params
    /// <summary>
    /// Vertical offset of the item container, applied in ResetHero.
    /// </summary>
    private float _ctHeroY = -135;
    /// <summary>
    /// Scale of every off-centre item; the centre item sits at scale 1.
    /// </summary>
    private float _littleScale = 0.7f;
    private float _gap = 400f;
    /// <summary>
    /// Pixels per frame used by AutoMove, with Update choosing the sign.
    /// </summary>
    private float _autoSpeed = 40f;
    #endregion

    #region interface
    private void Awake()
    {
        _curItemList = new List<HeroItem>();
        _xList = new List<float>();
        
        m_goCtStar.SetActive(false);
        m_tfLevel.gameObject.SetActive(false);

        // register
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("updateHeroItem", RefreshHeroItem);
    }

    private void Update()
    {
        // When another panel or the guide disables scrolling, items snap to their slots without
        // rotation and all drag state is cleared each frame, so nothing resumes when scrolling
        // comes back. With no last delta, nothing is snapped.
        if (!BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll)
        {
            if (_saveLastDeltaX > 0)
            {
                SetLimitToRightCenter();
            }
            else if (_saveLastDeltaX < 0)
            {
                SetLimitToLeftCenter();
            }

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

        // _triggerOn is set by OnClickDownMouseTrigger and cleared by ShowHeroData, so each drag
        // must begin on the trigger area.
        if (_triggerOn && _canMove)
        {
            // A press is ignored during auto-move, so items cannot be grabbed mid-snap.
            if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1 && (Input.GetMouseButtonDown(0)) && !_isAotoMoving)
            {
                if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1)
                {
                    _lastTouchX = Input.mousePosition.x;
                }
                _isInHandMoving = true;
                _moveDis = 0;
            }
            if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1 && (Input.GetMouseButtonUp(0)))
            {
                _isInHandMoving = false;
                // A release after any movement hands the rest of the gesture to auto-move; a tap
                // with zero movement leaves hand mode on.
                if (_moveDis != 0)
                {
                    _canHandMove = false;
                }
            }

            if (_isInHandMoving)
            {
                if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1)
                {
                    _curTouchX = Input.mousePosition.x;
                } 

                _deltaX = _lastTouchX - _curTouchX;
                _lastTouchX = _curTouchX;
                if (_deltaX != 0)
                {
                    _saveLastDeltaX = _deltaX;
                }
            }

            if (_canHandMove && _deltaX != 0)
            {
                _moveDis += _deltaX;
                HandMove();
            }
            else if (!_canHandMove)
            {
                // The finger last moved right. A drag beyond 10 px (_moveDis below -10) keeps
                // moving right to bring in the left neighbour. A drag of 0 to 10 px reverses at
                // +40 so the same hero springs back; for example, _moveDis -6 gives +40. A
                // positive _moveDis, where the drag turned around, keeps the last direction.
                if (_saveLastDeltaX < 0)
                {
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
                    // Mirror of the branch above: beyond +10 the items continue left, 0 to 10
                    // springs back right, and a negative total keeps moving left.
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

        // Any mouse up with at most one touch clears the block set when a finger drag reached a
        // slot, and this is checked even when the trigger is off.
        if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount <= 1 && (Input.GetMouseButtonUp(0)))
        {
            _canMove = true;
        }
    }

    public void InitView()
    {
        // Avatar ids fix the order of items, and item j later receives infoList[j], so the two
        // config lists are paired by position.
        _resIdList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetHeroAvatarIdListWidthSort();
        List<SingleHeroInfo> infoList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoList();
        int loadedNum = 0;
        int count = _resIdList.Count;
        _centerIndex = count / 2;
        HeroItem[] loadedItems = new HeroItem[count];
        // show icon 
        for (int i = 0; i < count; i++)
        {
            int index = i;
            // load
            LoadRequest lr = GameTool.GetLoadRequest(_resIdList[i], "Prefab/avatar/" + _resIdList[i]);
            BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lr, m_ctItem, (go) =>
            {
                // Loads may complete in any order, so each item is stored at its request index to
                // keep _resIdList order. Items are laid out only after every load has reported
                // back.
                loadedNum++;
                HeroItem script = go.GetComponent<HeroItem>();
                loadedItems[index] = script;
                go.SetActive(false);

                if (loadedNum == count)   // load finished
                {
                    _curItemList.AddRange(loadedItems);
                    for (int j = 0; j < count; j++)
                    {
                        // Items are spaced _gap apart from x = 0, for example 0, 400, 800, 1200
                        // and 1600 for five avatars, and those values become the slots in _xList.
                        _curItemList[j].transform.localPosition = new Vector3(j * _gap, 0, 0);
                        _curItemList[j].SetData(infoList[j]);
                        _xList.Add(_curItemList[j].transform.localPosition.x);
                    }
                    ResetHero();
                }

                // The lambda captures index, a per-iteration copy of the loop variable, so this
                // test matches the last requested avatar.
                if (index == count - 1 && BaseAllSceneSingleton<SceneMgr>.GetInstance().m_preScene != "GameStart")
                {
                    BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform, "open");
                }
            }, null);
        }

        // Scale change per pixel of travel: 1/400 * (1 - 0.7) = 0.00075, so a full 400 px step
        // shrinks the centre from 1 to 0.7 while its neighbour grows from 0.7 to 1.
        _scaleFactor = 1f / _gap * (1 - _littleScale);
    }

    /// <summary>
    /// Handles the "updateHeroItem" message. It resets every item's view, then refreshes the level
    /// and stars from the centre item, and refreshes the weapon buttons from PlayerData's current
    /// fighting hero id rather than from _curItem.
    /// </summary>
    private void RefreshHeroItem(object obj)
    {
        foreach (HeroItem item in _curItemList)
        {
            item.ResetView();
        }

        m_tfLevel.text = "Lv." + _curItem.m_level + "/" + _curItem.m_heroInfo.m_elevel;
        m_starPos.SetNoStar(_curItem.m_heroInfo.m_estar, 16);
        m_starPos.SetStar(_curItem.m_sStar);
        bool hasOwn = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasOwnHero(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
        bool hasWeapon = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbHeroLib.hasWeapon(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId);
        m_goWeapon.SetActive(hasOwn);
        m_goAdd.SetActive(!hasWeapon);
    }

    public void ResetHero()
    {
        int curHeroId = BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId;
        // An id of 0 is replaced by the first default-unlocked hero, and that id is stored back
        // into PlayerData.
        if (curHeroId == 0)
        {
            var unlockDefaultList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetInfoListByUnlockType(HeroUnlockType.unlock_default);
            curHeroId = unlockDefaultList[0].m_id;
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_curFightingHeroId = curHeroId;
        }
        int step = 0;
        string avatarId = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetAvatarIdById(curHeroId);
        // If the avatar id is not found, step stays 0 and the first item is centred.
        foreach (var item in _resIdList)
        {
            if (item == avatarId)
            {
                step = _resIdList.IndexOf(item);
                break;
            }
        }
        // Rotation needed to bring that item to the centre. For example, with five items, centre 2
        // and the hero at index 4, stepNum is -2, which moves item 4 to index 2.
        int stepNum = _centerIndex - step;
        SortItemList(stepNum);
        for (int i = 0; i < _curItemList.Count; i++)
        {
            _curItemList[i].transform.localPosition = new Vector3(_xList[i], 0, 0);
            _curItemList[i].transform.localScale = Vector3.one * _littleScale;
            _curItemList[i].gameObject.SetActive(true);
            _curItemList[i].m_goLockOther.SetActive(false);
        }
        // Shifting the container by the centre slot puts the centre item at the container's x
        // origin: with centre 2 and gap 400, item x 800 plus container x -800 gives 0.
        m_ctItem.localPosition = new Vector3(-_centerIndex * _gap, _ctHeroY, 0);
        _curItem.transform.localScale = Vector3.one;
        ShowHeroData(_curItem);
    }
    #endregion

    #region help function
    /// <summary>
    /// Rotates the item and avatar-id lists by stepNum, so item i moves to i + stepNum wrapped once
    /// by count. For example, count 5 and stepNum 1 send item 4 to index 0 and item 0 to index 1;
    /// stepNum 0 leaves the order unchanged.
    /// </summary>
    private void SortItemList(int stepNum)
    {
        _preCenterItem = _curItemList[_centerIndex];
        int count = _curItemList.Count;
        int index;
        List<HeroItem> tmpItemList = new List<HeroItem>();
        List<string> tmpResIdList = new List<string>();
        for (int i = 0; i < count; i++)
        {
            tmpItemList.Add(null);
            tmpResIdList.Add(null);
        }
        if (stepNum > 0)
        {
            for (int i = 0; i < count; i++)
            {
                index = i + stepNum;
                if (index >= count)
                {
                    index -= count;
                }
                tmpItemList[index] = _curItemList[i];
                tmpResIdList[index] = _resIdList[i];
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                index = i + stepNum;
                if (index < 0)
                {
                    index += count;
                }
                tmpItemList[index] = _curItemList[i];
                tmpResIdList[index] = _resIdList[i];
            }
        }
        _curItemList = tmpItemList;
        _resIdList = tmpResIdList;

        // The new centre is saved as the selected hero and moved to the last sibling so it draws
        // above its neighbours.
        _curItem = _curItemList[_centerIndex];
        _curItem.SaveSelectedHeroId();
        _curItem.transform.SetAsLastSibling();
    }

    private void HandMove()
    {
        // Beyond 10 px of travel, hero clicks are blocked so a drag is not taken as a tap;
        // HideOrShowHeroData(true) re-enables them after the next snap.
        if (_moveDis > 10 || _moveDis < -10)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canClickHero = false;
        }

        HideOrShowHeroData(false);
        if (_deltaX < 0)    // right
        {
            // Only the first move of a gesture sets the direction latch. It stays until a snap
            // resets _canCheckScale, so reversing mid-drag keeps the same neighbour in play.
            if (_canCheckScale)
            {
                _isMoveToRight = true;
                _canCheckScale = false;
            }
            MoveToRight();
        }
        else if (_deltaX > 0)  // left
        {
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
        // _deltaX is negative here, so DoHandMove adds to x and every item moves right. With the
        // gesture started rightwards, the centre shrinks and the left neighbour grows; for
        // example, _deltaX -8 changes each of their scales by 8 * 0.00075 = 0.006.
        if (_isMoveToRight)
        {
            // The check runs before the loop, and when it snaps it zeroes _deltaX, so the loop
            // that follows moves nothing that frame.
            CheckToRightNormal();
            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, -_deltaX * _scaleFactor);
                }
                else if (i == (_centerIndex - 1))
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
            // The gesture started leftwards and is now reversing: the centre grows back and the
            // right neighbour shrinks until CheckToRightCenter snaps them without rotation.
            CheckToRightCenter();
            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, _deltaX * _scaleFactor);
                }
                else if (i == (_centerIndex + 1))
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
        // Moving left after a rightward start undoes that start: the centre grows back, the left
        // neighbour shrinks, and CheckToLeftCenter snaps when the centre reaches its slot.
        if (_isMoveToRight)
        {
            CheckToLeftCenter();
            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, -_deltaX * _scaleFactor);
                }
                else if (i == (_centerIndex - 1))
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
            // With a leftward start, the centre shrinks and the right neighbour grows;
            // CheckToLeftNormal rotates by -1 once that neighbour reaches the centre slot.
            CheckToLeftNormal();
            for (int i = 0; i < _curItemList.Count; i++)
            {
                if (i == _centerIndex)
                {
                    DoHandMove(_curItemList[i], _deltaX * _speedFactor, _deltaX * _scaleFactor);
                }
                else if (i == (_centerIndex + 1))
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
    /// Drives the same movement as a drag, using the fixed _deltaX chosen in Update. _isAotoMoving
    /// tells the Check methods to re-arm hand moves when they snap.
    /// </summary>
    private void AutoMove()
    {
        if (_deltaX < 0)    // right
        {
            _isAotoMoving = true;
            MoveToRight();
            
        }
        else if (_deltaX > 0)  // left
        {
            _isAotoMoving = true;
            MoveToLeft();
        }
    }

    /// <summary>
    /// Moves the item left by deltaX, resets its y to 0 and subtracts deltaS from its uniform
    /// scale, so a negative deltaS enlarges it.
    /// </summary>
    private void DoHandMove(HeroItem item, float deltaX, float deltaS)
    {
        Transform ct = item.transform;
        ct.localPosition = new Vector3(ct.localPosition.x - deltaX, 0, 0);

        ct.localScale -= Vector3.one * deltaS;
    }

    private void CheckToRightCenter()
    {
        // Tests the x the centre would have after this frame's step, so the snap fires instead of
        // a step that would pass the slot.
        if (_curItem.transform.localPosition.x - (_deltaX * _speedFactor) >= _xList[_centerIndex])
        {
            for (int i = 0; i < _curItemList.Count; i++)
            {
                Transform ct = _curItemList[i].transform;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                }
                else
                {
                    _curItemList[i].transform.localScale = Vector3.one * _littleScale;
                }   
            }
            // A snap during auto-move ends it and re-arms hand moves. A snap during a finger drag
            // ends the drag and blocks movement until mouse up.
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

    private void CheckToLeftCenter()
    {
        if (_curItem.transform.localPosition.x - (_deltaX * _speedFactor) <= _xList[_centerIndex])
        {
            for (int i = 0; i < _curItemList.Count; i++)
            {
                Transform ct = _curItemList[i].transform;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                }
                else
                {
                    _curItemList[i].transform.localScale = Vector3.one * _littleScale;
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
        // Reads the item left of centre. Once it would reach the centre slot, the list is rotated
        // by one so that item becomes the centre.
        if (_curItemList[_centerIndex - 1].transform.localPosition.x - (_deltaX * _speedFactor) >= _xList[_centerIndex])
        {
            SortItemList(1);
            for (int i = 0; i < _curItemList.Count; i++)
            {
                Transform ct = _curItemList[i].transform;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                    // Of the snap methods, only this one plays "breathe" on the new centre.
                    _curItemList[i].m_aniBreathe.Play("breathe");
                }
                else
                {
                    _curItemList[i].transform.localScale = Vector3.one * _littleScale;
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
        // Mirror of CheckToRightNormal, using the right neighbour and a rotation of -1.
        if (_curItemList[_centerIndex + 1].transform.localPosition.x - (_deltaX * _speedFactor) <= _xList[_centerIndex])
        {
            SortItemList(-1);
            for (int i = 0; i < _curItemList.Count; i++)
            {
                Transform ct = _curItemList[i].transform;
                ct.localPosition = new Vector3(_xList[i], 0, 0);
                if (i == _centerIndex)
                {
                    ct.localScale = Vector3.one;
                }
                else
                {
                    _curItemList[i].transform.localScale = Vector3.one * _littleScale;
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

    /// <summary>
    /// Snaps all items to their slots without rotating; Update uses it when scrolling is disabled.
    /// It leaves _canMove true so the next drag is allowed.
    /// </summary>
    private void SetLimitToRightCenter()
    {
        for (int i = 0; i < _curItemList.Count; i++)
        {
            Transform ct = _curItemList[i].transform;
            ct.localPosition = new Vector3(_xList[i], 0, 0);
            if (i == _centerIndex)
            {
                ct.localScale = Vector3.one;
            }
            else
            {
                _curItemList[i].transform.localScale = Vector3.one * _littleScale;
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
    /// Same snap as SetLimitToRightCenter, chosen when the last drag delta was negative.
    /// </summary>
    private void SetLimitToLeftCenter()
    {
        for (int i = 0; i < _curItemList.Count; i++)
        {
            Transform ct = _curItemList[i].transform;
            ct.localPosition = new Vector3(_xList[i], 0, 0);
            if (i == _centerIndex)
            {
                ct.localScale = Vector3.one;
            }
            else
            {
                _curItemList[i].transform.localScale = Vector3.one * _littleScale;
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

    private void ShowHeroData(HeroItem item)
    {
        // Clearing _triggerOn means the next drag needs a new press on the trigger area.
        _triggerOn = false;

        m_tfName.text = item.m_heroName;
        m_tfLevel.text = "Lv." + item.m_level + "/" + item.m_elevelByStar;

        m_goCtStar.SetActive(true);
        m_starPos.SetStar(item.m_sStar);
        m_starPos.SetNoStar(item.m_eStar, 16);

        // The weapon section reads _curItem rather than item. With no m_dbHeroInfo, the weapon
        // panel is cleared and hidden.
        if (_curItem.m_dbHeroInfo == null)
        {
            _hasWeapon = false;
            GameTool.ClearParent(m_ctWeapon);
            GameTool.ClearParent(m_ctSkill);
            m_tfNameLevel.text = string.Empty;
            m_tfScore.text = string.Empty;
            m_tfCirt.text = string.Empty;
            m_goWeapon.SetActive(false);
        }
        else
        {
            int weaponUid = _curItem.m_dbHeroInfo.m_wearWeaponId;
            // A weapon uid of -1 means none is worn, so the panel shows with the add button and
            // empty texts.
            if (weaponUid == -1)
            {
                _hasWeapon = false;
                m_goWeapon.SetActive(true);
                m_goAdd.SetActive(true);
                GameTool.ClearParent(m_ctWeapon);
                GameTool.ClearParent(m_ctSkill);
                m_tfNameLevel.text = string.Empty;
                m_tfScore.text = string.Empty;
                m_tfCirt.text = string.Empty;
            }
            else
            {
                _hasWeapon = true;
                m_goWeapon.SetActive(true);
                m_goAdd.SetActive(false);
                DBSingleWeapon dbWeaponInfo = BaseAllSceneSingleton<DataMgr>.GetInstance().m_dbWeaponLib.GetInfoByUid(weaponUid);
                SingleWeaponInfo weaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(dbWeaponInfo.m_weaponId);
                SingleWeaponLevelInfo weaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(weaponInfo.m_id, dbWeaponInfo.m_level);
                SingleSkillInfo skillInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSkillInfo.GetInfoByID(weaponInfo.m_skillId);
                m_tfNameLevel.text = weaponInfo.m_name + " Lv." + dbWeaponInfo.m_level + "/" + weaponInfo.m_eLevel;
                // Percentages are rounded to two decimals, so 3.14159 becomes 3.14.
                m_tfScore.text = "得分加成 " + Math.Round(weaponLevelInfo.m_scrBuff, 2) + "%";
                m_tfCirt.text = "暴击几率 " + Math.Round(weaponLevelInfo.m_criRatio, 2) + "%";
                // Both containers are cleared before the weapon and skill icons load into them.
                GameTool.ClearParent(m_ctWeapon);
                GameTool.ClearParent(m_ctSkill);
                LoadRequest lrWeapon = new LoadRequest(weaponInfo.m_resId, "Prefab/weapon/" + weaponInfo.m_resId);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lrWeapon, m_ctWeapon);
                LoadRequest lrSkill = new LoadRequest(skillInfo.m_icon, "Prefab/skill/" + skillInfo.m_icon);
                BaseAllSceneSingleton<UIMgr>.GetInstance().ShowPreIcon(lrSkill, m_ctSkill);
            }
        }

        SetElementVisible(item.m_heroInfo.m_element);
        HideOrShowHeroData(true);
    }

    private void HideOrShowHeroData(bool isShow)
    {
        // Hero clicks are re-enabled only on show; hiding leaves m_canClickHero as HandMove set
        // it.
        if (isShow)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canClickHero = true;
        }
        if (isShow)
        {
            _curItem.PlayAni();
        }
        else
        {
            _curItem.StopAni();
        }

        // clip
        m_tfName.gameObject.transform.parent.gameObject.SetActive(isShow);
        m_goCtStar.SetActive(isShow);
        m_tfLevel.gameObject.SetActive(isShow);
        m_ctElement.SetActive(isShow);
        // The lock overlay is toggled only for items without m_dbHeroInfo, and for those items the
        // weapon panel stays hidden even on show.
        if (_curItem.m_dbHeroInfo == null)
        {
            _curItem.m_goLockOther.SetActive(isShow);
        }

        // weapon
        if (_curItem.m_dbHeroInfo == null)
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
        // Attr values other than the four listed keep index 0, so the first element is shown; only
        // the entry at index is left active.
        int index = 0;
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
    #endregion

    #region interface
    public HeroItem m_curHeroItem
    {
        get
        {
            return _curItem;
        }
    }
    #endregion

    #region on click
    public void OnClickDownMouseTrigger()
    {
        // Arms dragging for Update until ShowHeroData clears it.
        _triggerOn = true;
        // 若当前为选择英雄的引导步骤，锁住滑动操作
        if (GuideManager.GetInstance().IsGuideActive() && GuideManager.GetInstance().GetCurStep() == (int)GuideStep.GuideSelectHero)
        {
            BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
        }
    }
    #endregion

    #region destroy
    private void OnDestroy()
    {
        // Removes the handler added in Awake.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("updateHeroItem", RefreshHeroItem);
    }
    #endregion
}
