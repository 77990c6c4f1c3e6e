using UnityEngine;

/// <summary>
/// 支付结果中心
/// Turns the SDK's pay results (PAY_SUCCESS / PAY_FAIL / PAY_CANCEL from SDKManager.PayResult)
/// into the PAY_RESULT_* messages that the shop, gifts, revive, chapter unlock, end-of-level offer
/// and battle tools listen for. The result data is the PayData of the request, passed on as it is.
/// </summary>
public class PayResultCenter : BaseSingleSceneSingleton<PayResultCenter>
{
    public override void Awake()
    {
        base.Awake();
        // GameStart creates this once, so it is kept for every later scene where purchases happen.
        DontDestroyOnLoad(gameObject);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("PAY_CANCEL", OnPayCancel);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_SUCCESS", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_FAIL", OnPayFail);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("PAY_CANCEL", OnPayCancel);
    }

    // 支付成功
    private void OnPaySuccess(object data)
    {
        // SDKManager.PayRequest paused the game while paying; every result resumes it.
        GameState.GetInstance().RemoveTimeScale();
        TDGAVirtualCurrency.OnChargeSuccess(SDKManager.GetSDKManager().orderID);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_RESULT_SUCCESS", data);
    }

    // 支付失败
    private void OnPayFail(object data)
    {
        GameState.GetInstance().RemoveTimeScale();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_RESULT_FAIL", data);
    }

    // 支付取消
    private void OnPayCancel(object data)
    {
        GameState.GetInstance().RemoveTimeScale();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PAY_RESULT_CANCEL", data);
    }
}
