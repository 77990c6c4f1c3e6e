using UnityEngine;

/// <summary>
/// 配置管理器：持有所有配置表。
/// Init must run after ResMgr.LoadTable has loaded the tables.
/// </summary>
public class ConfigMgr : BaseAllSceneSingleton<ConfigMgr>
{
    public ConfigParse m_configParse;

    /// <summary>
    /// Builds every config table from the JSON tables ResMgr has loaded.
    /// </summary>
    public void Init()
    {
        m_configParse = new ConfigParse();
        m_configParse.Init(BaseAllSceneSingleton<ResMgr>.GetInstance().m_jsonDataDic);
    }
}
