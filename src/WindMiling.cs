using UnityEngine;

/// <summary>
/// 风车：固定位置的障碍，英雄碰到它的 trigger 后开始转动（MilingDir 1 顺时针，其他逆时针）。
/// Pooled in PoolRoot.MilingPool. Unlike the flying pieces it hurts from the moment it is placed;
/// the trigger only sets it spinning at RotateSpeed degrees per second. Hits by screen attacks,
/// bullets, or an invincible or shielded hero break it into coins, score and energy.
/// </summary>
public class WindMiling : PooledObstacle
{

    /// <summary>
    /// Spin rate in degrees per second once triggered.
    /// </summary>
    public float RotateSpeed = 180f;
    private float spin;
    private bool spinning;

    protected override void Act()
    {
        if (spinning)
        {
            Spin();
        }
    }

    public void revive(prefabInfo info)
    {
        TakeEntry(info);
        // Clockwise is a negative turn about z.
        spin = info.MilingDir == 1 ? -RotateSpeed : RotateSpeed;
        spinning = false;
        Arm(info, false);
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
