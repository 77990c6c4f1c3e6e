// Stand-in for the game's Android activity: the Java methods the game calls on it, handed to the billing and sharing stand-ins.
using System;

internal static class AndroidActivity
{
    internal const string ClassName = "com.unity3d.player.UnityPlayerActivity";

    internal static void Call(string methodName, object[] args)
    {
        switch (methodName)
        {
            // The billing SDK's form-billing hooks: nothing to report.
            case "mggameAgentJd":
            case "mggameAgentEn":
                break;
            case "mggameGetConfig":
                Billing.SendConfig();
                break;
            // shareToWeChat(title, description, url, gameObject, method)
            case "shareToWeChat":
                WeChatShare.Share((string)args[0], (string)args[1], (string)args[2], (string)args[3], (string)args[4]);
                break;
            default:
                throw new Exception("AndroidJavaObject: no method " + methodName + " on " + ClassName);
        }
    }
}
