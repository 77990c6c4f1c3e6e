/*
 * Keeps a ring of projectile objects orbiting a center point under a parent transform, and spawns
 * shots from the ring on timers. AttchBullet builds the ring once. RoundUpdate is called every
 * frame by its owner; it advances the orbit phase, tries Fire once FireCounter reaches FireCd,
 * tries Create once CreateCounter reaches CreateCd, then repositions the ring. For the three
 * listed effect resource names no ring is built, and shots start from the HeroAttchEff center
 * instead. DestoryClip sets a flag that makes the update, fire and create paths return early.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletClip 
{
	//子弹间隔弧度
	private float Radians = 0;
	//公转半径
	public float Radius = 0.1f;

	//转一圈的总时长
	public float RoundTime = 4;
	//当前轮回时间
	private float RoundCounter = 0;
	//攻击时间倒计时
	public float FireTime = 0;  //职业的攻击频率
	//攻击频率等级
	public float counter = 0;   
	//是否开炮
	public bool readyFire = false;
	//释炮倒计时器
	private float FireCounter = 0;

	//某个子弹发射间隔
	private float FireCd = 0;
	//单发次数
	private int BNum = 3;
	/// <summary>
	/// Slot that fired last; GetFirePos reads its world position, so Fire sets it before asking for
	/// the spawn point.
	/// </summary>
	private int FireIndex = 0;
	//是否需要恢复该子弹
	private float CreateCounter = 0;
	//恢复时间
	private float CreateCd = 0;
	//资源名字
	public string ResName = string.Empty;
	//中心点
	private Vector3 centerPos;
	//依附子弹
	private List<GameObject> Fires = new List<GameObject>();
	//results 资源值
	private Object fab;
	//是否摧毁该子弹
	public bool readyDestory = false;
	//依附的主角
	private Transform who;

	//种类
	public MoveType moveType { get; set; }

	//轨迹方式
	public TrackType trackType { get; set; }

	//注意锁定目标的坐标系问题
	public Attr attr;

	/// <summary>
	/// Around orbits a ring of objects, and Effect fires from the effect center with no ring;
	/// AttchBullet overwrites this from ResName.
	/// </summary>
	public AttchType attch = AttchType.Around;


	public BulletFeature feature { get; set; }


	public void RoundUpdate()
	{
		if(readyDestory)return;
		// RoundCounter wraps at RoundTime, so p runs from 0 to about 1 per turn; with RoundTime 3
		// and RoundCounter 1.5, p is 0.5 and every slot is turned by π.
		if(RoundCounter >= RoundTime)
		{
			RoundCounter = 0;
		}
		else
		{
			RoundCounter += Time.deltaTime;     
		}
		float p = RoundCounter / RoundTime;

		//发射
		if(FireCounter < FireCd)
		{
			FireCounter += Time.deltaTime;;
		}
		else
		{
			// FireCounter is reset only when a shot actually leaves, so Fire is retried every
			// frame while no slot is active or no target is found.
			readyFire = true;
			Fire();
		}
		//复位
		if(CreateCounter < CreateCd)
		{
			CreateCounter += Time.deltaTime;
		}
		else
		{
			// Create is retried every frame after the cooldown, and resets CreateCounter only when
			// it finds an inactive slot.
			Create();
		}


		// Effect clips hold no ring objects, so indexing Fires below must be skipped.
		if(attch == AttchType.Effect)return;
		//位置更新
		for (int i = 0; i < BNum; i++) {
			GameObject fire = Fires[i];
			if (fire != null) {
				//Y->X  Z->Z
				float x = Mathf.Cos (Radians * (i + 1) + p * 2 * Mathf.PI) * Radius;        
				float z = Mathf.Sin(Radians * (i + 1) + p * 2 * Mathf.PI) * Radius;    


				fire.transform.localPosition = new Vector3 (x , 0 , z ) + centerPos;
			}
		}
	}


	/// <summary>
	/// 依附子弹
	/// </summary>
	public void AttchBullet(Object fab , int num ,Transform who)
	{
		RoundCounter = 0;
		BNum = num;
		// Even spacing in degrees; 4 bullets give 90°, which is stored below as π/2 radians.
		float R = 360f / BNum;
		//子弹控制
		this.fab = fab;
		this.who = who;
		Radians =	R * Mathf.Deg2Rad;  

		//需要恢复时间的子弹
		if(this.ResName == "budao" || this.ResName == "buwind" || this.ResName == "bukunai")
		{
			// These resources use Effect mode: no ring objects are made, and shots come from
			// GetFirePos's effect center. ResName must therefore be set before this call.
			attch = AttchType.Effect;
			RoundCounter = 0;
			return;
		}
		attch = AttchType.Around;
		for (int i = 0; i < BNum; i++) {
			// Each slot copies feature, moveType and trackType, so these must be set before
			// AttchBullet; it is parented to who and placed at its p = 0 angle.
			GameObject fire = GameObject.Instantiate (fab) as GameObject;
			fire.GetComponent<Bullet> ().feature = feature;
			fire.GetComponent<Bullet> ().moveType = moveType;
			fire.GetComponent<Bullet> ().Track = trackType;
			fire.transform.parent = who;
			float x = Mathf.Cos (Radians * (i + 1)) * Radius;      
			float z = Mathf.Sin (Radians * (i + 1)) * Radius;  

			fire.transform.localPosition = new Vector3 (x, 0, z) + centerPos; 
			Fires.Add (fire);
			fire.GetComponent<Bullet>().Create();
		}

        RoundCounter = 0;
	}

	//宠物位置
	public void SetCentertPos(Vector3 center)
	{
		centerPos = center;

	}

	public void SetRoundTime(float time)
	{
		RoundTime = time;
	}

	public void SetRadius(float r)
	{
		Radius = r;
	}

	//设置攻击频率
	public void SetFireCd(float cd)
	{
		FireCd = cd;
	}

	//设置恢复频率
	public void SetCreateCd(float cd)
	{
		CreateCd = cd;
	}

	public Vector3 GetFirePos()
	{
		if(attch == AttchType.Effect)
		{
			// Effect mode takes the center from the HeroAttchEff on who, in world space.
			return who.GetComponent<HeroAttchEff>().GetCenterInWorldSpace();
		}
		return Fires[FireIndex].transform.position;
	}

	public void Fire()
	{
		if(readyDestory)return;
		//当前该子弹的冷却时间
		if(FireCounter < FireCd)return;
	
		// Untracked shots need no target; the tracking branch fires only if PoolRoot returns an
		// on-screen object for attr.
		if (trackType == TrackType.NoneTracker) {
			//原地发射
			if (attch == AttchType.Effect) {       
			
				// Effect shots reset FireCounter too, so they fire once per FireCd.
				FireCounter = 0;
				readyFire = false;
				GameObject bullet = GameObject.Instantiate (fab) as GameObject;
				bullet.GetComponent<Bullet> ().feature = feature;
				bullet.GetComponent<Bullet> ().moveType = moveType;
				bullet.GetComponent<Bullet> ().Track = trackType;
				//绑定的position
				bullet.transform.position = GetFirePos();
			
				bullet.GetComponent<Bullet> ().Fire ();
				return;
			}

			for (int i = 0; i < BNum; i++) {
				GameObject fire = Fires [i];
				// The first active slot is spent: it is hidden, recorded as FireIndex, and a new
				// bullet instance starts from its world position. If every slot is hidden, nothing
				// fires.
				if (fire.activeSelf) 
				{
					FireCounter = 0;
					FireIndex = i;
					readyFire = false;
					//发射子弹
					fire.SetActive (false);

					GameObject bullet = GameObject.Instantiate (fab) as GameObject;
					bullet.GetComponent<Bullet> ().feature = feature;
					bullet.GetComponent<Bullet> ().moveType = moveType;
					bullet.GetComponent<Bullet> ().Track = trackType;
					bullet.transform.position = GetFirePos();
					bullet.GetComponent<Bullet> ().Fire ();
					return;
				}
			}

		} else {
			//开炮
			Transform target = PoolRoot.GetInstance ().GetInScreenLiveObj (attr);
			// With no target the method returns without resetting FireCounter, so the shot waits
			// for a later frame.
			if (target != null) {
				//绑定效果的子弹
				if (attch == AttchType.Effect) {
					FireCounter = 0;
					readyFire = false;
					GameObject bullet = GameObject.Instantiate (fab) as GameObject;
					bullet.GetComponent<Bullet> ().feature = feature;
					bullet.GetComponent<Bullet> ().moveType = moveType;
					bullet.GetComponent<Bullet> ().Track = trackType;
					bullet.transform.position = GetFirePos ();
					bullet.GetComponent<Bullet> ().SetTarget (target);
					bullet.GetComponent<Bullet> ().Fire ();
					return;
				}

				for (int i = 0; i < BNum; i++) {
					GameObject fire = Fires [i];
					if (fire.activeSelf)
					{
						FireCounter = 0;
						FireIndex = i;
						readyFire = false;
						//发射子弹
						fire.SetActive (false);

						GameObject bullet = GameObject.Instantiate (fab) as GameObject;
						bullet.GetComponent<Bullet> ().feature = feature;
						bullet.GetComponent<Bullet> ().moveType = moveType;
						bullet.GetComponent<Bullet> ().Track = trackType;
						bullet.transform.position = GetFirePos ();
						bullet.GetComponent<Bullet> ().SetTarget (target);
						bullet.GetComponent<Bullet> ().Fire ();

						return;
					}
				}

			}
		}
	}

	/// <summary>
	/// hero发射完的激活反射子弹
	/// </summary>
	public void Create()
	{
		// At most one inactive slot is handed to its Bullet.Create per call, so with CreateCd 2
		// three spent slots come back about two seconds apart.
		if(readyDestory || attch == AttchType.Effect)return;
		for (int i = 0; i < BNum; i++) {
			GameObject fire = Fires [i];
			if (!fire.activeSelf) {
				fire.GetComponent<Bullet> ().Create ();
				CreateCounter = 0;
				return;
			}
		}
	}

	public void DestoryClip()
	{
		// The flag is set first, so every later RoundUpdate, Fire and Create returns early.
		readyDestory = true;
		for (int i = 0; i < Fires.Count; i++) {
			GameObject fire = Fires[i];
			if(fire != null)
			GameObject.Destroy(fire);
		}
		Fires.Clear ();
	}

}
