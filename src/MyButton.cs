/*
 * Button subclass that gates clicks and submits with a cooldown and plays a click sound. While
 * time runs normally, it also plays a bounce-scale tween and fires the real Button event only
 * after a set delay. The cooldown counter grows in Update on unscaled time and is frozen while a
 * delayed event is pending. Cooldown and delay are read from the required ButtonParam in Start and
 * can be changed later. EnableTouch sets both the click gate and interactable, and swaps in a gray
 * material.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

[AddComponentMenu("UI/MyButton", 1)]
[RequireComponent(typeof(ButtonParam))]
[RequireComponent(typeof(AudioSource))]
public class MyButton : Button {

	private Transform myTransform;
	private AudioSource audioSource;

	private float counter = 0;
	private float clickCd = 0.3f;
	private bool isDealing = false;
	private Image img;
	private float originScale = 1f;
	private PointerEventData pData = null;
	private float delay = 0.3f;
	private BaseEventData bData = null;

	private bool able = true;
	void Awake()
	{
		
	}
	// Use this for initialization
	void Start () {

		myTransform = transform;

		originScale = myTransform.localScale.x;

		audioSource = GetComponent<AudioSource>();
		img = GetComponent<Image>();
		audioSource.playOnAwake = false;
		if (GetComponent<ButtonParam>() != null) {
			clickCd = GetComponent<ButtonParam>().ClickCd;
			delay = GetComponent<ButtonParam>().EventDelay;
		}
		// Starting the counter at clickCd lets the very first press through at once.
		counter = clickCd;
	}
	void OnDestroy()
	{
		
	}
	void OnEnable()
	{
		base.OnEnable();
		


	}
	void OnDisable()
	{
		base.OnDisable();
		

	}
	// Update is called once per frame
	void Update () {
		// Unscaled time keeps the cooldown running while timeScale is 0. With clickCd 0.3 and
		// delay 0.3, the next press is accepted about 0.6 s after the previous one.
		if (counter < clickCd && !isDealing) {
			counter += Time.unscaledDeltaTime;
		}
	}

	void LateUpdate()
	{
		if (img != null) {
		}
	}
	public override void OnPointerClick (PointerEventData eventData)
	{

		// Presses made while more than one touch is down are ignored.
		if (BaseAllSceneSingleton<InputMgr>.GetInstance().TouchCount > 1) {
			return;
		}
		if (!able) {
			return;
		}
		if (counter >= clickCd) {
			// DOTween sequences run on scaled time by default. For that reason, when time is
			// slowed or paused the event fires at once with only the sound, skipping the tween and
			// the delayed sequence.
			if (Time.timeScale < 1) {
				counter = 0;
				isDealing = true;
				isDealing = false;
				MySoundEmiter ();
				base.OnPointerClick (eventData);
			} else {
				counter = 0;
				isDealing = true;
				// Kept so the delayed callback can pass the original event data to Button.
				pData = eventData;
				MyScaler ();
				MySoundEmiter ();
				Sequence mySequence = DOTween.Sequence();
				mySequence.PrependInterval(delay);
				mySequence.AppendCallback(delayDealPointerClick);
				mySequence.SetAutoKill(true);
				mySequence.Play();
			}

		} else {

		}
	}

	/// <summary>
	/// Same gating as OnPointerClick, but with no touch-count check.
	/// </summary>
	public override void OnSubmit (BaseEventData eventData)
	{
		if (!able) {
			return;
		}
		if (counter >= clickCd) {
			if (Time.timeScale < 1) {
				counter = 0;
				isDealing = true;
				isDealing = false;
				MySoundEmiter ();
				base.OnSubmit (eventData);
			} else {
				counter = 0;
				isDealing = true;
				bData = eventData;
				MyScaler ();
				MySoundEmiter ();

				Sequence mySequence = DOTween.Sequence();
				mySequence.PrependInterval(delay);
				mySequence.AppendCallback(delayDealSubmit);
				mySequence.SetAutoKill(true);
				mySequence.Play();
			}

		} else {

		}
	}

	private void delayDealSubmit(){
		isDealing = false;
		base.OnSubmit (bData);

	}

	private void delayDealPointerClick(){
		isDealing = false;
		base.OnPointerClick (pData);

	}

	/// <summary>
	/// Snaps scale to 1, then tweens through 1.12, 0.88, 1.08 and 1 times originScale over 0.38 s.
	/// With originScale 2, that is 2.24, 1.76, 2.16, then 2.
	/// </summary>
	private void MyScaler(){

	
		this.myTransform.localScale = new Vector3 (1f, 1f, 1f);

		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(myTransform.DOScale(1.12f * originScale,0.14f).SetEase(Ease.InBack));
		mySequence.Append(myTransform.DOScale(0.88f * originScale,0.12f).SetEase(Ease.InBack));
		mySequence.Append(myTransform.DOScale(1.08f * originScale,0.06f).SetEase(Ease.InBack));
		mySequence.Append(myTransform.DOScale(1 * originScale, 0.06f).SetEase(Ease.InBack));
		mySequence.SetAutoKill(true);
		mySequence.Play();
	}

	private void MySoundEmiter(){
		SoundManager.GetInstance().PlayEffect(audioSource,AudioDefine.btn_Normal);
	}

	/// <summary>
	/// When b is false, canClick decides both flags, so a button can be grayed yet still clickable.
	/// A new gray material is created on each disable call.
	/// </summary>
	public void EnableTouch(bool b,bool canClick = false){
		if(b){
			this.able = b;
			this.interactable = b;
		}else{
			this.able = canClick;
			this.interactable = canClick;
		}
		img = GetComponent<Image>();
		if(!b){
			if(img != null){
				Shader shader = Shader.Find ("Hidden/Gray");  
				img.material = new Material(shader);
			}
		}else{
			if(img != null){
				img.material = null;
			}
		}
	}

	/// <summary>
	/// Changing the cooldown does not reset the running counter.
	/// </summary>
	public void SetTouchCd(float cd){
		this.clickCd = cd;
	}

	public void SetTouchEventDelay(float delay){
		this.delay = delay;
	}
}
