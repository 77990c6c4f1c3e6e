/*
 * Drives the hero's skill button from messages: CHANGE_SKILL_ICON swaps or hides the icon, three
 * SHOW_ messages toggle name labels, and ENERGY_OPEN moves the button between its rest place and a
 * raised, enlarged place. HeroSkill fires the skill when energy is full and itself posts
 * ENERGY_OPEN false, which brings the button back through EnableCover.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkillButton : MonoBehaviour 
{
	public Transform iconPanel;
	public Image skillIcon;
	public GameObject skillName;
	public GameObject startName;
	public GameObject dieName;
	public Image skillNameIcon;
	public GameObject skillCover;
	public Transform skillIcons;
	public Button btn;
	Vector3 originPos = Vector3.one;
    void Awake()
    {
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Register("CHANGE_SKILL_ICON", ChangeSkillIcon);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Register ("SHOW_SKILLNAME", ShowSkillName);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Register ("SHOW_STARTNAME", ShowStartName);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Register ("SHOW_ENDNAME", ShowEndName);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Register ("ENERGY_OPEN", EnableCover);
    }

	void OnDestroy()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Remove("CHANGE_SKILL_ICON", ChangeSkillIcon);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Remove ("SHOW_SKILLNAME", ShowSkillName);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Remove ("SHOW_STARTNAME", ShowStartName);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Remove ("SHOW_ENDNAME", ShowEndName);
		BaseAllSceneSingleton<MSGCenter>.GetInstance ().Remove ("ENERGY_OPEN", EnableCover);
	}

	public void ChangeSkillIcon(object data)
	{
		// "hide" hides the whole button; any other value names both a child of skillIcons and a
		// prefab under Prefab/battle/skillname whose sprites become the icon and its name.
		string str = (string)data;
		if(str == "hide")
		{
			gameObject.SetActive (false);
			return;
		}
		gameObject.SetActive (true);
		skillIcon.sprite = skillIcons.FindChild (str).GetComponent<SpriteRenderer> ().sprite;
		GameObject obj = Resources.Load ("Prefab/battle/skillname/" + str + "_name") as GameObject;
		skillNameIcon.sprite = obj.GetComponent<SpriteRenderer> ().sprite;
		skillIcon.enabled = true;
	}
	// Use this for initialization
	void Start () 
	{
		skillIcon.enabled = false;
		// Rest position, in world space, that EnableCover returns to.
		originPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
    public void HeroSkill()
    {
        // 正在游戏中
        if (BattleData.GetInstance().hero == null || !BattleData.GetInstance().hero.AnyHeroAble() || BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().IsDie || BattleData.GetInstance().GameOver || BattleData.GetInstance().NoOption)
        {
            return;
        }
		if(BattleData.GetInstance().IsEnergyFull())
		{
            SDKManager.GetSDKManager().TDGAAddEvent("关卡中使用技能", "技能ID", BattleData.GetInstance().skillName, "关卡ID", (910000 + BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName).ToString());
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("HeroSkill");
			// This instance also handles ENERGY_OPEN, so the button drops back and shows its cover
			// right after firing.
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("ENERGY_OPEN", false);
			BaseAllSceneSingleton<MSGCenter>.GetInstance ().RunListener ("SHOW_SKILL_BTN", false);
			BattleData.GetInstance ().energy --;
		}
	}
	public void ShowSkillName(object data)
	{
		bool isShow = (bool)data;
		skillName.SetActive (isShow);	
	}
	public void ShowStartName(object data)
	{
		bool isShow = (bool)data;
		startName.SetActive (isShow);	
	}
	public void ShowEndName(object data)
	{
		bool isShow = (bool)data;
		dieName.SetActive (isShow);	
	}
	/// <summary>
	/// true hides the cover and tweens the button to (0, 1.9, 0) at scale 1.3 over 0.4 s; false
	/// shows the cover and returns it to originPos at scale 1. btn.enabled changes only after the
	/// move ends, so the button cannot be pressed mid-move.
	/// </summary>
	public void EnableCover(object data)
	{
		bool isShow = (bool)data;
		skillCover.SetActive (!isShow);
		Vector3 pos = new Vector3 (0, 1.9f, 0);
		Vector3 scale = new Vector3 (1.3f, 1.3f, 1.3f);
		if(!isShow)
		{
			pos = originPos;
			scale = Vector3.one;
		}
		BattleData.GetInstance ().SkillPos.localPosition = pos;
		Sequence seq = DOTween.Sequence();
		seq.Append (transform.DOMove (pos, 0.4f));
		seq.AppendCallback (() => {
			btn.enabled = isShow;
		});
		seq.SetAutoKill(true);
		seq.Play();
		transform.DOScale (scale, 0.4f);
	}
}
