using UnityEngine;

/// <summary>
/// 陨石：英雄碰到它的 trigger 后，沿 Direction 以 Speed 飞行 Distance，然后撞碎（boom，无奖励）。
/// Pooled in PoolRoot.yunshiPool. It waits harmless (IsDie) until triggered. Distance and Speed are
/// in pixels. Hits by screen attacks, bullets, or an invincible or shielded hero break it into
/// coins, score and energy.
/// </summary>
public class Meteorites : PooledObstacle
{
    private Transform myTransform;
    private Collider2D trigger;

    private Vector3 direction;
    private float distance;
    private float speed;

    private bool moving;
    private float moved;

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

        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;
        attr.Damage = info.Damage;
        attr.nElement = info.nElement;

        direction = new Vector3(info.Direction.x, info.Direction.y, 0f).normalized;
        distance = info.Distance * ScreenAdjust.Pix2Unit;
        speed = info.Speed * ScreenAdjust.Pix2Unit;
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
    }

    public void BeTrig()
    {
        trigger.enabled = false;
        IsDie = false;
        GetComponent<ItemLife>().IsDie = IsDie;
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

        if (!moving)
        {
            // The flight is over: it shatters where it lands.
            Instantiate(AllMonsterPre.GetInstance().GetPreFab("boom"), transform.position, Quaternion.identity);
            Hide();
        }
    }

    protected override GameObjPool Pool
    {
        get { return PoolRoot.GetInstance().yunshiPool; }
    }

    protected override void Stop()
    {
        moving = false;
    }
}
