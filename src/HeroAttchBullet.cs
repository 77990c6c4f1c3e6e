/*
 * Owns the BulletClip instances created for this object and drives them. FireAroud builds one clip
 * per call from a string dictionary and loads its prefab by bullet type. LateUpdate calls
 * RoundUpdate on each clip every frame, and DestoryClips destroys and forgets them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroAttchBullet : MonoBehaviour {

    //绕中心的半径
    public float Radius = 0.1f;
    //弧度
    private float Radians = 0;


    //子弹数量
    public int BNum = 5;
    //转一圈的总时长
	public float RoundTime = 4;
	//当前轮回时间
	private float RoundCounter = 0;
	//父元素
	private Transform myTransform;
	//挂载的作为中心点的脚本
	private HeroAttchEff heroAttchEff;
	//技能释放的子弹列表
	private List<BulletClip> clips = new List<BulletClip>();


	void Start () {
        myTransform = transform;
        // FireAroud uses both cached references, so it must not run before Start.
        heroAttchEff = GetComponent<HeroAttchEff>();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

	void FixedUpdate()
	{
	}
		
	void LateUpdate()
	{
        for (int i = 0; i < clips.Count; i++)
        {
            clips[i].RoundUpdate();
        }

	}


    /// <summary>
    /// 发射环绕的子弹
    /// </summary>
    /// <param name="dic"></param>
    public void FireAroud(Dictionary<string, string> dic)
    {
        BulletClip clip = new BulletClip();
        // Each listed key must be present and numeric where parsed, or this throws; the enum
        // values arrive as integers.
        string name = dic["bulletType"];
        clip.moveType = (MoveType)int.Parse(dic["MoveType"]);
        clip.feature = (BulletFeature)int.Parse(dic["FeatureType"]);
        clip.trackType = (TrackType)int.Parse(dic["TrackType"]);
        // ResName and the three types must be set before AttchBullet, which reads them to choose
        // the mode and copy them onto each slot.
        clip.ResName = name;
        Object fab = Resources.Load("Prefab/hero/bullet/" + name);

        clip.SetCentertPos(heroAttchEff.GetCenterInLocalSpace());
        clip.SetCreateCd(float.Parse(dic["bulletResetTime"]));
        clip.SetFireCd(float.Parse(dic["bulletAtcTakt"]));
        //绕中心的半径
        clip.SetRadius(1.1f);
        //自转一圈的时间
        clip.SetRoundTime(3f);
        
        // Ring setup comes last, after the center, cooldowns, 1.1 radius and 3-second turn are in
        // place.
        clip.AttchBullet(fab, int.Parse(dic["bulletNum"]), myTransform);
        clips.Add(clip);


    }

	public void DestoryClips()
	{
		foreach (BulletClip clip in clips) { 
			
			clip.DestoryClip ();
		}
		clips.Clear ();
	}

}
