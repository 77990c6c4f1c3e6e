/*
 * Base class for popup panels. On Start it moves the panel to the front and, if an enter tween is
 * enabled, scales it from zero up to 1 with a sound, then calls StartEndCallback. PlayOutAct
 * shrinks the panel, calls EndCallback, then hides or destroys it. Awake zeroes the scale only if
 * HasEnterAct is already true, while Start plays the tween if it is true by then. For that reason
 * SetHasEnterAct must be called before Awake for both steps to apply.
 */
using UnityEngine;
using DG.Tweening;
using System;

[RequireComponent(typeof(AudioSource))]
public class PopPanelBase : MonoBehaviour {
	private Transform myTransform;
	public Action EndCallback { get; set;}
	public Action StartEndCallback{ get; set;}
	private AudioSource audioSource;
	// 是否有进出动画
	private bool HasEnterAct = false;

	private bool IsPlay = false;
	private Transform ActTrans = null;
	public virtual void Awake()
	{
		if(HasEnterAct)
		{
			if(ActTrans == null)
			{
				ActTrans = this.transform;
			}
			ActTrans.localScale = new Vector3(0f,0f,0f);
		}
	}
	// Use this for initialization
	public virtual void Start () {
		myTransform = transform;
		audioSource = GetComponent<AudioSource>();

		if (myTransform.parent != null) {
			// Makes the panel the last child of its parent, so it draws over its siblings in UI
			// layout.
			myTransform.SetAsLastSibling();
		}

		if(HasEnterAct)
		{
			PlayEnterAct(ActTrans);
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

	public void SetHasEnterAct(bool has,Transform trans = null)
	{
		HasEnterAct=has;
		ActTrans = trans;
	}

	public virtual void PlayEnterAct(Transform trans = null,float t = 0.3f) {
		// IsPlay stays set until EnterOverDeal or an out callback clears it, so repeated calls
		// meanwhile are ignored.
		if(IsPlay)
		{
			return;
		}
		IsPlay = true;
		if(trans == null)
		{
			trans = myTransform;
		}

		// The AudioSource is looked up here because this may run before Start has cached it.
		SoundManager.GetInstance().PlayEffect(GetComponent<AudioSource>(),AudioDefine.panel_PopIn);
		this.gameObject.SetActive(true);
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(trans.DOScale (1f, t).SetEase (Ease.OutBack));
		mySequence.AppendCallback(EnterOverDeal);
		mySequence.AppendInterval(0.02f);
		mySequence.SetAutoKill(true);
		mySequence.Play();
	}

	void EnterOverDeal()
	{
		IsPlay=false;
		if(StartEndCallback!=null)
		{
			StartEndCallback();
		}
	}

	public virtual void PlayOutAct(bool destroy ,Transform trans = null)
	{
		if(trans == null)
		{
			trans = myTransform;
		}

		SoundManager.GetInstance().PlayEffect(audioSource,AudioDefine.panel_PopIn);
		// The shrink tween runs apart from the sequence. EndCallback fires at 0.28 s, just before
		// the 0.3 s shrink ends, and the panel is hidden or destroyed 0.02 s later.
		trans.DOScale (0.1f, 0.3f).SetEase (Ease.InSine);
		Sequence mySequence = DOTween.Sequence();
		mySequence.PrependInterval(0.28f);
		mySequence.AppendCallback(EndDelagate);
		mySequence.AppendInterval(0.02f);
		if(destroy)
		mySequence.AppendCallback(OutActDes);
		else
		mySequence.AppendCallback(OutAct);
		mySequence.SetAutoKill(true);
		mySequence.Play();
	}

	void OutAct()
	{
		IsPlay=false;
		this.gameObject.SetActive(false);
	}
	void OutActDes()
	{
		IsPlay=false;
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
	}
	private void EndDelagate(){
		if (this.EndCallback != null) {
			this.EndCallback ();
		}
	}
}
