/*
 * Tracks the hero's hit points, damage filtering, death and revival. Hurt passes each hit through
 * DamagJudge, HeroMove's weak state and OneTimeImba charges before subtracting life and
 * broadcasting the new value through MSGCenter. When life reaches zero while
 * BattleData.hasTrigDieSkills is false, it sets readyDie and FixedUpdate counts down the die-skill
 * window before calling Die; otherwise it calls Die at once. Die clears all invulnerability, sets
 * NoOption and starts the drop tween, and Revive restores life and clears NoOption after short
 * tween delays.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HeroLife : MonoBehaviour
{

	private Transform myTransform;
	private Hero hero;

	private int curLife;
	private bool isDie;
	/// <summary>
	/// Used both as the fall duration in FixedUpdate and as the DOMoveX duration in DropDie.
	/// </summary>
	private float dieShowTime=3f;
	private float dieCounter;
	/// <summary>
	/// Pixels per second, scaled by ScreenAdjust.Pix2Unit; for example, a 0.02 s step lowers the
	/// hero by 400 * Pix2Unit * 0.02 units.
	/// </summary>
	private float dieDropSpeed=400f;
	private Vector3 diePos=new Vector3();



	private int hurtCount;
	private float hurtTime;
	private float hurtFrequen;

	//无敌
	public int Imba;
	/// <summary>
	/// Each charge absorbs one whole hit instead of life.
	/// </summary>
	public int OneTimeImba;
	private float smallImabaCounter=0;
	private float smallImbaTime=1f;

	/// <summary>
	/// Filled from BattleData.GetDieSkillTime when life first drops to zero.
	/// </summary>
	private float readyDieTime=0;
	public bool readyDie;
	private float readyDieCounter=0;

	/// <summary>
	/// A hit whose Attr is in this list is ignored, unless it is Attr.REAL.
	/// </summary>
	public List<Attr> DefendElement=new List<Attr>();


	void Start ()
	{
		hero = GetComponentInParent<Hero> ();
		myTransform=BattleData.GetInstance().hero.transform;
		curLife = totalLife;
	}

	public int totalLife {
		get;
		set;
	}

	public bool IsDie{
		get{return isDie;}
	}

	void Update ()
	{
		
	}

	void FixedUpdate ()
	{
		// The countdown pauses while GameOver is set, so Die is not reached then.
		if (readyDie && !BattleData.GetInstance ().GameOver) {
			readyDieCounter += Time.deltaTime;
			if (readyDieCounter >= readyDieTime) {
				readyDie = false;
				Die ();
			} 
		} 


		if (isDie) {
			dieCounter += Time.deltaTime;
			if (dieCounter <= dieShowTime) {
				myTransform.position=new Vector3 (myTransform.position.x,  myTransform.position.y-dieDropSpeed*ScreenAdjust.Pix2Unit*Time.deltaTime,-9);
			} 
		} else {
			// The timer only runs while alive. SmallImba adds one to Imba only when no timer is
			// running; a second call before expiry just restarts the single timer, whose expiry
			// removes that one count.
			if (smallImabaCounter > 0) {
				smallImabaCounter -= Time.deltaTime;
				if (smallImabaCounter <= 0) {
					smallImabaCounter = 0;
					Imba--;
				}
			}
		}

	}

	void LateUpdate ()
	{
		
	}




	/// <summary>
	/// Checks run in order: REAL passes even through Imba, any positive Imba blocks every other
	/// element, and otherwise the hit is blocked only if its element is listed.
	/// </summary>
	public bool DamagJudge(Attr element){
		 
		//真实伤害
		if (element == Attr.REAL) {
			return true;
		}

		if (Imba > 0) {
			return false;
		}

		else {
		foreach(Attr curAttr in DefendElement)
		{
			if (curAttr == element) {
				return false;
			}
		}
		return true;
		}

	}


	public void Hurt (int damage, Attr element)
	{
		// Hits during the readyDie window are ignored, so life is not reduced further before Die.
		if (isDie || readyDie) {
			return;
		}

		if(!DamagJudge(element))
		{
			return;}

		if (GetComponent<HeroMove> ().IsWeak) {
						return;
				}

		// Checked after the other filters, so a charge is spent only on a hit that would otherwise
		// land.
		if (OneTimeImba > 0) {
			OneTimeImba--;
			return;
		}

		// Life is not clamped: with curLife 3 and damage 5 it becomes -2, and HERO_HURT carries
		// -2.
		curLife -= damage;
		if (BaseAllSceneSingleton<PlayerData>.GetInstance ().m_curBattleModel == BattleModel.BATTLE_LIMIT) {
			GetComponent<HeroMove> ().RunSpeed=BattleData.GetInstance().hero.RunSpeed;}
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.HERO_HURT.ToString(),curLife);

		SoundManager.GetInstance().PlayEffect(hero.audioSource,hero.MainHeroSound.m_hurt);


		Camera.main.GetComponent<CameraCtrl> ().CameraShake(0.2f, 0.2f);

		if (curLife <= 0) {
			// This path sets hasTrigDieSkills, so while the flag stays set, the next hit that
			// takes life to zero goes straight to Die.
			if (!BattleData.GetInstance ().hasTrigDieSkills) {
				GetComponent<HeroMove> ().WeakEff (1f);
				readyDie = true;
				readyDieTime = BattleData.GetInstance ().GetDieSkillTime ();
				readyDieCounter = 0;
				BattleData.GetInstance ().hasTrigDieSkills = true;
				BaseAllSceneSingleton<MSGCenter>.GetInstance ().RunListener (MESSAGE_DEFINE.TRIG_DIE_SKILL.ToString (), null);

			} else {
				Die ();
			}
			return;
		} else {
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.ENABLE_HURTEFF.ToString(),true);

			GetComponent<HeroMove>().WeakEff (1f);
			BaseAllSceneSingleton<MSGCenter>.GetInstance ().RunListener (MESSAGE_DEFINE.TRIG_HURT_SKILL.ToString (), null);

		}


	}



	public void Die ()
	{
		
		// Clearing Imba and the timer keeps FixedUpdate from decrementing Imba after death.
		Imba = 0;
		smallImabaCounter = 0;
		OneTimeImba = 0;
		curLife = 0;
		dieCounter = 0;
		isDie=true;
		diePos = myTransform.position;
		myTransform.position=new Vector3 (myTransform.position.x,  myTransform.position.y,-9);
		// Takes 35 coins from the pool and places them at the hero's position with z set to -1.
		for (int i = 0; i < 35; i++) {
			GameObject coin = PoolRoot.GetInstance ().FlyCoinPool.GetObj ();
			coin.GetComponent<FlyCoin> ().Revive ();
			coin.transform.position = new Vector3 (transform.position.x, transform.position.y, -1);
		}
		gameObject.GetComponent<HeroAttchBullet>().DestoryClips();
		BattleData.GetInstance().NoOption=true;
		DropDie ();


	}

	private void DropDie(){
		gameObject.GetComponent<HeroMove> ().DropDie ();

		Sequence dieSeq = DOTween.Sequence ();
		// The callback sits before the move, so GameOverBack is sent as soon as the sequence
		// starts, not after dieShowTime.
		dieSeq.AppendCallback (GotoHomePage);
		dieSeq.Append (myTransform.DOMoveX (0,dieShowTime));
		dieSeq.Play ();
		dieSeq.SetAutoKill (true);


	
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.ENABLE_DIECAMERA.ToString(),true);

	}

	private void GotoHomePage(){
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.GameOverBack.ToString(),false);
	}


	public void Revive(){
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.ENABLE_DIECAMERA.ToString(),false);
		// Sends the fixed value 3, not curLife.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.HERO_HURT.ToString(),3);

		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.ENABLE_REVIVECAMERA.ToString(), null);

		gameObject.GetComponent<HeroMove> ().Revive ();
		myTransform.position=new Vector3(3.14f,Camera.main.transform.position.y-8f,diePos.z);
		dieCounter = 0;
		curLife = totalLife;

		// isDie clears after 0.1 s, which resumes the invulnerability timer; NoOption clears 0.4 s
		// later.
		Sequence reviceSeq = DOTween.Sequence ();
		reviceSeq.AppendInterval (0.1f);
		reviceSeq.AppendCallback (() => {isDie=false;});
		reviceSeq.AppendInterval (0.4f);
		reviceSeq.AppendCallback (ReviveOverCase);
		reviceSeq.SetAutoKill (true);
		reviceSeq.Play ();
	}

	public void ForceSetRevivePos(){
		myTransform.position=new Vector3(3.14f,Camera.main.transform.position.y-8f,diePos.z);
	}

	private void ReviveOverCase(){
		BattleData.GetInstance ().NoOption = false;
	}





	/// <summary>
	/// With t of zero or less, Imba still rises when no timer is running, but the counter stays
	/// non-positive, so FixedUpdate never removes that count.
	/// </summary>
	public void SmallImba(float t){
		smallImbaTime = t;
		if (smallImabaCounter <= 0) {
			Imba++;
		}
		smallImabaCounter = t;
		return;

	}



	/// <summary>
	/// Only the upper bound is enforced; a negative hp can take life below zero.
	/// </summary>
	public void AddHp(int hp){
		curLife += hp;
		curLife = curLife >= totalLife ? totalLife : curLife;
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(MESSAGE_DEFINE.HERO_HURT.ToString(),curLife);
	}



	
}
