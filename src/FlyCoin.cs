/*
 * Pooled coin that bursts out with a DOTween move, sways sideways, then homes in on the hero and
 * is collected on player contact. About 0.1 s after it appears, it is parented to the move layer
 * and eased to a random local point; the closing callback unparents it so FixedUpdate starts an
 * endless side sway and Update drifts it upward. Once hero is set, Update steers it at the hero
 * and kills both tweens. A 0.4 s protection window blocks early pickup; Die adds coin and recycles
 * the coin, and Hide recycles it silently off screen.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

public class FlyCoin : MonoBehaviour
{
	private Transform myTransform;

	private SkeletonAnimation anim;

	private bool beginRun;

	private bool beginH;

	private bool beginV;

	[HideInInspector]
	public GameObject hero;

	private HeroLife move;

	private float FlySpeed = 13f;

	private float changeCounter;

	private float hTime = 0.4f;

	private float left = -3.5f;

	private float right = 1f;

	private float protectCounter;

	private float protectTime = 0.4f;

	private Sequence seq1;

	private Sequence seq2;

	/// <summary>
	/// Starts true so Update skips movement until ChangBack marks the coin live.
	/// </summary>
	private bool isDie = true;

	private bool isProtect = true;

	private AudioSource audioSource;

	public bool IsDie
	{
		get
		{
			return this.isDie;
		}
		set
		{
			this.isDie = value;
		}
	}

	private void Start()
	{
		this.myTransform = base.transform;
		this.myTransform.position += new Vector3(0f, 0f, -6f);
		this.anim = base.GetComponent<SkeletonAnimation>();
		this.audioSource = base.GetComponent<AudioSource>();
	}

	private void OnEnable()
	{
		// Each time the pool reactivates the coin, it starts inactive and replays the burst.
		this.IsDie = true;
		this.beginRun = false;
		this.beginH = false;
		this.protectCounter = 0f;
	}

	private void Update()
	{
		// HeroLife is cached on the first frame a hero is available; that frame does nothing else.
		if (this.move == null)
		{
			if (BattleData.GetInstance().hero.AnyHeroAble())
			{
				this.move = BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>();
			}
			return;
		}
		if (!this.IsDie)
		{
			// The upward drift of 3 units per second runs only while the hero is alive.
			if (this.beginV && !this.move.IsDie)
			{
				this.myTransform.position += new Vector3(0f, 3f * Time.deltaTime, 0f);
			}
			// Falling 2.5 units below the screen's lower edge recycles the coin without paying it.
			if (this.myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f)
			{
				this.Hide();
			}
			else if (this.hero != null)
			{
				this.TargetMove();
			}
		}
		if (this.isProtect)
		{
			if (this.protectCounter >= this.protectTime)
			{
				this.isProtect = false;
			}
			else
			{
				this.protectCounter += Time.deltaTime;
			}
		}
		if (!this.beginRun)
		{
			if (this.changeCounter >= 0.1f)
			{
				this.beginRun = true;
				// The target point has x between -3.5 and 1 and y between 4.5 and 6.5, local to
				// the move layer, and is reached in 0.5 to 1 s with OutCubic easing.
				float x = UnityEngine.Random.Range(this.left, this.right);
				float y = UnityEngine.Random.Range(4.5f, 6.5f);
				float num = UnityEngine.Random.Range(0.5f, 1f);
				this.seq1 = DOTween.Sequence();
				this.seq1.AppendCallback(new TweenCallback(this.ChangeParent));
				this.seq1.AppendInterval(0.04f);
				this.seq1.Append(base.transform.DOLocalMove(new Vector3(x, y, 0f), num, false).SetEase(Ease.OutCubic));
				this.seq1.AppendCallback(new TweenCallback(this.ChangBack));
				this.seq1.SetAutoKill(true);
				this.seq1.Play<Sequence>();
			}
			else
			{
				this.changeCounter += Time.deltaTime;
			}
		}
	}

	public void Revive()
	{
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs once after ChangBack: loops +3.2 then -3.2 units in x, 0.6 s each, as blendable moves
	/// so it can combine with other movement.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.beginH)
		{
			this.beginH = false;
			this.seq2 = DOTween.Sequence();
			float x = 3.2f;
			this.hTime = 0.6f;
			this.seq2.Append(base.transform.DOBlendableLocalMoveBy(new Vector3(x, 0f, 0f), this.hTime, false));
			this.seq2.Append(base.transform.DOBlendableLocalMoveBy(new Vector3(-x, 0f, 0f), this.hTime, false));
			this.seq2.SetAutoKill(true);
			this.seq2.SetLoops(-1);
			this.seq2.Play<Sequence>();
		}
	}

	private void TargetMove()
	{
		// Homing takes over completely, so the burst and sway tweens are stopped first.
		if (this.seq1 != null)
		{
			this.seq1.Kill(false);
			this.seq1 = null;
		}
		if (this.seq2 != null)
		{
			this.seq2.Kill(false);
			this.seq2 = null;
		}
		Vector3 a = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
		Vector3 b = new Vector3(this.hero.transform.position.x, this.hero.transform.position.y, 0f);
		Vector3 vector = b - a;
		// Both branches move the coin toward the hero at FlySpeed, 13 units per second; when the
		// hero is below, the coin's up axis points away from it and the coin moves along -up.
		if (vector.y < 0f)
		{
			vector.Normalize();
			this.myTransform.up = -vector;
			this.myTransform.position += -base.transform.up * this.FlySpeed * Time.deltaTime;
		}
		else
		{
			b.Normalize();
			this.myTransform.up = vector;
			this.myTransform.position += base.transform.up * this.FlySpeed * Time.deltaTime;
		}
	}

	public void ChangeParent()
	{
		base.transform.parent = BattleData.GetInstance().GetMoveLayer();
	}

	public void ChangBack()
	{
		base.transform.parent = null;
		this.beginH = true;
		this.beginV = true;
		this.IsDie = false;
	}

	public void Die()
	{
		if (this.IsDie)
		{
			return;
		}
		if (this.seq1 != null)
		{
			this.seq1.Kill(false);
			this.seq1 = null;
		}
		if (this.seq2 != null)
		{
			this.seq2.Kill(false);
			this.seq2 = null;
		}
		this.IsDie = true;
		this.anim.Reset();
		// flycoin counts collected coins; Hide does not touch it.
		BattleData.GetInstance().flycoin++;
		SoundManager.GetInstance().PlayEffect(this.audioSource, AudioDefine.ui_GetGold, 1f, false);
		UnityEngine.Object.Instantiate(AllMonsterPre.GetInstance().GetPreFab("coin1"), base.transform.position, Quaternion.identity);
		// The coin value is read from this object's ItemAttribute after it is deactivated and
		// before it is recycled.
		base.gameObject.SetActive(false);
		BattleData.GetInstance().AddCoin(base.GetComponent<ItemAttribute>().coin);
		PoolRoot.GetInstance().FlyCoinPool.Recycle(base.gameObject);
	}

	public void Hide()
	{
		if (this.IsDie)
		{
			return;
		}
		if (this.seq1 != null)
		{
			this.seq1.Kill(false);
			this.seq1 = null;
		}
		if (this.seq2 != null)
		{
			this.seq2.Kill(false);
			this.seq2 = null;
		}
		this.IsDie = true;
		this.anim.Reset();
		base.gameObject.SetActive(false);
		PoolRoot.GetInstance().FlyCoinPool.Recycle(base.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D e)
	{
		// isProtect blocks pickup during the first 0.4 s.
		if (this.IsDie || this.isProtect)
		{
			return;
		}
		if (e.transform.tag == MyTags.Tag_Player)
		{
			this.Die();
		}
	}
}
