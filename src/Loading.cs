using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Root of the "Loading" scene, which SceneMgr.LoadScene passes through. On the first entry of a
/// run it boots the game data in this order: the config tables (ResMgr.LoadTable, then ConfigMgr
/// builds its ConfigParse), the save database (DataMgr.InitDBTable, which needs the config's
/// database version and may wipe PlayerPrefs), then the player data (PlayerData.InitData, which
/// needs the config, the database and a clean PlayerPrefs to tell a first login). Every entry then
/// preloads the resources the next scene needs (SceneMgr.m_loadRequest) and loads that scene.
/// </summary>
public class Loading : BaseScene<Loading>
{
    /// <summary>
    /// 加载提示
    /// </summary>
    public Text m_txTip;

    public override void Start()
    {
        base.Start();
        // The tables are loaded once per run; the config is empty until then.
        if (BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse == null)
        {
            BaseAllSceneSingleton<ResMgr>.GetInstance().LoadTable("Config", () =>
            {
                BaseAllSceneSingleton<ConfigMgr>.GetInstance().Init();
                BaseAllSceneSingleton<DataMgr>.GetInstance().InitDBTable();
                BaseAllSceneSingleton<PlayerData>.GetInstance().InitData();
                // From now on SDKManager reports the player's scores to the leaderboards.
                SDKManager.GetSDKManager().isPlayerDataDone = true;
                LoadNextScene();
            });
        }
        else
        {
            LoadNextScene();
        }
    }

    private void LoadNextScene()
    {
        m_txTip.text = BaseAllSceneSingleton<TipMgr>.GetInstance().GetTipByUseRange(TipUseRange.tip_loading);
        // m_loadRequest is read once: with m_tempLoad set, a read hands out Main's list and clears
        // the flag.
        List<LoadRequest> reqList = BaseAllSceneSingleton<SceneMgr>.GetInstance().m_loadRequest;
        BaseAllSceneSingleton<ResMgr>.GetInstance().LoadMutilRes(reqList, null, () =>
        {
            SceneManager.LoadSceneAsync(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_nextScene);
        });
    }
}
