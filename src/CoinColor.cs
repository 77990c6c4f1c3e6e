/*
 * Coin colors, where Silver is 0 and Gold is 1.
 */
using UnityEngine;

public enum CoinColor
{
	Silver = 0,
	Gold,
}
