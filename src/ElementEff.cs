/*
 * Plays a one-shot intro for a word effect and then announces it: the object shrinks from scale 20
 * to 2, pauses, shrinks to 0.9 while moving to a fixed local position, then broadcasts
 * SHOW_ELEMENT_WORD with true. It also listens for that message and destroys itself only when a
 * false value arrives, so its own true broadcast leaves it alive.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


public class ElementEff : MonoBehaviour
{
    private Transform myTransform;

	// Use this for initialization

    private void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_ELEMENT_WORD", ShowElementWord);
    }

	void Start () {
        // Cached here, before Eff runs, because every tween in Eff reads it.
        myTransform = transform;

        Eff();
	}

    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_ELEMENT_WORD", ShowElementWord);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }


    private void Eff()
    {
        myTransform.localScale = new Vector3(20.0f, 20.0f, 20.0f);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(myTransform.DOScale(new Vector3(2.0f, 2.0f, 2.0f), 0.14f).SetEase(Ease.InQuad));
        mySequence.AppendInterval(0.16f);
        mySequence.AppendCallback(() =>
            {
                myTransform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.2f).SetEase(Ease.InQuad);
                myTransform.DOLocalMove(new Vector3(-309.0f, 267.0f, 0.0f), 0.2f);
            });
        // This 0.2 s gap matches the length of the two tweens started in the previous callback, so
        // the message goes out once they finish, 0.5 s after Start in total (0.14 + 0.16 + 0.2).
        mySequence.AppendInterval(0.2f);
        mySequence.AppendCallback(() =>
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_ELEMENT_WORD", true);
            });

        mySequence.SetAutoKill(true);
        mySequence.Play();
    }

    public void ShowElementWord(object data)
    {
        bool isShow = (bool)data;
        if (!isShow)
        {
            Destroy(this.gameObject);
        }
    }
}
