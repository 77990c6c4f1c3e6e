/*
 * Pickup that, when a player-tagged collider touches it, adds its extraSpeed to the hero's run
 * speed and destroys itself. The speed comes from spawn data through revive. Objects that scroll
 * 1.5 units past the screen's lower edge are removed through Hide.
 */
using System;
using UnityEngine;

public class EndLessSpeedTrigger : MonoBehaviour
{
	private Transform myTransform;

	public float ExtraSpeed;

	public float extraSpeed
	{
		get;
		set;
	}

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
		// The threshold sits 1.5 units below the screen's lower edge, so the object is out of view
		// before it is removed.
		if (this.myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 1.5f)
		{
			this.Hide();
		}
	}

	public void Die()
	{
		if (this.IsDie)
		{
			return;
		}
		this.IsDie = true;
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void Hide()
	{
		if (this.IsDie)
		{
			return;
		}
		this.IsDie = true;
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void revive(prefabInfo info)
	{
		this.IsDie = false;
		// The speed applied on contact is this spawn value, so revive must run before the player
		// can touch the object.
		this.extraSpeed = info.ExtraSpeed;
		base.gameObject.SetActive(true);
	}

	private void OnTriggerEnter2D(Collider2D e)
	{
		if (this.IsDie)
		{
			return;
		}
		GameObject gameObject = e.gameObject;
		// CompareTo returning 0 means the tag exactly equals the player tag.
		if (gameObject.tag.CompareTo(MyTags.Tag_Player) == 0)
		{
			BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().AddRunSpeed(this.extraSpeed);
			this.Die();
		}
	}
}
