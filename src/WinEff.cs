using UnityEngine;

public class WinEff : MonoBehaviour {

    float counter = 0;
    float counterReward = 0;

    public float WinTime = 1f;
    public float RewardTime = 1f;
    
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
			
	}

    /// <summary>
    /// Each counter fires its action exactly once, on the step where it first reaches its time;
    /// deltaTime inside FixedUpdate gives the fixed step.
    /// </summary>
    void FixedUpdate() {
        if( counter < WinTime )
        {
            counter += Time.deltaTime; 
            // The hero's win move happens only if the battle is still in Running state at that
            // moment.
            if( counter >= WinTime && BattleData.GetInstance().State == BattleState.Running )
            {
                BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().WinCase();
            }
        }

        if( counterReward < RewardTime )
        {
            counterReward += Time.deltaTime;
            if( counterReward >= RewardTime )
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_WINREWARD", EndReward.CoinReward);
            }
        }
    }

    void LateUpdate()
    {

    }
}
