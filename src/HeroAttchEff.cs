/*
 * Pins the hero's effect objects to bones of its Spine skeleton, and drives two timers: the
 * run-attack knife and the skill slow-down. Start caches the parent hero, the knife and trail
 * children, and the bones. FixedUpdate reads the bone positions each physics step and moves every
 * active effect to the center point and the trail to the neck point. Attach methods load prefabs
 * from Resources under "Prefab/hero/eff/" as children of this object, and detach methods hide or
 * destroy them. The pause methods lower the time scale through GameState, and Update restores it
 * after 0.8 real seconds.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class HeroAttchEff: MonoBehaviour{

    //英雄
    private Transform myTransform;
    /// <summary>
    /// Parent hero; its localScale scales and mirrors the bone offsets in the world-space getters.
    /// </summary>
    private Transform heroTransform;

	//anim
	private SkeletonAnimation anim;
	/// <summary>
	/// Cached once in Start; FixedUpdate looks up the center and neck bones again each step, but
	/// the others stay as cached.
	/// </summary>
	private Bone centerBone;
	private Bone footBone;
    private Bone weaponBone;
    private Bone attackBone;
    private Bone neckBone;
    /// <summary>
    /// Bone world coordinates are in the skeleton's space, which is this object's local space, so
    /// they are used directly as localPosition of child effects.
    /// </summary>
    private Vector3 center;
    private Vector3 foot;
    private Vector3 weapon;
    private Vector3 attack;
    private Vector3 neck;


    //knife
    private SkeletonAnimation knife;
    /// <summary>
    /// Seconds since the last knife swing, in fixed steps; it starts at 0, so a swing asked for in
    /// the first 0.2 s of play is ignored.
    /// </summary>
    private float knifeCounter;
    /// <summary>
    /// Minimum gap between two knife swings; Showknife ignores calls that come sooner.
    /// </summary>
    private float knifeCd = 0.2f;
    /// <summary>
    /// After this long the knife animation is cleared by FixedUpdate, and the counter stops
    /// growing.
    /// </summary>
    private float knifeMax = 0.4f;

    //cross
    private GameObject rush;

    //sheild
    private Shield sheild;

    //magnet
    private GameObject magnet;

    //convert
    private GameObject goldConvert;

    // pre_skill
    private GameObject pre;

    //ice_sreen
    private GameObject iceScreen;
    private GameObject screenEff;

    //des_eff
    private GameObject destroyEff;

    //des_all_eff
    private GameObject destroyAllEff;

    //other
    private Transform piaodai;

    /// <summary>
    /// Set by the three pause methods and cleared by SkillResume; also lets Update keep running its
    /// timer after the hero dies.
    /// </summary>
    [HideInInspector]
    public bool IsSkillPause;
    /// <summary>
    /// Counts real seconds, so the slowed time scale does not stretch the pause.
    /// </summary>
    private float SkillPauseCounter;
    /// <summary>
    /// At time scale 0.2, 0.8 real seconds let about 0.16 s of game time pass.
    /// </summary>
    private float SkillPauseTime = 0.8f;

    //外部属性

    public Shield Sh{
        // Null when no shield is on, and also once DestoryShield has run.
        get{ return sheild;}
    }

	//start
	void Start () {
        // Must run before FixedUpdate or the getters, since all of them use these cached
        // references.
        myTransform = transform;
        heroTransform = myTransform.parent;
		//anim
		anim = GetComponent<SkeletonAnimation> ();
        //knife
        knife = transform.FindChild("runattack").GetComponent<SkeletonAnimation>();
        //piaodai
        piaodai = transform.FindChild("trail");
		//骨骼系统
		centerBone = anim.skeleton.FindBone("center");
		// Bone names must exist in the skeleton; a missing bone leaves the field null and
		// FixedUpdate fails on it.
		footBone = anim.skeleton.FindBone("foot");
        weaponBone = anim.skeleton.FindBone("weapon");
        attackBone = anim.skeleton.FindBone("attack");
        neckBone = anim.skeleton.FindBone("tailang_piaodang");
	}

    //UPDATE
	void Update () {
        // A slow-down started before death still runs out, so the fall and the revive offer
        // run at full speed.
        if (GetComponent<HeroLife>().IsDie && !IsSkillPause) return;
        //技能时间暂停
        if (IsSkillPause)
        {
            // Tested before adding, so resume comes on the first frame after the counter passes
            // 0.8.
            if (SkillPauseCounter >= SkillPauseTime)
            {
                SkillResume();
            }
            else
            {
                // Unscaled because the game clock runs at 0.2 during the pause.
                SkillPauseCounter += Time.unscaledDeltaTime;
            }
        }
	}

    //FIXED
	void FixedUpdate () {
        // While dead, bone points, effect positions and the knife timer all freeze.
        if (GetComponent<HeroLife>().IsDie) return;
        //求骨骼世界坐标
        centerBone = anim.skeleton.FindBone("center");
        center = new Vector3(centerBone.WorldX , centerBone.WorldY , 0f);//中心点
        foot = new Vector3(footBone.WorldX , footBone.WorldY , 0);//脚底点
        weapon = new Vector3(weaponBone.WorldX , weaponBone.WorldY , 0f);//手部点
        attack = new Vector3(attackBone.WorldX , attackBone.WorldY , 0f);//远程连接点
        neckBone = anim.skeleton.FindBone("tailang_piaodang");
        neck = new Vector3(neckBone.WorldX, neckBone.WorldY, 0f);//飘带连接点

        //更新位置 技能状态
        if (sheild != null && sheild.gameObject.activeSelf == true)
        {
            // Each effect is moved only while it exists and is active; hidden effects keep their
            // old position until shown again.
            sheild.transform.localPosition = center;
        }
        if (magnet != null && magnet.activeSelf == true)
        {
             magnet.transform.localPosition = center;
        }
        if (rush != null && rush.activeSelf == true)
        {
            rush.transform.localPosition = center;
        }
        if (pre != null && pre.activeSelf == true)
        {
            pre.transform.localPosition = center;
        }
        if (goldConvert != null && goldConvert.activeSelf == true)
        {
             goldConvert.transform.localPosition = center;
        }
        //更新其他
        if (piaodai != null)
        {
            // The trail follows the neck point every step, with no active check.
            piaodai.localPosition = neck;
        }

        //更新特效
        if (iceScreen != null && iceScreen.activeSelf == true)
        {
            iceScreen.transform.localPosition =   center ;
            // The idle part is moved together with the screen effect and relies on it existing
            // whenever the screen effect does.
            screenEff.transform.localPosition = center;
        }

        if (destroyEff != null && destroyEff.activeSelf == true)
        {
            destroyEff.transform.localPosition = center;
        }

        if (destroyAllEff != null && destroyAllEff.activeSelf == true)
        {
            destroyAllEff.transform.localPosition = center;
        }

        //knife
        if (knifeCounter <= knifeMax)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step; at 0.02 s it takes 20 steps to
            // reach 0.4.
            knifeCounter += Time.deltaTime;

            if (knifeCounter >= knifeMax)
            {
               // Runs once, on the step the counter reaches the limit; after that the counter
               // stays above 0.4 and no longer grows.
               knife.Reset();
            }
        }
	}

    // show knife
    public void Showknife()
    {

        // Both branches restart the swing, so any call at 0.2 s or more after the last swing
        // restarts it; for example, at 0.3 s the counter goes back to 0 and the animation plays
        // from its start.
        if (knifeCounter >= knifeMax)
        {
            knifeCounter = 0;
            knife.Reset();
            knife.state.SetAnimation(0, "runattack", false);
        }
        else if (knifeCounter >= knifeCd)
        {
            knifeCounter = 0;
            knife.Reset();
            knife.state.SetAnimation(0, "runattack", false);
        }
    }

    //get center in world space
    public Vector3 GetCenterInWorldSpace()
    {
        // The offset takes the hero's scale and mirroring, e.g. center (1, 2) at scale 1.5 gives
        // position + (1.5, 3), and position + (-1.5, 3) on the hero mirrored to the left.
        return myTransform.position + Vector3.Scale(center, heroTransform.localScale);
    }

    //get center in local
    public Vector3 GetCenterInLocalSpace()
    {
        // Local to this object and not scaled by the hero; it is the value last computed in
        // FixedUpdate.
        return center ;
    }

    //get foot in world space
    public Vector3 GetFootInWorldSpace()
    {
       // Scaled and mirrored with the hero, as the center is.
       return myTransform.position + Vector3.Scale(foot, heroTransform.localScale);
    }

    //remove all
    public void RemoveAllEff()
    {
        //cross
        if(rush != null) DettachRush(); 
        //shield
        if (sheild != null) DettachNormalSheild();
        //magnet
        if (magnet != null) magnet.SetActive(false);
        //pre
        if (pre != null) pre.SetActive(false);
        //screen
        if (iceScreen != null)  DettachEffScreen();
        //goldconvert
        if (goldConvert != null) DettachGoldConvert();
        //desEff
        if (destroyEff != null) DettachDesEff();
        //desAllEff
        if (destroyAllEff != null) DettachDesAllEff();
    }

    //attch cross 
	public void AttachRush(){
        // The rush effect is made once and then only hidden and shown again, so its GameObject is
        // reused across attaches.
        if (rush == null)
        {
            Object go = Resources.Load("Prefab/hero/eff/effrush");
            rush = Instantiate(go) as GameObject;
            // Setting the parent keeps the world position, so the local position and scale are set
            // after it.
            rush.transform.parent = myTransform;
            rush.transform.localPosition = center;
            rush.transform.localScale = Vector3.one;
        }
        else
        {
            rush.transform.localPosition= center;
            rush.SetActive(true);
        }

	}
	
    //dettch cross
	public void DettachRush(){
        if (rush != null)
        { 
            // Only hidden, so AttachRush can show it again without loading.
            rush.SetActive(false); 
        }
	}

    //attch sheild
    public void AttchNormalSheild(int t,string res)
    {
        // A new shield is always created; an existing one is destroyed at once without its break
        // animation, and t is passed on as its howManyTimes.
        if(sheild == null)
        {
            Object go = Resources.Load("Prefab/hero/eff/"+res);
            GameObject she = Instantiate(go) as GameObject;
            she.transform.parent = myTransform;
            she.transform.localPosition = center;
            sheild = she.GetComponent<Shield>();
            sheild.howManyTimes = t;
            she.transform.localScale = Vector3.one ;
        }
        else
        {
            // Destroying here means a pending DettachNormalSheild callback finds a different
            // shield and leaves it alone.
            Destroy(sheild.gameObject);
            sheild = null;
            Object go = Resources.Load("Prefab/hero/eff/" + res);
            GameObject she = Instantiate(go) as GameObject;
            sheild = she.GetComponent<Shield>();
            she.transform.parent = myTransform;
            sheild.transform.localPosition = center;
            sheild.howManyTimes = t;
            she.transform.localScale = Vector3.one;
        }
    }

    //dettach sheild
    public void DettachNormalSheild()
    {
        if (sheild != null)
        {
            // Reset clears the current animation so "dunboom" starts from its first frame.
            sheild.GetComponent<SkeletonAnimation>().Reset(); 
            sheild.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "dunboom",false);
            Sequence sequence = DOTween.Sequence();
            // DOTween runs on scaled time by default, so during a 0.2 slow-down this half second
            // lasts 2.5 real seconds.
            sequence.PrependInterval(0.5f);
            // Only the shield that broke goes; a shield put on during the 0.5 s (which already
            // destroyed this one) stays.
            Shield broken = sheild;
            sequence.AppendCallback(() => { if (ReferenceEquals(sheild, broken)) DestoryShield(); });
            sequence.SetAutoKill(true).Play();
        }
    }

    //Dstory shield
    public void DestoryShield()
    {
        // Assumes a shield exists; it is reached through DettachNormalSheild's guarded callback.
        sheild.GetComponent<SkeletonAnimation>().Reset(); 
        Destroy(sheild.gameObject);
        sheild = null;
    }

    //attch magn
    public void AttchMagnet()
    {
        // Like rush, the magnet is kept and reactivated instead of loaded again.
        if(magnet == null)
        {
            Object go = Resources.Load("Prefab/hero/eff/effmagnet");
            magnet = Instantiate(go) as GameObject;
            magnet.transform.position = new Vector3(magnet.transform.position.x , magnet.transform.position.y , -3.0f);
            magnet.transform.parent = myTransform;
            magnet.transform.localPosition = center;
            magnet.transform.localScale = Vector3.one;
        }
        else
        {
            magnet.transform.localPosition = center;
            magnet.SetActive(true);
        }
    }

    //dettach magn
    public void DettachMagnet()
    {
        if (magnet != null)
        {
            // Hidden only; the object stays for the next AttchMagnet.
            magnet.SetActive(false);
        }
    }

    //attch gold convert
    public void AttchGoldConvert()
    {
        // On a second attach the old object is destroyed and a fresh one made, so its animation
        // starts over.
        if(goldConvert == null)
        {
            Object go = Resources.Load("Prefab/hero/eff/effgoldconvert");
            goldConvert = Instantiate(go) as GameObject;
            goldConvert.transform.parent = myTransform;
            goldConvert.transform.localPosition = center;
            goldConvert.transform.localScale = Vector3.one;
        }
        else
        {
            Destroy(goldConvert);
            goldConvert = null;
            Object go = Resources.Load("Prefab/hero/eff/effgoldconvert");
            goldConvert = Instantiate(go) as GameObject;
            goldConvert.transform.parent = myTransform;
            goldConvert.transform.localPosition = center;
            goldConvert.transform.localScale = Vector3.one;
        }
    }

    //dettach gold convert
    public void DettachGoldConvert()
    {
        // Destroyed and set to null, so the next attach takes the create branch.
        if (goldConvert != null)
        {
            goldConvert.SetActive(false);
            goldConvert.GetComponent<SkeletonAnimation>().Reset();
            Destroy(goldConvert);
            goldConvert = null;
        }
    }

    //attch spre skill
    public void AttchSKillPre()
    {
        // Always recreated, so each skill use replays the preparing animation from its start.
        if(pre == null)
        {
            Object go = Resources.Load("Prefab/hero/eff/skill_preparing");
            pre = Instantiate(go) as GameObject;
            pre.transform.position = new Vector3(pre.transform.position.x , pre.transform.position.y , -3.0f);
            pre.transform.parent = myTransform;
            pre.transform.localPosition = center;
            pre.transform.localScale = Vector3.one;
        }
        else
        {
            Destroy(pre);
            pre = null;
            Object go = Resources.Load("Prefab/hero/eff/skill_preparing");
            pre = Instantiate(go) as GameObject;
            pre.transform.position = new Vector3(pre.transform.position.x, pre.transform.position.y, -3.0f);
            pre.transform.parent = myTransform;
            pre.transform.localPosition = center;
            pre.transform.localScale = Vector3.one;
        }
    }

    //attch skill puse 
    public void SkillPause()
    {
        // The preparing effect comes up even if a pause is already running.
        AttchSKillPre();
        MSGCenter.GetInstance().RunListener("SHOW_SKILLNAME", true);
        // The time scale is lowered only when no pause is running, so overlapping pauses meet a
        // single RemoveTimeScale in SkillResume.
        if (!IsSkillPause)
        {
            GameState.Instance.ApplyTimeScale(0.2f);
        }
        IsSkillPause = true;
        // Resetting the counter lengthens a running pause to a full 0.8 s from this call.
        SkillPauseCounter = 0;
    }

    //for start effect
    public void StartRushPause()
    {
        // Same slow-down as SkillPause, with the start name shown and no preparing effect.
        MSGCenter.GetInstance().RunListener("SHOW_STARTNAME", true);
        if (!IsSkillPause)
        {
            GameState.Instance.ApplyTimeScale(0.2f);
        }
        IsSkillPause = true;
        SkillPauseCounter = 0;
    }

    //for die effect
    public void DieRushPause()
    {
        // Same slow-down, with the end name shown.
        MSGCenter.GetInstance().RunListener("SHOW_ENDNAME", true);
        if (!IsSkillPause)
        {
            GameState.Instance.ApplyTimeScale(0.2f);
        }
        IsSkillPause = true;
        SkillPauseCounter = 0;
    }

    //resume skill pause
    public void SkillResume()
    {
        // All three names are hidden whichever one started the pause.
        MSGCenter.GetInstance().RunListener("SHOW_SKILLNAME", false);
        MSGCenter.GetInstance().RunListener("SHOW_STARTNAME", false);
        MSGCenter.GetInstance().RunListener("SHOW_ENDNAME", false);
        // Called once per pause, matching the single ApplyTimeScale call in the pause methods.
        GameState.Instance.RemoveTimeScale();
        IsSkillPause = false;
        SkillPauseCounter = 0;
    }

    //attch ice screen
    public void AttchEffScreen(string res)
    {
        // The prefab name selects the element: "eff_ice" gives WATER, "eff_fire" gives FIRE, and
        // any other name gives NONE; it is set on the hero and sent to listeners.
        if (res=="eff_ice"){
            myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.WATER;
            MSGCenter.GetInstance().RunListener("SCREENATK_ELE", Attr.WATER);
        }else if(res=="eff_fire")
        {
            myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.FIRE;
            MSGCenter.GetInstance().RunListener("SCREENATK_ELE", Attr.FIRE);
        }
        else
        {
            myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.NONE;
            MSGCenter.GetInstance().RunListener("SCREENATK_ELE", Attr.NONE);
        }

        // Two objects make up the screen effect, the res prefab and its res + "idle" prefab, for
        // example "eff_ice" and "eff_iceidle".
        if(iceScreen == null)
        {
            Object go = Resources.Load("Prefab/hero/eff/"+res);
            iceScreen = Instantiate(go) as GameObject;
            iceScreen.transform.parent = myTransform;
            iceScreen.transform.localPosition = center;

            Object go2 = Resources.Load("Prefab/hero/eff/" + res + "idle");
            screenEff = Instantiate(go2) as GameObject;
            screenEff.transform.parent = myTransform;
            screenEff.transform.localPosition = center;
        }
        else
        {
            // Both old parts are destroyed before the new pair is made, so only one pair ever
            // follows the hero.
            Destroy(iceScreen);
            Destroy(screenEff);
            screenEff = null;
            iceScreen = null;
            Object go = Resources.Load("Prefab/hero/eff/"+res);
            iceScreen = Instantiate(go) as GameObject;
            iceScreen.transform.parent = myTransform;
            iceScreen.transform.localPosition = center;

            Object go3 = Resources.Load("Prefab/hero/eff/" + res + "idle");
            screenEff = Instantiate(go3) as GameObject;
            screenEff.transform.parent = myTransform;
            screenEff.transform.localPosition = center;
        }

    }

    //dettach screen
    public void DettachEffScreen()
    {
        // Unlike AttchEffScreen, no SCREENATK_ELE message is sent here.
        myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.NONE;

        if (iceScreen != null)
        {
            iceScreen.GetComponent<SkeletonAnimation>().Reset();
            screenEff.GetComponent<SkeletonAnimation>().Reset();
            // The fields are not set to null; Unity's == reports destroyed objects as null once
            // destruction completes, and FixedUpdate and the attach methods rely on that test.
            Destroy(iceScreen);
            Destroy(screenEff);
        }
    }

    //Screen atk
    public void EffScreenAttack()
    {
        // Assumes a screen effect is attached; it replays its "effect" animation once from the
        // start.
        iceScreen.GetComponent<SkeletonAnimation>().Reset();
        iceScreen.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "effect", false);
    }

    //attach desEff
    public void AttchDesEff()
    {
        // Clears any screen element before the destroy effect is shown, and tells listeners.
        myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.NONE;
        MSGCenter.GetInstance().RunListener("SCREENATK_ELE", Attr.NONE);
        if(destroyEff == null)
        {
            // Uses the same prefab as AttchDesAllEff but its own field, so both can be shown at
            // once.
            Object go = Resources.Load("Prefab/hero/eff/eff_destroy");
            destroyEff = Instantiate(go) as GameObject;
            destroyEff.transform.parent = myTransform;
            destroyEff.transform.localPosition = center;
        }
        else
        {
            Destroy(destroyEff);
            destroyEff = null;
            Object go = Resources.Load("Prefab/hero/eff/eff_destroy");
            destroyEff = Instantiate(go) as GameObject;
            destroyEff.transform.parent = myTransform;
            destroyEff.transform.localPosition = center;
        }
    }

    //dettach desEff
    public void DettachDesEff()
    {
        // Sets NONE on the hero only; listeners are not told.
        myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.NONE;
        if (destroyEff != null)
        {
            destroyEff.GetComponent<SkeletonAnimation>().Reset();
            Destroy(destroyEff);
        }
    }

    //attach desAllEff
    public void AttchDesAllEff()
    {
        // Same as AttchDesEff but kept in the destroyAllEff field.
        myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.NONE;
        MSGCenter.GetInstance().RunListener("SCREENATK_ELE", Attr.NONE);
        if (destroyAllEff == null)
        {
            Object go = Resources.Load("Prefab/hero/eff/eff_destroy");
            destroyAllEff = Instantiate(go) as GameObject;
            destroyAllEff.transform.parent = myTransform;
            destroyAllEff.transform.localPosition = center;
        }
        else
        {
            Destroy(destroyAllEff);
            destroyAllEff = null;
            Object go = Resources.Load("Prefab/hero/eff/eff_destroy");
            destroyAllEff = Instantiate(go) as GameObject;
            destroyAllEff.transform.parent = myTransform;
            destroyAllEff.transform.localPosition = center;
        }
    }

    //dettach desAllEff
    public void DettachDesAllEff()
    {
        // Like DettachDesEff, the field keeps the destroyed object and relies on Unity's null test
        // afterwards.
        myTransform.parent.GetComponent<Hero>().ScreenAtkAttr = Attr.NONE;
        if (destroyAllEff != null)
        {
            destroyAllEff.GetComponent<SkeletonAnimation>().Reset();
            Destroy(destroyAllEff);
        }
    }
}
