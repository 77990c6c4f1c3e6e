using UnityEngine;
using DG.Tweening;

/// <summary>
/// Boss 根节点：创建 boss（狐狸或老鼠）、出场、受伤与死亡。
/// The scene's boss object. CreateBoss puts the boss prefab (Prefab/boss/fox or Prefab/boss/mouse,
/// whose root carries FoxBoss or MouseBoss) under it; those scripts move and sink this object as
/// their root. InitStandPos parks it above the screen on the move layer and, once the warning has
/// played (WarnTime), announces SHOW_BOSS; StartShow then brings it down to StandY and lets it
/// attack. The blood is the boss-mode blood kept in PlayerData, or the boss row's blood on a boss
/// level. Every hit adds to BattleData.damg; at no blood left the boss dies, and its script ends
/// the run (OVER_PAUSE_CAMERA).
/// </summary>
public class Boss : MonoBehaviour
{
    public BossType curBossType;

    /// <summary>
    /// Seconds from the warning to SHOW_BOSS.
    /// </summary>
    public float WarnTime = 3f;
    /// <summary>
    /// Local heights on the move layer: parked above the screen, and where it fights.
    /// </summary>
    public float HideY = 12f;
    public float StandY = 4.5f;

    private GameObject bossObj;
    private FoxBoss fox;
    private MouseBoss mouse;
    private float blood;
    private bool isShow;
    private bool isDie;

    public bool IsDie
    {
        get { return isDie; }
    }

    public void CreateBoss(int type)
    {
        Object prefab = Resources.Load("Prefab/boss/" + ((BossType)type).ToString().ToLower());
        bossObj = Instantiate(prefab) as GameObject;
        bossObj.transform.parent = transform;
        bossObj.transform.localPosition = Vector3.zero;
        bossObj.transform.localScale = Vector3.one;
        fox = bossObj.GetComponent<FoxBoss>();
        mouse = bossObj.GetComponent<MouseBoss>();
        isShow = false;
        isDie = false;
        // Boss mode keeps its blood in PlayerData across fights; a boss level starts full.
        if (PlayerData.GetInstance().m_curBattleModel != BattleModel.BATTLE_BOSS)
        {
            blood = ConfigMgr.GetInstance().m_configParse.libBossInfo.GetInfoByID(type).m_blood;
        }
    }

    public void InitStandPos()
    {
        transform.parent = BattleData.GetInstance().GetMoveLayer();
        transform.localPosition = new Vector3(0f, HideY, 0f);

        Sequence s = DOTween.Sequence();
        s.AppendInterval(WarnTime);
        s.AppendCallback(() =>
        {
            MSGCenter.GetInstance().RunListener("SHOW_BOSS", null);
        });
        s.SetAutoKill(true);
        s.Play();
    }

    /// <summary>
    /// Comes down to StandY over a second, then starts attacking.
    /// </summary>
    public void StartShow()
    {
        if (bossObj == null || isDie)
        {
            return;
        }
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOLocalMoveY(StandY, 1f));
        s.AppendCallback(() =>
        {
            isShow = true;
            SetAttack(!BattleData.GetInstance().GameOver);
        });
        s.SetAutoKill(true);
        s.Play();
    }

    /// <summary>
    /// The run is over: the boss stops attacking.
    /// </summary>
    public void EndShow()
    {
        SetAttack(false);
    }

    public bool IsAnyBossAble()
    {
        return bossObj != null && isShow && !isDie;
    }

    /// <summary>
    /// Shots at the boss fly to this transform.
    /// </summary>
    public Transform GetHurtTransform()
    {
        return bossObj.transform;
    }

    public void Hurt(int damage)
    {
        if (!IsAnyBossAble())
        {
            return;
        }
        BattleData.GetInstance().damg += damage;

        float left;
        if (PlayerData.GetInstance().m_curBattleModel == BattleModel.BATTLE_BOSS)
        {
            PlayerData.GetInstance().m_battleBossCurBlood -= damage;
            left = PlayerData.GetInstance().m_battleBossCurBlood;
        }
        else
        {
            blood -= damage;
            left = blood;
        }
        if (left <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        isDie = true;
        SetAttack(false);
        if (fox != null)
        {
            fox.Die();
        }
        if (mouse != null)
        {
            mouse.Die();
        }
    }

    private void SetAttack(bool attack)
    {
        if (fox != null)
        {
            fox.couldAttack = attack;
        }
        if (mouse != null)
        {
            mouse.couldAttack = attack;
        }
    }
}
