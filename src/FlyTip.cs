/*
 * Floating text tip. Create loads the FlyTip prefab, places it at the centre of the current scene
 * root as the last child and stores the text; Start then writes that text, moves the tip up 300
 * units over 1 s, fades it over 1 s and destroys it, 2 s in all.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlyTip : MonoBehaviour {

	Transform myTransform;
	public Text txt;
	public Image img;

	public string content;


	// Use this for initialization

    private void Awake()
    {
        
    }

	void Start () 
	{

		myTransform = transform;
		txt.text = content;

		Sequence mySequence = DOTween.Sequence ();

		mySequence.Append (myTransform.DOBlendableLocalMoveBy(new Vector3(0f,300f,0f), 1f));

		mySequence.AppendCallback (() => {
			
			img.DOColor(new Color(img.color.r,img.color.g,img.color.b,0f),1f);
			txt.DOColor(new Color(img.color.r,img.color.g,img.color.b,0f),1f);

		});
			
		mySequence.AppendInterval (1f);

		mySequence.AppendCallback(() =>
		{
			Destroy(gameObject);
		});

		mySequence.SetAutoKill(true);
		mySequence.Play();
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

	public static FlyTip Create(string content)
	{
        UnityEngine.Object res = UnityEngine.Resources.Load("Prefab/battle/FlyTip");
		GameObject coinObj = (GameObject)GameObject.Instantiate(res);
		coinObj.transform.parent = BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform;

		coinObj.transform.localPosition = new Vector3(0f,0f,0f);
		coinObj.transform.localScale = new Vector3 (1f, 1f);

		// The last sibling is drawn above the other UI children of the scene root.
		coinObj.transform.SetAsLastSibling();

		FlyTip flipCoin = (FlyTip)coinObj.GetComponent<FlyTip>();

		// Start has not run yet when Create returns, so the text set here is what Start writes
		// into txt.
		flipCoin.content = content;

		return flipCoin;
	}
}
