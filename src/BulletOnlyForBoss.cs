/*
 * Flies a boss-hitting bullet along a randomized Bezier curve in its parent's local space and
 * removes it on impact. Nothing happens until the object has a parent. The first such FixedUpdate
 * builds the curve, and later ones move along it. Once the bullet comes within 0.3 units of the
 * parent's local origin, the boss takes 1 damage and the bullet is destroyed.
 */
using UnityEngine;

public class BulletOnlyForBoss : MonoBehaviour {

	float counter  = 0f;
	public float flyTime = 0.8f;

	Bezier myBezier;
	bool setParam = false;

	bool isDie =false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//==============================================
	void FixedUpdate(){
		if (isDie)
		{
			return;
		}

		if (transform.parent== null)
		{
			return;
		}

		if (!setParam)
		{
			SetBezierParam();
			setParam = true;
		}
		else{
			if (transform.parent!= null)
			{
				BezeirMove();
			}	
		}
	}

	void LateUpdate(){
		
	}

	//========================
	public void SetBezierParam(){
		
		// Random float offsets: k1 runs from -5 to 6 and yOffset from -3 to 4. They push the
		// second curve point off the local y axis.
		float k1 = Random.Range (-5f, 6);
		float yOffset = Random.Range(-3f,4f);
		myBezier = new Bezier (new Vector3 (transform.localPosition.x, transform.localPosition.y, 0f)
		                       , new Vector3 (0f, transform.localPosition.y, 0f)+
		                       new Vector3(k1,yOffset,0f), Vector3.zero, Vector3.zero);
	}

	void BezeirMove(){
		if (counter < flyTime) {
			counter += Time.deltaTime;
		} else {
			// Once counter reaches flyTime it wraps to 0, which restarts the curve at t = 0.
			counter = 0f;
		}
		transform.localPosition = myBezier.GetPointAtTime (counter / flyTime);
		
		Vector3 pos = new Vector3(transform.localPosition.x,transform.localPosition.y,0);
		Vector3 f_pos = new Vector3(0,0,0);
		
		if (Vector3.Distance(pos,f_pos) < 0.3f){
			BattleData.GetInstance().boss.Hurt(1);
			isDie = true;
			GameObject.Destroy(gameObject);
		} 

	}
}
