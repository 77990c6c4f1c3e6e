using UnityEngine;

/// <summary>
/// 风车：固定位置的障碍，英雄碰到它的 trigger 后开始转动（MilingDir 1 顺时针，其他逆时针）。
/// Pooled in PoolRoot.MilingPool. Unlike the flying pieces it hurts from the moment it is placed;
/// the trigger only sets it spinning at RotateSpeed degrees per second. Hits by screen attacks,
/// bullets, or an invincible or shielded hero break it into coins, score and energy.
/// </summary>
public class WindMiling : PooledObstacle
{
    private Transform myTransform;
    private Collider2D trigger;

    /// <summary>
    /// Spin rate in degrees per second once triggered.
    /// </summary>
    public float RotateSpeed = 180f;
    private float spin;
    private bool spinning;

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
        if (spinning)
        {
            Spin();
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

        // Clockwise is a negative turn about z.
        spin = info.MilingDir == 1 ? -RotateSpeed : RotateSpeed;
        spinning = false;
        recycled = false;

        IsDie = false;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;

        trigger.enabled = true;
        trigger.transform.localPosition = new Vector3(info.TriggerPos.x, info.TriggerPos.y, 0f);
        gameObject.SetActive(true);
    }

    public void BeTrig()
    {
        trigger.enabled = false;
        spinning = true;
    }

    private void Spin()
    {
        myTransform.Rotate(Vector3.forward, spin * Time.deltaTime);
    }

    protected override GameObjPool Pool
    {
        get { return PoolRoot.GetInstance().MilingPool; }
    }

    protected override void Stop()
    {
        spinning = false;
    }
}
