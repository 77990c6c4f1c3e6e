/*
 * Holds fruit type fields (fruitType, CurType, change, and lastType, which defaults to None) and
 * caches its transform at Start.
 */
using UnityEngine;

public class Fruit : MonoBehaviour
{
	private Transform myTransform;

	public FruitType fruitType;

	[HideInInspector]
	public bool change;

	[HideInInspector]
	public FruitType lastType = FruitType.None;

	private float FlySpeed = 13f;

	private ItemAttribute attr;

	public FruitType CurType
	{
		get;
		set;
	}

	private void Start()
	{
		this.myTransform = base.transform;
	}

	public void ChangeToCurType()
	{
	}
}
