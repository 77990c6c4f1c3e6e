/*
 * Runs the mouse boss: after a hero is cached and while the battle runs, AttackJudge decides when
 * to attack and TargetFllow slides the boss's x toward the hero. An attack sets isInFire, which
 * pauses both, plays attack then run, and schedules Fire 1.2 s later. Fire clears isInFire and
 * drops one or two bullets at the hero's x as recorded when the attack was decided. Horizontal
 * targets are clamped by CaseX to ±2.18.
 */
using UnityEngine;
using dragonBones;
using DG.Tweening;

public class MouseBoss : MonoBehaviour
{



    private Transform myTransform;

    public bool couldAttack = false;
    private bool isInFire = false;
    public float limitTime = 0.5f;
    private float limiteCounter = 0;
    public float BrokeLimite = 0.5f;
    public float BrokeCounter = 0;

    public SkeletonAnimation anim;

    private HeroMove hero;

    /// <summary>
    /// Spawn point for Fire: x is the hero's world centre and y and z are the boss's local
    /// position, captured when the attack is decided.
    /// </summary>
    private Vector3 bulletPos = Vector3.zero;

    /// <summary>
    /// Passed by ref to SmoothDamp, so after the first frame it holds the current follow velocity;
    /// 2 is only the starting value.
    /// </summary>
    public float FollowSpeed=2;
    float minX = -2.18f;
    float maxX = 2.18f;

    void Awake()
    {

    }
    void Start()
    {

        // Uses the parent, so following and Die move the whole boss.
        myTransform = this.transform.parent;

    }


    void OnDestroy()
    {
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }



    void Update()
    {
        if (hero == null)
        {

            if (BattleData.GetInstance().hero.AnyHeroAble())
            {

                hero = BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>();
            }
            return;


        }

		if (BattleData.GetInstance().GameOver || hero.GetComponent<HeroLife>().IsDie) {
			return;
		}

        AttackJudge();

        TargetFllow();

    }


    public void Fire()
    {

        isInFire = false;



        // The integer overload excludes its maximum, so this yields 1 or 2 bullets.
        int bulletNumber = Random.Range(1, 3);



        Object prefab = Resources.Load("Prefab/boss/mousebullet");


        for (int i = 0; i < bulletNumber; i++)
        {

            GameObject bullet = (GameObject)Instantiate(prefab) as GameObject;



            bullet.transform.parent = myTransform.parent;
            // A second bullet sits 1.5 units right of the first.
            bullet.transform.localPosition = bulletPos + new Vector3(i * 1.5f, 0, 0);
        }

    }
    public void Run()
    {


    }



    public void Die()
    {

        anim.Reset();
        anim.state.SetAnimation(0, "die", false);


        Sequence s = DOTween.Sequence();
        s.Append(myTransform.DOLocalMoveY(-20, 2));
        s.AppendCallback(() =>
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("OVER_PAUSE_CAMERA");
            });
        s.SetAutoKill(true);
        s.Play();
    }

    public void AttackJudge()
    {
        if (!couldAttack || isInFire)
        {
            return;
        }
        if (hero == null)
        {
            return;
        }

        // Same two-timer scheme as the fox boss, with 0.5 s limits, but it reads curHeroState.
        if (limiteCounter >= limitTime)
        {
            limiteCounter = 0;
            BrokeCounter = 0;
            Vector3 pos = hero.GetComponent<HeroAttchEff>().GetCenterInWorldSpace();

            // bulletPos keeps the unclamped hero x. For example, with the hero at x = 3, bullets
            // spawn at 3 even though CaseX gives 2.18.
            bulletPos = new Vector3(pos.x, myTransform.localPosition.y, myTransform.localPosition.z);

            pos = CaseX(pos);

            RunToAndReady(new Vector3(pos.x, myTransform.localPosition.y, myTransform.localPosition.z));

            return;

        }
        else if (hero.curHeroState != HeroState.Jump1 && hero.curHeroState != HeroState.Jump2 && hero.curHeroState != HeroState.Jump3)
        {
            // Counts only while the hero is not in Jump1, Jump2 or Jump3.
            limiteCounter += Time.deltaTime;
            return;
        }
        else
        {
            limiteCounter = 0;
            BrokeCounter += Time.deltaTime;
            {
                if (BrokeCounter >= BrokeLimite)
                {
                    BrokeCounter = 0;
                    Vector3 pos = hero.GetComponent<HeroAttchEff>().GetCenterInWorldSpace();
                    bulletPos = new Vector3(pos.x, myTransform.localPosition.y, myTransform.localPosition.z);
                    pos = CaseX(pos);

                    RunToAndReady(new Vector3(pos.x, myTransform.localPosition.y, myTransform.localPosition.z));
                }

                return;
            }

        }
    }

    /// <summary>
    /// Clamps x into [minX, maxX] and leaves y and z unchanged.
    /// </summary>
    Vector3 CaseX(Vector3 pos)
    {
        if (pos.x < minX)
        {
            return new Vector3(minX, pos.y, pos.z);
        }
        else if (pos.x > maxX)
        {
            return new Vector3(maxX, pos.y, pos.z);
        }
        else
        {
            return pos;
        }
    }



    public void RunToAndReady(Vector3 pos)
    {
        // Set first, so AttackJudge and TargetFllow stay idle until Fire clears it 1.2 s later.
        isInFire = true;
        anim.Reset();
        anim.state.SetAnimation(0, "attack",false);
        anim.state.AddAnimation(0, "run",true, 0f);
        Sequence s = DOTween.Sequence();
        s.AppendInterval(1.2f);
        s.AppendCallback(()=>{Fire();});


    }


    void TargetFllow()
    {
        // Needs a Boss component on the parent and stops following once that boss is dead.
        if(!couldAttack||isInFire||myTransform.GetComponent<Boss>().IsDie)
        {
            return;
        }
        Vector3 pos = hero.GetComponent<HeroAttchEff>().GetCenterInWorldSpace();

        Vector3 pos2=new Vector3(pos.x,myTransform.position.y,myTransform.position.z);
        pos2=CaseX(pos2);
        // A 0.2 s smoothing time eases the boss toward the clamped hero x instead of snapping.
        float posx2 = Mathf.SmoothDamp(myTransform.position.x, pos2.x, ref FollowSpeed, 0.2f);
        myTransform.position = new Vector3(posx2, myTransform.position.y, myTransform.position.z);
    }

}
