/*
 * Removes a scrolling item once it falls to the hero's height or below the visible screen.
 * Reaching the hero's height first broadcasts SHOW_ELEMENT_EFF with the item's element. revive
 * restores the IsDie flag and the element from spawn data.
 */
using System;
using UnityEngine;

public class ElementTrigger : MonoBehaviour
{
	private Transform myTransform;

	private Hero hero;

	private ItemAttribute attr;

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
		this.attr = base.GetComponent<ItemAttribute>();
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
		// Reaching the hero's height is checked before leaving the screen, so only this branch
		// sends the element event.
		if (this.myTransform.position.y <= this.hero.transform.position.y)
		{
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_ELEMENT_EFF", this.attr.nElement);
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
		// The component is fetched again here because revive can run before Start has cached it.
		this.attr = base.GetComponent<ItemAttribute>();
		this.attr.nElement = info.nElement;
		base.gameObject.SetActive(true);
	}
}
