using UnityEngine;

/// <summary>
/// 签到表名类型 ， 策划打包导出有这几张表
/// </summary>
public enum SignTable : int
{
	/// <summary>
	/// Numbers run MONTHLY 0, REWARD 1, GIFT 2 in declaration order.
	/// </summary>
	MONTHLY = 0,
	REWARD,
	GIFT,
};
