/*
 * Creates UI elements and panels from prefabs, keeps the live instances by key and plays a timed
 * door transition. Each Show method instantiates a prefab that ResMgr already holds in memory, or
 * else calls LoadSingleRes and does the same work in its callback. Instances go into _uiDic, which
 * HideUI, GetUIByKe and the destroy methods look up, and panels are handed to PanelMgr to show.
 * The door runs in steps: ShowDoor records the state and delay, Update counts time and calls
 * DoShowDoor, then Update polls the Animator until the clip ends and queues messages through
 * MSGCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class UIMgr : BaseAllSceneSingleton<UIMgr>
{
    /// <summary>
    /// Live instances by key. ShowUI and ShowPanel insert with Add, so showing a key that is still
    /// recorded makes Add throw; ShowPanel avoids this by reusing the recorded instance.
    /// </summary>
    Dictionary<string, BaseUI> _uiDic;
    /// <summary>
    /// Holds only the door Animator, under "aniDoor", so later door plays reuse the instance
    /// created the first time.
    /// </summary>
    Dictionary<string, Animator> _aniDic;
    /// <summary>
    /// True while the delay before DoShowDoor is still counting.
    /// </summary>
    bool _startPlay;
    /// <summary>
    /// True while the door clip runs and Update watches for its end.
    /// </summary>
    bool _isPlaying;
    float _timer = 0;
    /// <summary>
    /// Seconds of unscaled time to wait; reset to 0 each time the wait ends.
    /// </summary>
    float _delayTime = 0;
    Transform _parent;
    string _stateName;
    Action _dgtAfterAni;
    public override void Awake()
    {
        base.Awake();
        _uiDic = new Dictionary<string, BaseUI>();
        _aniDic = new Dictionary<string, Animator>();
    }
    public override void Update()
    {
        base.Update();
        if (_startPlay)
        {
            // Unscaled time, so the wait also advances while Time.timeScale is zero.
            _timer += Time.unscaledDeltaTime;
            if (_timer >= _delayTime)
            {
                _startPlay = false;
                _timer = 0;
                _delayTime = 0;
                DoShowDoor();
            }
        }
        if (_isPlaying)
        {
            // The key exists here: each path that sets _isPlaying either read this Animator from
            // _aniDic or adds it before Update runs again.
            Animator ani = _aniDic["aniDoor"];
            AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
            // IsName stops a frame in which the Animator has not yet switched to the requested
            // state from ending the wait early; normalizedTime reaching 1 means one full play of
            // the clip.
            if (info.IsName(_stateName) && info.normalizedTime >= 1)
            {
                if (_stateName == "close")
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgDefine.DOOR_CLOSED, null);
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgDefine.PLAY_EFFECT, new MicData(AudioDefine.ui_fight002, false));
                }
                _isPlaying = false;
                // _isPlaying is cleared before the callback, so each finished play calls it once
                // and the next Update does not repeat it.
                if (_dgtAfterAni != null)
                {
                    _dgtAfterAni();
                }
            }
        }
    }

    /// <summary>
    /// The parent is only stored on ui.m_parent; this method does not attach the object itself.
    /// dgtAfterLoad receives the new object before SetData, and dgtAfterShow is handed on to
    /// SetData.
    /// </summary>
    public void ShowUI(string id, Transform parent, object data = null, Action dgtAfterShow = null, Action<GameObject> dgtAfterLoad = null)
    {
        UnityEngine.Object obj = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(id);
        if (obj != null)
        {
            GameObject go = GameObject.Instantiate((BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(id) as GameObject)) as GameObject;
            BaseUI ui = go.GetComponent<BaseUI>();
            ui.m_parent = parent;
            // "screenMask" is never recorded, so several masks can exist at once and HideUI or
            // GetUIByKe cannot find one by that id.
            if (id != "screenMask")
            {
                _uiDic.Add(id, ui);
            }
            if (dgtAfterLoad != null)
            {
                dgtAfterLoad(ui.gameObject);
            }
            ui.SetData(data, dgtAfterShow);
        }
        else
        {
            LoadRequest req = GameTool.GetLoadRequest(id);
            BaseAllSceneSingleton<ResMgr>.GetInstance().LoadSingleRes(req, delegate
            {
                GameObject go = GameObject.Instantiate((BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(req.m_id) as GameObject)) as GameObject;
                BaseUI ui = go.GetComponent<BaseUI>();
                ui.m_parent = parent;
                if (id != "screenMask")
                {
                    _uiDic.Add(id, ui);
                }
                if (dgtAfterLoad != null)
                {
                    dgtAfterLoad(ui.gameObject);
                }
                ui.SetData(data, dgtAfterShow);
            });
        }
    }
    /// <summary>
    /// An unknown id does nothing; the entry stays in _uiDic after hiding, unlike in
    /// DestrdoyUINotMask.
    /// </summary>
    public void HideUI(string id)
    {
        BaseUI ui = null;
        _uiDic.TryGetValue(id, out ui);
        if (ui != null)
        {
            ui.HideUI();
        }
    }
    /// <summary>
    /// Removes the key even when no instance was recorded, so the id can be shown again afterwards.
    /// </summary>
    public void DestrdoyUINotMask(string id)
    {
        BaseUI ui = null;
        _uiDic.TryGetValue(id, out ui);
        if (ui != null)
        {
            ui.DestroyUI();
        }
        _uiDic.Remove(id);
    }
    /// <summary>
    /// key2  当作父ID
    /// </summary>
    /// <param name="id"></param>
    /// <param name="parent"></param>
    /// <param name="data"></param>
    /// <param name="dgtAfterShow"></param>
    /// <param name="destroyPrePanel"></param>
    /// <param name="hidePrePanel"></param>
    public void ShowPanel(string id, Transform parent, object data = null, Action dgtAfterShow = null, bool destroyPrePanel = true, bool hidePrePanel = true,string key2="")
    {
        // The storage key is key2 when given, otherwise id, while the prefab is always loaded by
        // id, so one prefab can live as several panels under different keys. Example: id "shop"
        // with key2 "shop2" loads "shop" and stores the instance as "shop2".
        string key = string.Empty;
        if (key2 == string.Empty)
        {
            key = id;
        }
        else
        {
            key = key2;
        }
        // A recorded, not destroyed instance is reused: only its parent is updated before PanelMgr
        // shows it again.
        if (IsUIExisted(key))
        {
            BasePanel basePanel = _uiDic[key] as BasePanel;
            basePanel.m_parent = parent;
            BaseAllSceneSingleton<PanelMgr>.GetInstance().ShowPanel(basePanel, data, dgtAfterShow, destroyPrePanel, hidePrePanel);
        }
        else
        {
            LoadRequest req = GameTool.GetLoadRequest(id);
            UnityEngine.Object obj = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(id);
            if (obj != null)
            {
                GameObject go = GameObject.Instantiate(obj as GameObject) as GameObject;
                BasePanel panel = go.GetComponent<BasePanel>();
                panel.m_parent = parent;
                if (key2 == string.Empty)
                {
                    _uiDic.Add(id, panel);
                }
                else
                {
                    _uiDic.Add(key2, panel);
                }
                BaseAllSceneSingleton<PanelMgr>.GetInstance().ShowPanel(panel, data, dgtAfterShow, destroyPrePanel, hidePrePanel);
            }
            else
            {
                BaseAllSceneSingleton<ResMgr>.GetInstance().LoadSingleRes(req, delegate
                {
                    GameObject go = GameObject.Instantiate((BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(req.m_id) as GameObject)) as GameObject;
                    BasePanel panel = go.GetComponent<BasePanel>();
                    panel.m_parent = parent;
                    if (key2 == string.Empty)
                    {
                        _uiDic.Add(id, panel);
                    }
                    else
                    {
                        _uiDic.Add(key2, panel);
                    }
                    BaseAllSceneSingleton<PanelMgr>.GetInstance().ShowPanel(panel, data, dgtAfterShow, destroyPrePanel, hidePrePanel);
                });
            }
        }
    }
    public void HidePanel()
    {
        BaseAllSceneSingleton<PanelMgr>.GetInstance().HidePanel();
    }
    /// <summary>
    /// PanelMgr.DestroyPanel takes no id; here the id selects only which _uiDic entry to drop.
    /// </summary>
    public void DestroyPanel(string id)
    {
        BaseAllSceneSingleton<PanelMgr>.GetInstance().DestroyPanel();
        if (_uiDic.ContainsKey(id)) { _uiDic.Remove(id); }
    }
    /// <summary>
    /// SetParent with false keeps the prefab's local position, rotation and scale relative to ct
    /// before the uniform scale is applied; the instance is not recorded in _uiDic and
    /// dgtSingleLoadFinish receives no object.
    /// </summary>
    public void ShowPreIcon(LoadRequest req, Transform ct, Action dgtSingleLoadFinish = null, float scale = 1)
    {
        UnityEngine.Object obj = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(req.m_id);
        if (obj != null)
        {
            GameObject go = GameObject.Instantiate(obj as GameObject) as GameObject;
            go.transform.SetParent(ct, false);
            go.transform.localScale = Vector3.one * scale;
            if (dgtSingleLoadFinish != null)
            {
                dgtSingleLoadFinish();
            }
        }
        else
        {
            BaseAllSceneSingleton<ResMgr>.GetInstance().LoadSingleRes(req, delegate
           {
               obj = GameObject.Instantiate(BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(req.m_id));
               GameObject go = obj as GameObject;
               go.transform.SetParent(ct, false);
               go.transform.localScale = Vector3.one * scale;
               if (dgtSingleLoadFinish != null)
               {
                   dgtSingleLoadFinish();
               }
           });
        }        
    }
    /// <summary>
    /// Works like the scaling overload but passes the new object out; dgtBeforeShow sees it before
    /// it is parented to ct. Because dgtSingleLoadFinish has no default, a call with only req and
    /// ct resolves to the scaling overload.
    /// </summary>
    public void ShowPreIcon(LoadRequest req, Transform ct, Action<GameObject> dgtSingleLoadFinish, Action<GameObject> dgtBeforeShow = null)
    {
        GameObject go;
        UnityEngine.Object obj = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(req.m_id);
        if (obj == null)
        {
            BaseAllSceneSingleton<ResMgr>.GetInstance().LoadSingleRes(req, delegate
            {
                go = GameObject.Instantiate(BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(req.m_id) as GameObject);
                if (dgtBeforeShow != null)
                {
                    dgtBeforeShow(go);
                }
                go.transform.SetParent(ct, false);
                if (dgtSingleLoadFinish != null)
                {
                    dgtSingleLoadFinish(go);
                }
            });
        }
        else
        {
            go = GameObject.Instantiate(obj as GameObject);
            if (dgtBeforeShow != null)
            {
                dgtBeforeShow(go);
            }
            go.transform.SetParent(ct, false);
            if (dgtSingleLoadFinish != null)
            {
                dgtSingleLoadFinish(go);
            }
        }
    }

    /// <summary>
    /// Returns null when the key is missing or the instance is not a T.
    /// </summary>
    public T GetUIByKe<T>(string id) where T : BaseUI
    {
        BaseUI ui = null;
        _uiDic.TryGetValue(id, out ui);
        return ui as T;
    }

    /// <summary>
    /// Unity's == null is true for a destroyed object, so an entry whose object was destroyed
    /// elsewhere is purged here and the caller builds a new instance.
    /// </summary>
    private bool IsUIExisted(string id)
    {
        if (_uiDic.ContainsKey(id))
        {
            if (_uiDic[id] == null)
            {
                _uiDic.Remove(id);
                return false;
            }
            GameLog.Glog(this, "ui has been existed: " + id);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reuses the cached door Animator when it has one; otherwise it instantiates the door prefab,
    /// from memory or after loading, caches the Animator at Canvas/aniDoor and plays the same
    /// state. Each branch queues DOOR_START_CLOSE just before a close plays.
    /// </summary>
    private void DoShowDoor()
    {
        Animator ani = null;
        _aniDic.TryGetValue("aniDoor", out ani);
        if (ani != null)
        {
            if (_stateName == "close")
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgDefine.DOOR_START_CLOSE, null);
            }
            ani.Play(_stateName);
            _isPlaying = true;
        }
        else
        {
            UnityEngine.Object obj = BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>("door");
            if (obj != null)
            {
                GameObject door = GameObject.Instantiate((obj) as GameObject);
                Animator newAni = door.transform.Find("Canvas/aniDoor").GetComponent<Animator>();
                door.gameObject.SetActive(true);
                if (_stateName == "close")
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgDefine.DOOR_START_CLOSE, null);
                }
                newAni.Play(_stateName);
                _isPlaying = true;
                // An entry found here holds a destroyed Animator, since the lookup above treated
                // it as null, and Dictionary.Add throws on an existing key.
                if (_aniDic.ContainsKey("aniDoor"))
                {
                    _aniDic.Remove("aniDoor");
                }
                _aniDic.Add("aniDoor", newAni);
            }
            else
            {
                LoadRequest req = GameTool.GetLoadRequest("door");
                BaseAllSceneSingleton<ResMgr>.GetInstance().LoadSingleRes(req, delegate
                {
                    GameObject door = GameObject.Instantiate((BaseAllSceneSingleton<ResMgr>.GetInstance().GetResFromMemory<UnityEngine.Object>(req.m_id) as GameObject)) as GameObject;
                    Animator newAni = door.transform.Find("Canvas/aniDoor").GetComponent<Animator>();
                    door.gameObject.SetActive(true);
                    if (_stateName == "close")
                    {
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgDefine.DOOR_START_CLOSE, null);
                    }
                    newAni.Play(_stateName);
                    _isPlaying = true;
                    if (_aniDic.ContainsKey("aniDoor"))
                    {
                        _aniDic.Remove("aniDoor");
                    }
                    _aniDic.Add("aniDoor", newAni);
                });
            }
        }
        //关门音效挪到动画完全播完消息
        if (_stateName == "open")
        {
            // Queued when play is requested; in the load branch that is before the door object has
            // been created.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MsgDefine.PLAY_EFFECT, new MicData(AudioDefine.ui_fight001, false));
        }
    }

    /// <summary>
    /// For "open" the wait grows by delayTime plus 0.2 seconds; other states ignore delayTime, and
    /// with nothing pending they start on the next Update. Example: ShowDoor(p, "open", cb, 0.5)
    /// waits 0.7 s; two such calls before the door starts add up to 1.4 s, and the later call's
    /// state and callback win.
    /// </summary>
    public void ShowDoor(Transform parent, string stateName, Action dgtAfterAni = null, float delayTime = 0)
    {
        _stateName = stateName;
        _dgtAfterAni = dgtAfterAni;
       
        if (stateName == "open")
        {
            _delayTime += delayTime + 0.2f;
        }
        _startPlay = true;
    }

    /// <summary>
    /// The last requested door state, returned even while the wait or the clip is still running.
    /// </summary>
    public string m_stateName
    {
        get
        {
            return _stateName;
        }
    }
}
