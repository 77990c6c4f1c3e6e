/*
 * Turns every loaded tip record into plain string lists, one for loading-screen text and one for
 * ready-screen text, both in stored order.
 */
using System.Collections.Generic;

public class LibTipInfo : BaseInfoLib<SingleTipInfo>
{

    /// <summary>
    /// 获得加载文本列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetLoadingTipList()
    {
        List<string> result = new List<string>();
        foreach (SingleTipInfo info in _singleInfoList)
        {
            // There is no filter, so every record adds an entry, even one whose loading tip is
            // empty.
            result.Add(info.m_loadingTip);
        }
        return result;
    }

    /// <summary>
    /// 获得准备界面的提示列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetReadyTipList()
    {
        List<string> result = new List<string>();
        foreach (SingleTipInfo info in _singleInfoList)
        {
            result.Add(info.m_readyTip);
        }
        return result;
    }
}
