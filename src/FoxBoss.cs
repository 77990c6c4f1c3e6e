/*
 * Runs the fox boss's timed lane attacks. Update caches the hero's HeroMove once a hero exists,
 * then calls AttackJudge each frame unless the game is over or the hero is dead. Attack picks a
 * left, right or centre ready-attack-run chain from the hero's x. Spine events from those
 * animations switch on the matching hit object for a short time, and shock events raise
 * SHAKE_CAMERA. Die sinks the parent and raises OVER_PAUSE_CAMERA to end the battle.
 */
using UnityEngine;
using dragonBones;
using DG.Tweening;

public class FoxBoss : MonoBehaviour
{
    private Transform myTransform;
    public GameObject left;
    public GameObject right;
    public GameObject mid;
    public SkeletonAnimation anim;
    private float count = 0;
    public float CD = 8;
    public float limitTime = 2;
    public float BrokeLimite = 2;
    private HeroMove hero;
    public bool couldAttack = false;
    private bool isInFire = false;
    private float limiteCounter = 0;
    public float BrokeCounter = 0;

    void Start()
    {
        // Uses the parent, so Die moves the whole boss and not just this child.
        myTransform = this.transform.parent;
        // Removing before adding keeps a repeated subscription from firing AtkEvent twice.
        anim.state.Event -= AtkEvent;
        anim.state.Event += AtkEvent;
    }
    void Update()
    {
        if (hero == null)
        {
            if (BattleData.GetInstance().hero.AnyHeroAble())
            {
                // While no hero is cached, each frame only tries to find one and does nothing
                // else.
                hero = hero = BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>();
            }
            return;
        }
        if (BattleData.GetInstance().GameOver || hero.GetComponent<HeroLife>().IsDie)
        {
            return;
        }
        AttackJudge();


    }

    public void Attack()
    {
         anim.Reset();
        // The handler is subscribed again after Reset, with the removal guarding against
        // duplicates.
        anim.state.Event -= AtkEvent;
        anim.state.Event += AtkEvent;

        float posx = BattleData.GetInstance().hero.transform.position.x;



        // Lane thresholds: x below -1 is left, above 1 is right, and anything in [-1, 1] is
        // centre; for example, x = 0.5 plays readyC.
        if (posx < -1)
        {

            anim.state.SetAnimation(0, "readyL", false);
            anim.state.AddAnimation(0, "attackL", false, 0);
            anim.state.AddAnimation(0, "run", true, 0);

        }
        else if (posx > 1)
        {
            anim.state.SetAnimation(0, "readyR", false);
            anim.state.AddAnimation(0, "attackR", false, 0);
            anim.state.AddAnimation(0, "run", true, 0);
        }
        else
        {
            anim.state.SetAnimation(0, "readyC", false);
            anim.state.AddAnimation(0, "attackC", false, 0);
            anim.state.AddAnimation(0, "run", true, 0);
        }

    }
    void LeftOver()
    {
        left.SetActive(false);
        isInFire = false;
    }
    void RightOver()
    {
        right.SetActive(false);
        isInFire = false;
    }
    void MidOver()
    {
        mid.SetActive(false);
        isInFire = false;
    }
    public void AtkEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.name == "attackL")
        {
            left.SetActive(true);
            // On an empty sequence the prepended interval is simply a 0.6 s delay before the hit
            // object is switched off.
            Sequence s = DOTween.Sequence();
            s.PrependInterval(0.6f);
            s.AppendCallback(LeftOver);
            s.SetAutoKill(true);
            s.Play();
        }
        else if (e.Data.name == "attackR")
        {
            right.SetActive(true);
            Sequence s = DOTween.Sequence();
            s.PrependInterval(0.6f);
            s.AppendCallback(RightOver);
            s.SetAutoKill(true);
            s.Play();
        }
        else if (e.Data.name == "attackC")
        {
            mid.SetActive(true);
            Sequence s = DOTween.Sequence();
            // The centre hit lasts 0.8 s, longer than the 0.6 s side hits.
            s.PrependInterval(0.8f);
            s.AppendCallback(MidOver);
            s.SetAutoKill(true);
            s.Play();
        }
        else if (e.Data.name == "shock")
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHAKE_CAMERA");
        }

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

    /// <summary>
    /// Two timers: limiteCounter grows while the hero is out of the jump states, and reaching
    /// limitTime attacks. Example with limitTime 2: two grounded seconds trigger an attack. A jump
    /// resets limiteCounter and grows BrokeCounter instead, so a jump lasting BrokeLimite seconds
    /// also triggers one.
    /// </summary>
    public void AttackJudge()
    {
        if (!couldAttack || isInFire)
        {
            return;
        }

        // The limit is checked before the hero state, so a full counter attacks on the next frame
        // even if the hero has started jumping.
        if (limiteCounter >= limitTime)
        {
            limiteCounter = 0;
            BrokeCounter = 0;
            Attack();
            return;

        }
        else if (hero.preHeroState != HeroState.Jump1 && hero.preHeroState != HeroState.Jump2 && hero.preHeroState != HeroState.Jump3)
        {
            // Uses preHeroState, the hero's previous state.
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
                    Attack();
                }

                return;
            }
        }


    }

}
