/*
 * Lazily builds one persistent, hidden GameObject that holds this component and an AudioSource;
 * SoundManager uses that source as its music channel and compares BgmName against requested
 * tracks.
 */
using UnityEngine;

public class BGMPlayer : MonoBehaviour
{
    private static AudioSource _source;
    private static BGMPlayer _instance = null;

    private string bgmName = string.Empty;
    public string BgmName { get { return bgmName; } set { bgmName = value; } }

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

    public static BGMPlayer GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            // Kept across scene loads so music continues, and hidden from the editor hierarchy a
            // few lines below.
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<BGMPlayer>();
            _source = go.AddComponent<AudioSource>();
            go.name = _instance.GetType().Name;
            go.hideFlags = HideFlags.HideInHierarchy;
        }
        return _instance;
    }

    public static AudioSource GetAudioSource()
    {
        // Goes through GetInstance so _source exists before it is returned.
        if (_instance == null)
        {
            GetInstance();
        }
        return _source;
    }
    #endregion
}
