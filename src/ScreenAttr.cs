using UnityEngine;

/// <summary>
/// Carries the element of a screen attack so obstacles it hits can pick the matching burst effect.
/// </summary>
public class ScreenAttr : MonoBehaviour {

    Attr attr;
    public Attr element
    {
        get { return attr; }
        set { attr = value; }
    }
	// Use this for initialization
	void Start () {
		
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
}
