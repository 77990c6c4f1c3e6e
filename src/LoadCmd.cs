using System;
using System.Collections.Generic;

/// <summary>
/// 资源指令: one entry of ResMgr's queue, either a single request or a batch, with its callbacks.
/// </summary>
public class LoadCmd
{
    public enum LoadCmdType
    {
        LOAD_SINGLE,
        LOAD_MUTIL,
    }

    public LoadCmdType m_type;
    public LoadRequest m_req;
    public List<LoadRequest> m_reqList;
    /// <summary>
    /// For a single command: called once it is loaded. For a batch: called after each request.
    /// </summary>
    public Action m_dgtSingleLoadFinish;
    /// <summary>
    /// Batch only: called once every request of the batch is loaded.
    /// </summary>
    public Action m_dgtAllLoadFinish;

    public static LoadCmd GetSingleLoadCmd(LoadRequest req, Action dgtSingleLoadFinish)
    {
        LoadCmd cmd = new LoadCmd();
        cmd.m_type = LoadCmdType.LOAD_SINGLE;
        cmd.m_req = req;
        cmd.m_dgtSingleLoadFinish = dgtSingleLoadFinish;
        return cmd;
    }

    public static LoadCmd GetMutilLoadCmd(List<LoadRequest> reqList, Action dgtSingleLoadFinish, Action dgtAllLoadFinish)
    {
        LoadCmd cmd = new LoadCmd();
        cmd.m_type = LoadCmdType.LOAD_MUTIL;
        cmd.m_reqList = reqList;
        cmd.m_dgtSingleLoadFinish = dgtSingleLoadFinish;
        cmd.m_dgtAllLoadFinish = dgtAllLoadFinish;
        return cmd;
    }
}
