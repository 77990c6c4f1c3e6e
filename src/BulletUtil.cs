/*
 * Bullet behaviours and the create, fly and die states of a bullet.
 */
using UnityEngine;

public enum BulletFeature
{
	OneTime = 0,
  	Through = 1
};

public enum BulletState
{
	CREATE = 0,
  	FLY = 1,
  	DIE = 2
};
