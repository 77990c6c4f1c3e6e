using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// End-of-level coin pop-up. Closing it sends BATTLE_END_REWARD_OVER through EndCallback.
/// </summary>
public class SingleReward : PopPanelBase
{
    public Text numTxt;
    public Transform root;
    private bool rewarded;
    // Use this for initialization
    public override void Start () 
    {
        base.Start();
        numTxt.text = "X " + MapRoot.Instance.levelCoin;
        PlayEnterAct(transform, 0.6f);
        EndCallback = Endcb;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
    void FixedUpdate()
    {

    }
    void LateUpdate()
    {
        
    }
    public void OnclickBtn()
    {
        // Coins are added on the click; tapping again before the panel closes is ignored.
        if (rewarded) return;
        rewarded = true;
        BaseAllSceneSingleton<PlayerData>.GetInstance().m_coin += MapRoot.Instance.levelCoin;
        SDKManager.GetSDKManager().TDGAAddObtainCoinEvent("战后领取", MapRoot.Instance.levelCoin);
        MicData md = new MicData(AudioDefine.ui_GetGold);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", md);
        PlayOutAct(false, root);
    }
    public void Endcb()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("BATTLE_END_REWARD_OVER");
    }
}
