/*
 * Holds two public floats, ClickCd and EventDelay, both 0.1 by default; no behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonParam : MonoBehaviour {
	
	public float ClickCd = 0.1f;
	public float EventDelay = 0.1f;

	void Awake ()
	{
		
	}
	
	void Start () {
	}

	void OnDestroy()
	{
	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
}
