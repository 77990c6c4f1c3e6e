/*
 * Trial-weapon popup that displays the offered weapon and, when tapped, posts CHANGE_WEAPON true,
 * restores the time scale and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TryWeapon : PopPanelBase
{
	public Transform weaponRoot;
	public Button btnTry;
    public Transform trans;
	// Use this for initialization
	public override void Start () 
	{
        base.Start();
		TryWeaponData tryWeaponData = BaseAllSceneSingleton<PlayerData> .GetInstance().m_tryWeaponData;
		if (tryWeaponData != null)
		{
			// The prefab path is built from m_weaponId; the instance goes under weaponRoot at
			// scale 1, 9 units up, on the MYUI layer. Nothing is shown when no trial weapon is
			// set.
			Object ogj = Resources.Load ("Prefab/battle/" + tryWeaponData.m_weaponId);
            GameObject weapon = Instantiate (ogj) as GameObject;
			weapon.transform.SetParent (weaponRoot);
			weapon.transform.localScale = Vector3.one;
			weapon.transform.localPosition = new Vector3 (0,9.0f,0);
			weapon.layer = LayerMask.NameToLayer ("MYUI");
		}
	}
	void OnDestroy()
	{
		Resources.UnloadUnusedAssets ();
	}
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	public void OnTryClick()
	{
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CHANGE_WEAPON", true);
        GameState.GetInstance().RemoveTimeScale();
        PlayOutAct(true, trans);
	}
}
