using cn.bmob.io;

/// <summary>
/// A row of the server table "CDKeys": a redeem code (upper case) and its reward, which
/// RewardBox reads as "types:ids:numbers", each a '|' separated list. A used code is deleted.
/// </summary>
public class CDKeys : BmobTable
{
    public string key;
    public string content;
}
