/*
 * Plays its label animation once on Start and destroys the object 0.75 s later, whatever the clip
 * length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpLabel : MonoBehaviour 
{
	public Animation anim;
    void Awake()
	{
	}
	// Use this for initialization
	void Start () 
	{
        StartCoroutine(PlaySpeedUpAct());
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
    public IEnumerator PlaySpeedUpAct()
    {
        anim.Play();
        yield return new WaitForSeconds(0.75f);
        Destroy(gameObject);
    }
}
