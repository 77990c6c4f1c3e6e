using UnityEngine;

/// <summary>
/// 陨石：英雄碰到它的 trigger 后，沿 Direction 以 Speed 飞行 Distance，然后撞碎（boom，无奖励）。
/// Pooled in PoolRoot.yunshiPool. It waits harmless (IsDie) until triggered. Distance and Speed are
/// in pixels. Hits by screen attacks, bullets, or an invincible or shielded hero break it into
/// coins, score and energy.
/// </summary>
public class Meteorites : PooledObstacle
{

    private Vector3 direction;
    private float distance;
    private float speed;

    private bool moving;
    private float moved;

    protected override void Act()
    {
        if (moving)
        {
            Move();
        }
    }

    public void revive(prefabInfo info)
    {
        TakeEntry(info);
        direction = new Vector3(info.Direction.x, info.Direction.y, 0f).normalized;
        distance = info.Distance * ScreenAdjust.Pix2Unit;
        speed = info.Speed * ScreenAdjust.Pix2Unit;
        moving = false;
        moved = 0f;
        Arm(info, true);
    }

    public void BeTrig()
    {
        Wake();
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
