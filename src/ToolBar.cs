/*
 * Floating label that rises 300 units in 0.5 s, fades its image and text to transparent over 1 s,
 * then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ToolBar : MonoBehaviour 
{
	public RectTransform trans;
	public Text txt;
	public Image img;
    void Awake()
    {
	}
	// Use this for initialization
	void Start () 
	{
		Sequence s = DOTween.Sequence ();
		s.Append (transform.DOBlendableLocalMoveBy (new Vector3 (0, 300, 0), 0.5f).SetEase (Ease.Linear));
		s.AppendCallback(() => {
			img.DOColor (new Color (img.color.r, img.color.g, img.color.b,0), 1.0f);
			txt.DOColor (new Color (txt.color.r, txt.color.g, txt.color.b,0), 1.0f);
		});
		s.AppendInterval (1.0f);
		s.AppendCallback(() => {
			Destroy(gameObject);
		});
		s.SetAutoKill(true);
		s.Play();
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
	public void SetText(string s)
	{
		txt.text = s;
		// Width is 100 plus 80 per character: a 3-character text gives 340.
		trans.sizeDelta = new Vector2( (100+80*s.Length),100);
	}
}
