/*
 * Tip data struct with item info, name, needed count and total cost, plus the tip usage ranges.
 */
using UnityEngine;

public struct TipData
{
	public DBSingleItem m_dbInfo;
	public string m_name;
	public int m_needNum;
	public int m_totalCost;
}

public enum TipUseRange
{
	tip_loading = 0,
	tip_ready
}
