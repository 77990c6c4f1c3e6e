// Stand-in for the TalkingData analytics SDK's item purchase tracking: records nothing.
public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
    }
}
