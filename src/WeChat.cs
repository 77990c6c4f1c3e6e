using UnityEngine;

/// <summary>
/// 微信分享
/// Share hands the share (title, description and link from the server's BroadMsg) to the WeChat
/// SDK on the Android side, which answers SDKManager.ShareToWeChatCallBack; that passes the
/// result to SharedCallBack. A player may share ShareLimit times a day, ShareCD seconds apart.
/// </summary>
public class WeChat
{
    public static void Share()
    {
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        // 今日分享次数已用完
        if (playerData.GetDataInt("shareCount") <= 0)
        {
            FlyTip.Create("今日分享次数已用完！");
            return;
        }
        // 分享cd中
        string countDown = BaseAllSceneSingleton<TimeMgr>.GetInstance().GetCountDownForWeChatShare();
        if (countDown != string.Empty)
        {
            FlyTip.Create("分享冷却中：" + countDown);
            return;
        }

        SDKManager sdk = SDKManager.GetSDKManager();
        using (AndroidJavaClass jj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jj.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("shareToWeChat", sdk.ShareTitle, sdk.ShareDesc, sdk.ShareUrl, "SDKManager", "ShareToWeChatCallBack");
            }
        }
    }

    /// <summary>
    /// A share that went through uses up one of the day's shares, starts the cooldown and raises
    /// PlayerData.m_isShareSuccessful, which the open HeroGetPanel or WeaponGetPanel turns into
    /// its reward. A cancelled or denied share changes nothing.
    /// </summary>
    public static void SharedCallBack(WeChatSharedResult result)
    {
        if (result != WeChatSharedResult.SECCESS)
        {
            return;
        }
        PlayerData playerData = BaseAllSceneSingleton<PlayerData>.GetInstance();
        playerData.SetData("shareCount", playerData.GetDataInt("shareCount") - 1);
        playerData.SetData("shareTime", BaseAllSceneSingleton<TimeMgr>.GetInstance().m_curServerTime.ToString("yyyy-MM-dd HH:mm:ss"));
        playerData.m_isShareSuccessful = true;
    }
}
