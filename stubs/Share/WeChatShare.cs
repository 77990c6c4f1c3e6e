// Stand-in for the WeChat sharing SDK on the Android side: a share answers through the game's callback (UnitySendMessage to the given object and method) with the result as a number, 0 = shared.
using UnityEngine;

public static class WeChatShare
{
    /// <summary>
    /// The result every share answers: 0 shared, 1 cancelled, 2 denied. 0 unless a test sets
    /// it, after Engine.Boot or Engine.Reset, which set it back to 0.
    /// </summary>
    public static int Answer;

    /// <summary>The title, description and link of the last share, or null.</summary>
    public static string LastTitle { get; private set; }
    public static string LastDescription { get; private set; }
    public static string LastUrl { get; private set; }

    static WeChatShare()
    {
        Engine.OnReset += () =>
        {
            Answer = 0;
            LastTitle = null;
            LastDescription = null;
            LastUrl = null;
        };
    }

    internal static void Share(string title, string description, string url, string gameObject, string method)
    {
        LastTitle = title;
        LastDescription = description;
        LastUrl = url;
        NativeBridge.UnitySendMessage(gameObject, method, Answer.ToString());
    }
}
