using UnityEngine;
using dragonBones;

/// <summary>
/// Marks an attachment by name and the position it attaches to.
/// </summary>
public class AttchmentAttrbute : MonoBehaviour {

	public string name;
	public Attch2Pos attchTo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
