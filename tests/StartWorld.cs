using System;
using System.Reflection;
using UnityEngine;

/// <summary>Helpers of the start and hub tests: the door, the open panel, the top bar.</summary>
public static class StartWorld
{
    public static BasePanel OpenPanel
    {
        get { return BaseAllSceneSingleton<PanelMgr>.GetInstance().m_curOpenPanel; }
    }

    /// <summary>The state the door's animator plays ("open"/"close"), or null before the first door.</summary>
    public static string Door
    {
        get
        {
            Door door = UnityEngine.Object.FindObjectOfType<Door>();
            if (door == null) return null;
            AnimatorStateInfo info = door.transform.Find("Canvas/aniDoor").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            return info.IsName("close") ? "close" : info.IsName("open") ? "open" : "?";
        }
    }

    public static TopRegion TopBar
    {
        get { return BaseSingleSceneSingleton<Main>.GetInstance().GetComponentInChildren<TopRegion>(); }
    }

    /// <summary>Frames with a little real time each, so an answer of the stand-in time server can land (as on a phone).</summary>
    public static bool RunRealTime(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Time.unscaledDeltaTime)
        {
            if (condition()) return true;
            Engine.Step();
            System.Threading.Thread.Sleep(2);
        }
        return condition();
    }

    /// <summary>A level of that name cleared, as a won battle stores it.</summary>
    public static void PassLevel(int levelName)
    {
        DataMgr data = BaseAllSceneSingleton<DataMgr>.GetInstance();
        data.m_db.OpenDB();
        data.m_dbPointLib.AddSingleInfo(levelName, 3, 1000, 900001);
        data.m_db.CloseDB();
    }

    /// <summary>SoundManager is a plain static singleton: a new world needs a new one, as a new app start would make.</summary>
    public static void NewSoundManager()
    {
        typeof(SoundManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}
