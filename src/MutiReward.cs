/*
 * Reward popup whose button broadcasts BATTLE_END_REWARD_OVER with EndReward.SourceReward and then
 * removes itself. The icon and text fields are public and not touched here.
 */
using UnityEngine;
using DG.Tweening;

public class MutiReward : MonoBehaviour {
	public SpriteRenderer icon1;
	public SpriteRenderer icon2;
	public SpriteRenderer icon3;
	public UnityEngine.UI.Text num1;
	public UnityEngine.UI.Text num2;
	public UnityEngine.UI.Text num3;
	// Use this for initialization
	void Start () {
		PlayEnterAct();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate()
	{

	}

	void LateUpdate()
	{

	}

	public void OnclickBtn(){
		// The broadcast runs before Destroy, and Unity destroys at frame end, so listeners still
		// find the popup alive.
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER",EndReward.SourceReward);
		PlayOutAct();
	}

	private void PlayOutAct(){
		Destroy(gameObject);
	}

	private void PlayEnterAct(){

	}
}
