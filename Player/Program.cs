using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scene table, loads the first scene and runs frames as typed commands ask.
/// The game's clock moves only on commands: `wait` runs frames, every other command runs one frame after it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TimeServer.Start();
        SceneTable.Register();
        Engine.Boot(SceneTable.FirstScene);
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string reply = Commands.Run(line);
            if (reply == null) break;
            if (reply.Length > 0) Console.WriteLine(reply);
        }
        Application.Quit();
        return 0;
    }
}

/// <summary>The typed commands, shared by the Player and the tests.</summary>
public static class Commands
{
    /// <summary>Runs one command line; returns what to print, or null for quit.</summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                case "quit":
                    return null;
                case "wait":
                    Engine.RunSeconds(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
                    return "";
                case "screen":
                    return Screen();
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    RunInput();
                    return "";
                case "touch":
                    Input.Tap(Num(words[1]), Num(words[2]));
                    RunInput();
                    return "";
                case "drag":
                    Input.Drag(Num(words[1]), Num(words[2]), Num(words[3]), Num(words[4]), words.Length > 5 ? int.Parse(words[5]) : 10);
                    RunInput();
                    return "";
                case "background":
                    // The home key and back: the app goes to the background, where no frame runs for that many seconds
                    // of real time, and returns.
                    Engine.SendToAll("OnApplicationPause", true);
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(words.Length > 1 ? Num(words[1]) : 0));
                    Engine.SendToAll("OnApplicationPause", false);
                    Engine.Step();
                    return "";
                case "click":
                    string result = Click(words[1], words.Length > 2 ? words[2] : null, words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    Engine.Step();
                    return result;
                default:
                    return "unknown command: " + words[0] + " (click, key, touch, drag, wait, background, screen, quit)";
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            return "error: " + e.Message;
        }
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void RunInput()
    {
        do Engine.Step(); while (Input.HasPendingInput && !Engine.QuitRequested);
    }

    /// <summary>
    /// What a button's OnClick does: calls that public method on the component, found by its class or by the name
    /// (or path end "parent/child") of its GameObject. Without a method, a Button's onClick runs or a Toggle flips, as a tap would: not when it is not interactable.
    /// </summary>
    public static string Click(string target, string method, string argument)
    {
        List<GameObject> objects = ActiveObjects();
        objects.Reverse();
        foreach (GameObject go in objects)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c.GetType().Name != target) continue;
                if (method == null) return Press(go);
                MethodInfo m = FindPublic(c, method);
                if (m != null) return Call(c, m, argument);
            }
        }
        foreach (GameObject go in objects)
        {
            if (!PathEndsWith(go.transform, target)) continue;
            if (method == null) return Press(go);
            foreach (Component c in go.GetComponents<Component>())
            {
                MethodInfo m = FindPublic(c, method);
                if (m != null) return Call(c, m, argument);
            }
        }
        return "no active object or component '" + target + "'" + (method == null ? "" : " with a public method " + method);
    }

    static string Press(GameObject go)
    {
        Selectable selectable = (Selectable)go.GetComponent<Toggle>() ?? go.GetComponent<Button>();
        if (selectable == null) return go.name + " has no Button or Toggle";
        // As a tap: a button or toggle that is not interactable takes none.
        if (!selectable.IsInteractable()) return go.name + " is not interactable";
        if (selectable is Toggle toggle) toggle.isOn = !toggle.isOn;
        else ((Button)selectable).onClick.Invoke();
        return "";
    }

    static MethodInfo FindPublic(Component c, string name)
    {
        return c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
    }

    static string Call(Component c, MethodInfo m, string argument)
    {
        ParameterInfo[] ps = m.GetParameters();
        object[] values = null;
        if (ps.Length == 1)
        {
            Type t = ps[0].ParameterType;
            if (argument == null) values = new object[] { t.IsValueType ? Activator.CreateInstance(t) : null };
            else if (t.IsEnum) values = new object[] { Enum.Parse(t, argument, true) };
            else if (t == typeof(string) || t == typeof(object)) values = new object[] { argument };
            else values = new object[] { Convert.ChangeType(argument, t, CultureInfo.InvariantCulture) };
        }
        try
        {
            m.Invoke(c, values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
            return "error: " + e.InnerException.Message;
        }
        return "";
    }

    static bool PathEndsWith(Transform t, string path)
    {
        string[] parts = path.Split('/');
        for (int i = parts.Length - 1; i >= 0; i--)
        {
            if (t == null || !NameIs(t, parts[i])) return false;
            t = t.parent;
        }
        return true;
    }

    /// <summary>A path part "name#n" is the n-th active object of that name under its parent (from 1), a row of a list.</summary>
    static bool NameIs(Transform t, string part)
    {
        int hash = part.LastIndexOf('#');
        if (hash < 0 || t.parent == null) return t.name == part;
        string name = part.Substring(0, hash);
        int n = 0;
        foreach (Transform sibling in t.parent)
        {
            if (sibling.name == name && sibling.gameObject.activeInHierarchy) n++;
            if (sibling == t) return t.name == name && n.ToString(CultureInfo.InvariantCulture) == part.Substring(hash + 1);
        }
        return false;
    }

    static List<GameObject> ActiveObjects()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in Roots()) Collect(root.transform, list);
        return list;
    }

    static IEnumerable<GameObject> Roots()
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
    }

    static void Collect(Transform t, List<GameObject> list)
    {
        if (!t.gameObject.activeInHierarchy) return;
        list.Add(t.gameObject);
        foreach (Transform child in t) Collect(child, list);
    }

    /// <summary>The screen as text: active objects, indented, with each Text's text, Image's fill and Toggle's state.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("[scene ").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).Append("]");
        foreach (GameObject root in Roots())
        {
            if ((root.hideFlags & HideFlags.HideInHierarchy) != 0) continue;
            Describe(root.transform, 0, sb);
        }
        return sb.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append('\n').Append(' ', depth * 2).Append(t.name);
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Text text && text.enabled) sb.Append("  \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            else if (c is Image image && image.enabled) sb.Append("  fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is Toggle toggle) sb.Append("  toggle=").Append(toggle.isOn ? "on" : "off");
            else if (c is Button) sb.Append("  [button]");
        }
        foreach (Transform child in t) Describe(child, depth + 1, sb);
    }
}
