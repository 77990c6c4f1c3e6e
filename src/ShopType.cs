/*
 * Shop tab kinds numbered implicitly from 0 to 4.
 */
using UnityEngine;
public enum ShopType : int
{
	SHOP_GIFT = 0,
	SHOP_DIAMOND,
	SHOP_COIN,
	SHOP_POWER,
	SHOP_MATERIAL
};
