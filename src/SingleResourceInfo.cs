using System.Collections.Generic;
using MyJson;

/// <summary>
/// 资源表：资源ID对应的Resources路径，以及预加载它的场景。
/// </summary>
public class SingleResourceInfo : BaseSingleInfo
{
    private string _resId;
    public string m_resId { get { return _resId; } }

    /// <summary>
    /// Resources path, for example "Prefab/panel/shopPanel".
    /// </summary>
    private string _url;
    public string m_url { get { return _url; } }

    /// <summary>
    /// Scene name whose loading preloads this resource; empty for none.
    /// </summary>
    private string _belong;
    public string m_belong { get { return _belong; } }

    private bool _preload;
    public bool m_preload { get { return _preload; } }

    public SingleResourceInfo()
    {

    }

    public override bool Init(IDictionary<string, IJsonNode> record)
    {
        if (record["id"].ToString() == "null")
            return false;
        _id = record["id"].AsInt();

        _resId = record["resId"].ToString();
        _url = record["url"].ToString();
        _belong = StrValue(record["belong"], string.Empty);
        // preload is 1 to preload with the belong scene, 0 otherwise.
        _preload = InitValue(record["preload"], 0) == 1;
        return true;
    }
}
