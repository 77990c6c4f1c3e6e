/*
 * Declares a skeleton animation contract. It exposes a Spine Skeleton, a LateUpdate entry and
 * three bone-update events, and each event receives the SkeletonRenderer.
 */
using UnityEngine;

using Spine;

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);

public interface ISkeletonAnimation
{

	event UpdateBonesDelegate UpdateLocal;

	event UpdateBonesDelegate UpdateWorld;

	event UpdateBonesDelegate UpdateComplete;        
	void LateUpdate();
	Skeleton Skeleton
	{
		get;
	}
}
