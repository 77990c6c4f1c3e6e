/*
 * Pickup whose revive activates the child named after BattleData's tryHeroId and hides the other
 * of two known hero children. Touching the player plays a pickup sound, broadcasts CHANGE_HERO
 * with false, and destroys the item. Items 6 units below the screen's lower edge are destroyed.
 */
using System;
using UnityEngine;

public class HeroTryItem : MonoBehaviour
{
	private Transform myTransform;

	private Hero hero;

	public bool IsDie
	{
		get;
		set;
	}

	private void Start()
	{
		this.myTransform = base.transform;
		this.hero = BattleData.GetInstance().hero;
	}

	private void Update()
	{
		if (this.IsDie)
		{
			return;
		}
		if (this.myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 6f)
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
		Transform transform = base.transform.FindChild(BattleData.GetInstance().tryHeroId.ToString());
		transform.gameObject.SetActive(true);
		// Only 100004 and 100008 are handled: with 100004 the 100008 child is hidden, and with any
		// other id the 100004 child is hidden.
		if (BattleData.GetInstance().tryHeroId == 100004)
		{
			base.transform.FindChild("100008").gameObject.SetActive(false);
		}
		else
		{
			base.transform.FindChild("100004").gameObject.SetActive(false);
		}
	}

	private void OnTriggerEnter2D(Collider2D e)
	{
		if (this.IsDie)
		{
			return;
		}
		GameObject gameObject = e.gameObject;
		if (gameObject.tag.CompareTo(MyTags.Tag_Player) == 0)
		{
			SoundManager.GetInstance().PlayEffect(AudioDefine.get_Tool, 1f, false);
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CHANGE_HERO", false);
			this.die();
		}
	}
}
