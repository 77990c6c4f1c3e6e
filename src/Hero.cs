using UnityEngine;

public class Hero : MonoBehaviour {
	 
	public Transform MainHero
	{
		get;
		set;
	}

	public Transform SecondHero
	{
		get;
		set;
	}


	public SingleHeroInfo MainHeroInfo
	{
		get;
		set;
	}


	public SingleHeroInfo SecondHeroInfo
	{
		get;
		set;
	}

	/// <summary>
	/// The main hero sound. 主将语音
	/// </summary>
	public SingleHeroSound MainHeroSound
	{
		get;
		set;
	}

	/// <summary>
	/// The second hero sound. 副手语音
	/// </summary>
	public SingleHeroSound SecondHeroSound
	{
		get;
		set;
	}

	public AudioSource audioSource;
		
	public Attr ScreenAtkAttr;

	//hero移动的速度
	private float _runSpeed = 450;
	public float RunSpeed
	{
		get
		{ 
			return _runSpeed;
		}
		set
		{
			_runSpeed = value;
		}
	}


	//减速与加速的buff
	public MeshRenderer speedUp;
	public MeshRenderer slowDown;


	//角色的一些buff状态
	private bool IsFogDef = false;//迷雾防御
	private bool IsStealDef = false;//显身防御


	//是否是能周期性的给能量
	private bool IsEnergyByTime = false;
	private float UnitTime = 0;//给予一次能量的时间
	private float UnitTimeCounter = 0;//单位时间倒计时
	private float value = 0;//每次给能量的数值


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void FixedUpdate()
	{
		// Energy is added on the tick after the counter reaches UnitTime, so each grant is about
		// UnitTime plus one fixed step apart.
		if(IsEnergyByTime && UnitTimeCounter >= UnitTime)
		{
			UnitTimeCounter = 0;
			BattleData.GetInstance().AddEnergy(value);
		}
		else if(IsEnergyByTime)
		{
			UnitTimeCounter += Time.fixedDeltaTime;
		}
	}

	void LateUpdate()
	{
		
	}

	/// <summary>
	/// Creates the main hero.创建一个主角
	/// </summary>
	/// <param name="info">Info.</param>
	public void CreateMainHero(SingleHeroInfo info)
	{
		// Destroy is deferred to the end of the frame, so the old model exists alongside the new
		// one until then.
		if(MainHero != null){
			GameObject temp = MainHero.gameObject;
			GameObject.Destroy(temp);
		}

		MainHeroInfo = info;
		string HeroName = info.m_alias;
		BattleData.GetInstance().heroName = HeroName;

		//获取声音配置
		MainHeroSound = ConfigMgr.GetInstance().m_configParse.libHeroSound.GetInfoByID(MainHeroInfo.m_id);

		// The prefab path comes from m_alias, so it must match a file under Resources/Prefab/hero.
		Object fab = Resources.Load("Prefab/hero/" + HeroName);
		MainHero = (GameObject.Instantiate(fab) as GameObject).transform;
        MainHero.GetComponent<HeroMove>().SetRunSpeed(RunSpeed);
		MainHero.parent = this.transform;
		MainHero.localPosition = new Vector3(0,0,0);
		MainHero.localScale = Vector3.one;


		// totalLife is set before AddHp so the added hp counts against the new maximum.
		MainHero.GetComponent<HeroLife> ().totalLife = MainHeroInfo.m_hp;
		MainHero.GetComponent<HeroLife> ().AddHp (MainHeroInfo.m_hp);
	}


	//改变主角的形象
	public void ChangeHeroGraphic(SingleHeroInfo info)
	{
		// Expects MainHero to be set already; unlike CreateMainHero there is no null check, and hp
		// and scale are left unset.
		GameObject temp = MainHero.gameObject;
		GameObject.Destroy(temp);

		MainHeroInfo = info;
		string HeroName = info.m_alias;
		BattleData.GetInstance().heroName = HeroName;


		//获取声音配置
		MainHeroSound = ConfigMgr.GetInstance().m_configParse.libHeroSound.GetInfoByID(MainHeroInfo.m_id);

		Object fab = Resources.Load("Prefab/hero/" + HeroName);
		MainHero = (GameObject.Instantiate(fab) as GameObject).transform;
        MainHero.GetComponent<HeroMove>().SetRunSpeed(RunSpeed);
		MainHero.parent = this.transform;
		MainHero.localPosition = new Vector3(0,0,0);

	}

	/// <summary>
	/// Changes the main hero. 切换主角
	/// </summary>
	public void ChangeMainHero()
	{
		// Only stops timed energy; SetEnergyByTime must be called again to restart it.
		IsEnergyByTime = false;

	}

	/// <summary>
	/// Anies the hero able.是否有可以使用的英雄
	/// true的话有
	/// </summary>
	public bool AnyHeroAble()
	{
		if(MainHero == null && SecondHero == null)return false;
		return true;
	}

	/// <summary>
	/// Gets the hero.获得主角对象
	/// </summary>
	/// <returns>The hero.</returns>
	public Transform GetHero()
	{
		// Prefers the main hero and falls back to the second; the Unity bool check also treats
		// destroyed objects as missing.
		if(MainHero)
		{
			return MainHero;
		}
		if(SecondHero)
		{
			return SecondHero;
		}


		return null;
	}

	/// <summary>
	/// Isfogs the defend.迷雾防御
	/// </summary>
	/// <returns><c>true</c>, if defend was isfoged, <c>false</c> otherwise.</returns>
	public bool IsFogDefend()
	{
		// A defence counts if this hero's own flag or the shared battle flag is on.
		return IsFogDef || BattleData.GetInstance().IsFogDefend;

	}

	/// <summary>
	/// Issteals the defend. 显身防御
	/// </summary>
	/// <returns><c>true</c>, if defend was issteald, <c>false</c> otherwise.</returns>
	public bool IsStealDefend()
	{
		return IsStealDef || BattleData.GetInstance().IsStealDefend;

	}
		

	/// <summary>
	/// Sets the fog defend. 设置迷雾防御
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetFogDefend(bool b)
	{
		this.IsFogDef = b;
	}

	/// <summary>
	/// Sets the steal defend. 设置显身防御
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetStealDefend(bool b)
	{
		this.IsStealDef = b;
	}


	/// <summary>
	/// Sets the energy by time.
	/// </summary>
	/// <param name="str">String.</param>
	public void SetEnergyByTime(string str)
	{
		IsEnergyByTime = true;

		string[] array = str.Split(",".ToCharArray());
		UnitTime = float.Parse( array[0].Split(":".ToCharArray())[1].Trim());
		value = float.Parse(array[1].Split(":".ToCharArray())[1].Trim());
	}
}
