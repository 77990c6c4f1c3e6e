using UnityEngine;

/// <summary>
/// 地图金币：银币或金币，放在地图上，英雄碰到即拾取。
/// Pooled in PoolRoot.CoinPool and placed by MapRoot. A magnet sets hero and the coin then flies to
/// it; the gold-conversion skill turns silver coins gold (ChangeGold). A silver coin is worth its
/// ItemAttribute.coin, a gold one twice that. Scrolling off the bottom recycles it unpaid.
/// </summary>
public class NewCoin : MonoBehaviour
{
    /// <summary>
    /// Set by a magnet; the coin then homes on this object.
    /// </summary>
    [HideInInspector]
    public GameObject hero;

    /// <summary>
    /// Shown for a silver coin and for a gold one.
    /// </summary>
    public GameObject silver;
    public GameObject gold;

    private float FlySpeed = 13f;
    private CoinColor color;

    /// <summary>
    /// Starts dead, so a pooled coin does nothing until revive.
    /// </summary>
    private bool isDie = true;

    public bool IsDie
    {
        get { return isDie; }
        set { isDie = value; }
    }

    void Update()
    {
        if (IsDie)
        {
            return;
        }
        if (transform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f)
        {
            Hide();
        }
        else if (hero != null)
        {
            TargetMove();
        }
    }

    public void revive(prefabInfo info)
    {
        ItemAttribute attr = GetComponent<ItemAttribute>();
        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;
        hero = null;
        SetColor((CoinColor)info.CoinColor);
        IsDie = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Silver becomes gold; a gold coin stays as it is.
    /// </summary>
    public void ChangeGold()
    {
        if (IsDie || color == CoinColor.Gold)
        {
            return;
        }
        SetColor(CoinColor.Gold);
    }

    private void SetColor(CoinColor c)
    {
        color = c;
        silver.SetActive(c == CoinColor.Silver);
        gold.SetActive(c == CoinColor.Gold);
    }

    /// <summary>
    /// Picked up: pays the coin, shows the pickup effect and goes back to the pool.
    /// </summary>
    public void Die()
    {
        if (IsDie)
        {
            return;
        }
        IsDie = true;
        hero = null;
        int value = GetComponent<ItemAttribute>().coin;
        if (color == CoinColor.Gold)
        {
            value *= 2;
        }
        BattleData.GetInstance().AddCoin(value);
        SoundManager.GetInstance().PlayEffect(AudioDefine.ui_GetGold, 1f, false);
        Instantiate(AllMonsterPre.GetInstance().GetPreFab("coin1"), transform.position, Quaternion.identity);
        PoolRoot.GetInstance().CoinPool.Recycle(gameObject);
    }

    public void Hide()
    {
        if (IsDie)
        {
            return;
        }
        IsDie = true;
        hero = null;
        PoolRoot.GetInstance().CoinPool.Recycle(gameObject);
    }

    void OnTriggerEnter2D(Collider2D e)
    {
        if (IsDie)
        {
            return;
        }
        if (e.gameObject.tag.CompareTo(MyTags.Tag_Player) == 0 && !e.gameObject.GetComponent<HeroLife>().IsDie)
        {
            Die();
        }
    }

    /// <summary>
    /// Flies straight at the magnet's holder at FlySpeed units per second.
    /// </summary>
    private void TargetMove()
    {
        Vector3 mPos = new Vector3(transform.position.x, transform.position.y, 0f);
        Vector3 hPos = new Vector3(hero.transform.position.x, hero.transform.position.y, 0f);
        Vector3 direction = (hPos - mPos).normalized;
        transform.position += direction * FlySpeed * Time.deltaTime;
    }
}
