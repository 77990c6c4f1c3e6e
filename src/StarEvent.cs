/*
 * Plays the star sound on every event the Spine animation raises; the handler is removed before
 * being added so it is never subscribed twice.
 */
using UnityEngine;
using Spine.Unity;

public class StarEvent : MonoBehaviour 
{
    public SkeletonAnimation anim;
    public AudioSource audioSource;

	Transform myTransform;
	// Use this for initialization
	void Start () 
	{
		myTransform = transform.parent;
        anim.state.Event -= AtkEvent;
        anim.state.Event += AtkEvent;
	}

    public void AtkEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        SoundManager.GetInstance().PlayEffect(audioSource, AudioDefine.ui_Star);
    }
}
