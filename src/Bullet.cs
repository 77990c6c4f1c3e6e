/*
 * Moves one player bullet once it has been fired, and removes it when it goes off screen or when
 * die or Hide is called. Create plays "create" and then loops "fly" in the CREATE state. Fire
 * switches to FLY, which is the only state FixedUpdate moves and the only state obstacles react
 * to. In FLY, the bullet goes straight up (NoneTracker), curves toward a live target (Curve), or
 * flies straight toward the point captured by SetTarget. Leaving the screen only sets setDestory.
 * The next FixedUpdate then calls die, which deactivates and destroys the GameObject.
 */
using UnityEngine;
public class Bullet : MonoBehaviour {

	private Transform myTransform;
	private SkeletonAnimation anim;
	private Transform target;
	public BulletState state;
	public BulletClip clip;

    private BulletFeature _feature;
	public BulletFeature feature {
		get { return _feature; }
		set { _feature = value; }
	}
	private TrackType _track;
	public TrackType Track {
		get { return _track; }
		set { _track = value; }
	}

	private MoveType _moveType = MoveType.Curve;
	public MoveType moveType{
		get { return _moveType; }
		set { _moveType = value; }
	}
    public TrailRenderer Trail;
	public float FlySpeed = 10f;
	/// <summary>
	/// Deferred kill flag. The move methods set it, and FixedUpdate acts on it at the start of the
	/// next step.
	/// </summary>
	public bool setDestory = false;
    private Vector3 betweenVec = Vector3.zero;
    private Vector3 targetPos = Vector3.zero;

	/// <summary>
	/// Degrees-based factor used in TargetMove to set how far the heading turns each step.
	/// </summary>
	private float RotateSpeed = 200f;
	// Use this for initialization
	void Start () {
		myTransform = transform;
        anim = GetComponent<SkeletonAnimation>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate(){
		// Because Time.deltaTime inside FixedUpdate returns the fixed timestep, movement here
		// advances by that fixed step each call.
		if (setDestory) {
			die();
			return;
		}
		if (state == BulletState.FLY) {
			if(Track == TrackType.NoneTracker)
			{
				LinerMove();
			}
			else if(moveType == MoveType.Curve){
				TargetMove();
			}
			else{
				TargetMoveLine();
			}

		}
	}

	// ==========================================
	public void Create()
	{
		if (anim == null) {
			anim = GetComponent<SkeletonAnimation>();	
		}
		
		if (Trail == null) {
			Trail = GetComponentInChildren<TrailRenderer> ();
		}
		if (Trail != null) {
			// A zero trail time shows no trail while the bullet is only being created; Fire sets
			// it to 0.2 s.
			Trail.time = 0;	
		}
		gameObject.SetActive (true);
		
		state = BulletState.CREATE;
		
		anim.Reset();
        anim.state.SetAnimation(0, "create", false);
        // "fly" is queued with no delay to loop after the one-shot "create" ends.
        anim.state.AddAnimation(0, "fly", true,0);
	}

	public void Fly(){
	}

	public void die(){
		// The state check makes die run once; later calls, including the one from a pending
		// setDestory, do nothing.
		if (state != BulletState.DIE) {
			
			if (Trail != null) {
				Trail.time = 0;	
			}
			gameObject.SetActive (false);

			state = BulletState.DIE;
			target = null;
			recycleBullet ();
		}
	}

	public void recycleBullet(){
		// The bullet is destroyed, not pooled.
		GameObject.Destroy (gameObject);
	}

	public void Hide(){
		if (state != BulletState.DIE) {
			if (Trail != null) {
				Trail.time = 0;	
			}
			gameObject.SetActive (false);

			state = BulletState.DIE;
			target = null;
			recycleBullet ();
		}
	}

	/// <summary>
	/// The direction is computed once here, in the XY plane. TargetMoveLine keeps flying along it
	/// even if the target moves.
	/// </summary>
	public void SetTarget(Transform tar){
		target = tar;
        targetPos = target.position;

        Vector3 x = new Vector3(base.transform.position.x , base.transform.position.y, 0);
        Vector3 y = new Vector3(targetPos.x, targetPos.y, 0);
        betweenVec = y - x;
    }
	
	public void Fire(){
		if (anim == null) {
            anim = GetComponent<SkeletonAnimation>();
		}
        state = BulletState.FLY;
        
        anim.Reset();
        // Fire leaves the bullet in FLY and resets its z to 0 so that it lines up with the 2D
        // colliders of the obstacles.
        anim.state.SetAnimation(0, "fire", true);
        
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
		gameObject.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);
		
		if (Trail == null) {
			Trail = GetComponentInChildren<TrailRenderer> ();
		}
		if (Trail != null) {
			Trail.time = 0.2f;	
		}
	}
	//=======================================================
	private void LinerMove(){
		
		transform.position += new Vector3 (0, FlySpeed * Time.deltaTime, 0);
		// The limit is 2.5 units above the top edge of the design screen, measured from the
		// camera's y.
		if (myTransform.position.y > Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit + 2.5f) {
			if(state != BulletState.DIE)
			{
				setDestory = true;
			}
		}
	}
	
