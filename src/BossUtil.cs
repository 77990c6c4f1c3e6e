/*
 * Defines star-box reward kinds and a struct of temporary boss data. Copies of the struct share
 * one reward list.
 */
using UnityEngine;
using System.Collections.Generic;

public enum StarBoxRewardType : int
{
	coin = 0,
	diamond,
	material
};


public struct TempBossData
{
	public int m_tempInfoId;
	public int m_tempBossId;
	public float m_tempBossCurBlood;
	public float m_tempBossTotalBlood;

	public List<int> m_tempBossRewardIdList;
}
