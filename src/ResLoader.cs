using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源加载器: loads each request's url with Resources.Load and keeps the asset in m_resDic under
/// the request's id. Loading is synchronous, so the callbacks run before the load call returns.
/// A request is loaded again even when its id is already in memory; the newer asset replaces the
/// older one.
/// </summary>
public class ResLoader
{
    public Dictionary<string, UnityEngine.Object> m_resDic = new Dictionary<string, UnityEngine.Object>();

    public void LoadSingleRes(LoadRequest req, Action dgtSingleLoadFinish)
    {
        Load(req);
        if (dgtSingleLoadFinish != null)
        {
            dgtSingleLoadFinish();
        }
    }

    public void LoadMutilRes(List<LoadRequest> reqList, Action dgtSingleLoadFinish, Action dgtAllLoadFinish)
    {
        foreach (LoadRequest req in reqList)
        {
            Load(req);
            if (dgtSingleLoadFinish != null)
            {
                dgtSingleLoadFinish();
            }
        }
        if (dgtAllLoadFinish != null)
        {
            dgtAllLoadFinish();
        }
    }

    /// <summary>
    /// A path with no asset stores nothing, so ResMgr.GetResFromMemory reports the id as missing.
    /// </summary>
    private void Load(LoadRequest req)
    {
        UnityEngine.Object obj = Resources.Load(req.m_url);
        if (obj != null)
        {
            m_resDic[req.m_id] = obj;
        }
        else
        {
            GameLog.GLogWarning(this, "load resource failed, id: " + req.m_id + ", url: " + req.m_url);
        }
    }
}
