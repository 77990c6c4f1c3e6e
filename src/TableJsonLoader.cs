using System.Collections.Generic;
using MyJson;
using UnityEngine;

/// <summary>
/// 配置表加载器：读取一个目录下所有的json表，按表名保存。
/// </summary>
public class TableJsonLoader : BaseAllSceneSingleton<TableJsonLoader>
{
    /// <summary>
    /// Every loaded table, keyed by its asset name (the ConfigParse member name, e.g. "libHeroInfo").
    /// </summary>
    public Dictionary<string, JsonNode_Array> m_jsonDataDic = new Dictionary<string, JsonNode_Array>();

    /// <summary>
    /// Loads every text asset under the Resources folder path, each a JSON array of rows, then
    /// calls dgtLoadFinish (may be null).
    /// </summary>
    public void LoadAssetbundle(string path, System.Action dgtLoadFinish)
    {
        TextAsset[] assets = Resources.LoadAll<TextAsset>(path);
        foreach (TextAsset asset in assets)
        {
            m_jsonDataDic[asset.name] = (JsonNode_Array)JsonParser.Parse(asset.text);
        }

        if (dgtLoadFinish != null)
        {
            dgtLoadFinish();
        }
    }
}