	private void TargetMove(){
		if (state == BulletState.DIE) {
			return;
		}
		if (target == null) {
			setDestory = true;
			return;
		}
        // The vector from bullet to target ignores z.
        Vector3 x = new Vector3(base.transform.position.x, base.transform.position.y, 0);
        Vector3 y = new Vector3(target.position.x, target.position.y, 0);
        Vector3 dVec = y - x;
        
        if(dVec.y < 0)
        {
            // Sets the blend for this step. angle is the angle between the two position vectors
            // measured from the world origin. For example, angle 20° with a timestep of 0.02 gives
            // t = 200 / 20 × 0.02 = 0.2. If the angle is 0, t becomes infinite and Lerp clamps it
            // to 1.
            float angle = Vector3.Angle(y,x);
            float t = RotateSpeed / angle * Time.deltaTime;
            dVec.Normalize();
            // When the target is below, the bullet travels along -up. Its up axis therefore points
            // away from the direction of travel, while that direction still bends toward dVec.
            myTransform.up = -Vector3.Lerp(-myTransform.up,dVec,t);
            myTransform.position += -transform.up * FlySpeed * Time.deltaTime;
        }
        else
        {
            float angle = Vector3.Angle(x, y);
            float t = RotateSpeed / angle * Time.deltaTime;
            dVec.Normalize();
            myTransform.up = Vector3.Lerp(myTransform.up, dVec, t);
            myTransform.position += transform.up * FlySpeed * Time.deltaTime;
        }

		if (myTransform.position.y > Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit + 2.5f) {
			if(state != BulletState.DIE)
			{
				setDestory = true;
			}
		} else if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 0.5f) {
			if(state != BulletState.DIE)
			{
				setDestory = true;
			}
		}
	}


	private void TargetMoveLine(){
		if (state == BulletState.DIE)
		{
			return;
		}

		if (target == null)
		{
			setDestory = true;
			return;
		}

		//下面这个是朝目标直线运动

		if(betweenVec.y < 0)
		{
			// Normalizing again each step leaves the vector unchanged after the first time.
			betweenVec.Normalize();
			myTransform.up = -betweenVec;
			myTransform.position += -transform.up * FlySpeed * Time.deltaTime;
		}
		else
		{
			betweenVec.Normalize();
			myTransform.up = betweenVec;
			myTransform.position += transform.up * FlySpeed * Time.deltaTime;
		}
		
		if (myTransform.position.y > Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit + 2.5f) {
			if(state != BulletState.DIE)
			{
				setDestory = true;
			}
		} 
		else if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 0.5f) {
			if(state != BulletState.DIE)
			{
				setDestory = true;
			}
		}
		else if (myTransform.position.x < Camera.main.transform.position.x - ScreenAdjust.DesignWidth * 0.5f * ScreenAdjust.Pix2Unit - 2.5f) {
			if(state != BulletState.DIE)
			{
				setDestory = true;
			}
		} else if (myTransform.position.x > Camera.main.transform.position.x + ScreenAdjust.DesignWidth * 0.5f * ScreenAdjust.Pix2Unit + 2.5f) {
			if(state != BulletState.DIE)
			{
				setDestory = true;
			}
		}
	}


}
