/*
 * Keeps one component T per scene: the first to wake becomes the instance, later copies destroy
 * their GameObject, and GetInstance or Init builds a holder when none exists. Nothing marks it
 * persistent, so a scene load destroys it and the next call creates a new one.
 */
using UnityEngine;

/// <summary>
/// 单场景单实例
/// </summary>
public abstract class BaseSingleSceneSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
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
    /// 初始化单例
    /// </summary>
    public static void Init()
    {
        _instance = GetInstance();
    }

    /// <summary>
    /// 获取单例
    /// </summary>
    public static T GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            _instance = go.AddComponent<T>();
            go.name = _instance.GetType().Name;
            go.hideFlags = HideFlags.DontSave;
            go.hideFlags = HideFlags.HideInHierarchy;
        }

        return _instance;
    }
}
