/*
 * Each physics step, shows the boss's current and total health from PlayerData as a
 * "current/total" label and a bar fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossModeBar : MonoBehaviour {
    private Transform myTransform;
    private Image pro;
    private Text txt;

	// Use this for initialization
	void Start () {
        myTransform = transform;
        // The children "pro" and "txt" must exist, because FixedUpdate uses them without checks.
        pro = myTransform.FindChild("pro").GetComponent<Image>();
        txt = myTransform.FindChild("txt").GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {

	}

    void FixedUpdate() {
        txt.text = ((int)BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossCurBlood).ToString() + "/" + ((int)BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossTotalBlood).ToString();
        // The label truncates both values to ints, but the fill uses the raw ratio: health 250.7
        // of 1000 shows "250/1000" and fills 0.2507.
        pro.fillAmount = BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossCurBlood / BaseAllSceneSingleton<PlayerData>.GetInstance().m_battleBossTotalBlood;
    }

    void LateUpdate() {

    }
}
