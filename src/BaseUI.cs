using System;
using UnityEngine;

/// <summary>
/// 基础UI类
/// </summary>
public abstract class BaseUI : MonoBehaviour{
    /// <summary>
    /// UI的父类
    /// </summary>
    [HideInInspector]
	public Transform m_parent;

    /// <summary>
    /// True between ShowUI and HideUI.
    /// </summary>
    [HideInInspector]
	public bool m_isShowed;

    /// <summary>
    /// 要传入的数据
    /// </summary>
	protected object _data; 

    /// <summary>
    /// 显示后的回调函数
    /// </summary>
    protected Action _dgtAfterShow;

    public virtual void Awake() {
		
	}

    public virtual void Start() {
		// The screen shows itself on its first Start, so m_parent and SetData must be set before
		// then.
		ShowUI ();
	}

    public virtual void Update() {
		
	}

    public virtual void OnDestroy() {
		
	}

    /// <summary>
    /// 设置UI显示前的数据
    /// </summary>
    /// <param name="data">数据.</param>
    public virtual void SetData(object data, Action dgtAfterShow = null) {
        _data = data;
        _dgtAfterShow = dgtAfterShow;
    }

    /// <summary>
    /// 显示UI
    /// </summary>
	public virtual void ShowUI() {
		// worldPositionStays false keeps the prefab's local layout under the new parent.
		transform.SetParent(m_parent, false);
		// As the last sibling, this UI draws above its siblings.
		transform.SetAsLastSibling ();
        ShowWay(ShowType.NORMAL);

        gameObject.SetActive(true);
        m_isShowed = true;

        // The callback runs only after the object is active and marked as shown.
        if (_dgtAfterShow != null)
            _dgtAfterShow();
	}

    /// <summary>
    /// UI显示方式
    /// </summary>
    protected virtual void ShowWay(ShowType type = ShowType.NORMAL) {
        
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
	public virtual void HideUI() {
		// The object is kept for reuse, and DestroyUI removes it for good.
		gameObject.SetActive(false);
        m_isShowed = false;
	}

    /// <summary>
    /// 销毁UI
    /// </summary>
	public virtual void DestroyUI() {
		Destroy(gameObject);
	}
}
