/*
 * Queues asset load commands and hands them to a ResLoader one per frame, then serves loaded
 * assets from the loader's m_resDic by id. LoadSingleRes and LoadMutilRes only enqueue, and
 * loading starts on a later Update, so callers must wait for their callback before calling
 * GetResFromMemory. Table loading and the JSON dictionary bypass the queue and go straight to
 * TableJsonLoader.
 */
using UnityEngine;
using System.Collections.Generic;
using MyJson;

/// <summary>
/// 资源管理器
/// 整合异步读取、单个和批量资源
/// 个人目前不太建议用这个，建议直接使用Res读取资源,这个没有去重，会导致创建多个资源
/// </summary>
public class ResMgr : BaseAllSceneSingleton<ResMgr>
{
    private ResLoader _resLoader;

    //资源指令队列
    private List<LoadCmd> _cmdList;

    public override void Awake()
    {
        base.Awake();

        _resLoader = new ResLoader();

        _cmdList = new List<LoadCmd>();
    }

    public override void Update()
    {
        base.Update();

        // Only the head command is taken each frame, so commands start in the order they were
        // queued; three queued commands take three frames to start.
        if (_cmdList.Count > 0)
        {
            LoadCmd tempCmd = _cmdList[0];
            // Removed before dispatch, so the same command is never started twice.
            _cmdList.RemoveAt(0);//删除第头位置的指令

            //资源指令格式：类型、数据(资源请求对象)、回调事件
            switch (tempCmd.m_type)
            {
                case LoadCmd.LoadCmdType.LOAD_SINGLE:
                    _resLoader.LoadSingleRes(tempCmd.m_req, tempCmd.m_dgtSingleLoadFinish);
                    break;

                case LoadCmd.LoadCmdType.LOAD_MUTIL:
                    _resLoader.LoadMutilRes(tempCmd.m_reqList, tempCmd.m_dgtSingleLoadFinish, tempCmd.m_dgtAllLoadFinish);
                    break;
            }
        }
    }

    /// <summary>
    /// 加载一个资源
    /// </summary>
    /// <param name="req"></param>
    /// <param name="dgtSingleLoadFinish"></param>
    public void LoadSingleRes(LoadRequest req, System.Action dgtSingleLoadFinish = null)
    {
        LoadCmd cmd = LoadCmd.GetSingleLoadCmd(req, dgtSingleLoadFinish);
        _cmdList.Add(cmd);
    }

    /// <summary>
    /// 加载一批资源
    /// </summary>
    /// <param name="reqList">某个图片列表</param>
    /// <param name="dgtSingleLoadFinish">加载完某个图片的回调</param>
    /// <param name="dgtAllLoadFinish">加载完这批图片的回调</param>
    public void LoadMutilRes(List<LoadRequest> reqList, System.Action dgtSingleLoadFinish = null, System.Action dgtAllLoadFinish = null)
    {
        LoadCmd cmd = LoadCmd.GetMutilLoadCmd(reqList, dgtSingleLoadFinish, dgtAllLoadFinish);
        _cmdList.Add(cmd);
    }

    /// <summary>
    /// 加载txt文件
    /// </summary>
    public void LoadTable(string path, System.Action dgtAllResLoadFinish = null)
    {
        // Goes straight to TableJsonLoader without passing through the command queue.
        TableJsonLoader.GetInstance().LoadAssetbundle(path,dgtAllResLoadFinish);
    }

    /// <summary>
    /// 从内存中获取资源
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public UnityEngine.Object GetResFromMemory(string id)
    {
        UnityEngine.Object obj = null;
        // A missing id returns null and logs a warning, so an asset that has not finished loading
        // looks the same as an unknown id.
        if (_resLoader.m_resDic.ContainsKey(id))
        {
            obj = _resLoader.m_resDic[id];
        }
        else
        {
            GameLog.GLogWarning(this, "get resource failed, id: " + id);
        }
        return obj;
    }

    public T GetResFromMemory<T>(string id) where T : UnityEngine.Object
    {
        // The as cast yields null both when the id is missing and when the stored asset is of
        // another type.
        return GetResFromMemory(id) as T;
    }

    /// <summary>
    /// 释放单个资源
    /// </summary>
    /// <param name="id"></param>
    public void UnloadSingleRes(string id)
    {
        if (_resLoader.m_resDic.ContainsKey(id))
        {
            // Unloads the asset from memory and then drops its entry; an unknown id does nothing.
            UnityEngine.Resources.UnloadAsset(_resLoader.m_resDic[id]);
            _resLoader.m_resDic.Remove(id);
        }
    }

    /// <summary>
    /// 释放某个场景的资源
    /// </summary>
    public void UnloadResByScene(string name)
    {
        List<LoadRequest> list = new List<LoadRequest>();
        foreach (LoadRequest req in list)
        {
            if (_resLoader.m_resDic.ContainsKey(req.m_id))
            {
                _resLoader.m_resDic.Remove(req.m_id);
            }
        }

        UnityEngine.Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 清除内存中资源的引用
    /// </summary>
    public void ClearResRef()
    {
        // Only drops the dictionary references; unlike UnloadSingleRes, this does not call
        // Resources.UnloadAsset.
        _resLoader.m_resDic.Clear();
    }

    public Dictionary<string, JsonNode_Array> m_jsonDataDic
    {
        get { return TableJsonLoader.GetInstance().m_jsonDataDic; }
    }
}
