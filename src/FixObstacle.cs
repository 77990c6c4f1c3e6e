/*
 * Pooled fixed obstacle that reacts to trigger contacts from screen attacks, NoWallAtk attacks,
 * the player, the hero's hurt collider and flying bullets. Die plays an explosion matching the
 * element, pays out coin, score, optional energy and three fly coins, then returns the object to
 * FixPool. Hide returns it without rewards once it scrolls 2.5 units below the screen. revive
 * copies spawn data into ItemAttribute and resizes the collider, and each state change mirrors
 * IsDie into ItemLife.
 */
using System;
using UnityEngine;

public class FixObstacle : MonoBehaviour
{
	private Transform myTransform;

	private ItemAttribute attr;

	private Transform mainCamera;

	public bool IsDie
	{
		get;
		set;
	}

	private void Start()
	{
		this.myTransform = base.transform;
		this.attr = base.GetComponent<ItemAttribute>();
		base.GetComponent<ItemLife>().IsDie = this.IsDie;
		this.mainCamera = Camera.main.transform;
	}

	private void Update()
	{
		if (this.IsDie)
		{
			return;
		}
		if (this.myTransform.position.y < this.mainCamera.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f)
		{
			this.Hide();
		}
	}

	/// <summary>
	/// Pays out a destroyed obstacle's rewards: coin, a score100 effect, obstacle score, an energy
	/// orb when a skill is owned and the energy skill is not active, and three pooled fly coins.
	/// </summary>
	public void AddConfig()
	{
		BattleData.GetInstance().AddCoin(base.GetComponent<ItemAttribute>().coin);
		UnityEngine.Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("score100"), base.transform.position, Quaternion.identity);
		BattleData.GetInstance().AddObstacleScore(base.GetComponent<ItemAttribute>().score);
		if (!BattleData.GetInstance().IsOnEnergySKill && BattleData.GetInstance().HasSkill)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("ennergy"), base.transform.position, Quaternion.identity) as GameObject;
			// The orb is parented to SkillPos because EnergyTarget does nothing until it has a
			// parent.
			gameObject.transform.parent = BattleData.GetInstance().SkillPos;
			gameObject.GetComponent<EnergyTarget>().energy = base.GetComponent<ItemAttribute>().energy;
		}
		for (int i = 0; i < 3; i++)
		{
			GameObject obj = PoolRoot.GetInstance().FlyCoinPool.GetObj();
			obj.GetComponent<FlyCoin>().Revive();
			obj.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, -1f);
		}
	}

	public void Die(Attr ele = Attr.NONE)
	{
		// The guard keeps repeated contacts in one frame from paying the rewards twice.
		if (this.IsDie)
		{
			return;
		}
		this.DieBoom(ele);
		this.AddConfig();
		this.IsDie = true;
		base.GetComponent<ItemLife>().IsDie = this.IsDie;
		base.GetComponent<ItemLife>().Targeted = false;
		// Recycling comes last, after the effects and rewards have read this object's position and
		// attributes.
		PoolRoot.GetInstance().FixPool.Recycle(base.gameObject);
	}

	/// <summary>
	/// Any element other than NONE, FIRE and WATER spawns no effect.
	/// </summary>
	private void DieBoom(Attr ele)
	{
		switch (ele)
		{
		case Attr.NONE:
			UnityEngine.Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("boom"), base.transform.position, Quaternion.identity);
			break;
		case Attr.FIRE:
			UnityEngine.Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("fireboom"), base.transform.position, Quaternion.identity);
			break;
		case Attr.WATER:
			UnityEngine.Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("iceboom"), base.transform.position, Quaternion.identity);
			break;
		}
	}

	public void Hide()
	{
		if (this.IsDie)
		{
			return;
		}
		this.IsDie = true;
		base.GetComponent<ItemLife>().IsDie = this.IsDie;
		base.GetComponent<ItemLife>().Targeted = false;
		PoolRoot.GetInstance().FixPool.Recycle(base.gameObject);
	}

	public void revive(prefabInfo info)
	{
		this.IsDie = false;
		base.GetComponent<ItemLife>().IsDie = this.IsDie;
		base.GetComponent<ItemLife>().Targeted = false;
		this.attr = base.GetComponent<ItemAttribute>();
		this.attr.coin = info.nCoin;
		this.attr.score = info.nScore;
		this.attr.energy = info.nEnergy;
		this.attr.Damage = info.Damage;
		this.attr.nElement = info.nElement;
		// The sprite is swapped only when Res names a child under MapRoot's obstacles; otherwise
		// the pooled sprite is kept.
		if (info.Res != string.Empty && info.Res != null)
		{
			SpriteRenderer component = base.GetComponent<SpriteRenderer>();
			component.sprite = MapRoot.Instance.obstacles.FindChild(info.Res).GetComponent<SpriteRenderer>().sprite;
		}
		// The collider shape comes from spawn data, so a reused object takes the new obstacle's
		// bounds.
		base.GetComponent<BoxCollider2D>().offset = info.Offset;
		base.GetComponent<BoxCollider2D>().size = info.Size;
		base.gameObject.SetActive(true);
	}

	private void OnTriggerEnter2D(Collider2D e)
	{
		if (this.IsDie)
		{
			return;
		}
		GameObject gameObject = e.gameObject;
		if (gameObject.tag.CompareTo(MyTags.Tag_ScreenAtk) == 0)
		{
			this.Die(gameObject.GetComponent<ScreenAttr>().element);
		}
		else if (gameObject.tag.CompareTo(MyTags.Tag_NoWallAtk) == 0)
		{
			this.Die(Attr.NONE);
		}
		else if (gameObject.tag.CompareTo(MyTags.Tag_Player) == 0)
		{
			HeroLife component = e.transform.GetComponent<HeroLife>();
			HeroMove component2 = e.transform.GetComponent<HeroMove>();
			// Player contact is checked in order: Imba above 0 breaks the obstacle; a shield
			// absorbs the hit; OneTimeImba above 0 breaks it and still hurts the hero; otherwise
			// this branch does nothing, and the Hurt-tagged branch deals the damage.
			if (component.Imba > 0)
			{
				this.Die(Attr.NONE);
				return;
			}
			if (component2.IsShield)
			{
				component2.ShieldHurt();
				this.Die(Attr.NONE);
				return;
			}
			if (component.OneTimeImba > 0)
			{
				this.Die(Attr.NONE);
				component.Hurt(this.attr.Damage, (Attr)base.GetComponent<ItemAttribute>().nElement);
			}
		}
		else if (gameObject.tag.CompareTo(MyTags.Tag_Hurt) == 0)
		{
			// The Hurt collider sits on a child of the hero, so HeroLife is read from its parent.
			HeroLife component3 = e.transform.parent.GetComponent<HeroLife>();
			component3.Hurt(this.attr.Damage, (Attr)base.GetComponent<ItemAttribute>().nElement);
		}
		else if (gameObject.tag.CompareTo(MyTags.Tag_Bullet) == 0 && gameObject.GetComponent<Bullet>().state == BulletState.FLY)
		{
			this.ContactWithBullet(gameObject);
		}
	}

	private void ContactWithBullet(GameObject obj)
	{
		// A NONE bullet always breaks the obstacle; an elemental bullet breaks it only when its
		// element differs from the obstacle's, and a matching element leaves both untouched.
		// OneTime bullets are used up on a hit.
		Attr element = obj.GetComponent<ItemAttribute>().element;
		Bullet component = obj.GetComponent<Bullet>();
		if (element == Attr.NONE)
		{
			this.Die(Attr.NONE);
			if (component.feature == BulletFeature.OneTime)
			{
				component.die();
			}
		}
		else if (element != this.attr.element)
		{
			this.Die(Attr.NONE);
			if (component.feature == BulletFeature.OneTime)
			{
				component.die();
			}
		}
	}
}
