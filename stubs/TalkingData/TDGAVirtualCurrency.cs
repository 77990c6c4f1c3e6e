// Stand-in for the TalkingData analytics SDK's charge and virtual currency tracking: records nothing.
public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
    }

    public static void OnChargeSuccess(string orderId)
    {
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
    }
}
