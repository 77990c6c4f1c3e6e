using UnityEngine;

/// <summary>
/// 锁定障碍：英雄碰到它的 trigger 后，跟随屏幕并横向锁定英雄 LockTime 秒（LockSpeed），停顿
/// DelayTime 秒，然后朝英雄当时的位置以 Speed 冲出去。
/// Pooled in PoolRoot.LockPool. It waits harmless (IsDie) until triggered. Speeds are in pixels per
/// second. Hits by screen attacks, bullets, or an invincible or shielded hero break it into coins,
/// score and energy.
/// </summary>
public class LockObstacle : PooledObstacle
{

    private Vector3 direction;
    private float speed;
    private float lockSpeed;
    private float lockTime;
    private float delayTime;

    private LockState curState;
    private float counter;

    protected override void Act()
    {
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
        TakeEntry(info);
        speed = info.Speed * ScreenAdjust.Pix2Unit;
        lockSpeed = info.LockSpeed * ScreenAdjust.Pix2Unit;
        lockTime = info.LockTime;
        delayTime = info.DelayTime;
        curState = LockState.BEGIN;
        counter = 0f;
        Arm(info, true);
    }

    public void BeTrig()
    {
        Wake();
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

    protected override GameObjPool Pool
    {
        get { return PoolRoot.GetInstance().LockPool; }
    }

    protected override void Stop()
    {
        curState = LockState.DIE;
    }
}
