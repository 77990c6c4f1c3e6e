/*
 * Component that only stores a settable howManyTimes count.
 */
using UnityEngine;

public class Shield : MonoBehaviour {

    public int howManyTimes
    {
        get;
        set;
    }

	// Use this for initialization
	void Start () {
		
	}

    void FixedUpdate()
    {
       
    }
}
