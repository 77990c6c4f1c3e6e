using cn.bmob.io;

/// <summary>
/// A row of the server table "UserInfo": the player's coins, diamonds and hearts, kept under the
/// player's object id (SDKManager.user).
/// </summary>
public class UserInfo : BmobTable
{
    public BmobInt userCoin;
    public BmobInt userDiamond;
    public BmobInt userHeart;

    public UserInfo()
    {
    }

    public UserInfo(string tableName) : base(tableName)
    {
    }
}
