/*
 * Uses the same lazy singleton pattern as BGMPlayer but on its own GameObject, so SoundManager's
 * sound-effect AudioSource can play, pause and loop apart from the music source.
 */
using UnityEngine;

public class EffectPlayer : MonoBehaviour
{
    private static AudioSource _source;
    private static EffectPlayer _instance = null;

    public virtual void Awake()
    {

    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    #region singleton
    private void OnDestroy()
    {

    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    public static EffectPlayer GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            DontDestroyOnLoad(go);
            // The component and the AudioSource are created in the same call, so _source is set
            // whenever _instance is.
            _instance = go.AddComponent<EffectPlayer>();
            _source = go.AddComponent<AudioSource>();
            go.name = _instance.GetType().Name;
            go.hideFlags = HideFlags.HideInHierarchy;
        }
        return _instance;
    }

    public static AudioSource GetAudioSource()
    {
        if (_instance == null)
        {
            GetInstance();
        }
        return _source;
    }
    #endregion
}
