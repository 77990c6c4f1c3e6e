using UnityEngine;

public class SkillPre : MonoBehaviour {

    public SkeletonAnimation anim;
	// Use this for initialization
    void Start()
    {
        anim.state.Complete += new Spine.AnimationState.CompleteDelegate(OnCompelete);
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Runs whenever a Spine track completes, even a looping one. The effect then resets its
    /// skeleton and destroys itself.
    /// </summary>
    public void OnCompelete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        anim.Reset();
        GameObject.Destroy(gameObject);
    }
	
	void FixedUpdate () {
	}

    void LateUpdate()
    {
	}

}
