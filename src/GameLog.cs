/*
 * Extension methods that tag a message with the caller's runtime type name, as in "Player: msg";
 * the compiler drops every call unless LOG is defined.
 */
using System.Diagnostics;

/// <summary>
/// 游戏打印日志系统
/// </summary>
public static class GameLog
{
    [Conditional("LOG")]
    public static void Glog<T>(this T t, string msg)
    {
        // Phone debug mode appends to the on-screen panel text instead of the Unity console.
        if (DebugMgr.GetInstance().m_isPhoneDebug)
        {
            UnityEngine.UI.Text info = DebugPanel.m_instance.m_textInfo;
            info.text += t.GetType().Name + ": " + msg + "\n";
        }
        else
        {
            UnityEngine.Debug.Log(t.GetType().Name + ": " + msg);
        }
            
    }

    [Conditional("LOG")]
    public static void GLogWarning<T>(this T t, string msg)
    {
        if (DebugMgr.GetInstance().m_isPhoneDebug)
        {
            UnityEngine.UI.Text info = DebugPanel.m_instance.m_textInfo;
            info.text += t.GetType().Name + ": " + msg + "\n";
        }
        else
        {
            UnityEngine.Debug.LogWarning(t.GetType().Name + ": " + msg);
        }
        
    }

    [Conditional("LOG")]
    public static void GLogError<T>(this T t, string msg)
    {
        // Errors skip the panel and always go to the console.
        UnityEngine.Debug.LogError(t.GetType().Name + ": " + msg);
    }
}
