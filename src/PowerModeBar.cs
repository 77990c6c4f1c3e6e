/*
 * Each physics step, shows BattleData's chacla as a whole-number label and its percent as the fill
 * of the "pro" image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerModeBar : MonoBehaviour {
    private Transform myTransform;
    private Image pro;
    private Text txt;

	// Use this for initialization
	void Start () {
        myTransform = transform;
        // These lookups run in Start, so FixedUpdate needs the "pro" and "txt" children.
        pro = myTransform.FindChild("pro").GetComponent<Image>();
        txt = myTransform.FindChild("txt").GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {

	}

    void FixedUpdate() {
        txt.text = ((int)BattleData.GetInstance().chacla).ToString();
        pro.fillAmount = BattleData.GetInstance().GetChaclaPercent();
    }

    void LateUpdate() {

    }
}
