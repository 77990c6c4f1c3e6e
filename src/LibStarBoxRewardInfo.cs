/*
 * Picks the star box reward records that belong to one chapter from the inherited _singleInfoList
 * and keeps their stored order.
 */
using System.Collections.Generic;

public class LibStarBoxRewardInfo : BaseInfoLib<SingleStarBoxRewardInfo>
{

    /// <summary>
    /// 根据章节号获取该章节所有星数宝箱信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public List<SingleStarBoxRewardInfo> GetInfoListByChapterIndex(int index)
    {
        // Each call builds a new list, so callers may change it freely; a chapter with no records
        // gives an empty list.
        List<SingleStarBoxRewardInfo> list = new List<SingleStarBoxRewardInfo>();
        foreach (SingleStarBoxRewardInfo info in _singleInfoList)
        {
            if (info.m_chapterIndex == index)
            {
                list.Add(info);
            }
        }

        return list;
    }
}
