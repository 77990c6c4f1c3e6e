/*
 * A pooled obstacle that spins in place and, once its child "trigger" collider is hit, follows a
 * Catmull-Rom path. revive loads its settings and leaves it inactive, with IsDie set. After one
 * fixed step, DelayReviveSet enables the trigger and offsets the waypoints by the current
 * position, and BeTrig then starts the path tween. Die, for hits that pay rewards, and Hide, for
 * falling below the camera, both kill the tween and recycle it to CurvePool. IsDie is copied into
 * ItemLife every time it changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

[ExecuteInEditMode]
public class CurveObstacle : MonoBehaviour {

	private Transform myTransform;
	private Collider2D trigger;
	/// <summary>
	/// Waypoints from prefabInfo, which initPosList offsets by the object's position before the
	/// tween reads them.
	/// </summary>
	private List<Vector3> paths = new List<Vector3>();
	private Vector3 triggerPos;
	private float duration;
	private Tween pathTween;

	/// <summary>
	/// Degrees per second around z, so 180 is half a turn each second.
	/// </summary>
	private float RotateSpeed = 180f;

	private ItemAttribute attr;
	public bool IsDie{ get; set; }

	// Use this for initialization
	void Start () {
		myTransform = transform;
		trigger = myTransform.FindChild ("trigger").gameObject.GetComponent<Collider2D> ();
		GetComponent<ItemLife> ().Targeted = false;
		
		attr = GetComponent<ItemAttribute> ();

	}

	void OnEnable()
	{

	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate () {
		if (!Application.isPlaying)return;
		if (!IsDie) {		
			myTransform.Rotate(Vector3.forward,RotateSpeed*Time.deltaTime);
			// With camera y 0 and DesignHeight*Pix2Unit 10, the obstacle hides once y drops below
			// -7.5 (half height 5 plus a 2.5 margin).
			if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f
				* ScreenAdjust.Pix2Unit - 2.5f) {
				Hide();
			}
		}
	}

	void LateUpdate()
	{
	}
	public void BeTrig(){
		// Disabling the trigger keeps a second hit from starting another path until the next
		// revive.
		trigger.enabled = false;
		IsDie = false;
		GetComponent<ItemLife> ().IsDie = IsDie;

		// The tween is kept so that Die and Hide can kill it before the object goes back to the
		// pool.
		pathTween = transform.DOLocalPath (paths.ToArray (), duration, PathType.CatmullRom, PathMode.Full3D).SetEase (Ease.InSine);
	}

	// ====================================
	public void AddConfig(){
		
		BattleData.GetInstance ().AddCoin (GetComponent<ItemAttribute> ().coin);
        Instantiate(AllMonsterPre.GetInstance().GetPreFab("score100"), transform.position, Quaternion.identity);

		BattleData.GetInstance().AddObstacleScore(GetComponent<ItemAttribute>().score);

		if (!BattleData.GetInstance().IsOnEnergySKill && BattleData.GetInstance().HasSkill)
		{
			GameObject go = Instantiate(AllMonsterPre.GetInstance().GetPreFab("ennergy"), transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = BattleData.GetInstance().SkillPos;
			go.GetComponent<EnergyTarget>().energy = GetComponent<ItemAttribute>().energy;
		}
		for (int i = 0; i < 3; ++i) {
			GameObject go = PoolRoot.GetInstance().FlyCoinPool.GetObj ();
			go.GetComponent<FlyCoin> ().Revive ();
			go.transform.position = new Vector3 (transform.position.x, transform.position.y, -1);
		}
	}
	
	public void Die(Attr ele = Attr.NONE){
		// The IsDie guard lets only the first of Die or Hide pay rewards and recycle.
		if (!IsDie) {
			DieBoom(ele);
			
			AddConfig ();
			IsDie = true;
			GetComponent<ItemLife> ().IsDie = IsDie;
			GetComponent<ItemLife> ().Targeted = false;
			
			// Killing the tween first keeps a recycled object from being moved by its old path.
			if (pathTween != null) pathTween.Kill();
			PoolRoot.GetInstance().CurvePool.Recycle(gameObject);
		}
	}

	private void DieBoom(Attr ele)
	{
		// Any element other than these three spawns no effect.
		switch(ele)
		{
		case Attr.NONE:
			Instantiate(AllMonsterPre.GetInstance().GetPreFab("boom"),transform.position,Quaternion.identity);
			break;
		case Attr.FIRE:
			Instantiate(AllMonsterPre.GetInstance().GetPreFab("fireboom"),transform.position,Quaternion.identity);
			break;
		case Attr.WATER:
			Instantiate(AllMonsterPre.GetInstance().GetPreFab("iceboom"),transform.position,Quaternion.identity);
			break;
		}
	}
	
	
	
	public void Hide()
	{
		// Hide does what Die does, but without an explosion or rewards.
		if (!IsDie) {
			IsDie = true;
			GetComponent<ItemLife>().IsDie = IsDie;
			GetComponent<ItemLife> ().Targeted = false;
			if (pathTween != null) pathTween.Kill();
			PoolRoot.GetInstance().CurvePool.Recycle(gameObject);
		}
	}
	
	public void revive(prefabInfo info)
	{
		triggerPos = info.TriggerPos;
		// A copy, since initPosList shifts the points in place and info may be revived again.
		paths = new List<Vector3>(info.Wps);
		duration = info.CurveTime;
		
		attr = GetComponent<ItemAttribute> ();
		attr.coin = info.nCoin;
		attr.score = info.nScore;
		attr.energy = info.nEnergy;
		attr.Damage = info.Damage;
		attr.nElement = info.nElement;

		if(info.Res != string.Empty && info.Res != null)
		{
			SpriteRenderer sp = this.gameObject.GetComponent<SpriteRenderer>();
			sp.sprite = MapRoot.Instance.obstacles.FindChild(info.Res).GetComponent<SpriteRenderer>().sprite;
		}

        GetComponent<BoxCollider2D>().offset = info.Offset;
        GetComponent<BoxCollider2D>().size = info.Size;
		
		// IsDie stays true after revive, so the obstacle neither rotates nor reacts to collisions
		// until BeTrig.
		IsDie = true;
		GetComponent<ItemLife> ().IsDie = IsDie;
		GetComponent<ItemLife> ().Targeted = false;
		
		gameObject.SetActive (true);
		StartCoroutine (DelayReviveSet ());
	}
	public IEnumerator DelayReviveSet()
	{
		// The offset in initPosList uses the position the object has after this fixed step, not at
		// revive time.
		yield return new WaitForFixedUpdate ();

		trigger.enabled = true;

        initPosList(paths);

        trigger.transform.localPosition = new Vector3(triggerPos.x, triggerPos.y, 0);
	}
	void OnRenderObject()
	{
		if (!Application.isPlaying)
		{
			Transform tri = this.myTransform.FindChild("trigger");
			// In the editor, this keeps the trigger at x 3.75 in the parent's space, ignoring
			// rotation and scale; at local x 1 the trigger's local x becomes 2.75.
			tri.localPosition = new Vector3(3.75f-tri.parent.localPosition.x,tri.localPosition.y,0);
		}
	}

    void initPosList(List<Vector3> vec)
    {
        int count = vec.Count;
        // The list is changed in place, which is why revive copies info.Wps.
        for (int i = 0; i < count; i++)
        {
            vec[i] = vec[i] + myTransform.position;
        }
    }
	
	void OnTriggerEnter2D(Collider2D e)
	{
		if (IsDie)
			return;
		GameObject coll = e.gameObject;
		if (coll.tag.CompareTo (MyTags.Tag_ScreenAtk) == 0) 
		{
			Die(coll.GetComponent<ScreenAttr>().element);
		} 
		else if (coll.tag.CompareTo (MyTags.Tag_Player) == 0) 
		{
			HeroLife life = e.transform.GetComponent<HeroLife>();
			HeroMove move = e.transform.GetComponent<HeroMove>();
			
			// The checks run in order: Imba, then shield, then OneTimeImba; if none holds,
			// touching the player does nothing here.
			if(life.Imba > 0)
			{
				Die();
				return;
			}
			if(move.IsShield)
			{
				move.ShieldHurt();
				Die();
				return;
			}
			
			if(life.OneTimeImba > 0)
			{
				// The obstacle dies first, yet the hero is still hurt by its Damage and element.
				Die();
				life.Hurt(attr.Damage,(Attr)GetComponent<ItemAttribute>().nElement);
			}
		}
		
		// This check is separate from the ones above, so a Hurt-tagged collider damages the
		// HeroLife on its parent.
		if(coll.tag.CompareTo(MyTags.Tag_Hurt) == 0)
		{
			HeroLife life = e.transform.parent.GetComponent<HeroLife>();
			life.Hurt(attr.Damage,(Attr)GetComponent<ItemAttribute>().nElement);
		}
		
		// Bullets in any state other than FLY are ignored.
		if(coll.tag.CompareTo(MyTags.Tag_Bullet) == 0 && coll.GetComponent<Bullet>().state == BulletState.FLY)
		{
			ContactWithBullet(coll);
        }
    }
	
	/// <summary>
	/// Neutral bullets always kill. Elemental ones kill only when the element differs. Only OneTime
	/// bullets are spent.
	/// </summary>
	private void ContactWithBullet(GameObject obj)
	{
		// This local shadows the attr field; the comparison below uses this.attr.element, so a
		// same-element bullet leaves both alive.
		Attr attr = obj.GetComponent<ItemAttribute>().element;
		Bullet bullet = obj.GetComponent<Bullet>();
		if(attr == Attr.NONE)
		{
			Die();
			if(bullet.feature == BulletFeature.OneTime)
			{
				bullet.die();
			}
		}
		else if(attr != this.attr.element)
		{
			Die();
			if(bullet.feature == BulletFeature.OneTime)
			{
				bullet.die();
				
			}
		}
	}


	
}
