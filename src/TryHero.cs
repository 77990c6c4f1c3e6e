/*
 * Trial-hero popup: Start shows bghou only when tryHeroId is 100004 and bgice otherwise, and
 * OnTryClick posts CHANGE_HERO true, restores the time scale and plays the closing animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TryHero : PopPanelBase 
{
	public Image bghou;
	public Image bgice;
	public Button btnTry;
	public Transform trans;
	// Use this for initialization
	public override void Start () 
	{
        base.Start();
		if (BattleData.GetInstance ().tryHeroId == 100004) 
		{
			bghou.gameObject.SetActive (true);
			bgice.gameObject.SetActive (false);
		} else 
		{
			bghou.gameObject.SetActive (false);
			bgice.gameObject.SetActive (true);
		}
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
	public void OnTryClick()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().RunListener ("CHANGE_HERO", true);
		GameState.GetInstance().RemoveTimeScale();
        PlayOutAct(true, trans);
	}
}
