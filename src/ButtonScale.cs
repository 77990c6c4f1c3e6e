/*
 * On Start, scales the object to 0.92 of its size, then loops forever between uniform scales 1.08
 * and 0.92, 0.6 seconds each, linearly.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonScale : MonoBehaviour {
	Transform myTransform;


	void Awake ()
	{

	}
	
	void Start () {
		myTransform = transform;
		
		myTransform.localScale *= 0.92f;
		
		Sequence seq = DOTween.Sequence();
		seq.Append(myTransform.DOScale(1.08f,0.6f).SetEase(Ease.Linear));
		seq.Append(myTransform.DOScale(0.92f,0.6f).SetEase(Ease.Linear));
		seq.SetLoops(-1);
		seq.SetAutoKill(true);
		seq.Play();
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
