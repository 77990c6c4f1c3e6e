/*
 * Flies one coin from a jittered start point to a fixed local position, then plays the gold sound,
 * adds 10 coins to BattleData and destroys itself. pos must be set before Start runs, because it
 * is read only there.
 */
using UnityEngine;
using DG.Tweening;

public class MoveCoin : MonoBehaviour {
	private Transform myTransform;
	public int postNum {get;set;}
	public Vector3 pos {get;set;}
	public Transform des;
	public float t = 0.5f;
	private int v = 10;
	private AudioSource audioSource;
	void Awake()
	{

	}
	// Use this for initialization
	void Start () {
		myTransform = transform;

		audioSource = GetComponent<AudioSource>();

		myTransform.localScale = new Vector3 (1f, 1f, 1f);
		float xRan = Random.Range (-80, 80);
		float yRan = Random.Range (-80, 80);
		// Each offset is an int from -80 to 79, and the whole vector, z included, is scaled by
		// 0.01. For example, pos (500,300,0) with offsets (20,-40) starts at (5.2,2.6,0).
		myTransform.position = new Vector3 (pos.x + xRan, pos.y + yRan, pos.z) * 0.01f;
		// 随机速度差
		float timeRan = Random.Range (0f, 1f);

		Sequence mySequence = DOTween.Sequence();
		// Duration is t plus a random 0 to 1 s, so coins spawned together land at staggered times.
		mySequence.Append(myTransform.DOLocalMove(new Vector3(-250f,600f,0f) ,t + timeRan,false).SetEase(Ease.InSine));
		mySequence.AppendCallback(delegate() {
			SoundManager.GetInstance().PlayEffect(audioSource,AudioDefine.ui_GetGold);
			BattleData.GetInstance().AddCoin(v);
			Destroy(this.gameObject);
		});
		mySequence.SetAutoKill(true);
		mySequence.Play();
	}
	void OnDestroy()
	{
		
	}
	void OnEnable()
	{
		


	}
	void OnDisable()
	{
		

	}
}
