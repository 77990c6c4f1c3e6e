/*
 * Keeps the camera following the hero vertically during a battle. Each LateUpdate it places the
 * camera at the hero's y, plus the pixel Offset and a tweened extra distance curOverLength, and
 * hurts the hero while they are outside the visible band. Handlers registered in Awake and removed
 * in OnDisable toggle the hurt tint, the rush zoom, the revive zoom, camera locking and the shake
 * timer. FixedUpdate and LateUpdate both pick the fog overlays from LevelConfig, once per
 * nightInited cycle. Once GameOver is set, LateUpdate stops following and runs the win path a
 * single time, guarded by hasShowWineff.
 */
using UnityEngine;
using dragonBones;
using DG.Tweening;

public class CameraCtrl : MonoBehaviour
{

    /// <summary>
    /// Cached in Start; Start runs before the first FixedUpdate or LateUpdate, so it is set before
    /// any use.
    /// </summary>
    private Transform myTransform;
    /// <summary>
    /// Given in pixels and converted with ScreenAdjust.Pix2Unit wherever it is added to the hero's
    /// y.
    /// </summary>
    public float Offset;

    /// <summary>
    /// Advanced in FixedUpdate while shakeBegin is true; shakeBegin clears once the counter passes
    /// shakeTime + 0.01 s, and CameraShake ignores new requests until then.
    /// </summary>
    private float shakeCounter;
    private bool shakeBegin;

    private float shakeTime = 0.3f;

    /// <summary>
    /// World-unit target of the latest CameraNear, converted from the pixel value passed in.
    /// </summary>
    private float overLength;
    /// <summary>
    /// Extra world-unit distance added to the hero's y when following. It is tweened through
    /// ResetCurOverLength, and set directly by AddOverLenght and ReviveEff.
    /// </summary>
    private float curOverLength = 0;
    private float curDesx;
    /// <summary>
    /// Zoom divisor for CameraNear: target orthographic size = 6.67 / totalRatio, so a ratio of 1.5
    /// gives about 4.45.
    /// </summary>
    private float totalRatio;
    private float effCounter = 0;
    /// <summary>
    /// Sideways distance for CameraNear; its sign is chosen from the side of the screen the hero is
    /// on.
    /// </summary>
    private float Desx = 2f;
    private float effTime = 0.6f;

    public GameObject nightsmall;
    public GameObject nightbig;
    public GameObject hurteff;
    /// <summary>
    /// Drives the hurt tint pulse in LateUpdate and wraps to zero every hurtLimit seconds.
    /// </summary>
    private float hurtCounter;

    private float hurtLimit = 0.5f;

    [HideInInspector]
    public bool nightInited = false;

    public float smooth = 0.5f;
    private bool firstTime = true;
    public Hero hero;

    /// <summary>
    /// While true, free following stops and leaving the visible band no longer hurts the hero.
    /// </summary>
    private bool lockCamera;
    private bool slowCamera;
    [HideInInspector]
    public bool brokeMoveY;
    /// <summary>
    /// Selects the speed-driven branches in LateUpdate in place of plain following; CameraReset
    /// clears it only after its tween time has passed.
    /// </summary>
    public bool constCamera;

    /// <summary>
    /// Makes the win branch in LateUpdate add levelCoin only once, even though GameOver stays true
    /// on later frames.
    /// </summary>
    private bool hasShowWineff = false;

