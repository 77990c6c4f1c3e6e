/*
 * Pooled fruit pickup that homes in on hero once one is assigned and breaks when a living Player
 * touches it. On contact it raises ComboOne and KNIFE_EFF, pays out through AddConfig, plays one
 * of two break animations, and returns to its pool 1.2 s later. If it falls below the screen
 * first, Hide returns it at once with no reward. revive refreshes the rewards, recomputes the
 * animation names, picks the break sound by name, and restarts the looping idle animation after
 * one physics step.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class SeparateFruit : MonoBehaviour
{
    private Transform myTransform;
    private SkeletonAnimation anim;
    public string fruitName;
    private string fruitDieName;
    private string fruitDieName1;
    private string audioName;
    [HideInInspector]
    public GameObject hero;
    private float FlySpeed = 13.0f;

    /// <summary>
    /// Starts true, so a fresh instance neither moves nor reacts until revive.
    /// </summary>
    bool isDie = true;
	private ItemAttribute attr;
    private AudioSource audioSource;

    public bool IsDie
    {
        get {
            return isDie;
        }
        set { isDie = value; }
    }

	// Use this for initialization
	void Start ()
	{

		myTransform = transform;
		anim = GetComponent<SkeletonAnimation> ();
        audioSource = GetComponent<AudioSource>();
        fruitDieName = fruitName + "boom";
        fruitDieName1 = fruitName + "boom1";
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!IsDie) {
			if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 0.5f) {
				Hide();     
			} else {
				if (hero != null) {
					TargetMove();
				}
			}
		}
	}

    public void AddConfig()
    {
        BattleData.GetInstance().AddCoin(GetComponent<ItemAttribute>().coin); 
        // weaponCri is a percentage. At 25, num is 0.25, and Random.Range(0, 1.0f) falls below it
        // about a quarter of the time, which gives the score200 popup and double score.
        float num = BattleData.GetInstance().weaponCri * 0.01f;
        float f = UnityEngine.Random.Range(0, 1.0f);
        // The popup is placed at z -7, in front of the fruit.
        Vector3 v3 = new Vector3(transform.position.x, transform.position.y, -7);
        if (f < num)
        {
            Instantiate(AllMonsterPre.GetInstance().GetPreFab("score200"), v3, Quaternion.identity);
            BattleData.GetInstance().AddFruitScore(GetComponent<ItemAttribute>().score * 2);
        }
        else
        {
            Instantiate(AllMonsterPre.GetInstance().GetPreFab("score100"), v3, Quaternion.identity);
            BattleData.GetInstance().AddFruitScore(GetComponent<ItemAttribute>().score);
        }
        if (!BattleData.GetInstance().IsOnEnergySKill && BattleData.GetInstance().HasSkill)
        {
            GameObject energy = Instantiate(AllMonsterPre.GetInstance().GetPreFab("ennergy"), 
                transform.position, Quaternion.identity) as GameObject;
            energy.transform.parent = BattleData.GetInstance().SkillPos;
            energy.GetComponent<EnergyTarget>().energy = GetComponent<ItemAttribute>().energy;
        }
    }



	/// <summary>
	/// 碎掉
	/// </summary>
	public void die ()
	{
		if (IsDie) {
			return;
		}
        AddConfig();
		IsDie = true;
		hero = null;
		GetComponent<ItemLife> ().IsDie = IsDie;
		// anim may still be null here if die runs before Start has cached it.
		if (anim == null) {
			anim = GetComponent<SkeletonAnimation> ();
		}

        // The integer Range excludes its maximum, so r is 0 to 8. Values 5 to 8 (four of nine)
        // play the "boom" animation, and 0 to 4 play "boom1".
        int r = Random.Range(0, 9);
		if (r >= 5)
		{
            anim.Reset();
            anim.state.SetAnimation(0, fruitDieName, false);
		}
		else
		{
            anim.Reset();
            anim.state.SetAnimation(0, fruitDieName1, false);
		}
		// Gives the break animation 1.2 s before AnimEndDie deactivates and recycles the fruit.
		Sequence sq = DOTween.Sequence ();
		sq.AppendInterval (1.2f);//这里播放动画
		sq.AppendCallback (AnimEndDie);
		sq.SetAutoKill (true);
		sq.Play ();
		SoundManager.GetInstance().PlayEffect(audioSource, audioName, 1, false); 
	}
	public void Hide ()
	{
		if (IsDie) {
			return;
		}
		IsDie = true;
		hero = null;
		GetComponent<ItemLife> ().IsDie = IsDie;
        // FruitPoolList must contain a pool keyed by this fruitName.
        PoolRoot.GetInstance().FruitPoolList[fruitName].Recycle(this.gameObject);
	}

	public void AnimEndDie ()
	{
		anim.Reset ();
		this.gameObject.SetActive (false);
        PoolRoot.GetInstance().FruitPoolList[fruitName].Recycle(this.gameObject);
	}

	public void revive (prefabInfo info)
	{
        attr = GetComponent<ItemAttribute>();
        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;

        // Recomputed here because revive can run before Start has set these names.
        fruitDieName = fruitName + "boom";
        fruitDieName1 = fruitName + "boom1";

        // Names containing "sushi" or "fish" use the sushi kill sound; every other name uses the
        // fruit sound.
        if (fruitName.Contains("sushi") || fruitName.Contains("fish"))
        {
            audioName = AudioDefine.kill_Sushi;
        }
        else
        {
            audioName = AudioDefine.kill_Fruit;
        }
		IsDie = false;
		GetComponent<ItemLife> ().IsDie = IsDie;
		this.gameObject.SetActive (true);
		StartCoroutine (DelayReviveSet ());
	}

	public IEnumerator DelayReviveSet ()
	{
		yield return new WaitForFixedUpdate ();
		if (anim == null) {
			anim = GetComponent<SkeletonAnimation> ();
		}
		anim.Reset ();
		anim.state.SetAnimation (0, fruitName, true);
	}


	void OnTriggerEnter2D (Collider2D e)
	{
		if (IsDie) {
			return;
		}
		
		// Only a Player whose HeroLife is still alive breaks the fruit.
		if (e.gameObject.tag.CompareTo ("Player") == 0) {
			if (!e.gameObject.GetComponent<HeroLife> ().IsDie) {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ComboOne", null);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("KNIFE_EFF", null);
                die();
                
			}
		}
	}

	private void TargetMove ()
	{
        Vector3 mPos = new Vector3(this.transform.position.x, this.transform.position.y, 0f);
		Vector3 hPos = new Vector3 (hero.transform.position.x, hero.transform.position.y, 0f);
		Vector3 direction = hPos - mPos;
		// Both branches move the fruit toward the hero at FlySpeed, 13 units per second, which is
		// about 0.26 units in a 0.02 s frame. When the hero is below, up is set opposite to the
		// direction and the fruit moves along -up. For example, a hero straight below gives
		// direction (0,-1), up (0,1) and motion downward, so the fruit never faces down.
		if (direction.y < 0) {
            direction.Normalize();
			myTransform.up = -direction;
			myTransform.position += -this.transform.up * FlySpeed * Time.deltaTime;
		} else {
            hPos.Normalize();
			myTransform.up = direction;
			myTransform.position += this.transform.up * FlySpeed * Time.deltaTime;
		}
	}
    
}
