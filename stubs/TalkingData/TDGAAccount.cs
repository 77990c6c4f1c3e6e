// Stand-in for the TalkingData analytics SDK's account class: records nothing.
public static class TDGAAccount
{
    public static void SetAccount(string accountId)
    {
    }
}
