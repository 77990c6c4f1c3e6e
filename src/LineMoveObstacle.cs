using UnityEngine;

/// <summary>
/// 直线移动障碍：英雄碰到它的 trigger 后，沿 Direction 直线移动 Distance，移动中按 RotateSpeed 旋转。
/// Pooled in PoolRoot.LinePool. It waits harmless (IsDie) until triggered; IsVision says whether it is
/// drawn while it waits, IsVisionEnd whether it stays once its move is over (otherwise it leaves
/// then, unpaid). Distance and Speed are in pixels, RotateSpeed in degrees per second. Hits by
/// screen attacks, bullets, or an invincible or shielded hero break it into coins, score and energy.
/// </summary>
public class LineMoveObstacle : MonoBehaviour
{
    private Transform myTransform;
    private Collider2D trigger;
    private ItemAttribute attr;
    private Renderer[] renderers;

    private Vector3 direction;
    private float distance;
    private float speed;
    private float rotateSpeed;
    private bool isVisionEnd;

    private bool moving;
    private float moved;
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
        if (moving)
        {
            Move();
        }
    }

    public void revive(prefabInfo info)
    {
        myTransform = transform;
        trigger = myTransform.FindChild("trigger").gameObject.GetComponent<Collider2D>();
        attr = GetComponent<ItemAttribute>();
        renderers = GetComponentsInChildren<Renderer>(true);

        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;
        attr.Damage = info.Damage;
        attr.nElement = info.nElement;

        direction = new Vector3(info.Direction.x, info.Direction.y, 0f).normalized;
        distance = info.Distance * ScreenAdjust.Pix2Unit;
        speed = info.Speed * ScreenAdjust.Pix2Unit;
        rotateSpeed = info.RotateSpeed;
        isVisionEnd = info.IsVisionEnd != 0;
        moving = false;
        moved = 0f;
        recycled = false;

        // Dormant until BeTrig: collisions are ignored while IsDie is true.
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;

        trigger.enabled = true;
        trigger.transform.localPosition = new Vector3(info.TriggerPos.x, info.TriggerPos.y, 0f);
        gameObject.SetActive(true);
        SetVisible(info.IsVision != 0);
    }

    public void BeTrig()
    {
        trigger.enabled = false;
        IsDie = false;
        GetComponent<ItemLife>().IsDie = IsDie;
        SetVisible(true);
        moving = true;
    }

    private void Move()
    {
        float step = speed * Time.deltaTime;
        if (moved + step >= distance)
        {
            step = distance - moved;
            moving = false;
        }
        moved += step;
        myTransform.position += direction * step;
        myTransform.Rotate(Vector3.forward, rotateSpeed * Time.deltaTime);

        if (!moving && !isVisionEnd)
        {
            Hide();
        }
    }

    private void SetVisible(bool visible)
    {
        foreach (Renderer r in renderers)
        {
            r.enabled = visible;
        }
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
        moving = false;
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        SetVisible(true);
        PoolRoot.GetInstance().LinePool.Recycle(gameObject);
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
