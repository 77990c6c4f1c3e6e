/*
 * Swinging obstacle that hangs from a DistanceJoint2D. Its connect transform, the link to the
 * anchor, is detached to world space while the obstacle is alive. Each frame Update turns connect
 * toward the anchor, and Die and Hide reparent it before recycling into SwingPool so it travels
 * with the pooled object. OnTriggerEnter2D settles contacts by tag: screen attacks, the player,
 * the player's hurt collider and flying bullets. Kills pay out through AddConfig.
 */
using UnityEngine;

public class SwingObstacle : MonoBehaviour
{

    private Transform myTransform;
    private DistanceJoint2D disJoin;
    public Transform connect;
    private ItemAttribute attr;
    public bool IsDie
    {
        get;
        set;
    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        disJoin = GetComponent<DistanceJoint2D>();
        attr = GetComponent<ItemAttribute>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsDie)
        {
            if (myTransform.position.y < Camera.main.transform.position.y 
                - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f)
            {
                Hide();
            }
            else
            {
                // Vector3.Angle is unsigned, from 0 to 180. With the anchor straight above, the
                // angle is 90 and z is -90; with the anchor to the right, the angle is 0 and z is
                // -180.
                connect.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180 + Vector3.Angle(Vector3.right,
                    new Vector3(disJoin.connectedAnchor.x, disJoin.connectedAnchor.y, 0f) - transform.position)));
            }
        }
    }

    void FixedUpdate()
    {
    }


    public void AddConfig()
    {
        BattleData.GetInstance().AddCoin(GetComponent<ItemAttribute>().coin);
        Instantiate(AllMonsterPre.GetInstance().GetPreFab("score100"), transform.position, Quaternion.identity);
        BattleData.GetInstance().AddObstacleScore(GetComponent<ItemAttribute>().score);
        if (!BattleData.GetInstance().IsOnEnergySKill && BattleData.GetInstance().HasSkill)
        {
            GameObject energy = Instantiate(AllMonsterPre.GetInstance().GetPreFab("ennergy"),
                transform.position, Quaternion.identity) as GameObject;
            energy.transform.parent = BattleData.GetInstance().SkillPos;
            energy.GetComponent<EnergyTarget>().energy = GetComponent<ItemAttribute>().energy;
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
        if (IsDie)
        {
            return;
        }
        DieBoom(ele);
        AddConfig();
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        // connect is reparented before Recycle so the pooled object takes it along; revive
        // detaches it again.
        connect.parent = myTransform;
        PoolRoot.GetInstance().SwingPool.Recycle(this.gameObject);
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


    public void Hide()
    {
        if (IsDie)
        {
            return;
        }
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        connect.parent = myTransform;
        PoolRoot.GetInstance().SwingPool.Recycle(this.gameObject);
    }

    public void revive(prefabInfo info)
    {
        IsDie = false;
        // Detached so the link stays at the joint anchor while the body swings. It sits at z + 1,
        // behind the body, with the same y and z scale.
        connect.transform.parent = null;
        connect.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
        disJoin = GetComponent<DistanceJoint2D>();
        connect.position = new Vector3(disJoin.connectedAnchor.x, disJoin.connectedAnchor.y, transform.position.z + 1f);
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        attr = GetComponent<ItemAttribute>();
        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;
        // A Damage of 0 in the level data is raised to 1, so a hit always hurts.
        attr.Damage = info.Damage == 0 ? 1 : info.Damage;
        attr.nElement = info.nElement;
        GetComponent<BoxCollider2D>().offset = info.Offset;
        GetComponent<BoxCollider2D>().size = info.Size;
        this.gameObject.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D e)
    {
        if (IsDie)
        {
            return;
        }

        GameObject go = e.gameObject;
        if (go.tag.CompareTo(MyTags.Tag_ScreenAtk) == 0)
        {
            Die(go.GetComponent<ScreenAttr>().element);
        }
        else if (go.tag.CompareTo(MyTags.Tag_Player) == 0)
        {
            HeroLife heroLife = e.transform.GetComponent<HeroLife>();
            HeroMove heroMove = e.transform.GetComponent<HeroMove>();
            // Imba kills the obstacle with no damage. An active shield absorbs the hit and kills
            // it. OneTimeImba kills it and still calls Hurt. Otherwise player contact does nothing
            // here, because damage comes through the Tag_Hurt collider.
            if (heroLife.Imba > 0)
            {
                Die(Attr.NONE);
                return;
            }
            if (heroMove.IsShield == true)
            {
                heroMove.ShieldHurt();
                Die(Attr.NONE);
                return;
            }
            if (heroLife.OneTimeImba > 0)
            {
                Die(Attr.NONE);
                heroLife.Hurt(attr.Damage, (Attr)GetComponent<ItemAttribute>().nElement);
            }
        }
        else if (go.tag.CompareTo(MyTags.Tag_Hurt) == 0)
        {
            // The hurt collider is a child of the hero, so HeroLife is read from its parent.
            HeroLife heroLife = e.transform.parent.GetComponent<HeroLife>();
            heroLife.Hurt(attr.Damage, (Attr)GetComponent<ItemAttribute>().nElement);
        }
        else if (go.tag.CompareTo(MyTags.Tag_Bullet) == 0)
        {
            // Only bullets in the FLY state count.
            if (go.GetComponent<Bullet>().state != BulletState.FLY)
            {
                return;
            }
            ContactWithBullet(go);
        }
    }


    /// <summary>
    /// 与子弹触碰
    /// </summary>
    /// <param name="obj"></param>
    private void ContactWithBullet(GameObject obj)
    {
        Attr element = obj.GetComponent<ItemAttribute>().element;
        Bullet bullet = obj.GetComponent<Bullet>();
        // A bullet kills the obstacle when its element is NONE or differs from the obstacle's
        // element. A bullet with the same element has no effect on it. Only bullets with feature 0
        // are removed on impact.
        if (element == Attr.NONE)
        {
            Die(Attr.NONE);
            if (bullet.feature == 0)
            {
               bullet.die();
            }
        }
        else if (element != attr.element)
        {
            Die(Attr.NONE);
            if (bullet.feature == 0)
            {
                bullet.die();
            }
        }
    }
}