    /// <summary>
    /// Every handler added here is removed with the same key and delegate in OnDisable, so
    /// re-enabling does not stack duplicate listeners.
    /// </summary>
    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ENABLE_HURTEFF", HurtEff);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("CtrlSpeedEff", RushEff);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("OVER_PAUSE_CAMERA", OverPauseCamera);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("LOCK_CAMERA", LockCamera);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHAKE_CAMERA", ShakeCamera);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ENABLE_DIECAMERA", DieEff);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("ENABLE_REVIVECAMERA", ReviveEff);

    }

    void OnDisable()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ENABLE_HURTEFF", HurtEff);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("CtrlSpeedEff", RushEff);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("OVER_PAUSE_CAMERA", OverPauseCamera);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("LOCK_CAMERA", LockCamera);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHAKE_CAMERA", ShakeCamera);


        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ENABLE_DIECAMERA", DieEff);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("ENABLE_REVIVECAMERA", ReviveEff);

    }


    void Start()
    {
        myTransform = transform;
    }


    void FixedUpdate()
    {
        // Nothing runs until a hero exists, which includes fog setup and the shake timer.
        if (!hero.AnyHeroAble())
        {
            return;
        }


        if (!nightInited)
        {
            int intNum = (int)MapRoot.Instance.LevelConfig;

            int x = 2;


			// Bit 1 (value 2) of LevelConfig turns on fog; fog is used only in BATTLE_LEVEL mode.
			if ((intNum & x) != 0 && BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL) 
			{
				FogJudge ();
			} else 
			{
				nightbig.SetActive (false);
				nightsmall.SetActive (false);
			}

            nightInited = true;
        }


        // The shake state is only a timer here; it never moves the transform.
        if (shakeBegin)
        {
            shakeCounter += Time.deltaTime;

            if (shakeCounter > (shakeTime + 0.01f))
            {
                shakeBegin = false;

            }
        }

        // The small fog overlay follows the hero's x and keeps its own y and z.
        if (nightsmall.activeSelf)
        {
            nightsmall.transform.position = new Vector3(hero.transform.position.x, nightsmall.transform.position.y, nightsmall.transform.position.z);
        }
    }

    void LateUpdate()
    {
        //道中没有特殊光圈
        if (nightbig.activeSelf) 
        {
            // Reapplied every frame, which overrides any colour set elsewhere on the big overlay.
            nightbig.GetComponent<SpriteRenderer>().color = new Color (0.086f,0.086f,0.086f, 1);
        }

        if (hurteff.activeSelf)
        {
            hurtCounter += Time.deltaTime;
            if (hurtCounter >= hurtLimit)
            {
                hurtCounter = 0;
            }
            // Alpha ramps with the pulse phase and is clamped to [0.5, 1]. Example: 0.1 s gives
            // 0.2, clamped to 0.5; 0.4 s gives 0.8. The tint therefore holds at half alpha for a
            // quarter second, then brightens until it wraps.
            float d = 1 * hurtCounter / hurtLimit;

            d = Mathf.Clamp(d, 0.5f, 1);

            hurteff.GetComponent<SpriteRenderer>().color = new Color(0.67F, 0, 0.02F, d);
        }

        if (!hero.AnyHeroAble())
        {
            return;
        }


        // Waits until the hero stops rushing. The unconditional return below then freezes the
        // camera for every frame after GameOver.
        if (BattleData.GetInstance().GameOver&&!hero.GetHero().GetComponent<HeroMove>().IsRush)
        {

            //只有在主线上播，无尽不播
            if (!hasShowWineff&& BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel==BattleModel.BATTLE_LEVEL) {
                // BATTLE_LEVEL win: pays the level coins, then raises SHOW_WINEFF to start the win
                // effect.
                BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().PreWinCase();

				BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin +=  MapRoot.Instance.levelCoin;
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_WINEFF", true);
                    
                nightbig.SetActive(false);
                nightsmall.SetActive(false);
                hasShowWineff = true;

            } 
            // 小怪兽模式和连续战斗，不显示graded，直接游戏结束，
		else if (!hasShowWineff&& BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel!=BattleModel.BATTLE_LEVEL) {
                // In any other mode the coins are paid the same way, but no win effect is raised.
                BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().PreWinCase();

                BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin +=  MapRoot.Instance.levelCoin;

                nightbig.SetActive(false);
                nightsmall.SetActive(false);

                hasShowWineff = true;


                // Outside BATTLE_LEVEL mode there is no win effect; the game ends 1.5 s later through
                // SpecialEnd.
                Sequence s = DOTween.Sequence();
                s.AppendInterval(1.5f);
                s.AppendCallback(SpecialEnd);
                s.SetAutoKill(true);
                s.Play();

            }

            return;
		}
        else
        {
            //第一次设置
            if (firstTime)
            {
                // The first following frame snaps the camera straight onto the hero and returns,
                // so the band check below never runs before the camera has been placed.
                Vector3 pos = new Vector3(myTransform.position.x, hero.transform.position.y + Offset * ScreenAdjust.Pix2Unit + curOverLength, myTransform.position.z);

                this.myTransform.position = pos;


                firstTime = false;

                return;
            }

            // Clearing nightInited makes the fog choice run again once the hero is alive.
            if (hero.GetHero().GetComponent<HeroLife>().IsDie)
            {
                nightbig.SetActive(false);
                nightsmall.SetActive(false);
                nightInited = false;

                return;
            }

            if (!nightInited)
            {
                int intNum = (int)MapRoot.Instance.LevelConfig;

                int x = 2;


				if ((intNum & x) != 0 && BaseAllSceneSingleton<PlayerData>.GetInstance().m_curBattleModel == BattleModel.BATTLE_LEVEL) 
				{
					FogJudge ();
				} else 
				{
					nightbig.SetActive (false);
					nightsmall.SetActive (false);
				}

				nightInited = true;

            }
            // Example: with a half design height of 6.4 units, the hero is allowed from camera y -
            // 8.9 up to camera y + 6.4. The extra 2.5 units is slack below the screen only.
            if (hero.transform.position.y < myTransform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f || hero.transform.position.y > myTransform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit)
            {
                // Damage of 3 is applied on every frame the hero stays outside, and the camera
                // does not move on those frames.
                if (!hero.GetHero().GetComponent<HeroMove>().IsWeak && !lockCamera)
                {
                    hero.GetHero().GetComponent<HeroLife>().Hurt(3, Attr.REAL);
                }
                return;
            }

            // Plain follow: the camera y is set directly to hero y + curOverLength + Offset, with
            // no smoothing.
            if (!lockCamera && !constCamera)
            {

                Vector3 pos = new Vector3(myTransform.position.x, hero.transform.position.y + curOverLength + Offset * ScreenAdjust.Pix2Unit, myTransform.position.z);

                this.myTransform.position = pos;
            }
            else if (constCamera && hero.GetHero().GetComponent<HeroMove>().ExtraSpeed != 0 && !hero.GetHero().GetComponent<HeroMove>().IsRush)
            {
                // While extra speed is active and the hero is not rushing, the camera climbs at
                // hero.RunSpeed pixels per second, whatever the hero's y.
                float posy = myTransform.position.y + hero.RunSpeed * Time.deltaTime * ScreenAdjust.Pix2Unit;
                Vector3 pos = new Vector3(myTransform.position.x, posy, myTransform.position.z);
                this.myTransform.position = pos;
            }
            else if (constCamera)
            {
                // The velocity is re-seeded each frame from the hero's real speed, and with a 0.02
                // s smoothing time the camera almost snaps to the follow target.
                float v = hero.GetHero().GetComponent<HeroMove>().GetRealSpeed()* ScreenAdjust.Pix2Unit;
                float posy = Mathf.SmoothDamp(myTransform.transform.position.y, hero.transform.position.y + curOverLength + Offset * ScreenAdjust.Pix2Unit,ref v, 0.02f);
                Vector3 pos = new Vector3(myTransform.position.x, posy, myTransform.position.z);
                this.myTransform.position = pos;
            }

        }
    }

    /// <summary>
    /// The big overlay is used when the hero defends against fog; otherwise the small overlay is
    /// shown, and FixedUpdate keeps it at the hero's x.
    /// </summary>
    void FogJudge()
    {
        if (BattleData.GetInstance ().hero.IsFogDefend ()) {
			nightbig.SetActive (true);
			nightsmall.SetActive (false);
		} else {
			nightbig.SetActive (false);
			nightsmall.SetActive (true);
		}
	}

    /// <summary>
    /// Only the duration is recorded, and only when no shake is already running.
    /// </summary>
    public void CameraShake(float time, float strength)
    {
        if (shakeBegin)
        {
            return;
        }
        shakeBegin = true;

        shakeCounter = 0;
        shakeTime = time;


    }

    /// <summary>
    /// Size, curOverLength and x are tweened in parallel over t seconds. Example from RushEff: -200
    /// px becomes -200 * Pix2Unit units, size goes to 6.67 / 1.5, and x goes to +1.5 or -1.5 over 1
    /// s.
    /// </summary>
    public void CameraNear(float overLength, float ratio, float desx, float t)
    {

        this.overLength = overLength * ScreenAdjust.Pix2Unit;


        totalRatio = ratio;

        Desx = desx;

        effTime = t;


        float curSize = Camera.main.orthographicSize;

        DOTween.To(ResetCameraSize, curSize, 6.67f / totalRatio, effTime);


        // Routed through ResetCurOverLength, so brokeMoveY can block this tween on a
        // frame-by-frame basis.
        DOTween.To(ResetCurOverLength, curOverLength, this.overLength, effTime);

        // A hero exactly at x = 0 counts as the left side and sends the camera to -Desx.
        if (hero.transform.position.x > 0)
        {
            myTransform.DOMoveX(Desx, effTime, false);
        }
        else
        {
            myTransform.DOMoveX(-Desx, effTime, false);
        }
    }

    /// <summary>
    /// Returns size to 6.67, curOverLength to 0 and x to 0 with InSine easing. constCamera is
    /// cleared only when these tweens finish, so the speed-driven branches stay active during the
    /// reset.
    /// </summary>
    public void CameraReset(float time)
    {
        effCounter = 0;
        curDesx = 0;


        myTransform.localRotation = Quaternion.identity;

        float curSize = Camera.main.orthographicSize;

        DOTween.To(ResetCameraSize, curSize, 6.67f, time).SetEase(Ease.InSine);
        DOTween.To(ResetCurOverLength, curOverLength, 0, time).SetEase(Ease.InSine);
		myTransform.DOMoveX(0, time, false).SetEase(Ease.InSine);

        Sequence s = DOTween.Sequence();
        s.AppendInterval(time);
        s.AppendCallback(()=>{
                constCamera=false;
            });
        s.SetAutoKill(true);
        s.Play();

    }



    public void ResetCameraSize(float sz)
    {
        Camera.main.orthographicSize = sz;
    }

    public void ResetCurOverLength(float ft)
    {
        // Checked on every tween step, not once per tween.
        if (brokeMoveY&&!hero.GetHero().GetComponent<HeroMove>().IsRush)
        {
            return;
        }
        curOverLength = ft;
    }

    /// <summary>
    /// Adds directly to curOverLength, so it is not blocked by brokeMoveY.
    /// </summary>
    public void AddOverLenght(float ft)
    {
        curOverLength += ft;
    }

    public float GetOverLenght()
    {
        return curOverLength;
    }

    /// <summary>
    /// data must be a boxed bool; true zooms in for a rush and false resets over 1.2 s.
    /// </summary>
    public void RushEff(object data)
    {
        bool flag = (bool)data;
        if (flag)
        {
            CameraNear(-200f, 1.5f, 1.5f, 1f);
        }
        else
        {
            CameraReset(1.2f);
        }
    }

    public void DieEff(object data)
    {
    }

    /// <summary>
    /// hurtCounter is not reset here, so a new hurt tint resumes from the previous pulse phase.
    /// </summary>
    public void HurtEff(object data)
    {
        bool flag=(bool)data;

        if (flag)
        {
            hurteff.SetActive(true);
        }
        else
        {
            hurteff.SetActive(false);
        }
    }

    public void ReviveEff(object data)
    {
		// Jumps the view 8 units ahead; CameraNear then tweens curOverLength back to 0 over 2 s at
		// normal size, with x going to 0 on either side.
		curOverLength = 8f;

        CameraNear(0, 1f, 0f, 2f);
    }

    /// <summary>
    /// Ends the battle: GameOver makes LateUpdate take the win path on its next run. Raising
    /// CtrlSpeedEff false reaches RushEff here, which starts a 1.2 s CameraReset alongside the 0.5
    /// s one below.
    /// </summary>
    public void OverPauseCamera(object data)
    {
        BattleData.GetInstance().GameOver = true;
        BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().Imba++;
        BattleData.GetInstance().boss.EndShow();
        //恢复镜头
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CtrlSpeedEff", false);

        //摇杆上的特效去除
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN", false);

        CameraReset(0.5f);

    }


    public void LockCamera(object data)
    {
		lockCamera = (bool)data;
    }

    /// <summary>
    /// Both values are fixed; CameraShake records only the 0.2 s duration.
    /// </summary>
    public void ShakeCamera(object data)
    {
        CameraShake(0.2f, 0.2f);
    }

    /// <summary>
    /// Used as the delayed callback for the non-level ending in LateUpdate.
    /// </summary>
    public void SpecialEnd()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GameOverBack",true);
    }

}
