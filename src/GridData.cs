/// <summary>
/// Grid类型
/// </summary>
#if DUPLICATE_DEFINITIONS // the copy built is in GridType.cs
public enum GridType
{
    GRID_ITEM,
    GRID_WEAPON,
}
#endif

/// <summary>
/// Wraps either an owned item or an owned weapon for a bag cell; only the member matching
/// m_gridType is set.
/// </summary>
public class GridData
{
    public GridType m_gridType;
    DBSingleItem _dbItemInfo;
    DBSingleWeapon _dbWeaponInfo;

    public GridData(DBSingleItem item = null, DBSingleWeapon weapon = null, GridType type = GridType.GRID_ITEM)
    {
        _dbItemInfo = item;
        _dbWeaponInfo = weapon;
        m_gridType = type;
    }

    public string m_icon
    {
        get
        {
            if (m_gridType == GridType.GRID_ITEM)
            {
                SingleItemInfo tempSingleItemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(_dbItemInfo.m_itemId);
                return tempSingleItemInfo.m_icon;
            }
            else
            {
                string tempStr = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetResIdById(_dbWeaponInfo.m_weaponId);
                return tempStr;
            }
        }
    }

    /// <summary>
    /// Item only; on a weapon grid the item reference is null.
    /// </summary>
    public int m_num
    {
        get
        {
            return _dbItemInfo.m_num;
        }
    }

    /// <summary>
    /// Level, stars and weapon lookups are weapon only.
    /// </summary>
    public int m_level
    {
        get
        {
            return _dbWeaponInfo.m_level;
        }
    }

    public int m_eStar
    {
        get
        {
            return BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_dbWeaponInfo.m_weaponId).m_eStar;
        }
    }

    public int m_sStar
    {
        get
        {
            return _dbWeaponInfo.m_curStar;
        }
    }

    /// <summary>
    /// Items are identified by config item id, weapons by their own instance id, so the two id
    /// spaces share the "updateBagGrid" comparison.
    /// </summary>
    public int m_materialId
    {
        get
        {
            if (m_gridType == GridType.GRID_ITEM)
            {
                return _dbItemInfo.m_itemId;
            }
            else
            {
                return _dbWeaponInfo.m_id;
            }
        }
    }

    /// <summary>
    /// Experience this material gives: the same-element value when its element matches the upgraded
    /// weapon, otherwise the normal value.
    /// </summary>
    public float GetExpByWeaponElement(Attr type)
    {
        if (m_gridType == GridType.GRID_ITEM)
        {
            SingleItemInfo tempSingleItemInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libItemInfo.GetInfoByID(_dbItemInfo.m_itemId);
            if (tempSingleItemInfo.m_element == type)
            {
                return tempSingleItemInfo.m_sameExp;
            }
            else
            {
                return tempSingleItemInfo.m_normalExp;
            }
        }
        else
        {
            SingleWeaponLevelInfo tempSingleWeaponLevelInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponLevelInfo.GetInfoByIdAndLevel(_dbWeaponInfo.m_weaponId, _dbWeaponInfo.m_level);
            SingleWeaponInfo tempSingleWeaponInfo = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libWeaponInfo.GetInfoByID(_dbWeaponInfo.m_weaponId);
            if (tempSingleWeaponInfo.m_element == type)
            {
                // Without a level config row, a weapon gives a fixed 100 for a matching element or
                // 50 otherwise.
                if (tempSingleWeaponLevelInfo != null)
                {
                    return tempSingleWeaponLevelInfo.m_sameExp;
                }
                return 100f;
            }
            else
            {
                if (tempSingleWeaponLevelInfo != null)
                {
                    return tempSingleWeaponLevelInfo.m_normalExp;
                }
                return 50f;
            }
        }
    }
}
