/*
 * Reads the per-level weapon table, where each record is one weapon id at one level. It offers
 * exact lookups by id and level, the leading run of records that cannot level up, and level
 * advancement driven by experience.
 */
using System.Collections.Generic;

public class LibWeaponLevelInfo : BaseInfoLib<SingleWeaponLevelInfo>
{
    /// <summary>
    /// Returns the first record whose id and level both match, or null when there is none.
    /// </summary>
    public SingleWeaponLevelInfo GetInfoByIdAndLevel(int id, int level)
    {
        SingleWeaponLevelInfo info = null;
        foreach (SingleWeaponLevelInfo temp in _singleInfoList)
        {
            if (temp.m_id == id && temp.m_level == level)
            {
                info = temp;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Scans from the start and returns at the first record whose m_upExp is not -1, so only the
    /// records before it are collected.
    /// </summary>
    public List<int> GetNoUpWeaponList()
    {
        List<int> noUpList = new List<int>();
        foreach (SingleWeaponLevelInfo temp in _singleInfoList)
        {
            if (temp.m_upExp == -1f)
            {
                noUpList.Add(temp.m_id);
            }
            else
            {
                return noUpList;
            }
        }
        return noUpList;
    }

    /// <summary>
    /// 通过升级需求获得武器信息
    /// </summary>
    /// <param name="id"> 武器id </param>
    /// <param name="curLevel"> 现在等级 </param>
    /// <param name="eLevel"> 最终等级 </param>
    /// <param name="starExp"> 开始的经验 </param>
    /// <param name="endExp"> 站在新等级上剩下的经验 </param>
    /// <returns> 新等级的武器信息 </returns>
    public SingleWeaponLevelInfo GetNextLevelInfoByUpExp(int id, int curLevel, int eLevel, float starExp, out float endExp)
    {
        endExp = starExp;
        SingleWeaponLevelInfo info = null;
        int oldLevel = curLevel;
        foreach (SingleWeaponLevelInfo temp in _singleInfoList)
        {
            if (temp.m_id == id && temp.m_level == curLevel)
            {
                if (temp.m_upExp <= endExp)
                {
                    // Reaching eLevel stops the loop without spending that level's experience, so
                    // the leftover stays in endExp.
                    if (curLevel == eLevel)
                    {
                        info = temp;
                        break;
                    }
                    endExp = endExp - temp.m_upExp;
                    curLevel++;
                }
                else
                {
                    if (curLevel > oldLevel)
                    {
                        info = temp;
                        return info;
                    }
                    else
                    {
                        info = temp;
                        break;
                    }
                }
                info = temp;
            }
        }
        return info;
    }
}
