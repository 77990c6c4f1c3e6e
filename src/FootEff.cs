/*
 * Removes its game object once the Spine animation on it raises an End event. Start hooks EndCb to
 * that event, and EndCb waits one fixed update, then deactivates and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class FootEff : MonoBehaviour {


	private Spine.Unity.SkeletonAnimation anim;

	// Use this for initialization
	void Start () {
		anim = this.GetComponent<Spine.Unity.SkeletonAnimation>();
        anim.state.End += EndCb;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate()
	{

	}
		
	void LateUpdate()
	{
		
	}

    public void EndCb(Spine.AnimationState state, int trackIndex)
    {
        StartCoroutine(Die());
    }

    IEnumerator Die()
    {
        yield return new WaitForFixedUpdate();
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
}
