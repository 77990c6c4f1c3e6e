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
    private Transform myTransform;
    private Collider2D trigger;
    private Renderer[] renderers;

    private Vector3 direction;
    private float distance;
    private float speed;
    private float rotateSpeed;
    private bool isVisionEnd;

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
