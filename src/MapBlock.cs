/*
 * Runs in edit mode too and carries a hidden Id and a Level defaulting to 1; its callbacks are
 * empty.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapBlock : MonoBehaviour {
	[HideInInspector]
	public int Id;

	public int Level = 1;
	// Use this for initialization
	void OnEnable () {
	}

	void Start () {
	}
	void Update () {
        
	}
	void FixedUpdate () {
	
	}
	void LateUpdate () {
	
	}
}
