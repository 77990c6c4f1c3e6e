/*
 * EventTrigger version of the same gated press. It acts on pointer down instead of click, with the
 * same cooldown counter, bounce tween, sound and delayed dispatch to EventTrigger.OnPointerDown.
 * clickCd and delay are public, but Start overwrites them from the required ButtonParam.
 * EnableTouch here only sets the internal gate, and grays the image only when asked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

[AddComponentMenu("UI/NewButton")]
[RequireComponent(typeof(ButtonParam))]
[RequireComponent(typeof(AudioSource))]
public class NewButton : EventTrigger {

	private Transform myTransform;
	private AudioSource audioSource;

	private float counter = 0;
	public float clickCd = 0.3f;
	private bool isDealing = false;
	private Image img;
	private float originScale = 1f;
	private PointerEventData pData = null;
	public float delay = 0.3f;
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
		counter = clickCd;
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
	// Update is called once per frame
	void Update () {
		if (counter < clickCd && !isDealing) {
			counter += Time.unscaledDeltaTime;
		}
	}

	void LateUpdate()
	{
		if (img != null) {
		}
	}

	/// <summary>
	/// There is no touch-count check here. A press during the cooldown window is dropped, not
	/// queued.
	/// </summary>
	public override void OnPointerDown (PointerEventData eventData)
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
				base.OnPointerDown (eventData);
			} else {
				// Zeroing the counter and setting isDealing freezes the cooldown until
				// delayDealPointerClick runs after delay seconds.
				counter = 0;
				isDealing = true;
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
	/// Runs the PointerDown entries registered on this EventTrigger with the stored event data.
	/// </summary>
	private void delayDealPointerClick(){
		isDealing = false;
		base.OnPointerDown (pData);

	}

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
	/// Disabling leaves the material alone unless gray is true, while enabling always clears it.
	/// </summary>
	public void EnableTouch(bool b,bool gray = false){
		this.able = b;
		img = GetComponent<Image>();
		if(!b){
			if(img != null && gray){
				Shader shader = Shader.Find ("Hidden/Gray");  
				img.material = new Material(shader);
			}
		}else{
			if(img != null){
				img.material = null;
			}
		}
	}

	public void SetTouchCd(float cd){
		this.clickCd = cd;
	}

	public void SetTouchEventDelay(float delay){
		this.delay = delay;
	}
}
