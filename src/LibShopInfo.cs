/*
 * Sorts the shop's pack rows by ShopType for callers. The coin, diamond and power lists and the
 * recommended pack of each type are filtered from the table rows again on every read, in table
 * order. A material pack is found by the item id it sells.
 */
using System.Collections.Generic;

public class LibShopInfo : BaseInfoLib<SingleShopInfo>
{
    public List<SingleShopInfo> m_infoList { get { return _singleInfoList; } }

    /// <summary>
    /// A fresh list is built on each read, so adding or removing entries leaves the table rows as
    /// they are.
    /// </summary>
    public List<SingleShopInfo> m_coinInfoList { get { return GetInfoListByType(ShopType.SHOP_COIN); } }

    public List<SingleShopInfo> m_diamondInfoList { get { return GetInfoListByType(ShopType.SHOP_DIAMOND); } }

    public List<SingleShopInfo> m_powerInfoList { get { return GetInfoListByType(ShopType.SHOP_POWER); } }

    public LibShopInfo()
    {

    }

    /// <summary>
    /// The material pack that sells the item, or null.
    /// </summary>
    public SingleShopInfo GetInfoByItemId(int itemId)
    {
        foreach (SingleShopInfo info in _singleInfoList)
        {
            // Only material packs match, so a pack of another type with the same item id is
            // skipped.
            if (info.m_type == ShopType.SHOP_MATERIAL && info.m_itemid == itemId)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// 推荐的金币礼包
    /// </summary>
    public SingleShopInfo getBestCoin()
    {
        return GetBestInfoByType(ShopType.SHOP_COIN);
    }

    /// <summary>
    /// 推荐的钻石礼包
    /// </summary>
    public SingleShopInfo getBestDiamond()
    {
        return GetBestInfoByType(ShopType.SHOP_DIAMOND);
    }

    /// <summary>
    /// 推荐的体力礼包
    /// </summary>
    public SingleShopInfo getBestPower()
    {
        return GetBestInfoByType(ShopType.SHOP_POWER);
    }

    private List<SingleShopInfo> GetInfoListByType(ShopType type)
    {
        List<SingleShopInfo> list = new List<SingleShopInfo>();
        foreach (SingleShopInfo info in _singleInfoList)
        {
            if (info.m_type == type)
            {
                list.Add(info);
            }
        }
        return list;
    }

    /// <summary>
    /// The first pack of that type marked isBest, or null.
    /// </summary>
    private SingleShopInfo GetBestInfoByType(ShopType type)
    {
        foreach (SingleShopInfo info in _singleInfoList)
        {
            // When several packs of a type are marked best, the earliest in table order wins.
            if (info.m_type == type && info.m_isBest)
            {
                return info;
            }
        }
        return null;
    }
}
