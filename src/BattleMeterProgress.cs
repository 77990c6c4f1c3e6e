/*
 * Each frame divides the meter run by the level length, caps the fraction at 1, and uses it to
 * place the runner up to 435 units and to fill the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMeterProgress : MonoBehaviour {
    public Transform runner;
    public Image progressImg;
	// Use this for initialization
	void Awake () {
	
	}

    void Start() {
       
    }

    void OnDestroy() {
    }

    void OnEnable(){
    }

    void OnDisable(){
    }
	
	// Update is called once per frame
	void Update () {
        float p = BattleData.GetInstance().meter / MapRoot.Instance.LevelLengh;

        // Only the top is capped, so a negative fraction passes through.
        p = p > 1 ? 1 : p;

        runner.transform.localPosition =new Vector3(0, 435 *p, 0);

        progressImg.fillAmount = p;
	}
}
