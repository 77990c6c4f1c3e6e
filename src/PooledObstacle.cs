using UnityEngine;

/// <summary>
/// The pooled obstacles that wait for their trigger (LineMoveObstacle, Meteorites, WindMiling,
/// LockObstacle): taking their map entry, waiting for their trigger, leaving below the screen,
/// breaking into coins, score and energy, going back to the pool, and the hits of screen attacks,
/// bullets and the hero, which are the same for each.
/// </summary>
public abstract class PooledObstacle : MonoBehaviour
{
    protected Transform myTransform;
    protected Collider2D trigger;
    protected ItemAttribute attr;
    /// <summary>
    /// Back in the pool; guards Hide and Die.
    /// </summary>
    protected bool recycled = true;

    public bool IsDie { get; set; }

    /// <summary>
    /// The pool the obstacle goes back to.
    /// </summary>
    protected abstract GameObjPool Pool { get; }

    /// <summary>
    /// Stops what the obstacle was doing when it goes back to the pool.
    /// </summary>
    protected abstract void Stop();

    /// <summary>
    /// What the obstacle does each frame while out of the pool and not yet below the screen.
    /// </summary>
    protected abstract void Act();

    void Update()
    {
        if (recycled)
        {
            return;
        }
        if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f)
        {
            Hide();
            return;
        }
        Act();
    }

    /// <summary>
    /// The start of a revive: its parts, and the rewards and hit of its map entry.
    /// </summary>
    protected void TakeEntry(prefabInfo info)
    {
        myTransform = transform;
        trigger = myTransform.FindChild("trigger").gameObject.GetComponent<Collider2D>();
        attr = GetComponent<ItemAttribute>();
        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;
        attr.Damage = info.Damage;
        attr.nElement = info.nElement;
    }

    /// <summary>
    /// The end of a revive: out of the pool with its trigger at the map entry's place; a dormant one is
    /// harmless (collisions are ignored while IsDie is true) until BeTrig.
    /// </summary>
    protected void Arm(prefabInfo info, bool dormant)
    {
        recycled = false;
        IsDie = dormant;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        trigger.enabled = true;
        trigger.transform.localPosition = new Vector3(info.TriggerPos.x, info.TriggerPos.y, 0f);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Its trigger reached: the trigger is spent and the obstacle can be hit.
    /// </summary>
    protected void Wake()
    {
        trigger.enabled = false;
        IsDie = false;
        GetComponent<ItemLife>().IsDie = IsDie;
    }

    public void AddConfig()
    {
        BattleData.GetInstance().AddCoin(attr.coin);
        Instantiate(AllMonsterPre.GetInstance().GetPreFab("score100"), transform.position, Quaternion.identity);
        BattleData.GetInstance().AddObstacleScore(attr.score);

        if (!BattleData.GetInstance().IsOnEnergySKill && BattleData.GetInstance().HasSkill)
        {
            GameObject energy = Instantiate(AllMonsterPre.GetInstance().GetPreFab("ennergy"), transform.position, Quaternion.identity) as GameObject;
            energy.transform.parent = BattleData.GetInstance().SkillPos;
            energy.GetComponent<EnergyTarget>().energy = attr.energy;
        }

        for (int i = 0; i < 3; i++)
        {
            GameObject mon = PoolRoot.GetInstance().FlyCoinPool.GetObj();
            mon.GetComponent<FlyCoin>().Revive();
            mon.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
        }
    }

    public void Die(Attr ele = Attr.NONE)
    {
        if (IsDie || recycled)
        {
            return;
        }
        DieBoom(ele);
        AddConfig();
        Recycle();
    }

    private void DieBoom(Attr ele)
    {
        switch (ele)
        {
            case Attr.NONE:
                Instantiate(AllMonsterPre.GetInstance().GetPreFab("boom"), transform.position, Quaternion.identity);
                break;
            case Attr.FIRE:
                Instantiate(AllMonsterPre.GetInstance().GetPreFab("fireboom"), transform.position, Quaternion.identity);
                break;
            case Attr.WATER:
                Instantiate(AllMonsterPre.GetInstance().GetPreFab("iceboom"), transform.position, Quaternion.identity);
                break;
        }
    }

    /// <summary>
    /// Back to the pool without rewards.
    /// </summary>
    public void Hide()
    {
        if (recycled)
        {
            return;
        }
        Recycle();
    }

    private void Recycle()
    {
        recycled = true;
        Stop();
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        Pool.Recycle(gameObject);
    }

    void OnTriggerEnter2D(Collider2D e)
    {
        if (IsDie || recycled)
        {
            return;
        }
        GameObject coll = e.gameObject;
        if (coll.tag.CompareTo(MyTags.Tag_ScreenAtk) == 0)
        {
            Die(coll.GetComponent<ScreenAttr>().element);
        }
        else if (coll.tag.CompareTo(MyTags.Tag_Player) == 0)
        {
            HeroLife life = e.transform.GetComponent<HeroLife>();
            HeroMove move = e.transform.GetComponent<HeroMove>();
            // Invincibility or a shield breaks it without hurting the hero; one-time invincibility
            // still passes the damage to Hurt, which spends it.
            if (life.Imba > 0)
            {
                Die();
                return;
            }
            if (move.IsShield)
            {
                move.ShieldHurt();
                Die();
                return;
            }
            if (life.OneTimeImba > 0)
            {
                Die();
                life.Hurt(attr.Damage, (Attr)attr.nElement);
            }
        }
        else if (coll.tag.CompareTo(MyTags.Tag_Hurt) == 0)
        {
            HeroLife life = e.transform.parent.GetComponent<HeroLife>();
            life.Hurt(attr.Damage, (Attr)attr.nElement);
        }
        else if (coll.tag.CompareTo(MyTags.Tag_Bullet) == 0 && coll.GetComponent<Bullet>().state == BulletState.FLY)
        {
            ContactWithBullet(coll);
        }
    }

    /// <summary>
    /// A neutral bullet always breaks it, an element bullet only when the elements differ; a
    /// one-time bullet is spent.
    /// </summary>
    private void ContactWithBullet(GameObject obj)
    {
        Attr element = obj.GetComponent<ItemAttribute>().element;
        Bullet bullet = obj.GetComponent<Bullet>();
        if (element == Attr.NONE || element != attr.element)
        {
            Die();
            if (bullet.feature == BulletFeature.OneTime)
            {
                bullet.die();
            }
        }
    }
}
