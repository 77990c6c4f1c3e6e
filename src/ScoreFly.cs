/*
 * Floating score popup that rises briefly and then destroys itself.
 */
using UnityEngine;

public class ScoreFly : MonoBehaviour {

    float counter = 0f;
    bool isDie = false;
    public float FlyTime = 0.92f;
    public float UpTime = 0.5f;
    public float speed = 3.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (isDie)
        {
            return;
        }
        // With the defaults it climbs 3 units per second for roughly the first 0.5 s (about 1.5
        // units), then holds still until counter passes 0.92 s.
        if (counter <= UpTime)
        {
            transform.position = new Vector3(transform.position.x,
                transform.position.y + speed * Time.deltaTime, transform.position.z);
        }
        if (counter >= FlyTime)
        {
            Die();
        }
        else
        {
            counter += Time.deltaTime;
        }
	}

    void FixedUpdate()
    {
    }

    public void Die()
    {
        isDie = true;
        Object.Destroy(this.gameObject);
    }
}
