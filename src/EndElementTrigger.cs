/*
 * Each frame, checks whether the hero has reached this object's height; if so, it broadcasts
 * SHOW_ELEMENT_WORD with false and destroys itself, otherwise it destroys itself silently once
 * below the screen's lower edge.
 */
using System;
using UnityEngine;

public class EndElementTrigger : MonoBehaviour
{
	private Transform myTransform;

	private Hero hero;

	public bool IsDie
	{
		get;
		set;
	}

	private void Awake()
	{
	}

	private void Start()
	{
		this.myTransform = base.transform;
		this.hero = BattleData.GetInstance().hero;
	}

	private void OnDestroy()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
		if (this.IsDie)
		{
			return;
		}
		// The lower edge is the camera's y minus half the design height converted to world units.
		if (this.myTransform.position.y <= this.hero.transform.position.y)
		{
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_ELEMENT_WORD", false);
			this.die();
		}
		else if (this.myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
		{
			this.die();
		}
	}

	private void die()
	{
		if (this.IsDie)
		{
			return;
		}
		this.IsDie = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void revive(prefabInfo info)
	{
		this.IsDie = false;
		base.gameObject.SetActive(true);
	}
}
