/*
 * Pooled obstacle that stays inert until it is triggered, then slides one chosen child variant
 * sideways and awards rewards when destroyed. revive copies level data from prefabInfo and leaves
 * IsDie true, and DelayReviveSet, one physics step later, arms the trigger collider and shows the
 * child indexed by curType. BeTrig clears IsDie and runs MoveUp, which tweens that child by
 * targetPos.x over time seconds. Die pays out through AddConfig and spawns an effect, Hide does
 * not, and both recycle into PopPool. Because of ExecuteInEditMode, OnRenderObject repositions the
 * trigger child in the editor only.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

[ExecuteInEditMode]
public class PopObstacle : MonoBehaviour
{
	private Transform myTransform;
	private Collider2D trigger;
	public Vector3 targetPos;
    //触发点位置
	[HideInInspector]
	public Vector3 triggerPos;
	public PopType popType;
	private PopType curType;
	public GameObject[] Childriens;
	public float time;
	[HideInInspector]
    public ItemAttribute attr;
	
	public PopType CurType {
		get {
			return curType;
		}
		set {
			curType = value;
		}
	}

	private GameObject SelectChild;

	public bool IsDie {
		get;
		set;
	}

	public SkeletonAnimation anim;

	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		// Requires a child named "trigger" that carries a Collider2D; anim must be assigned in the
		// inspector, since Start does not look it up.
		trigger = myTransform.FindChild ("trigger").gameObject.GetComponent<Collider2D> ();
		attr = GetComponent<ItemAttribute> ();

		anim.Reset();
		anim.state.SetAnimation (0, "effect1", true);
	}

	// Update is called once per frame
	void Update ()
	{
		
		// Under ExecuteInEditMode, Update also runs in the editor, so the off-screen check is kept
		// to play mode.
		if (!Application.isPlaying) {
			
			return;
		} else {
			if (!IsDie) {
				// The threshold is half the design height in world units below the camera centre,
				// plus a 2.5 margin. For example, with DesignHeight 1280 and Pix2Unit 0.01 it is
				// camera y minus 8.9. Until BeTrig runs, IsDie is true, so an untriggered obstacle
				// is never hidden here.
				if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f) {
					Hide ();
				}
			}
		}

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

        // Takes three flying coins from the pool and places them at z -1, in front of the
        // obstacle.
        for (int i = 0; i < 3; i++)
        {
            GameObject mon = PoolRoot.GetInstance().FlyCoinPool.GetObj();
            mon.GetComponent<FlyCoin>().Revive();
            mon.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
        }
    }

    /// <summary>
    /// 与□型障碍物碰撞爆破（与小鱼）
    /// </summary>
    /// <param name="ele"></param>
    public void Die(Attr ele = Attr.NONE)
    {
        // This guard also ignores hits on an obstacle that has been revived but not yet triggered,
        // because revive leaves IsDie true.
        if (IsDie)
        {
            return;
        }
        // Effects and rewards are issued before the flags are set and the object is recycled,
        // while transform and ItemAttribute still hold this obstacle's values.
        DieBoom(ele);
        AddConfig();
        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        for (int i = 0; i < Childriens.Length; i++)
        {
            Childriens[(int)curType].transform.localPosition = new Vector3(3f, 0f, 0f);
        }
		
        PoolRoot.GetInstance().PopPool.Recycle(this.gameObject);
    }


    private void DieBoom(Attr ele)
    {
        // Attr values other than NONE, FIRE and WATER spawn no effect.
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


    /// <summary>
    /// 隐藏
    /// </summary>
	public void Hide ()
	{
		if (IsDie) {
			return;
		}
		IsDie = true;
		GetComponent<ItemLife> ().IsDie = IsDie;
		GetComponent<ItemLife> ().Targeted = false;
		for (int i=0; i<Childriens.Length; i++) {
            Childriens[(int)curType].transform.localPosition = new Vector3(3f, 0f, 0f);
		}
		
        PoolRoot.GetInstance().PopPool.Recycle(this.gameObject);
	}
	public void BeTrig ()
	{
		anim.Reset();
		anim.state.SetAnimation (0, "effect2", false);
		// The trigger is disabled so the pop fires once per life; DelayReviveSet re-enables it on
		// the next revive.
		trigger.enabled = false;
		IsDie = false;
		GetComponent<ItemLife> ().IsDie = IsDie;
		MoveUp ();
	}

	public void revive (prefabInfo info)
	{
        // CoinColor is used as the index of the visible child, so it must be below
        // Childriens.Length.
        curType = (PopType)info.CoinColor;
        triggerPos = info.TriggerPos;
		time = info.PopTime;
        attr = GetComponent<ItemAttribute>();
        attr.coin = info.nCoin;
        attr.score = info.nScore;
        attr.energy = info.nEnergy;
        attr.Damage = info.Damage;
        attr.nElement = info.nElement;
		targetPos = info.PopTarget;
		// Starts dead so that nothing can hurt or score it until BeTrig.
		IsDie = true;
		GetComponent<ItemLife> ().IsDie = IsDie;
		GetComponent<ItemLife> ().Targeted = false;
		// The object is activated before StartCoroutine, which cannot run on an inactive
		// GameObject.
		this.gameObject.SetActive (true);
		
		StartCoroutine (DelayReviveSet ());
        
	}

	public IEnumerator DelayReviveSet ()
	{
		// Waits one physics step before re-enabling the trigger and swapping children.
		yield return new WaitForFixedUpdate ();
		trigger.enabled = true;
		trigger.gameObject.transform.localPosition = new Vector3 (triggerPos.x, triggerPos.y, 0f);

		for (int i=0; i<Childriens.Length; i++) {
			Childriens [i].SetActive (false);
            // Each child is parked at local x 3, which is the starting point that MoveUp tweens
            // from.
            Childriens[i].transform.localPosition = new Vector3(3f, 0f, 0f);
		}
		
		SelectChild = Childriens [(int)curType];
		SelectChild.SetActive (true);
	}

	void OnRenderObject ()
	{
		if (!Application.isPlaying) {
			Transform trans = myTransform.FindChild ("trigger");
			// Keeps the trigger at x 3.75 in the grandparent's space. With parent x 1.25 and scale
			// 2, local x is (3.75 - 1.25) / 2 = 1.25, and 1.25 + 2 * 1.25 = 3.75.
			trans.localPosition = new Vector3 ((3.75f - trans.parent.localPosition.x)/trans.parent.localScale.x, trans.localPosition.y,0f);
		}
	}

	void MoveUp ()
	{
		SoundManager.GetInstance ().PlayEffect (GetComponent<AudioSource> (), AudioDefine.bamboo_Out, 1, false);

		IsDie = false;
		GetComponent<ItemLife> ().IsDie = IsDie;
		// SelectChild is set by DelayReviveSet, so BeTrig must come after that coroutine has run.
		// With x 3 and targetPos.x -3, the child moves to 0 over time seconds.
		SelectChild.transform.DOLocalMoveX (SelectChild.transform.localPosition.x + targetPos.x, time);
        
		SelectChild.GetComponent<SkeletonAnimation>().Reset();
        SelectChild.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "attack", false);
        // Queues idle to loop once the single attack play finishes.
        SelectChild.GetComponent<SkeletonAnimation>().state.AddAnimation(0, "idle", true, 0f);
	}


    
}
