using UnityEngine;

/// <summary>
/// 锁定障碍：英雄碰到它的 trigger 后，跟随屏幕并横向锁定英雄 LockTime 秒（LockSpeed），停顿
/// DelayTime 秒，然后朝英雄当时的位置以 Speed 冲出去。
/// Pooled in PoolRoot.LockPool. It waits harmless (IsDie) until triggered. Speeds are in pixels per
/// second. Hits by screen attacks, bullets, or an invincible or shielded hero break it into coins,
/// score and energy.
/// </summary>
public class LockObstacle : MonoBehaviour
{
    private Transform myTransform;
    private Collider2D trigger;
    private ItemAttribute attr;

    private Vector3 direction;
    private float speed;
    private float lockSpeed;
    private float lockTime;
    private float delayTime;

    private LockState curState;
    private float counter;
    /// <summary>
    /// Back in the pool; guards Hide and Die.
    /// </summary>
    private bool recycled = true;

    public bool IsDie { get; set; }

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
        if (curState == LockState.LOCK)
        {
            Lock();
        }
        else if (curState == LockState.DELAY)
        {
            Delay();
        }
        else if (curState == LockState.FIRE)
        {
            Fire();
        }
    }

    public void revive(prefabInfo info)
    {
        myTransform = transform;
        trigger = myTransform.FindChild("trigger").gameObject.GetComponent<Collider2D>();
        attr = GetComponent<ItemAttribute>();

        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;
        attr.Damage = info.Damage;
        attr.nElement = info.nElement;

        speed = info.Speed * ScreenAdjust.Pix2Unit;
        lockSpeed = info.LockSpeed * ScreenAdjust.Pix2Unit;
        lockTime = info.LockTime;
        delayTime = info.DelayTime;
        curState = LockState.BEGIN;
        counter = 0f;
        recycled = false;

        // Dormant until BeTrig: collisions are ignored while IsDie is true.
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;

        trigger.enabled = true;
        trigger.transform.localPosition = new Vector3(info.TriggerPos.x, info.TriggerPos.y, 0f);
        gameObject.SetActive(true);
    }

    public void BeTrig()
    {
        trigger.enabled = false;
        IsDie = false;
        GetComponent<ItemLife>().IsDie = IsDie;
        // Rides the move layer while it locks on, so it keeps its place on screen.
        myTransform.parent = BattleData.GetInstance().GetMoveLayer();
        curState = LockState.LOCK;
        counter = 0f;
    }

    /// <summary>
    /// Slides sideways toward the hero's x at lockSpeed for lockTime seconds.
    /// </summary>
    private void Lock()
    {
        counter += Time.deltaTime;
        Vector3 pos = myTransform.position;
        float heroX = BattleData.GetInstance().hero.transform.position.x;
        myTransform.position = new Vector3(Mathf.MoveTowards(pos.x, heroX, lockSpeed * Time.deltaTime), pos.y, pos.z);
        if (counter >= lockTime)
        {
            counter = 0f;
            curState = LockState.DELAY;
        }
    }

    /// <summary>
    /// Holds still for delayTime seconds, then aims at where the hero is and leaves the move layer.
    /// </summary>
    private void Delay()
    {
        counter += Time.deltaTime;
        if (counter >= delayTime)
        {
            counter = 0f;
            Vector3 heroPos = BattleData.GetInstance().hero.transform.position;
            direction = new Vector3(heroPos.x - myTransform.position.x, heroPos.y - myTransform.position.y, 0f).normalized;
            myTransform.parent = null;
            curState = LockState.FIRE;
        }
    }

    private void Fire()
    {
        myTransform.position += direction * speed * Time.deltaTime;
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
        curState = LockState.DIE;
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        PoolRoot.GetInstance().LockPool.Recycle(gameObject);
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
