/*
 * Queries the weapon table. SortWeapon orders owned weapons by their m_sort weight, which it gets
 * from GetSortById, and wraps each one in WeaponData with its unique id. The other methods look up
 * an icon by id, collect ids by max count, or expose the backing list.
 */
using System.Collections.Generic;

public class LibWeaponInfo : BaseInfoLib<SingleWeaponInfo>
{
    /// <summary>
    /// 按照权重排列武器ID列表
    /// </summary>
    /// <param name="idList"></param>
    /// <param name="uidList"></param>
    public List<WeaponData> SortWeapon(List<int> idList, List<int> uidList)
    {
        List<WeaponData> infoList = new List<WeaponData>();
        for (int i = 0, j = idList.Count; i < j; i++)
        {
            for (int k = i + 1; k < j; k++)
            {
                // Example: ids [5,7] with weights 3 and 1 swap to [7,5], and their uids swap along
                // with them so each pair stays together.
                if (GetSortById(idList[i]) > GetSortById(idList[k]))
                {
                    int tempId = idList[i];
                    idList[i] = idList[k];
                    idList[k] = tempId;

                    int tempUId = uidList[i];
                    uidList[i] = uidList[k];
                    uidList[k] = tempUId;
                }
            }
        }
        for (int i = 0; i < idList.Count; i++)
        {
            // An id that is not in the table adds nothing, so the result can be shorter than
            // idList.
            foreach (SingleWeaponInfo info in _singleInfoList)
            {
                if (idList[i] == info.m_id)
                {
                    infoList.Add(new WeaponData(info, uidList[i]));
                    break;
                }
            }
        }
        return infoList;
    }

    /// <summary>
    /// 通过ID返回武器的权重
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetSortById(int id)
    {
        foreach (SingleWeaponInfo info in _singleInfoList)
        {
            if (info.m_id == id)
            {
                return info.m_sort;
            }
        }
        return 0;
    }

    /// <summary>
    /// 通过ID返回武器的图片ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetResIdById(int id)
    {
        string result = string.Empty;
        foreach (SingleWeaponInfo info in _singleInfoList)
        {
            if (info.m_id == id)
            {
                // There is no break here, so when ids are duplicated the last match wins, unlike
                // in GetSortById.
                result = info.m_resId;
            }
        }
        return result;
    }

    public List<SingleWeaponInfo> m_infoList
    {
        get { return _singleInfoList; }
    }

    /// <summary>
    /// 获得指定个数武器信息列表
    /// </summary>
    /// <param name="max"></param>
    /// <returns></returns>
    public List<int> GetWeaponIdListByMax(int max)
    {
        List<int> result = new List<int>();
        foreach (SingleWeaponInfo info in _singleInfoList)
        {
            if (info.m_maxNum == max)
            {
                result.Add(info.m_id);
            }
        }
        return result;
    }
}
