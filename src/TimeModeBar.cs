/*
 * Each physics step, shows the remaining battle time as a label and bar fill, and loops a warning
 * animation once the fill drops low.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeModeBar : MonoBehaviour {
    private Transform myTransform;
    private Image pro;
    private Text txt;
    private Animation anim;

	// Use this for initialization
	void Start () {
        myTransform = transform;
        pro = myTransform.FindChild("pro").GetComponent<Image>();
        txt = myTransform.FindChild("txt").GetComponent<Text>();
        anim = myTransform.FindChild("Image").GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {

	}

    void FixedUpdate() {
        // Only whole seconds are shown, with no padding: 7.8 seconds left reads "0:7".
        txt.text = "0" + ":" + ((int)BattleData.GetInstance().lastTime).ToString();
        pro.fillAmount = BattleData.GetInstance().GetTimePercent();

        // The fill must be above 0 and below 0.16, so an empty bar does not trigger it. Play is
        // called again on every step while the fill stays in range.
        if (pro.fillAmount > 0 && pro.fillAmount < 0.16) {
            anim.wrapMode = WrapMode.Loop;
            anim.Play();
        }
    }

    void LateUpdate() {

    }
}
