/*
 * Tutorial trigger: when the player enters and GuideManager's current step equals this trigger's
 * id, it shows the guide; if the step does not match yet, it disables its collider and waits in
 * Update until the step catches up. A type-2 guide fires GUIDE_STEP at once. Other types freeze
 * time, set up the mask, hand, description and back and next steps, and register a background
 * click handler chosen by type. The jump and normal handlers resume time; every handler sets
 * NoOption from allowJump. The logic reads the lowercase properties that revive fills from spawn
 * data.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class GuideTrigger : MonoBehaviour
{
	private Transform myTransform;

	public int Id;

	public int BackId;

	public GuideType CurGuideType;

	public int NextStep;

	public int ShowMask;

	public int ShowHand;

	private bool triged;

	public int AllowJump;

	public string Desc = string.Empty;

	public string desc
	{
		get;
		set;
	}

	public int id
	{
		get;
		set;
	}

	public int backId
	{
		get;
		set;
	}

	public bool IsDie
	{
		get;
		set;
	}

	public int guideType
	{
		get;
		set;
	}

	public int nextStep
	{
		get;
		set;
	}

	public int showMask
	{
		get;
		set;
	}

	public int showHand
	{
		get;
		set;
	}

	public int allowJump
	{
		get;
		set;
	}

	private void Awake()
	{
	}

	private void Start()
	{
		this.myTransform = base.transform;
	}

	private void OnDestroy()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
		if (this.IsDie)
		{
			return;
		}
		// Deferred path: triged was set when the player arrived early, and the guide shows as soon
		// as the step matches.
		if (this.triged && GuideManager.GetInstance().GetCurStep() == this.id)
		{
			this.triged = false;
			this.ShowGuide();
		}
		// Falling 2.5 units below the screen's lower edge destroys the trigger, deferred or not.
		if (this.myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f)
		{
			this.Die();
		}
	}

	public void revive(prefabInfo info)
	{
		this.desc = info.GuideDesc;
		this.id = info.GuideId;
		this.backId = info.GuideBackId;
		this.allowJump = info.GuideAllowJump;
		this.guideType = info.GuideT;
		this.nextStep = info.GuideNext;
		this.showMask = info.ShowMask;
		this.showHand = info.ShowHand;
		this.IsDie = false;
	}

	public void Die()
	{
		if (this.IsDie)
		{
			return;
		}
		this.IsDie = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D e)
	{
		// No guide is shown once GuideManager.GuideOver is set.
		if (this.IsDie || GuideManager.GuideOver)
		{
			return;
		}
		GameObject gameObject = e.gameObject;
		if (gameObject.tag.CompareTo(MyTags.Tag_Player) == 0 && this.JudgeGuide())
		{
			// The collider is switched off so this contact shows the guide only once.
			base.GetComponent<BoxCollider2D>().enabled = false;
			this.ShowGuide();
		}
	}

	private bool JudgeGuide()
	{
		if (GuideManager.GetInstance().GetCurStep() == this.id)
		{
			// Step 89 also requires m_curClickPointName to be 7; otherwise it returns false
			// without deferring and leaves the collider on for a later contact.
			if (this.id == 89 && BaseAllSceneSingleton<PlayerData>.GetInstance().m_curClickPointName != 7)
			{
				return false;
			}
			return true;
		}
		// On a step mismatch the collider is disabled, and triged makes Update show the guide
		// later.
		base.GetComponent<BoxCollider2D>().enabled = false;
		this.triged = true;
		return false;
	}

	private void ShowGuide()
	{
		// Type 2 keeps time running and goes straight to the skill handler.
		if (this.guideType == 2)
		{
			BattleData.GetInstance().NoOption = true;
			GuideManager.GetInstance().SetBackToStep(this.backId);
			GuideManager.GetInstance().SetNextStep(this.nextStep);
			this.GuideEventSkill();
		}
		else
		{
			// Any existing time scale is removed before time is paused with a scale of 0.
			GameState.GetInstance().RemoveTimeScale();
			GameState.GetInstance().ApplyTimeScale(0f);
			BattleData.GetInstance().NoOption = true;
			if (this.showMask == 1)
			{
				GuideManager.GetInstance().EnableMask(true);
			}
			else
			{
				GuideManager.GetInstance().EnableMask(false);
			}
			if (this.showHand == 1)
			{
				GuideManager.GetInstance().ShowHand(new Vector3(0f, 0f, 0f), true);
			}
			else
			{
				GuideManager.GetInstance().ShowHand(new Vector3(0f, 0f, 0f), false);
			}
			GuideManager.GetInstance().SetBackToStep(this.backId);
			GuideManager.GetInstance().SetNextStep(this.nextStep);
			GuideManager.GetInstance().SetBgAlpha(0);
			GuideManager.GetInstance().SetDesc(this.desc);
			GuideManager.GetInstance().SetMaskPos(new Vector3(0f, 4.5f, 0f));
			this.JumpEvent();
		}
	}

	private void JumpEvent()
	{
		// Types 1, 3 and 4 all use the jump handler; types 3 and 4 pass false instead of true.
		if (this.guideType == 1)
		{
			GuideManager.GetInstance().AddBgClickEvent(new UnityAction(this.GuideEventJump), true);
		}
		else if (this.guideType == 3 || this.guideType == 4)
		{
			GuideManager.GetInstance().AddBgClickEvent(new UnityAction(this.GuideEventJump), false);
		}
		else if (this.guideType == 0)
		{
			GuideManager.GetInstance().AddBgClickEvent(new UnityAction(this.GuideEventNormal), true);
		}
		else if (this.guideType == 2)
		{
			GuideManager.GetInstance().AddBgClickEvent(new UnityAction(this.GuideEventSkill), true);
		}
	}

	private void GuideEventJump()
	{
		GameState.GetInstance().RemoveTimeScale();
		// Type 3 calls Jump2Guide and type 4 calls Jump3Guide; every other type does a plain Jump.
		if (this.guideType == 3)
		{
			BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().Jump2Guide();
		}
		else if (this.guideType == 4)
		{
			BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().Jump3Guide();
		}
		else
		{
			BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().Jump();
		}
		// allowJump 1 gives input back to the player; any other value keeps NoOption on.
		if (this.allowJump == 1)
		{
			BattleData.GetInstance().NoOption = false;
		}
		else
		{
			BattleData.GetInstance().NoOption = true;
		}
	}

	private void Jump2Cb()
	{
		GameState.GetInstance().ApplyTimeScale(0f);
		GuideManager.GetInstance().RemoveClickEvent();
		GuideManager.GetInstance().DisableMask(false);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_STEP", null);
	}

	private void GuideEventNormal()
	{
		GameState.GetInstance().RemoveTimeScale();
		if (this.allowJump == 1)
		{
			BattleData.GetInstance().NoOption = false;
		}
		else
		{
			BattleData.GetInstance().NoOption = true;
		}
	}

	private void GuideEventSkill()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("GUIDE_STEP", null);
		if (this.allowJump == 1)
		{
			BattleData.GetInstance().NoOption = false;
		}
		else
		{
			BattleData.GetInstance().NoOption = true;
		}
	}
}
