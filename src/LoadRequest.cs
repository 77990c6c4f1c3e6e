/// <summary>
/// 资源加载请求
/// One resource to load: m_url is its Resources path (e.g. "Prefab/weapon/w001"), m_id the key it
/// is kept under in ResMgr's memory, m_belong the scene it was preloaded for (may be null).
/// </summary>
public class LoadRequest
{
    public string m_id;
    public string m_url;
    public string m_belong;

    public LoadRequest(string id, string url, string belong = null)
    {
        m_id = id;
        m_url = url;
        m_belong = belong;
    }
}
