using UnityEngine;

/// <summary>
/// 直线移动障碍：英雄碰到它的 trigger 后，沿 Direction 直线移动 Distance，移动中按 RotateSpeed 旋转。
/// Pooled in PoolRoot.LinePool. It waits harmless (IsDie) until triggered; IsVision says whether it is
/// drawn while it waits, IsVisionEnd whether it stays once its move is over (otherwise it leaves
/// then, unpaid). Distance and Speed are in pixels, RotateSpeed in degrees per second. Hits by
/// screen attacks, bullets, or an invincible or shielded hero break it into coins, score and energy.
/// </summary>
public class LineMoveObstacle : PooledObstacle
{
    private Renderer[] renderers;

    private Vector3 direction;
    private float distance;
    private float speed;
    private float rotateSpeed;
    private bool isVisionEnd;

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
        renderers = GetComponentsInChildren<Renderer>(true);
        direction = new Vector3(info.Direction.x, info.Direction.y, 0f).normalized;
        distance = info.Distance * ScreenAdjust.Pix2Unit;
        speed = info.Speed * ScreenAdjust.Pix2Unit;
        rotateSpeed = info.RotateSpeed;
        isVisionEnd = info.IsVisionEnd != 0;
        moving = false;
        moved = 0f;
        Arm(info, true);
        SetVisible(info.IsVision != 0);
    }

    public void BeTrig()
    {
        Wake();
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

    protected override GameObjPool Pool
    {
        get { return PoolRoot.GetInstance().LinePool; }
    }

    protected override void Stop()
    {
        moving = false;
        SetVisible(true);
    }
}
