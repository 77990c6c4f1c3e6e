/*
 * A falling boss bullet. Start caches the transform and main camera and calls Create, which plays
 * born then fly and starts the fall after 1 s. Update moves the bullet down at speed units per
 * second and hides it when the boss dies or when it drops 2.5 units below the bottom of the view.
 * Touching a Hurt-tagged collider deals damg to the HeroLife on that collider's parent, then plays
 * boom and destroys the bullet after 0.6 s. isDie makes Die and Hide act only once and blocks
 * further hits.
 */
using UnityEngine;
using dragonBones;
using DG.Tweening;

public class MouseBullet : MonoBehaviour {

    private Transform myTransform;
    public SkeletonAnimation anim;

	public int damg = 1;
	public float speed = 1;
	bool fly;
    private bool isDie;
	private Transform mainCamera;
	
	void Awake () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		myTransform = this.transform;
		mainCamera = Camera.main.transform;
		Create ();
	}
	
	
	void OnDestroy () 
	{
	}
	
	
	void OnEnable () 
	{
		
		
	}
	
	void OnDisable () 
	{
		
		
	}
	
	void OnTriggerEnter2D (Collider2D e)
	{
        if(isDie)
        {
            return;
        }
        if (e.gameObject.tag.CompareTo(MyTags.Tag_Hurt) == 0)
        {
			// After the battle is over, or once the boss is dead, hits no longer deal damage.
			if (BattleData.GetInstance().GameOver || BattleData.GetInstance().boss.IsDie) 
			{
				return;
			}

            HeroLife targetLife = e.transform.parent.GetComponent<HeroLife>();

            // Die runs before Hurt, so isDie is already set if another trigger fires during the
            // damage call.
            Die();

            targetLife.Hurt(damg, Attr.NONE);
        }
        
       

    }

    void Update()
    {
        if (fly &&!isDie)
        {
			if (BattleData.GetInstance ().boss.IsDie) {
				Hide();
			}

            // Same lower limit the camera uses for its band check: half the design height plus 2.5
            // units below the camera.
            if(myTransform.position.y<mainCamera.position.y- ScreenAdjust.DesignHeight*0.5f* ScreenAdjust.Pix2Unit -2.5f)
            {
                Hide();
            }

            transform.position -= new Vector3(0, speed * Time.deltaTime, 0);
        }
       
    }

    public void Create()
    {

        anim.Reset();
        anim.state.SetAnimation(0, "born", false);
        anim.state.AddAnimation(0, "fly", true, 0);


        Sequence s = DOTween.Sequence();
        s.AppendInterval(1);
        s.AppendCallback(() =>
            {
                fly = true;
            });
        s.SetAutoKill(true);
        s.Play();
    }





    public void Die()
    {
        if (isDie==true)
        {
            return;
        }

        isDie =true;

        anim.Reset();
        anim.state.SetAnimation(0, "boom",false);

        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.6f);
        s.AppendCallback(() =>
            {
                Destroy(this.gameObject);
            });
        s.SetAutoKill(true);
        s.Play();
    }

	public void Hide()
	{
        if(isDie)
        {
            return;
        }
        isDie =true;
	
		// Deactivated at once because Destroy only takes effect at the end of the frame.
		this.gameObject.SetActive (false);
		Destroy(this.gameObject);

	}


   

}
