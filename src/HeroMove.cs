/*
 * Drives the runner hero each frame. It moves the hero up along y at a speed built from a base
 * value, a current value and extra terms. It hops the hero between two x lanes with DOTween jumps,
 * and runs a family of timed skills. Skills start through message-center events or through
 * TrigSkill/HeroSkill, which first store a duration in a field and then call a start method.
 * Update then advances the active skill timers and calls the matching Stop method when a timer
 * runs out. curSpeed, RunSpeed, curHeroState and the lifeCtrl.Imba counter are shared by jumps,
 * rush, blink, super and death, so starts that raise Imba are paired with stops that lower it.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Needs on the same object: HeroLife, HeroAttchEff, SkeletonAnimation, CircleCollider2D,
/// MeshRenderer, HeroContact, HeroAttchBullet and a child named "hurt" with its own
/// CircleCollider2D. It also needs a Hero component on this object or a parent.
/// </summary>
public class HeroMove : MonoBehaviour {

    public float smooth = 0.5f;

    private Hero hero;
    private Transform myTransform;
    private AudioSource audioSource;
    private Rigidbody2D rigidbody2D;
    /// <summary>
    /// Collider offset and hurt-child position captured in Start. Jumps zero both; JumpOver and
    /// Revive put these saved values back.
    /// </summary>
    private Vector2 originOffset;
    private CircleCollider2D collider2D;
    private CircleCollider2D hurtCollider;
    private Transform hurt2D;
    private Vector2 originHurt;
    private SkeletonAnimation anim;

    /// <summary>
    /// Lane sign, +1 or -1. Every jump flips it, and it multiplies both the x scale and the jump
    /// target limit*dir.
    /// </summary>
    private int dir                 = 1;
    /// <summary>
    /// Uniform size factor: 1 normally, 2 while Super is active. Each place that rebuilds
    /// localScale multiplies by it, so the doubled size survives jumps.
    /// </summary>
    private float scale             = 1.0f;
    /// <summary>
    /// Absolute x of each lane. Jumps tween to limit*dir, i.e. to 3.14 or -3.14.
    /// </summary>
    private float limit             = 3.14f;
    /// <summary>
    /// Length of one lane jump in seconds. The run animation resumes 0.1 s before it ends, i.e. at
    /// 0.25 s.
    /// </summary>
    private float JumpTime          = 0.35f;
    /// <summary>
    /// Distance covered since the last footprint, in the same units as the speeds. It is compared
    /// against Metor.
    /// </summary>
    private float stepCounter       = 0;

    [HideInInspector]
    public Object prefab;

    /// <summary>
    /// Base forward speed. curSpeed equals it unless a rush or blink has replaced curSpeed; the
    /// speed setters test that equality to detect an override.
    /// </summary>
    public float RunSpeed           = 450;

    private float SpeedRatio;     
    /// <summary>
    /// Speed actually used before the extra terms are added. Rush and blink overwrite it; StopRush,
    /// StopBlink, Die and BlinkOneTime set it back to RunSpeed.
    /// </summary>
    private float curSpeed;

    //extra speed for trap and track
    private float extraSpeed;

    /// <summary>
    /// Added to the forward move in MoveCase and cleared by JumpMidChangeAnim.
    /// </summary>
    private float jumpExtraSpeed;

    public float ExtraSpeed
    {
        get
        {
            return extraSpeed;
        }
        // Clamps to [-RunSpeed, 1.5*RunSpeed]. With RunSpeed 450, setting 800 stores 675 and
        // setting -600 stores -450, so with no override the sum curSpeed+extra stays between 0 and
        // 2.5 times the base. Writes to the backing field, as in Revive, skip this clamp.
        set
        {
            extraSpeed = value;
            extraSpeed = extraSpeed <= -RunSpeed ? -RunSpeed : extraSpeed;
            extraSpeed = extraSpeed > RunSpeed*1.5f ? RunSpeed * 1.5f : extraSpeed;
        }
    }

    //energy Skill
    [HideInInspector]
    public bool IsOnEnergySKill;
    /// <summary>
    /// Seconds since the energy skill began. EnergySKillCase drains energy from it and stops at
    /// SkillTime.
    /// </summary>
    private float skillCounter      = 0;

    //Grabe Skill
    private float SkillTime         = 5f;

    //BurceHero Skill
    public bool IsRush;
    /// <summary>
    /// Set when a rush is requested while the hero is not in a run state. RushCase retries Rush
    /// once the hero is running again, and the jump methods refuse to start while it is set.
    /// </summary>
    private bool ReadyRush;
    /// <summary>
    /// Seconds since the rush began, checked against rushTime.
    /// </summary>
    private float rushCounter;
    /// <summary>
    /// Separate rush timer that sends the CtrlSpeedEff off-message one second before the end.
    /// </summary>
    private float rushCameraCounter;
    /// <summary>
    /// Rush length in seconds, written by the skill dispatchers before Rush is called. It is also
    /// the divisor for the rush speed; -1 disables the expiry in RushCase.
    /// </summary>
    private float rushTime          = 5f;

    //JumpHero Skill
    [HideInInspector]
    public bool IsShield;
    /// <summary>
    /// Seconds the shield has been up. Every Shield call restarts it except when an unlimited
    /// shield blocks a timed one.
    /// </summary>
    private float ShieldCounter;
    /// <summary>
    /// Shield timeout written by the dispatchers; -1 disables the timeout in ShieldCase.
    /// </summary>
    private float ShieldTime        = 5f;
    /// <summary>
    /// The request string kept for the deferred Rush call made from RushCase.
    /// </summary>
    private string rushValue        = string.Empty;

    //IronHero Skill
    private bool IsSuper;
    private float SuperCounter;
    /// <summary>
    /// Super duration, also passed to the camera shake when Super starts.
    /// </summary>
    private float SuperTime         = 5f;

    //TigerHero Skill
    private bool IsShoot;
    private float ShootCounter;
    /// <summary>
    /// Shoot duration. ShootCase has no -1 case, so the timer always ends it once reached.
    /// </summary>
    private float ShootTime         = 8f;

    //IceHero Skill
    private bool IsMagnet;
    private float MagnetCounter;
    private float MagnetTime        = 5f;
    /// <summary>
    /// Pickup radius in world units, parsed by Magnet. CoinMagnet also uses it during a rush, with
    /// whatever value Magnet last set (0 before any call).
    /// </summary>
    private float MagnetRadius;

    //FrogHero Skill
    private bool IsBlink;
    private float BlinkCounter      = 0.0f;
    /// <summary>
    /// Time since the last blink hop, compared against BlinkUnitTime.
    /// </summary>
    private float BlinkUnitCounter;
    private float BlinkTime         = 5f;
    private float BlinkUnitTime     = 0.3f;
    /// <summary>
    /// Search radius for blink targets, in world units. BlinkAtk keeps the previous value when
    /// given an empty string.
    /// </summary>
    private float BlinkRange        = 3;

    //GhostHero Skill
    private bool IsScreenAtk;
    private float ScreenAtkCounter;
    private float ScreenAtkTime     = 5f;
    /// <summary>
    /// Seconds between screen-attack pulses, parsed by ScreenAtk.
    /// </summary>
    private float ScreenAtkUnitTime = 1;
    /// <summary>
    /// Time since the last screen-attack pulse. ScreenAtk seeds it with the full period so the
    /// first pulse is immediate.
    /// </summary>
    private float ScreenUnitCounter;

    //ScottHero Skill
    private float noWallCounter;
    /// <summary>
    /// NoWall duration; -1 means the effect lasts until StopNoWall is called.
    /// </summary>
    private float noWallTime        = 5f;

    //DogHero Skill
    private bool IsNoWall;
    /// <summary>
    /// Seconds the NoAll effect has been active, checked against noAllTime.
    /// </summary>
    private float noAllCounter;
    private float noAllTime        = 5f;

    private bool IsNoAll;

    //MonkHero Skill
    private bool IsGold;
    private float GoldCounter;
    private float GoldTime          = 5;

    //Weak Monster Att Hero
    private float WeakCounter;
    /// <summary>
    /// Default weak duration in seconds, used when WeakEff is called with exactly 1.
    /// </summary>
    private float WeakTime          = 1;
    /// <summary>
    /// Length of one weak blink cycle. The tint ramps from 0 to full over it.
    /// </summary>
    private float WeakBlinkUnitTime = 0.3f;
    /// <summary>
    /// Cycle counter whose parity picks the weak tint. StopWeak resets it to 1, so the first cycle
    /// uses the odd, dark red tint.
    /// </summary>
    private int WeakFlag            = 1;

    public bool IsWeak;

    //JumpHero extra skill
    private int jumpTotal           = 1;

    /// <summary>
    /// Distance between footprint effects. At speed 450 that is one print about every 0.11 s.
    /// </summary>
    private float Metor             = 50f;
    /// <summary>
    /// RunLeft/RunRight on a lane, Jump1 to Jump3 in the air, and Blink during a blink hop. Jumps,
    /// rush, footprints and the knife effect all test for the run states.
    /// </summary>
    public HeroState curHeroState = HeroState.RunRight;
    public HeroState preHeroState = HeroState.RunRight;

    /// <summary>
    /// Tween carrying the current jump's x move and its end callback. It is killed before each new
    /// jump and on death so an older end callback cannot fire over a newer jump.
    /// </summary>
    private DG.Tweening.Sequence mySequence;
    /// <summary>
    /// Timer that switches back to the run animation shortly before landing. It is replaced
    /// alongside mySequence for the same reason.
    /// </summary>
    private DG.Tweening.Sequence mySequence1;

    private HeroLife lifeCtrl;
    private HeroAttchEff heroEff;

    /// <summary>
    /// Registers four message handlers. OnDisable removes the same method groups, so they are
    /// hooked up only while this component is enabled.
    /// </summary>
    void OnEnable() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("HeroRush",Rush);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("HeroSkill", HeroSkill);
        
        //电刀特效
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("KNIFE_EFF", Showknife);

        //速度变化
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("LEVEL_SPEED", LevelSpeed);
    }

    void OnDisable() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("HeroRush", Rush);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("HeroSkill", HeroSkill);

        //电刀特效
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("KNIFE_EFF", Showknife);

        //速度变化
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("LEVEL_SPEED", LevelSpeed);
    }

	/// <summary>
	/// myTransform is the battle hero's transform taken from BattleData, not necessarily this
	/// object's. Movement, jumps and scaling act on it, while colliders, animation and effect
	/// components come from this GameObject.
	/// </summary>
	void Start ()
    {
        hero = GetComponentInParent<Hero>();
        myTransform = BattleData.GetInstance().hero.transform;
        audioSource = myTransform.GetComponent<AudioSource>();
        rigidbody2D = myTransform.GetComponent<Rigidbody2D>();
        collider2D = GetComponent<CircleCollider2D>();

        // FindChild returns null when no child named "hurt" exists, and the next line would then
        // throw.
        hurt2D = transform.FindChild("hurt");
        hurtCollider = hurt2D.gameObject.GetComponent<CircleCollider2D>();

        originHurt = hurt2D.localPosition;
        originOffset = collider2D.offset;

        anim = GetComponent<SkeletonAnimation>();
        lifeCtrl = GetComponent<HeroLife>();
        heroEff = GetComponent<HeroAttchEff>();

        // Starts with no speed override, so the setters' curSpeed == RunSpeed test holds.
        curSpeed = RunSpeed;

        InitFootEff();
    }
    /// <summary>
    /// Chooses the footprint prefab from the battle's hero name. Two names share foot_water, and
    /// any unlisted name, including null, falls back to foot_fire.
    /// </summary>
    void InitFootEff(){
        if (BattleData.GetInstance().heroName == "neko")
            prefab = Resources.Load("Prefab/hero/eff/foot_fire");
        else if (BattleData.GetInstance().heroName == "iron")
            prefab = Resources.Load("Prefab/hero/eff/foot_light");
        else if (BattleData.GetInstance().heroName == "kotarou")
            prefab = Resources.Load("Prefab/hero/eff/foot_water");
        else if (BattleData.GetInstance().heroName == "ice")
            prefab = Resources.Load("Prefab/hero/eff/foot_water");
        else if (BattleData.GetInstance().heroName == "sakon")
            prefab = Resources.Load("Prefab/hero/eff/foot_smoke");
        else
            prefab = Resources.Load("Prefab/hero/eff/foot_fire");


    }
    /// <summary>
    /// Works only in a run state. Once at least Metor of distance has built up, it spawns a
    /// footprint at the foot position, mirrored on x for the left lane and sized by scale, and
    /// resets the counter. The counter grows after the check, so a print appears on the frame after
    /// the threshold is crossed.
    /// </summary>
    void FootEffCase(){
        //地面脚步效果
        if (curHeroState == HeroState.RunLeft || curHeroState == HeroState.RunRight)
        {
            if (stepCounter >= Metor)
            {
                GameObject eff = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                eff.transform.position = gameObject.GetComponent<HeroAttchEff>().GetFootInWorldSpace();
                if (curHeroState == HeroState.RunLeft)
                    eff.transform.localScale = new Vector3(-1f, 1f, 1f) * scale;
                else
                    eff.transform.localScale = new Vector3(1f, 1f, 1f) * scale;
                stepCounter = 0;
            }
            // Uses curSpeed+extraSpeed but not jumpExtraSpeed. The counter doesn't grow in the
            // air, so jumps never add prints.
            stepCounter += (curSpeed+extraSpeed) * Time.deltaTime;
        }
    }
    /// <summary>
    /// Moves the hero only along y; x belongs to the jump and blink tweens. The same delta is added
    /// to the run distance. At total speed 450 and dt 0.02, delta is 9 * Pix2Unit.
    /// </summary>
    void MoveCase(){
        //移动逻辑
        float delta = (curSpeed + extraSpeed + jumpExtraSpeed) * ScreenAdjust.Pix2Unit * Time.deltaTime;
        myTransform.position += new Vector3(0, delta, 0);
        //add distance
        BattleData.GetInstance().AddMeter(delta);

        // Animation rate follows curSpeed alone: 900 plays at 2x and 225 at 0.5x. Extra and jump
        // speeds don't change it.
        SpeedRatio = curSpeed  / 450;
        anim.timeScale = SpeedRatio;   
    }

    /// <summary>
    /// Adds to jumpTotal, which starts at 1. A total of 2 unlocks the Jump2 step and 3 unlocks
    /// Jump3, and each further call adds again.
    /// </summary>
    public void InitJumpLevel(int total){
        jumpTotal += total;
    }
    /// <summary>
    /// Ignores its payload. The knife effect only shows while the hero runs on a lane.
    /// </summary>
    public void Showknife(object data){
        if (curHeroState == HeroState.RunLeft ||
            curHeroState == HeroState.RunRight)
        {

            heroEff.Showknife();
        }
    }
    /// <summary>
    /// Shifts the base speed by a level count while keeping any current override offset. The
    /// payload must be a boxed int, or the unboxing cast throws. A positive level adds 0.5 per
    /// level, a negative one adds OneLevelSpeed per level, then the base is clamped to
    /// MinSpeed..MaxSpeed. Example: RunSpeed 450, curSpeed 600, level 2 gives offset 150, RunSpeed
    /// 451 and curSpeed 601.
    /// </summary>
    public void LevelSpeed(object data){
        float offset = curSpeed - RunSpeed;
        int level = (int)data;
        if(level >= 0){
            RunSpeed += level * 0.5f;
        }
        else{
            RunSpeed += BattleData.GetInstance().OneLevelSpeed * level;
        }

        RunSpeed = RunSpeed > BattleData.GetInstance().MaxSpeed ? BattleData.GetInstance().MaxSpeed : RunSpeed;
        RunSpeed = RunSpeed < BattleData.GetInstance().MinSpeed ? BattleData.GetInstance().MinSpeed : RunSpeed;

        // Reapplying the offset keeps a rush or blink boost on top of the new base. Without an
        // override the offset is 0 and curSpeed simply tracks RunSpeed.
        curSpeed = offset + RunSpeed;


    }
	/// <summary>
	/// Skips all per-frame work when the hero is dead. It also skips it when the game is over,
	/// except that an active rush keeps running. Skill timers run before FootEffCase and MoveCase,
	/// so a speed reset from an expiring skill applies in the same frame.
	/// </summary>
	void Update ()
    {
        if (lifeCtrl.IsDie || (BattleData.GetInstance().GameOver && !IsRush))
            return;

        if (BattleData.GetInstance().GameOver && !IsRush)
            return;
   
        NoAllCase();
        NoWallCase();

        EnergySKillCase();
 
        ScreenAtkCase();
        BlinkCase();

        RushCase();

        GoldCase();
        ShieldCase();
        MagnetCase();
        ShootCase();
        SuperCase();

        FootEffCase();
        MoveCase();

    }
    void FixedUpdate(){

    }
    /// <summary>
    /// Runs the weak blink after Update and only while the game is not over. It has no death check
    /// of its own.
    /// </summary>
    void LateUpdate()
    {
        //AllSceneMethod
        if (!BattleData.GetInstance().GameOver)
            WeakCase();
    }
    /// <summary>
    /// Flashes the mesh in 0.3 s cycles while IsWeak. Within a cycle, color and alpha ramp up with
    /// WeakCounter/0.3, alternating by WeakFlag parity between a pale red and a dark red tint.
    /// Example: 0.15 s into an even cycle gives a = 0.5 and color (0.5, 0.25, 0.25, 0.4). The frame
    /// that reaches 0.3 only starts the next cycle.
    /// </summary>
    public void WeakCase(){
        if (IsWeak)
        {
            WeakCounter += Time.deltaTime;
            if (WeakCounter < WeakBlinkUnitTime)
            {
                Shader.EnableKeyword("_Color");
                if (WeakFlag % 2 == 0)
                {
                    float a = WeakCounter / WeakBlinkUnitTime;
                    // Renderer.material gives this renderer its own material instance, so the tint
                    // stays on this hero.
                    GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(a, a * 0.5f, a * 0.5f, a * 0.8f));
                }
                else
                {
                    float a = WeakCounter / WeakBlinkUnitTime;
                    GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(a * 0.6f, 0f, 0f, a * 0.8f));
                }
            }
            else
            {
                WeakCounter = 0;
                WeakFlag++;
            }
        }
    }

	/// <summary>
	/// Replaces the base speed. With no override in effect (curSpeed equals RunSpeed), the current
	/// speed follows. Otherwise only the base changes and the override stays until its skill
	/// restores curSpeed from RunSpeed. The value is also copied to the battle hero's RunSpeed, and
	/// no cap is applied here.
	/// </summary>
	public void SetRunSpeed(float speed){
        if (curSpeed == RunSpeed){
            RunSpeed = speed;
            curSpeed = RunSpeed;
        }
        else{
			RunSpeed = speed;
        }
        BattleData.GetInstance().hero.RunSpeed = speed;     
	}
    /// <summary>
    /// Same override rule as SetRunSpeed, but it adds to the base and caps it at 900. For example,
    /// 850 + 100 gives 900. Negative amounts have no lower bound here.
    /// </summary>
    public void AddRunSpeed(float speed){
        if (curSpeed == RunSpeed)
        {
            RunSpeed += speed;
            RunSpeed = RunSpeed > 900f ? 900f : RunSpeed;
            curSpeed = RunSpeed;
        }
        else
        {
            RunSpeed += speed;
            RunSpeed = RunSpeed > 900f ? 900f : RunSpeed;
        }
    }
    /// <summary>
    /// Returns curSpeed without extraSpeed or jumpExtraSpeed.
    /// </summary>
    public float GetRealSpeed(){
        return curSpeed;
    }
    /// <summary>
    /// Adds extraSpeed but still leaves out jumpExtraSpeed.
    /// </summary>
    public float GetRealSpeedWithExtra()
    {
        return curSpeed+ extraSpeed;
    }
	/// <summary>
	/// Lane-switch state machine. A run state starts Jump1; Jump1 leads to Jump2 when jumpTotal
	/// &gt; 1, and Jump2 to Jump3 when jumpTotal &gt; 2. Any other state does nothing beyond
	/// recording preHeroState. Each step flips dir, mirrors the hero, centers the hit colliders and
	/// tweens x to ±limit over JumpTime. It is refused while dead, while waiting for or doing a
	/// rush, during a blink, or after game over.
	/// </summary>
	public void Jump()
    {
        if (lifeCtrl.IsDie || ReadyRush || IsRush || IsBlink || BattleData.GetInstance().GameOver)
            return;
        
        preHeroState = curHeroState;

        if (curHeroState == HeroState.RunRight || curHeroState == HeroState.RunLeft){
            SoundManager.GetInstance().PlayEffect(hero.audioSource, hero.MainHeroSound.m_jump, 1f);
            // Centers both hit colliders for the airborne pose. JumpOver restores originOffset and
            // originHurt at landing.
            collider2D.offset = new Vector2(0, 0);
            hurt2D.localPosition = new Vector2(0, 0);
            curHeroState = HeroState.Jump1;
            dir *= -1;

            myTransform.localScale = new Vector3(dir * scale, 1f * scale, 1f * scale);

            anim.Reset();
            anim.state.SetAnimation(0, "jump2", true);

            // Killing the old sequence cancels its pending JumpOver. A mid-air jump is then
            // redirected rather than cut short: a Jump1 heading for +3.14 turns back toward -3.14
            // for a fresh 0.35 s.
            if (mySequence != null)
            {
                mySequence.Kill();
                mySequence = null;
            }
            mySequence = DOTween.Sequence();
            // OutQuad front-loads the sideways move, so most of the 3.14 units are covered early
            // in the jump.
            mySequence.Append(myTransform.DOMoveX(limit * dir, JumpTime).SetEase(Ease.OutQuad));
            mySequence.AppendCallback(JumpOver);
            mySequence.Play();
            mySequence.SetAutoKill(true);

            if (mySequence1 != null)
            {
                mySequence1.Kill();
                mySequence1 = null;
            }
            // Fires JumpMidChangeAnim at JumpTime - 0.1 = 0.25 s, restoring the run animation
            // before the landing callback at 0.35 s.
            mySequence1 = DOTween.Sequence();
            mySequence1.PrependInterval(JumpTime - 0.1f);
            mySequence1.AppendCallback(JumpMidChangeAnim);
            mySequence1.Play();
            mySequence1.SetAutoKill(true);
        }
        else if(curHeroState == HeroState.Jump1 && jumpTotal > 1){
            SoundManager.GetInstance().PlayEffect(hero.audioSource, hero.MainHeroSound.m_jump, 1f);
            collider2D.offset = new Vector2(0, 0);
            hurt2D.localPosition = new Vector2(0, 0);
            curHeroState = HeroState.Jump2;
            dir *= -1;

            myTransform.localScale = new Vector3(dir * scale, 1f * scale, 1f * scale);

            anim.Reset();
            anim.state.SetAnimation(0, "jump2", true);
            if (mySequence != null)
            {
                mySequence.Kill();
                mySequence = null;
            }
            mySequence = DOTween.Sequence();
            mySequence.Append(myTransform.DOMoveX(limit * dir, JumpTime).SetEase(Ease.OutQuad));
            mySequence.AppendCallback(JumpOver);
            mySequence.Play();
            mySequence.SetAutoKill(true);

            if (mySequence1 != null)
            {
                mySequence1.Kill();
                mySequence1 = null;
            }
            mySequence1 = DOTween.Sequence();
            mySequence1.PrependInterval(JumpTime - 0.1f);
            mySequence1.AppendCallback(JumpMidChangeAnim);
            mySequence1.Play();
            mySequence1.SetAutoKill(true);
        }
        else if(curHeroState == HeroState.Jump2 && jumpTotal > 2){
            SoundManager.GetInstance().PlayEffect(hero.audioSource, hero.MainHeroSound.m_jump, 1f);
            collider2D.offset = new Vector2(0, 0);
            hurt2D.localPosition = new Vector2(0, 0);
            curHeroState = HeroState.Jump3;
            dir *= -1;

            myTransform.localScale = new Vector3(dir * scale, 1f * scale, 1f * scale);

            anim.Reset();
            anim.state.SetAnimation(0, "jump2", true);
            if (mySequence != null)
            {
                mySequence.Kill();
                mySequence = null;
            }
            mySequence = DOTween.Sequence();
            mySequence.Append(myTransform.DOMoveX(limit * dir, JumpTime).SetEase(Ease.OutQuad));
            mySequence.AppendCallback(JumpOver);
            mySequence.Play();
            mySequence.SetAutoKill(true);

            if (mySequence1 != null)
            {
                mySequence1.Kill();
                mySequence1 = null;
            }
            mySequence1 = DOTween.Sequence();
            mySequence1.PrependInterval(JumpTime - 0.1f);
            mySequence1.AppendCallback(JumpMidChangeAnim);
            mySequence1.Play();
            mySequence1.SetAutoKill(true);
        }
            


    }
    /// <summary>
    /// Tutorial version of the first jump with the same checks and setup. It moves to x = 0 over
    /// 0.55 * JumpTime (about 0.19 s) with default easing and ends in jump2GuideCb instead of
    /// JumpOver. No mid-jump animation timer is started, and this tween doesn't restore the
    /// colliders or a run state, so the hero is left in Jump1 at the center.
    /// </summary>
    public void Jump2Guide()
    {
        if (lifeCtrl.IsDie || ReadyRush || IsRush || IsBlink || BattleData.GetInstance().GameOver)
            return;

        preHeroState = curHeroState;

        if (curHeroState == HeroState.RunRight || curHeroState == HeroState.RunLeft)
        {
            SoundManager.GetInstance().PlayEffect(hero.audioSource, hero.MainHeroSound.m_jump, 1f);
            collider2D.offset = new Vector2(0, 0);
            hurt2D.localPosition = new Vector2(0, 0);
            curHeroState = HeroState.Jump1;
            dir *= -1;

            myTransform.localScale = new Vector3(dir * scale, 1f * scale, 1f * scale);

            anim.Reset();
            anim.state.SetAnimation(0, "jump2", true);

            if (mySequence != null)
            {
                mySequence.Kill();
                mySequence = null;
            }
            mySequence = DOTween.Sequence();
            mySequence.Append(myTransform.DOMoveX(0f, JumpTime*0.55f));
            mySequence.AppendCallback(jump2GuideCb);
            mySequence.Play();
            mySequence.SetAutoKill(true);
        }
    }
    /// <summary>
    /// Clears the guide's click handling, turns its mask off and broadcasts GUIDE_STEP with no
    /// payload.
    /// </summary>
    void jump2GuideCb()
    {
        GuideManager.GetInstance().RemoveClickEvent();
        GuideManager.GetInstance().DisableMask(false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_STEP", null);
    }
    /// <summary>
    /// Two-step tutorial jump. A run state goes to Jump1 at x = -1.08, and Jump1 goes to Jump2 at x
    /// = 1.08, each over 0.55 * JumpTime and ending in jump3GuideCb. The second step doesn't
    /// consult jumpTotal, and neither step restores colliders or a run state.
    /// </summary>
    public void Jump3Guide()
    {
        if (lifeCtrl.IsDie || ReadyRush || IsRush || IsBlink || BattleData.GetInstance().GameOver)
            return;

        preHeroState = curHeroState;

        if (curHeroState == HeroState.RunRight || curHeroState == HeroState.RunLeft)
        {
            SoundManager.GetInstance().PlayEffect(hero.audioSource, hero.MainHeroSound.m_jump, 1f);
            collider2D.offset = new Vector2(0, 0);
            hurt2D.localPosition = new Vector2(0, 0);
            curHeroState = HeroState.Jump1;
            dir *= -1;

            myTransform.localScale = new Vector3(dir * scale, 1f * scale, 1f * scale);

            anim.Reset();
            anim.state.SetAnimation(0, "jump2", true);

            if (mySequence != null)
            {
                mySequence.Kill();
                mySequence = null;
            }
            mySequence = DOTween.Sequence();
            mySequence.Append(myTransform.DOMoveX(-1.08f, JumpTime*0.55f));
            mySequence.AppendCallback(jump3GuideCb);
            mySequence.Play();
            mySequence.SetAutoKill(true);
        }
        else if (curHeroState == HeroState.Jump1)
        {
            SoundManager.GetInstance().PlayEffect(hero.audioSource, hero.MainHeroSound.m_jump, 1f);
            collider2D.offset = new Vector2(0, 0);
            hurt2D.localPosition = new Vector2(0, 0);
            curHeroState = HeroState.Jump2;
            dir *= -1;

            myTransform.localScale = new Vector3(dir * scale, 1f * scale, 1f * scale);

            anim.Reset();
            anim.state.SetAnimation(0, "jump2", true);
            if (mySequence != null)
            {
                mySequence.Kill();
                mySequence = null;
            }
            mySequence = DOTween.Sequence();
            mySequence.Append(myTransform.DOMoveX(1.08f, JumpTime*0.55f));
            mySequence.AppendCallback(jump3GuideCb);
            mySequence.Play();
            mySequence.SetAutoKill(true);
        }


    }
    /// <summary>
    /// Makes the same three guide calls as jump2GuideCb.
    /// </summary>
    void jump3GuideCb()
    {
        GuideManager.GetInstance().RemoveClickEvent();
        GuideManager.GetInstance().DisableMask(false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_STEP", null);
    }
    /// <summary>
    /// Landing callback. It restores the collider offset and hurt position and picks the run state
    /// from where the hero ended up: x &lt; 0 is the left lane, and x = 0 counts as right.
    /// </summary>
    void JumpOver()
    {
        collider2D.offset = originOffset;
        hurt2D.localPosition = originHurt;
        if (myTransform.position.x < 0f)
        { 
            curHeroState = HeroState.RunLeft; 
        }
        else 
        {
            curHeroState = HeroState.RunRight;
        }
    }
    /// <summary>
    /// Runs 0.1 s before landing. It clears jumpExtraSpeed, returns to the looping run animation
    /// and sends SLOW_CAMERA with false.
    /// </summary>
    void JumpMidChangeAnim()
    {
        jumpExtraSpeed = 0;

        anim.Reset();
        anim.state.SetAnimation(0, "run", true);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SLOW_CAMERA",false);
    }
	/// <summary>
	/// Death cleanup. It plays the death sound, reports the hero's y, enables the black background,
	/// restores size factor and speed, and hides the speed indicators. It also clears the shield,
	/// rush, blink, gold, magnet, super, weak and screen-attack flags directly, kills both jump
	/// tweens so no landing callback follows, and disables the hurt collider.
	/// </summary>
	public void Die(){
        SoundManager.GetInstance().PlayEffect(hero.audioSource, hero.MainHeroSound.m_die, 1f);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("HeroDiePos",myTransform.position.y);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_BLACKBG", true);
        // Only the factor is reset here; Revive rebuilds localScale from it.
        scale = 1f;
        ReadyRush = false;
        curSpeed = RunSpeed;
        GetComponent<HeroAttchEff>().RemoveAllEff();

        BattleData.GetInstance().hero.slowDown.enabled = false;
        BattleData.GetInstance().hero.speedUp.enabled = false;


        IsShield = false;
        IsRush = false;
        IsBlink = false;
        IsGold = false;
        IsMagnet = false;
        IsSuper = false;
        IsWeak = false;
        IsScreenAtk = false;

        if (mySequence != null)
        {
            mySequence.Kill();
            mySequence = null;
        }
        if (mySequence1 != null)
        {
            mySequence1.Kill();
            mySequence1 = null;
        }

        // Revive's WeakEff(2) turns the hurt collider back on through StopWeak two seconds later.
        hurtCollider.enabled = false;
    }

    /// <summary>
    /// 胜利(第一阶段)
    /// </summary>
    public void WinCase() {
        // Gives the rigidbody a tiny upward velocity of 0.01 on y.
        rigidbody2D.velocity = new Vector2(0, 0.01f);
    }
    /// <summary>
    /// Drifts the hero 10 units up over 1.5 s with a blendable tween, which can combine with other
    /// move tweens on the same transform. It also switches off both colliders.
    /// </summary>
    public void PreWinCase()
    {
        myTransform.DOBlendableMoveBy(new Vector3(0, 10, 0), 1.5f);
        hurtCollider.enabled = false;
        collider2D.enabled = false;
    }

    /// <summary>
    /// Runs the full death cleanup, then loops the die2 animation.
    /// </summary>
    public void DropDie(){
        Die();
        anim.Reset();
        anim.state.SetAnimation(0, "die2", true);
    }

    /// <summary>
    /// Brings the hero back on the right-lane state facing right. It clears the black background,
    /// resets contact state, restores the colliders and zeroes extraSpeed. It then plays run,
    /// starts two seconds of WeakEff, rebuilds localScale from dir and scale, and fires the
    /// configured revive skill effect through TrigSkill.
    /// </summary>
    public void Revive() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_BLACKBG", false);
        GetComponent<HeroContact>().Reset();
        collider2D.offset = originOffset;
        hurt2D.localPosition = originHurt;
        dir = 1;

        extraSpeed = 0;
        // Only the limit battle mode resets both speeds to 450. Other modes keep the values Die
        // left, where curSpeed already equals RunSpeed.
        if(BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LIMIT){
            RunSpeed = 450f;
            curSpeed = RunSpeed; 
        }


        curHeroState = preHeroState = HeroState.RunRight;
        anim.Reset();
        anim.state.SetAnimation(0, "run", true);

        WeakEff(2);
        myTransform.localScale = new Vector3(dir * scale, 1f * scale, 1f * scale);

        TrigSkill(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(BattleData.GetInstance().reviveSkillId));
    }

    /// <summary>
    /// The payload's text between the first and second ':' is the rush distance, and speed =
    /// distance / rushTime; 2250 over 5 s gives 450. A null or empty payload does nothing, and one
    /// without ':' throws on arr[1].
    /// </summary>
    public void Rush(object data = null) {
        string res = (string)data;
        if (string.IsNullOrEmpty(res))
            return;
        string[] arr = res.Split(':');
        float rushDistance = float.Parse(arr[1].Trim());
        float rushSpeed = rushDistance / rushTime;

        // A repeat request during a rush only restarts the timers. The speed is not recomputed.
        if (IsRush ) {
            rushCounter = 0;
            rushCameraCounter = 0;
        }
        else {

            // 使用火箭骑士 给摄像机赋予无敌状态
            if (!ReadyRush) {
                lifeCtrl.Imba ++;
            }

            // In the air the rush is deferred: the string is kept and RushCase calls Rush again
            // once the hero is in a run state.
            if (curHeroState != HeroState.RunLeft && curHeroState != HeroState.RunRight) {
                ReadyRush = true;
                rushValue = res;
            }
            else {
                rushCounter = 0;
                rushCameraCounter = 0;
                ReadyRush        = false;
                IsRush           = true;
                // Replacing curSpeed makes SetRunSpeed, AddRunSpeed and LevelSpeed treat the rush
                // as an override until StopRush restores RunSpeed.
                curSpeed            = rushSpeed;
                heroEff.AttachRush();
                GetComponent<HeroContact>().ResetWithoutCamera(); 

                //限制特效\限制速度提示
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CtrlSpeedEff", true);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ADD_BUFF", "flyBoots");

                SoundManager.GetInstance().PlayEffect(hero.audioSource, AudioDefine.skill_Rush, 1f);


                //速度提示消失
                BattleData.GetInstance().hero.speedUp.enabled = false;
                BattleData.GetInstance().hero.slowDown.enabled = false;
                BattleData.GetInstance().ExtraFlag = 0;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener ("SPEED_STATE_CHANGE",null);
            }
        }
    }

    /// <summary>
    /// Ends a rush. It lowers Imba, resets both timers, returns curSpeed to the base, removes the
    /// rush effect, runs the SkillOverClear pulse and removes the flyBoots buff.
    /// </summary>
    public void StopRush() {

        lifeCtrl.Imba --;

        IsRush = false;
        rushCounter = 0;
        rushCameraCounter = 0;

        curSpeed = RunSpeed;

        GetComponent<HeroAttchEff>().DettachRush();
        SkillOverClear();

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("REMOVE_BUFF", "flyBoots");
    }

    /// <summary>
    /// Retries a deferred rush each frame until the hero runs again. During a rush it claims
    /// pickups within MagnetRadius, stops at rushTime unless that is -1, and otherwise reports
    /// progress.
    /// </summary>
    void RushCase()
    {       
        if (ReadyRush) {
            if (curHeroState == HeroState.RunLeft || curHeroState == HeroState.RunRight) {
                this.Rush (rushValue);
            }
        }
        
        if (IsRush)
        {
            rushCounter += Time.deltaTime;            
            rushCameraCounter += Time.deltaTime;
            CoinMagnet();

            if (rushTime != -1)
            {
                if (rushCounter >= rushTime)
                {
                    StopRush();
                }
                else
                {
                    // Sends CtrlSpeedEff false one second before the end, for example 4 s into a 5
                    // s rush.
                    if (rushCameraCounter >= rushTime - 1)
                    {
                        rushCameraCounter = 0;

                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CtrlSpeedEff", false);
                    }

                    // Remaining fraction, from 1 down toward 0: 2 s into a 5 s rush gives 0.6.
                    float progress = (rushTime - rushCounter) / rushTime;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CtrlRushProgress", progress);
                }
            }
        }
    }
    /// <summary>
    /// Payload has two comma-separated "key:value" parts: the first value is an int read as time,
    /// the second a string res2. Both go to AttchNormalSheild. A missing comma or colon throws on
    /// the array index, and a non-integer first value makes int.Parse throw.
    /// </summary>
    public void Shield(string res){
        string[] _arr = res.Split(',');
        string _time = _arr[0].Trim();
        string _res = _arr[1].Trim();
        string[] _time_arr = _time.Split(':');
        string[] _res_arr = _res.Split(':');
        int time = int.Parse(_time_arr[1].Trim());
        string res2 = _res_arr[1].Trim();


        // For time -1, the shield is attached and Imba raised unless the current heroEff.Sh
        // already has howManyTimes -1. In that case only the counter restarts. StopShield lowers
        // Imba only when howManyTimes is -1.
        if (time == -1)
        {
            if (heroEff.Sh == null || heroEff.Sh.howManyTimes != -1)
            {
                ShieldCounter = 0;
                lifeCtrl.Imba ++;
                IsShield = true;
                GetComponent<HeroAttchEff>().AttchNormalSheild(time, res2); 
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ADD_BUFF", "shield");
            }
            else
            {
                ShieldCounter = 0;
            }
        }
        else
        {
            if (heroEff.Sh == null)
            {
                ShieldCounter = 0;
                IsShield = true;
                GetComponent<HeroAttchEff>().AttchNormalSheild(time, res2);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ADD_BUFF", "shield");
            }
            else if (heroEff.Sh.howManyTimes != -1)
            {
                ShieldCounter = 0;
                IsShield = true;
                GetComponent<HeroAttchEff>().AttchNormalSheild(time, res2);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ADD_BUFF", "shield");
            }
            
        }

        // The sound plays in every case, including when nothing was attached.
        if (res2 == "effleishield")
            SoundManager.GetInstance().PlayEffect(hero.audioSource, AudioDefine.skill_ShieldLei, 1);
        else
            SoundManager.GetInstance().PlayEffect(hero.audioSource, AudioDefine.skill_Shield, 1f);
    }

    /// <summary>
    /// Reads heroEff.Sh, so it must only run while that is set. It detaches the shield, clears the
    /// flag and counter, runs SkillOverClear, removes the shield buff and plays the break sound.
    /// </summary>
    public void StopShield(){

        if (heroEff.Sh.howManyTimes == -1)
            lifeCtrl.Imba --;

        IsShield = false;
        ShieldCounter = 0;
        GetComponent<HeroAttchEff>().DettachNormalSheild();
        SkillOverClear();

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("REMOVE_BUFF", "shield");
        SoundManager.GetInstance().PlayEffect(hero.audioSource, AudioDefine.skill_ShieldBroke, 1f);
    }
    /// <summary>
    /// Each hit uses up one charge of a counted shield. Reaching 0 stops the shield and also ends
    /// the energy skill through SKillStop, while a count of -1 is never decremented.
    /// </summary>
    public void ShieldHurt(){
        if(heroEff.Sh.howManyTimes != -1){
            heroEff.Sh.howManyTimes --;

            if (heroEff.Sh.howManyTimes == 0){
                StopShield();
                SKillStop();
            }
        }
    }
 
    /// <summary>
    /// Times the shield by ShieldTime independently of its charge count; -1 means no timeout.
    /// </summary>
    private void ShieldCase() {
        if (IsShield) {
            ShieldCounter += Time.deltaTime;

            if (ShieldTime != -1)
            {
                if (ShieldCounter >= ShieldTime)
                {
                    StopShield();
                }
            }
        }
    }

    /// <summary>
    /// Payload is "key:radius". If an unlimited magnet (MagnetTime -1) is already active, only the
    /// counter resets. Otherwise, including when a timed magnet is active, the radius is re-parsed,
    /// the effect attached and the buff message sent again.
    /// </summary>
    public void Magnet(string value){
        if (IsMagnet && MagnetTime == -1) {
            MagnetCounter = 0;
        }   
        else {
            string[] _arr = value.Split(':');
            MagnetRadius = float.Parse(_arr[1].Trim());
            MagnetCounter = 0;
            IsMagnet = true;
            GetComponent<HeroAttchEff>().AttchMagnet();

            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ADD_BUFF", "magnet");
        }
    }
    public void StopMagnet(){
        IsMagnet        = false;
        MagnetCounter   = 0;

        GetComponent<HeroAttchEff>().DettachMagnet();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("REMOVE_BUFF", "magnet");
    }
    /// <summary>
    /// While active, it claims pickups every frame and stops after MagnetTime unless that is -1.
    /// </summary>
    void MagnetCase() {
        if (IsMagnet) {
            MagnetCounter += Time.deltaTime;
            CoinMagnet();

            if (MagnetTime != -1) {
                if (MagnetCounter >= MagnetTime) {
                    StopMagnet();
                }
            }
        }
    }
    /// <summary>
    /// Doubles the hero: scale becomes 2 and localScale is multiplied by 2, so later rebuilds from
    /// scale keep the size. It also raises Imba and starts a camera shake with SuperTime. A repeat
    /// call while active only restarts the timer.
    /// </summary>
    public void Super(){
        if (IsSuper) {
            SuperCounter = 0;
        }
        else {
            scale = 2f;
            myTransform.localScale *= 2f;
            SuperCounter = 0;
            lifeCtrl.Imba ++;
            IsSuper = true;

            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ADD_BUFF", "wpsGiant01");

            if (IsSuper) {
                Camera.main.GetComponent<CameraCtrl>().CameraShake(SuperTime,0.2f);
            }

            SoundManager.GetInstance().PlayEffect(hero.audioSource, AudioDefine.skill_Super, 1f);
        }
    }
    /// <summary>
    /// Halves localScale to undo Super's doubling, resets the factor and lowers Imba.
    /// </summary>
    public void StopSuper(){
        scale = 1f;
        myTransform.localScale /= 2f;
        lifeCtrl.Imba --;
        IsSuper = false;
        SuperCounter = 0;

        SkillOverClear();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("REMOVE_BUFF", "wpsGiant01");
    }

    /// <summary>
    /// Has no -1 case: Super ends once the counter reaches SuperTime.
    /// </summary>
    void SuperCase() {
        if (IsSuper) {
            SuperCounter += Time.deltaTime;
            if (SuperCounter >= SuperTime) {
                StopSuper();
            }
        }
    }
    /// <summary>
    /// Splits the payload on commas into "key:value" pairs, trims them and hands the dictionary to
    /// FireAroud. A repeated key makes Dictionary.Add throw. While already shooting, only the timer
    /// restarts.
    /// </summary>
    public void Shoot(string res){
        if (IsShoot) {
            ShootCounter = 0;
        }
        else {
            ShootCounter = 0;
            IsShoot  = true;
            string[] arr = res.Split(',');
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (var _res in arr){
                string[] res_arr = _res.Split(':');
                dict.Add(res_arr[0].Trim(), res_arr[1].Trim());
            }

            GetComponent<HeroAttchBullet>().FireAroud(dict);
        }
    }
    public void StopShoot(){
        IsShoot = false;
        ShootCounter = 0;
        GetComponent<HeroAttchBullet>().DestoryClips();
    }
    void ShootCase() {
        if (IsShoot){
            ShootCounter += Time.deltaTime;
            if (ShootCounter >= ShootTime){
                StopShoot();
            }
        }
    }

    /// <summary>
    /// Loads the bullet prefab named by res from Prefab/hero/bullet. It sets the bullet to pass
    /// through and move linearly, places it at the hero's center and fires it.
    /// </summary>
    public void DefaultSkill(string res){
        Object t = Resources.Load("Prefab/hero/bullet/" + res);
        GameObject go = Instantiate(t) as GameObject;
        go.GetComponent<Bullet>().feature = BulletFeature.Through;
        go.GetComponent<Bullet>().moveType = MoveType.Liner;
        go.transform.position = GetComponent<HeroAttchEff>().GetCenterInWorldSpace();
        go.GetComponent<Bullet>().Fire();
    }

    /// <summary>
    /// Disables the hurt collider and starts the blink until StopWeak runs after the delay. A t of
    /// exactly 1 uses WeakTime; any other t is the delay in seconds, e.g. 2 from Revive. Each call
    /// schedules its own StopWeak, so overlapping calls end at the earliest deadline.
    /// </summary>
    public void WeakEff(float t = 1) {
        if (t == 1)
        {
            IsWeak = true;
            hurtCollider.enabled = false;
            DG.Tweening.Sequence sq = DOTween.Sequence();
            sq.PrependInterval(WeakTime);
            sq.AppendCallback(StopWeak);
            sq.SetAutoKill(true);
            sq.Play();
        }else{
            IsWeak = true;
            hurtCollider.enabled = false;
            DG.Tweening.Sequence sq = DOTween.Sequence();
            sq.PrependInterval(t);
            sq.AppendCallback(StopWeak);
            sq.SetAutoKill(true);
            sq.Play();
        }
    }
    /// <summary>
    /// Resets the blink cycle, re-enables the hurt collider, tints the mesh white and sends
    /// ENABLE_HURTEFF false.
    /// </summary>
    public void StopWeak()
    {
        IsWeak = false;
        WeakCounter = 0;
        WeakFlag = 1;
        hurtCollider.enabled = true;
        GetComponent<MeshRenderer>().material.color = Color.white;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_HURTEFF",false);
    }

    /// <summary>
    /// Claims pickups by setting their hero field, across the coin pool, every fruit pool and the
    /// flying-coin pool. Objects already claimed, dead, or outside the vertical band of half the
    /// design height around the camera (band edges excluded) are skipped. Anything left within
    /// MagnetRadius in the x-y plane is claimed, and once set, later calls skip it.
    /// </summary>
    public void CoinMagnet() {
        Vector3 pos = new Vector3(myTransform.position.x, myTransform.position.y, 0);

        // Deal CoinPool
        foreach (GameObject cObj in PoolRoot.GetInstance().CoinPool.usingList){

            NewCoin c = cObj.GetComponent<NewCoin>();
            Vector3 cPos = new Vector3(cObj.transform.position.x, cObj.transform.position.y, 0);

            if (c.hero != null || c.IsDie)
                continue;
            if (cPos.y >= Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                continue;
            if (cPos.y <= Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                continue;
            
            if (Vector3.Distance(cPos, pos) <= MagnetRadius) {
                c.hero = gameObject;
            }
        }

        foreach(var fruitPool in PoolRoot.GetInstance().FruitPoolList){

            GameObjPool pool = fruitPool.Value;
            foreach (GameObject cObj in pool.usingList){
                SeparateFruit c = cObj.GetComponent<SeparateFruit>();
                Vector3 cPos = new Vector3(cObj.transform.position.x, cObj.transform.position.y, 0);

                if (c.hero != null || c.IsDie)
                    continue;
                if (cPos.y >= Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                    continue;
                if (cPos.y <= Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                    continue;

                if (Vector3.Distance(cPos, pos) <= MagnetRadius)
                    c.hero = gameObject;
            }
        }



        // Deal FlyCoinPool
        foreach (GameObject fcObj in PoolRoot.GetInstance().FlyCoinPool.usingList){

            FlyCoin c = fcObj.GetComponent<FlyCoin>();
            Vector3 cPos = new Vector3(fcObj.transform.position.x, fcObj.transform.position.y, 0);

            if (c.hero != null || c.IsDie)
                continue;
            if (cPos.y >= Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                continue;
            if (cPos.y <= Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                continue;

            if (Vector3.Distance(cPos, pos) <= MagnetRadius) {
                c.hero = gameObject;
            }
        }
    }
    /// <summary>
    /// Calls ChangeGold on every live coin inside a band narrower than the screen: 4 units below
    /// its top edge and 1 unit above its bottom edge. Claimed coins are not skipped, and GoldCase
    /// calls this every frame.
    /// </summary>
    public void CoinChangeGold() {

        // Deal CoinPool
        foreach (GameObject cObj in PoolRoot.GetInstance().CoinPool.usingList){
            NewCoin c = cObj.GetComponent<NewCoin>();

            if (c.IsDie)
                continue;
            if (cObj.transform.position.y >= Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit-4)
                continue;
            if (cObj.transform.position.y <= Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit+ 1)
                continue;

            c.ChangeGold();
        }
    }

    public void Gold(){
        if (IsGold) {
            GoldCounter = 0;
        }
        else {
            GoldCounter = 0;
            IsGold = true;
            heroEff.AttchGoldConvert();

            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ADD_BUFF", "sliverToGold");
        }
    }
    public void StopGold(){
        IsGold          = false;
        GoldCounter     = 0;

        heroEff.DettachGoldConvert();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("REMOVE_BUFF", "sliverToGold");
    }
    /// <summary>
    /// Converts coins every frame while active and stops after GoldTime unless that is -1.
    /// </summary>
    void GoldCase(){
        if (IsGold) {
            GoldCounter += Time.deltaTime;
            CoinChangeGold();
            if (GoldTime != -1) {
                if (GoldCounter >= GoldTime) {
                    StopGold();
                }
            }
        }
    }

    //周期性震慑
    public void ScreenAtk(string value){
        // Payload is "key:period,key:res". The first value is the pulse period in seconds, and the
        // second is passed to AttchEffScreen. A repeat call while active only restarts the overall
        // timer.
        if (IsScreenAtk){
            ScreenAtkCounter = 0;
        }
        else{
            string[] arr = value.Split(',');
            string[] times = arr[0].Trim().Split(':');

            ScreenAtkUnitTime = float.Parse(times[1].Trim());
            // Seeding with the full period makes the first pulse fire on the next ScreenAtkCase.
            ScreenUnitCounter = ScreenAtkUnitTime;

            string res = arr[1].Trim().Split(':')[1].Trim();
            
            heroEff.AttchEffScreen(res);

            IsScreenAtk = true;
            ScreenAtkCounter = 0;
        }
    }
    public void StopScreenAtk(){
        IsScreenAtk = false;
        ScreenAtkCounter = 0;

        heroEff.DettachEffScreen();
    }
    /// <summary>
    /// Pulses until ScreenAtkTime, with no -1 case. Each pulse sends ENABLE_SCREENATK true, plays
    /// the screen effect and sends false 0.3 s later. With a period of 1 and a time of 5, pulses
    /// come near 0, 1, 2, 3 and 4 s.
    /// </summary>
    void ScreenAtkCase(){
        if (IsScreenAtk){
            ScreenAtkCounter += Time.deltaTime;
            ScreenUnitCounter += Time.deltaTime;
            if (ScreenAtkCounter >= ScreenAtkTime){
                StopScreenAtk();
            }
            else{
                if (ScreenUnitCounter >= ScreenAtkUnitTime){
                    ScreenUnitCounter = 0;

                    EnableScreenAtk();
                    heroEff.EffScreenAttack();
                    DG.Tweening.Sequence sq = DOTween.Sequence();
                    sq.PrependInterval(0.3f);
                    sq.AppendCallback(DisableScreenAtk);
                    sq.SetAutoKill(true);
                    sq.Play();
                }
            }
        }
    }
    public void EnableScreenAtk(){
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_SCREENATK", true);
    }
    public void DisableScreenAtk(){
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_SCREENATK", false);
    }

    //摧能
    public void GetEnergy(string value){
        // Adds the integer after ':' to battle energy. A missing colon throws on the index.
        string[] arr = value.Split(':');
        BattleData.GetInstance().AddEnergy(int.Parse(arr[1].Trim()));
    }

    //闪现攻击
    public void BlinkAtk(string value){
        // An empty value keeps the previous BlinkRange (3 initially); otherwise the number after
        // ':' sets it. Starting raises Imba, which StopBlink lowers. A repeat call only restarts
        // the timer.
        if (IsBlink){
            BlinkCounter = 0;
        }
        else{
            if (value != string.Empty)
                BlinkRange = float.Parse(value.Split(':')[1].Trim());
            BlinkCounter = 0;
            lifeCtrl.Imba ++;
            IsBlink = true;
        }
    }
    /// <summary>
    /// Puts the hero back in the run state for its side, as JumpOver does. It lowers Imba and
    /// restores curSpeed, dropping any blink doubling.
    /// </summary>
    public void StopBlink(){
        preHeroState = curHeroState;
        if (myTransform.position.x < 0f)
            curHeroState = HeroState.RunLeft;
        else
            curHeroState = HeroState.RunRight;

        BlinkCounter = 0;
        BlinkUnitCounter = 0;

        lifeCtrl.Imba --;
        IsBlink = false;
        curSpeed = RunSpeed;
    }
    /// <summary>
    /// Checks expiry before adding time, so StopBlink runs on the frame after BlinkTime is reached.
    /// A hop fires once 0.3 s have passed since the last one and at least 0.3 s remain. With
    /// BlinkTime 5, hops come about every 0.3 s from 0.3 s up to about 4.7 s.
    /// </summary>
    void BlinkCase(){
        if (IsBlink){  
            if (BlinkCounter >= BlinkTime){
                StopBlink();
            }
            else{
                BlinkCounter += Time.deltaTime;
                if (BlinkUnitCounter >= BlinkUnitTime && (BlinkTime - BlinkCounter >= BlinkUnitTime)){
                    BlinkUnitCounter = 0;
                    BlinkOneTime();
                }
                BlinkUnitCounter += Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// One blink hop. It marks the Blink state, then looks for a live on-screen fixed obstacle
    /// within BlinkRange; only if none is found does it search the pop obstacles. The last match in
    /// pool order wins, and Vector3.zero means nothing was found.
    /// </summary>
    public void BlinkOneTime(){

        preHeroState = curHeroState;
        curHeroState = HeroState.Blink;

        Vector3 Pos = new Vector3(myTransform.position.x, myTransform.position.y, 0);
        Vector3 findPos = Vector3.zero;

        //先找跳台障碍
        foreach (GameObject fObj in PoolRoot.GetInstance().FixPool.usingList){

            FixObstacle f = fObj.GetComponent<FixObstacle>();
            Vector3 fPos = new Vector3(fObj.transform.position.x, fObj.transform.position.y, 0);

            if (f.IsDie)
                continue;

            if (fPos.y >= Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                continue;
            if (fPos.y <= Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                continue;
            if (Vector3.Distance(fPos, Pos) <= BlinkRange)
                findPos = fObj.transform.position;
        }
        // 再找藤蔓
        if (findPos == Vector3.zero) {
            foreach (GameObject pObj in PoolRoot.GetInstance().PopPool.usingList) {
                PopObstacle p = pObj.GetComponent<PopObstacle>();
                Vector3 pPos = new Vector3(pObj.transform.position.x, pObj.transform.position.y, 0);

                if (p.IsDie)
                    continue;

                if (pPos.y >= Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                    continue;
                if (pPos.y <= Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
                    continue;
                if (Vector3.Distance(pPos, Pos) <= BlinkRange)
                    findPos = pObj.transform.position;
            }
        }

        if (findPos != Vector3.zero){
            curSpeed = RunSpeed;
            // A target at x > 0 sends the hero to the right lane facing right; otherwise it goes
            // to the left lane, mirrored. Either way the move is 0.2 s to the target's y at z =
            // -1, followed by a camera shake.
            if (findPos.x > 0){
                myTransform.localScale = new Vector3(scale, scale, scale);
                DG.Tweening.Sequence sq = DOTween.Sequence();
                sq.Append(myTransform.DOMove(new Vector3(3.14f, findPos.y, -1), 0.2f));
                sq.AppendCallback(BlinkCameraShake);
                sq.SetAutoKill(true);
                sq.Play();

                SoundManager.GetInstance().PlayEffect(hero.audioSource, AudioDefine.skill_Blink, 1f);
            }
            else{
                myTransform.localScale = new Vector3(scale * -1f, scale, scale);
                DG.Tweening.Sequence sq = DOTween.Sequence();
                sq.Append(myTransform.DOMove(new Vector3(-3.14f, findPos.y, -1), 0.2f));
                sq.AppendCallback(BlinkCameraShake);
                sq.SetAutoKill(true);
                sq.Play();

                SoundManager.GetInstance().PlayEffect(hero.audioSource, AudioDefine.skill_Blink, 1f);
            }
        }
        else{
            // Doubling only when not already boosted keeps repeated misses from stacking: 450
            // becomes 900 once and then stays 900.
            if (curSpeed <= RunSpeed)
                curSpeed = RunSpeed * 2;
        }

    }
    public void BlinkCameraShake(){
        Camera.main.GetComponent<CameraCtrl>().CameraShake(0.2f, 0.1f);
    }


    /// <summary>
    /// Sends a 0.3 s ENABLE_SCREENATK true/false pair, the same pulse a screen attack uses, when a
    /// skill ends.
    /// </summary>
    public void SkillOverClear(){
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_SCREENATK", true);
        DG.Tweening.Sequence sq = DOTween.Sequence();
        sq.PrependInterval(0.3f);
        sq.AppendCallback(SkillOverClearEnd);
        sq.SetAutoKill(true);
        sq.Play();
    }
    public void SkillOverClearEnd(){
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_SCREENATK", false);
    }

    // 升级BUFF技能类型  
    public float GetRealTime(SingleSkillEffectInfo info){
        // Effective duration. -1 stays -1, meaning no timeout; types in the increase list get
        // IncreaseTime added, e.g. with IncreaseTime 2 a 5 s effect lasts 7 s.
        if (info.m_time == -1)
            return -1;
        if (BattleData.GetInstance().IsInIncreaseList(info.m_type))
            return info.m_time + BattleData.GetInstance().IncreaseTime;
        else
            return info.m_time;
    }

    /// <summary>
    /// Ends the energy skill in both this component and BattleData and empties energy. It does
    /// nothing when the skill isn't on.
    /// </summary>
    public void SKillStop() {
        if (IsOnEnergySKill)
        {
            IsOnEnergySKill = false;
            BattleData.GetInstance().IsOnEnergySKill = false;
            skillCounter = 0;

            BattleData.GetInstance().energy = 0;
        }
    }
    /// <summary>
    /// Drains energy linearly over SkillTime: energy = maxEnergy * (1 - elapsed/SkillTime), so 2 s
    /// into a 5 s skill leaves 60%. Expiry is checked before adding time.
    /// </summary>
    void EnergySKillCase() {

        if (IsOnEnergySKill) {
            if (skillCounter >= SkillTime) {
                SKillStop();
            }else{
                skillCounter += Time.deltaTime;
                BattleData.GetInstance().energy = BattleData.GetInstance().maxEnergy * (1f - (skillCounter / SkillTime));
            }
        }
    }
    public void SubStitu(string value){
        // Adds the integer after ':' to lifeCtrl.OneTimeImba.
        int v = int.Parse(value.Split(':')[1].Trim());
        lifeCtrl.OneTimeImba += v;
    }

    //摧能技能入口
    public void HeroSkill(object data) {

        // Energy-skill entry, ignored while dead. It enters energy-skill mode, then for each
        // effect in ClickSkillList computes its time and stores it both in SkillTime and in that
        // effect's duration field before starting the effect. The last effect's time therefore
        // sets the drain length. Types missing from this switch, such as NoWall or AddHp, only
        // affect SkillTime.
        if (lifeCtrl.IsDie)
            return;

        lifeCtrl.SmallImba(1);
        heroEff.SkillPause();
        IsOnEnergySKill     = true;
        skillCounter        = 0;
        BattleData.GetInstance().IsOnEnergySKill = true;
        foreach (SingleSkillEffectInfo info in BattleData.GetInstance().ClickSkillList) {
            float t = GetRealTime(info);
            SkillTime = t;
            switch (info.m_type){
                case SkillEffectType.BulletAttcak:
                    ShootTime = t;
                    Shoot(info.m_value);
                    break;
                case SkillEffectType.AllAtk:
                    ScreenAtkTime = t;
                    ScreenAtk(info.m_value);
                    break;
                case SkillEffectType.TeleportAtk:
                    BlinkTime = t;
                    BlinkAtk(info.m_value);
                    break;
                case SkillEffectType.Rush:
                    rushTime = t;
                    Rush(info.m_value);
                    break;
                case SkillEffectType.Shield:
                    ShieldTime = t;
                    Shield(info.m_value);
                    break;
                case SkillEffectType.Super:
                    SuperTime = t;
                    Super();
                    break;
                case SkillEffectType.GetEnergy:
                    GetEnergy(info.m_value);
                    break;
                case SkillEffectType.Silver2Gold:
                    GoldTime = t;
                    Gold();
                    break;
                case SkillEffectType.Magnet:
                    MagnetTime = t;
                    Magnet(info.m_value);
                    break;
            }
        }
    }

    /// <summary>
    /// Attaches the effect and sends ENABLE_NOWALLATK true. A repeat call while active only
    /// restarts the timer.
    /// </summary>
    public void NoWall(){
        if(IsNoWall){
            noWallCounter = 0;
        }else{
            noWallCounter = 0;
            IsNoWall = true;
            heroEff.AttchDesEff();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_NOWALLATK", true);
        }
    }
    /// <summary>
    /// With noWallTime -1 the counter doesn't advance and the effect lasts until StopNoWall is
    /// called. Expiry is checked before adding time, so the stop lands one frame after the limit.
    /// </summary>
    void NoWallCase(){
        if(IsNoWall && noWallTime != -1){
            if(noWallCounter >= noWallTime){
                StopNoWall();
            }else{
                noWallCounter += Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// Same pattern as NoWall, with its own effect, timer and ENABLE_NOALLATK message.
    /// </summary>
    public void NoAll(){
        if(IsNoAll){
            noAllCounter = 0;
        }else{
            noAllCounter = 0;
            IsNoAll = true;
            heroEff.AttchDesAllEff();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_NOALLATK", true);
        }
    }
    void NoAllCase(){
        if(IsNoAll && noAllTime != -1){
            if(noAllCounter >= noAllTime){
                StopNoAll();
            }else{
                noAllCounter += Time.deltaTime;
            }
        }
    }
    public void StopNoWall(){
        noWallCounter = 0;
        IsNoWall      = false;
        heroEff.DettachDesEff();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_NOWALLATK", false);
    }
    public void StopNoAll(){
        noAllCounter = 0;
        IsNoAll      = false;
        heroEff.DettachDesAllEff();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENABLE_NOALLATK", false);
    }

    /// <summary>
    /// Does nothing unless a boss can be hit. Otherwise it spawns buBoss at the hero and parents it
    /// to the boss hurt transform; setting parent this way keeps its world position.
    /// </summary>
    public void ShootABall2Boss(){
        if(!BattleData.GetInstance().boss.IsAnyBossAble())
            return;
        
        Object prefab = Resources.Load("Prefab/hero/bullet/buBoss");
        GameObject go = Instantiate(prefab, myTransform.position, Quaternion.identity) as GameObject;
        go.transform.parent = BattleData.GetInstance().boss.GetHurtTransform();
    }
    public void AddHp(string s){
        // Heals by the integer after ':'. A missing colon throws on the index.
        string[] res = s.Split(':');
        int v = int.Parse(res[1].Trim());
        lifeCtrl.AddHp(v);
    }

    // bullettrap ---> 摧能
    public void TrigSkill(SingleSkillInfo skill){
        
        // Starts every effect listed in a skill, looked up by id. Each duration field is set
        // before its start method, because the per-frame timers read it later. It covers Substitu,
        // NoAll, NoWall and AddHp beyond HeroSkill's switch, but not ForBoss, NoHazy or
        // DefendExtraSpeed, and it never touches SkillTime or energy-skill mode.
        foreach (int sID in skill.m_effects){
            SingleSkillEffectInfo info = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(sID);

            float t = GetRealTime(info);

            switch (info.m_type){
                case SkillEffectType.BulletAttcak:
                    ShootTime = t;
                    Shoot(info.m_value);
                    break;
                case SkillEffectType.AllAtk:
                    ScreenAtkTime = t;
                    ScreenAtk(info.m_value);
                    break;
                case SkillEffectType.TeleportAtk:
                    BlinkTime = t;
                    BlinkAtk(info.m_value);
                    break;
                case SkillEffectType.Rush:
                    rushTime = t;
                    Rush(info.m_value);
                    break;
                case SkillEffectType.Shield:
                    ShieldTime = t;
                    Shield(info.m_value);
                    break;
                case SkillEffectType.Super:
                    SuperTime = t;
                    Super();
                    break;
                case SkillEffectType.GetEnergy:
                    GetEnergy(info.m_value);
                    break;
                case SkillEffectType.Silver2Gold:
                    GoldTime = t;
                    Gold();
                    break;
                case SkillEffectType.Magnet:
                    MagnetTime = t;
                    Magnet(info.m_value);
                    break;
                case SkillEffectType.Substitu:
                    SubStitu(info.m_value);
                    break;
                case SkillEffectType.NoAll:
                    noAllTime = t;
                    NoAll();
                    break;
                case SkillEffectType.NoWall:
                    noWallTime = t;
                    NoWall();
                    break;
                case SkillEffectType.AddHp:
                    AddHp(info.m_value);
                    break;
            }
        }
    }
    public void TrigSkill(SingleSkillEffectInfo info)
    {
        // Single-effect dispatch, used by Revive, and the widest switch here. It adds ForBoss;
        // NoHazy, which sends the whole info with FORCE_INIT_FOG; and DefendExtraSpeed, which
        // sends its value with FORCE_INIT_SPEED.
        float t = GetRealTime(info);

        switch (info.m_type)
        {
            case SkillEffectType.BulletAttcak:
                ShootTime = t;
                Shoot(info.m_value);
                break;
            case SkillEffectType.AllAtk:
                ScreenAtkTime = t;
                ScreenAtk(info.m_value);
                break;
            case SkillEffectType.TeleportAtk:
                BlinkTime = t;
                BlinkAtk(info.m_value);
                break;
            case SkillEffectType.Rush:
                rushTime = t;
                Rush(info.m_value);
                break;
            case SkillEffectType.Shield:
                ShieldTime = t;
                Shield(info.m_value);
                break;
            case SkillEffectType.Super:
                SuperTime = t;
                Super();
                break;
            case SkillEffectType.GetEnergy:
                GetEnergy(info.m_value);
                break;
            case SkillEffectType.Silver2Gold:
                GoldTime = t;
                Gold();
                break;
            case SkillEffectType.Magnet:
                MagnetTime = t;
                Magnet(info.m_value);
                break;
            case SkillEffectType.Substitu:
                SubStitu(info.m_value);
                break;
            case SkillEffectType.NoAll:
                noAllTime = t;
                NoAll();
                break;
            case SkillEffectType.NoWall:
                noWallTime = t;
                NoWall();
                break;
            case SkillEffectType.ForBoss:
                ShootABall2Boss();
                break;
            case SkillEffectType.NoHazy:
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("FORCE_INIT_FOG", info);
                break;
            case SkillEffectType.DefendExtraSpeed:
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("FORCE_INIT_SPEED", info.m_value);
                break;
            case SkillEffectType.AddHp:
                AddHp(info.m_value);
                break;
        }
    }

}
