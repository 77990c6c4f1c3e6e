/*
 * Keeps one component T alive across scene loads: the first to wake is kept and marked persistent,
 * later copies destroy their whole GameObject, and GetInstance lazily builds a holder object.
 */
using UnityEngine;

/// <summary>
/// 场景单实例
/// </summary>
public class BaseAllSceneSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    /// <summary>
    /// 获取单例
    /// </summary>
    public static T GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            // AddComponent runs Awake before returning, so Awake has already set _instance and
            // persistence by here.
            _instance = go.AddComponent<T>();
            go.name = _instance.GetType().Name;
            go.hideFlags = HideFlags.DontSave;
            go.hideFlags = HideFlags.HideInHierarchy;
        }

        return _instance;
    }
}
