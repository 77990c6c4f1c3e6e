/*
 * Runs a pooled bat enemy that waits until triggered, flies sideways, pauses, then dives in a
 * straight line. revive loads settings from a prefabInfo and leaves the bat inert (IsDie true).
 * BeTrig makes it live, and a DOTween sequence moves it sideways; when that ends, FlyOver starts
 * the DELAY state. From then on Update goes from Delay to Fire, and Fire moves the bat along
 * direction each frame. A bullet, a screen attack or contact with the hero calls Die, which plays
 * an explosion, pays out rewards and recycles the bat into BatPool. Falling below the screen calls
 * Hide, which recycles it with no rewards.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
[ExecuteInEditMode]
public class Bat : MonoBehaviour {

	private Transform myTransform;
	private Collider2D trigger;
	private Vector3 triggerPos;
	public Vector2 Direction = new Vector2(-1f,-1f);
	private Transform moveLayer;
	/// <summary>
	/// Phase set by revive (BEGIN), BeTrig (LOCK), FlyOver (DELAY) and Delay (FIRE). Update acts
	/// only in DELAY and FIRE; the tween drives motion in LOCK.
	/// </summary>
	private LockState curState;
	private float counter = 0;
	public float Speed;
	/// <summary>
	/// Speed Fire uses, in world units per second: the config's pixel speed times Pix2Unit, set in
	/// revive.
	/// </summary>
	private float speed;
	public float FlyTime;
	public float FlyEndPos = 0f;
	public float DelayTime;
	/// <summary>
	/// 3D copy of Direction with z = 0, built in DelayReviveSet and used to aim and move the bat in
	/// the FIRE state.
	/// </summary>
	private Vector3 direction;

	private ItemAttribute attr;
	private SkeletonAnimation anim;

	public bool IsDie{ get; set;}
	// Use this for initialization
	void Start () {
		myTransform = transform;
		attr = GetComponent<ItemAttribute> ();
		trigger = myTransform.FindChild ("trigger").gameObject.GetComponent<Collider2D> ();

		moveLayer = BattleData.GetInstance ().GetMoveLayer ();
        anim = GetComponent<SkeletonAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
		// The class runs in edit mode for OnRenderObject, so gameplay logic stops here when the
		// game is not playing.
		if (!Application.isPlaying)
			return;
		if (IsDie)
			return;
		if (curState == LockState.DELAY) {
			Delay ();
		} else if (curState == LockState.FIRE) {
			Fire ();
		}
	}

	void FixedUpdate () {
		if (!Application.isPlaying)
			return;
		if (!IsDie) {
			// The bat is hidden once it is 2.5 units below the bottom of the design screen, which
			// is the camera y minus half of DesignHeight converted to units.
			if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f
				* ScreenAdjust.Pix2Unit - 2.5f) {
				Hide();
			}
		}
	}

	void LateUpdate()
	{
	}

	// ======================================================================
	public void AddConfig(){
		// Pays out the kill: coins, a "score100" popup, obstacle score, energy when allowed, and
		// three flying coins. It reads transform.position, so Die calls it before recycling.
		BattleData.GetInstance ().AddCoin (GetComponent<ItemAttribute> ().coin);
		Instantiate(AllMonsterPre.GetInstance().GetPreFab("score100"),transform.position,Quaternion.identity);
		
		BattleData.GetInstance().AddObstacleScore(GetComponent<ItemAttribute>().score);
		
		// The energy pickup spawns only while the energy skill is not active and the hero has a
		// skill. It is parented to SkillPos and given this bat's energy value.
		if (!BattleData.GetInstance().IsOnEnergySKill && BattleData.GetInstance().HasSkill)
		{
			GameObject go = Instantiate(AllMonsterPre.GetInstance().GetPreFab("ennergy"), transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = BattleData.GetInstance().SkillPos;
			go.GetComponent<EnergyTarget>().energy = GetComponent<ItemAttribute>().energy;
		}
		
		// Takes three coins from the pool, revives them at the bat's x and y with z = -1.
		for (int i = 0; i < 3; ++i) {
			GameObject go = PoolRoot.GetInstance().FlyCoinPool.GetObj ();
			go.GetComponent<FlyCoin> ().Revive ();
			go.transform.position = new Vector3 (transform.position.x, transform.position.y, -1);
		}
	}

	/// <summary>
	/// The IsDie guard makes repeated calls do nothing, so a bat gives rewards once per life. With
	/// the default ele, the plain "boom" effect plays.
	/// </summary>
	public void Die(Attr ele = Attr.NONE){
		if (!IsDie) {
			DieBoom(ele);
			AddConfig ();
			IsDie = true;
			GetComponent<ItemLife> ().IsDie = IsDie;
			GetComponent<ItemLife> ().Targeted = false;

			PoolRoot.GetInstance ().BatPool.Recycle (gameObject);
		}
	}

	private void DieBoom(Attr ele)
	{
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

	/// <summary>
	/// Removes the bat with no explosion or rewards. It also does nothing if the bat is already
	/// dead or inert.
	/// </summary>
	public void Hide(){
		if (!IsDie) {
			IsDie = true;
			GetComponent<ItemLife> ().IsDie = IsDie;
			GetComponent<ItemLife> ().Targeted = false;
			PoolRoot.GetInstance().BatPool.Recycle(gameObject);
		}
	}

	/// <summary>
	/// Called by whatever spawns the bat from the pool. IsDie is set to true here, so Update and
	/// collisions ignore the bat until BeTrig.
	/// </summary>
	public void revive(prefabInfo info)
	{
		triggerPos = info.TriggerPos;
		speed = info.Speed*ScreenAdjust.Pix2Unit;
		FlyTime = info.LockTime;
		DelayTime = info.DelayTime;
		FlyEndPos = info.FlyEndPos;

		attr = GetComponent<ItemAttribute> ();
		attr.coin = info.nCoin;
		attr.score = info.nScore;
		attr.energy = info.nEnergy;
		attr.Damage = info.Damage;
		attr.nElement = info.nElement;

		Direction = info.Direction;

        GetComponent<BoxCollider2D>().offset = info.Offset;
        GetComponent<BoxCollider2D>().size = info.Size;
		
		IsDie = true;
		GetComponent<ItemLife> ().IsDie = IsDie;
		GetComponent<ItemLife> ().Targeted = false;
		
		curState = LockState.BEGIN;
		gameObject.SetActive (true);
        
		anim = GetComponent<SkeletonAnimation>();
		// The trigger child is enabled and placed only after the next physics step, in
		// DelayReviveSet.
		StartCoroutine (DelayReviveSet ());
	}
	public IEnumerator DelayReviveSet()
	{
		yield return new WaitForFixedUpdate ();

		anim = GetComponent<SkeletonAnimation> ();
        direction = new Vector3(Direction.x,Direction.y,0);
		trigger.enabled = true;
        trigger.gameObject.transform.localPosition = new Vector3(triggerPos.x, triggerPos.y, 0);
    }

	void OnRenderObject()
	{
		if (!Application.isPlaying)
		{
			Transform tri = this.myTransform.FindChild("trigger");
			// In the editor, this keeps the trigger child at x = 3.75 in the bat's parent space.
			// For example, with parent x 1.75 and scale 2, local x = (3.75 - 1.75) / 2 = 1, which
			// is 3.75 once scaled and offset.
			tri.localPosition = new Vector3((3.75f-tri.parent.localPosition.x)/tri.parent.localScale.x,tri.localPosition.y,0);
		}
	}

	/// <summary>
	/// Switches the bat from inert to live. The trigger is turned off so this runs once per life,
	/// and the bat is reparented to moveLayer so that it moves with it.
	/// </summary>
	public void BeTrig(){
		trigger.enabled = false;
		IsDie = false;
		GetComponent<ItemLife> ().IsDie = IsDie;

		myTransform.parent = moveLayer;
		curState = LockState.LOCK;
		counter = 0f;
		
        anim.Reset();
        anim.state.SetAnimation(0,"idle",true);

		FlyOut ();
	}

	void FlyOut(){
		Sequence sq = DOTween.Sequence ();
		sq.PrependInterval (0.02f);
		// After a 0.02 s pause, local x eases to FlyEndPos converted to units over FlyTime
		// seconds, and then FlyOver runs.
		sq.Append (transform.DOLocalMoveX (FlyEndPos*ScreenAdjust.Pix2Unit, FlyTime).SetEase (Ease.OutSine));
		sq.AppendCallback (FlyOver);
		sq.SetAutoKill (true);
		sq.Play ();
	}

	/// <summary>
	/// Ends the sideways flight. The counter is reset so Delay measures DelayTime from this moment.
	/// </summary>
	void FlyOver(){
		counter = 0f;
		curState = LockState.DELAY;

        anim.Reset();
        anim.state.SetAnimation(0, "ready", true);
    }

	void Delay(){
		counter += Time.deltaTime;
		if (counter >= DelayTime) {
			counter = 0f;
			curState = LockState.FIRE;

            // Points the right axis against the dive direction, flipped by the sign of scale x.
            // For example, direction (-1,-1) with scale 1 gives right = (1,1) normalized.
            transform.right = -direction * transform.localScale.x;
            anim.state.SetAnimation(0, "attack", true);
        }
	}

	void Fire(){
		myTransform.position += direction * speed * Time.deltaTime;
	}


	/// <summary>
	/// All contacts are ignored while IsDie is true, including the inert time before BeTrig. When
	/// the hero touches the bat, it dies if the hero has Imba or a shield, the shield takes the hit
	/// first, and OneTimeImba kills the bat and still hurts the hero. Hurt-tagged colliders damage
	/// the HeroLife on their parent, and bullets count only in the FLY state.
	/// </summary>
	void OnTriggerEnter2D(Collider2D e){
		if (IsDie)
			return;
		GameObject coll = e.gameObject;
		if (coll.tag.CompareTo (MyTags.Tag_ScreenAtk) == 0) {

			Die(coll.GetComponent<ScreenAttr>().element);
		} else if (coll.tag.CompareTo (MyTags.Tag_Player) == 0) {
			HeroLife life = e.transform.GetComponent<HeroLife>();
			HeroMove move = e.transform.GetComponent<HeroMove>();
			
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
				Die();
				life.Hurt(attr.Damage,(Attr)GetComponent<ItemAttribute>().nElement);
			}

		}
		
		if(coll.tag.CompareTo(MyTags.Tag_Hurt) == 0)
		{
			HeroLife life = e.transform.parent.GetComponent<HeroLife>();
			life.Hurt(attr.Damage,(Attr)GetComponent<ItemAttribute>().nElement);
		}

		if(coll.tag.CompareTo(MyTags.Tag_Bullet) == 0 && coll.GetComponent<Bullet>().state == BulletState.FLY)
		{
			ContactWithBullet(coll);
		}
	}
	
	/// <summary>
	/// A neutral bullet always kills. An elemental one kills only when its element differs from the
	/// bat's. Only OneTime bullets are spent on a kill.
	/// </summary>
	private void ContactWithBullet(GameObject obj)
	{
		// This local attr is the bullet's element and hides the field. this.attr.element is the
		// bat's own element.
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
