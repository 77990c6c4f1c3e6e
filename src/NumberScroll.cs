/*
 * Counts a Text value from start to end over a set duration. It scales the object to 1.2 while
 * counting and back to 1 when done. Play sets the values, and FixedUpdate advances them on each
 * physics step.
 */
using UnityEngine;

public class NumberScroll : MonoBehaviour {
	private UnityEngine.UI.Text txt;
	private bool beginRun = false;
	private float duration;
	private float start;
	private float end;
	private string append = string.Empty;
	private float cur;
	private float unit;
	private float counter = 0;
	private float scale = 1.2f;
	// Use this for initialization
	void Start () {
		txt = this.GetComponent<UnityEngine.UI.Text>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate()
	{
		if (beginRun) {
			counter += Time.deltaTime;
			// The last step snaps to end, so drift from summing steps never leaves the shown value
			// off. The text shows the integer part, with append added after it.
			if(counter >= duration){
				cur = end;
				beginRun = false;
				transform.localScale = new Vector3 (1f,1f,1f);
			}else{
				cur += unit * Time.deltaTime;
				transform.localScale = new Vector3 (scale,scale,scale);
			}
			txt.text = ((int)cur).ToString() + append;
		}
	}

	public void Play(float start,float end,float duration,string appendStr = "")
	{
		this.start = start;
		this.end = end;
		this.duration = duration;
		this.cur = start;
		// Rate per second; for example, 0 to 100 over 2 s gives 50 per second.
		this.unit = (end - start) / duration;
		append = appendStr;
		counter = 0;
		beginRun = true;
	}

}
